/*
 * Lists single-day match days across the competition duration, spacing them MinRestDays + 1 days
 * apart and jumping past any constrained period.
 */
using System.Collections.Generic;

namespace Competitions
{
    public static class SimpleMatchDayCalculator
    {
        public static IReadOnlyList<ITimePeriod> GetAllMatchDays(ICompetitionRuleset ruleset)
        {
            var matchDays = new List<ITimePeriod>();
            var startDay = ruleset.CompetitionDuration.Start;
            var lastDay = ruleset.CompetitionDuration.End;
            var minRestDays = ruleset.MinRestDays;
            while (startDay <= lastDay)
            {
                var matchDayCandidate = new TimePeriod(startDay, startDay);
                if (DayConstraintHelper.IsConstrained(ruleset, matchDayCandidate, out var constraint))
                {
                    // Resumes the day after the blocking period ends, without adding rest days.
                    startDay = constraint.UnavailablePeriod.End.AddDays(1);
                }
                else
                {
                    matchDays.Add(matchDayCandidate);
                    // Example: with MinRestDays 2, a match on day 1 puts the next candidate on day
                    // 4.
                    startDay = startDay.AddDays(minRestDays + 1);
                }
            }

            return matchDays;
        }
    }
}
