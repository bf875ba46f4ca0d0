/*
 * Builds the DFB fixture list with the base helper SetPairingsOneLeggedKO, which fills a day-keyed
 * map of concrete matches for the competition's group. That map is then rebuilt as the
 * interface-typed map that the base contract returns.
 */
using System.Collections.Generic;

namespace LeaguesV2.DFB
{
    public class DfbScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;

        public DfbScheduler(ICompetitionBase competition)
        {
            _competition = competition;
        }

        public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
        {
            Dictionary<int, List<Match>> _oneLeggedKOLinvertedMatchDays = new Dictionary<int, List<Match>>();

            Dictionary<int, List<IMatch>> _fixtures = new Dictionary<int, List<IMatch>>();

            SetPairingsOneLeggedKO(_competition.Group, _oneLeggedKOLinvertedMatchDays, _competition);

            // A List<Match> can't be returned as a List<IMatch>, so each day is copied match by
            // match under its original key.
            foreach (KeyValuePair<int, List<Match>> _matchDay in _oneLeggedKOLinvertedMatchDays)
            {
                _fixtures[_matchDay.Key] = new List<IMatch>();
                foreach (IMatch _match in _matchDay.Value)
                {
                    _fixtures[_matchDay.Key].Add(_match);
                }
            }
            return _fixtures;
        }

    }
}
