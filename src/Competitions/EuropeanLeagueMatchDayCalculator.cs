/*
 * Builds the list of match days for a European league. It scans the competition duration for
 * windows spanning the ruleset's primary weekday range and skips constrained periods. If that
 * yields fewer than the needed count, it tops up with shuffled windows from the secondary weekday
 * range. Results are kept in a SortedList keyed by start date, so the returned array is in
 * chronological order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
    public static class EuropeanLeagueMatchDayCalculator
    {
        public static IReadOnlyList<ITimePeriod> GetAllMatchDays(IEuropeanLeagueRuleset ruleset, Random random = null)
        {
            var matchDays = new SortedList<DateTime, ITimePeriod>();
            // Example: 18 competitors give (18 − 1) × 2 = 34.
            var minMatchDaysNeeded = MinMatchDaysNeeded(ruleset);

            GetAllMatchDays(ruleset, ruleset.MatchDayPeriod, matchDays);

            if (matchDays.Count < minMatchDaysNeeded)
            {
                // Aggregate the secondary match days with the normal ones.
                var secondaryMatchDays = new SortedList<DateTime, ITimePeriod>();
                GetAllMatchDays(ruleset, ruleset.SecondaryMatchDayPeriod, secondaryMatchDays);

                var numberSecondMatchDaysNeeded = minMatchDaysNeeded - matchDays.Count;
                var secondaryMatchDayList = secondaryMatchDays.ToList();
                // Shuffle the match days, to avoid having week ends in a row.
                secondaryMatchDayList.FisherYatesShuffle(random);
                // The <= bound takes up to numberSecondMatchDaysNeeded + 1 entries, limited by the
                // list length; for example, a shortfall of 2 takes three. SortedList.Add throws if
                // a start date is already present in matchDays.
                for (var i = 0; i <= numberSecondMatchDaysNeeded && i < secondaryMatchDayList.Count; i++)
                {
                    var matchDay = secondaryMatchDayList[i];
                    matchDays.Add(matchDay.Key, matchDay.Value);
                }
            }

            return matchDays.Select(d => d.Value).ToArray();
        }

        public static int MinMatchDaysNeeded(IEuropeanLeagueRuleset ruleset)
        {
            return (ruleset.CompetitorCount - 1) * 2;
        }

        private static void GetAllMatchDays(IEuropeanLeagueRuleset ruleset, IMatchDayPeriod matchDayPeriod, SortedList<DateTime, ITimePeriod> matchDays)
        {
            var start = ruleset.CompetitionDuration.Start;
            var candidateCompetitionLastDay = DateTimeHelper.FindPreviousDayOfWeek(ruleset.CompetitionDuration.End,
                matchDayPeriod.End);
            while (start <= candidateCompetitionLastDay)
            {
                start = DateTimeHelper.FindNextDayOfWeek(start, matchDayPeriod.Start);
                var candidateMatchDayEnd = DateTimeHelper.FindNextDayOfWeek(start, matchDayPeriod.End);
                
                var matchDayCandidate = new TimePeriod(start, candidateMatchDayEnd);
                // On a clash, scanning resumes the day after the blocking constraint ends;
                // otherwise the window is kept and the next search starts the day after the window
                // ends.
                if (DayConstraintHelper.IsConstrained(ruleset, matchDayCandidate, out var constraint))
                {
                    start = constraint.UnavailablePeriod.End.AddDays(1);
                }
                else
                {
                    matchDays.Add(start, matchDayCandidate);
                    start = DateTimeHelper.FindNextDayOfWeek(candidateMatchDayEnd.AddDays(1), matchDayPeriod.Start);
                }
            }
        }
    }
}
