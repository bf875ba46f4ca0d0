/*
 * Schedules the competition's group through the base helper SetPairingsRoundRobin. It reports no
 * relegation match days by returning null rather than an empty list.
 */
using System.Collections.Generic;

namespace LeaguesV2.Generic
{
    public class GenericScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;

        public GenericScheduler(ICompetitionBase competition)
        {
            _competition = competition;
        }

        public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
        {
            return SetPairingsRoundRobin(_competition.Group, _competition);
        }

        public override List<int> GetRelegationMatchDayIndices()
        {
            return null;
        }
    }
}
