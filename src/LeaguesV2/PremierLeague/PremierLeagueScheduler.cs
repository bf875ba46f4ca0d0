/*
 * Schedules a league as a double round robin. For the second league only, it then appends empty
 * relegation days and keeps their indices for the finalizer.
 */
using System.Collections.Generic;

namespace LeaguesV2.PremierLeague
{
    public class PremierLeagueScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;
        /// <summary>
        /// Number of relegation days, read from design data when the scheduler is built.
        /// </summary>
        private int              relegationMatchCount;
        /// <summary>
        /// Filled by GetPairingsPerDay. It is null before the first call and empty for any league
        /// other than the second league.
        /// </summary>
        private List<int>        relegationMatchDayIndices;

        public PremierLeagueScheduler(ICompetitionBase competition)
        {
            _competition         = competition;
            relegationMatchCount = GameDesignData.League.GetLeagueData(competition as ILeague).RelegationMatchDayCount;
        }


        public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
        {
            var ComputedPairings = SetPairingsRoundRobin(_competition.Group, _competition);
            relegationMatchDayIndices = new List<int>();
            if ((_competition as ILeague).GetLeagueID() == RulesStore.LeagueID.SecondLeague)
            {
                // Round-robin keys run from 1 to Count with no gap, so Count + 1 is the next free
                // day. With 6 clubs and three relegation days, this adds days 11 and 12 with two
                // empty matches each and day 13 with one, giving indices [11, 12, 13].
                for (int i = 1; i <= relegationMatchCount; i++)
                {
                    if (i == relegationMatchCount)
                    {
                        // The arguments are evaluated before Add runs, so each new match's day
                        // index equals the key it is stored under.
                        ComputedPairings.Add(ComputedPairings.Count + 1,
                                             new List<IMatch>
                                             { new Match(null, null, ComputedPairings.Count + 1, _competition) });
                        relegationMatchDayIndices.Add(ComputedPairings.Count);
                    }
                    else
                    {
                        ComputedPairings.Add(ComputedPairings.Count + 1,
                                             new List<IMatch>
                                             {
                                                 new Match(null, null, ComputedPairings.Count + 1,
                                                           _competition),
                                                 new Match(null, null, ComputedPairings.Count + 1,
                                                           _competition)
                                             });
                        relegationMatchDayIndices.Add(ComputedPairings.Count);
                    }
                }
            }

            return ComputedPairings;
        }

        public override List<int> GetRelegationMatchDayIndices()
        {
            return relegationMatchDayIndices;
        }
    }
}
