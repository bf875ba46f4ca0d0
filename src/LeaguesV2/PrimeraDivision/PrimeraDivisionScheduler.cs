/*
 * Lays out a double round robin. For the second league it also appends empty relegation days,
 * whose indices the Primera Division finalizer reads.
 */
using System.Collections.Generic;

namespace LeaguesV2.PrimeraDivision
{
    public class PrimeraDivisionScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;
        /// <summary>
        /// Number of relegation days, taken from the league's design data at construction.
        /// </summary>
        private int              relegationMatchCount;
        /// <summary>
        /// Reset on each GetPairingsPerDay call. It is null until then and empty unless the league
        /// is the second league.
        /// </summary>
        private List<int>        relegationMatchDayIndices;

        public PrimeraDivisionScheduler(ICompetitionBase competition)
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
                // Each new day gets key Count + 1, because the round-robin keys run from 1 with no
                // gap. All relegation days but the last carry two empty matches, and the last
                // carries one. With 8 clubs (14 days) and three relegation days, the indices
                // become [15, 16, 17].
                for (int i = 1; i <= relegationMatchCount; i++)
                {
                    if (i == relegationMatchCount)
                    {
                        ComputedPairings.Add(ComputedPairings.Count + 1,
                                             new List<IMatch>
                                             { new Match(null, null, ComputedPairings.Count + 1, _competition) });
                        relegationMatchDayIndices.Add(ComputedPairings.Count);
                    }
                    else
                    {
                        // Both matches are built before Add runs, so they carry the same day index
                        // as their key.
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

        /// <summary>
        /// Returns the count read from design data at construction, not the number of days actually
        /// appended.
        /// </summary>
        public int GetRelegationMatchCount()
        { return relegationMatchCount; }

        public override List<int> GetRelegationMatchDayIndices()
        {
            return relegationMatchDayIndices;
        }
    }
}
