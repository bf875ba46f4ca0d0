/*
 * Immutable weekday range for match days that may wrap past Saturday into the next week.
 */
using System;

namespace Competitions
{
    public readonly struct MatchDayPeriod : IMatchDayPeriod
    {
        public readonly DayOfWeek end;

        public readonly DayOfWeek start;

        public MatchDayPeriod(DayOfWeek start, DayOfWeek end)
        {
            this.start = start;
            this.end = end;
        }

        public DayOfWeek End => end;
        public DayOfWeek Start => start;

        public int GetLength()
        {
            if (end >= start) return end - start + 1;

            // Wrapping example: Friday (5) to Monday (1) gives 6 − 5 + 1 + 2 = 4 days.
            return 6 - (int)start + (int)end + 2;
        }
    }
}
