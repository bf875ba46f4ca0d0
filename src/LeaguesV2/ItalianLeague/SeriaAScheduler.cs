/*
 * Takes the SetPairingsRoundRobin fixtures for the group. For leagues at hierarchy depth 1 or 2
 * that are not skipped, it appends empty play-off days after them and records their day keys.
 * Those keys are SeriaAFinalizer's only link to the play-off fixtures, whose clubs it fills in
 * later. The key list is rebuilt on every GetPairingsPerDay call, so it stays empty until a
 * schedule has been generated, and also at depth 0 or for a skipped league.
 */
using System.Collections.Generic;
using UnityEngine;
namespace LeaguesV2.ItalianLeague
{
    public class SeriaAScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;
        private LeagueDataObject _leagueData;
        private List<int> _relegationMatchDayIndices;

        public SeriaAScheduler(ICompetitionBase competition)
        {
            _competition = competition;
            _relegationMatchDayIndices = new List<int>();
            _leagueData = GameDesignData.League.GetLeagueData(_competition as ILeague);
        }

        public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
        {
            _relegationMatchDayIndices = new List<int>();
            Dictionary<int, List<IMatch>> _fixtures;

            int _hierarchyDepth = _competition.CalcLeagueHierarchyDepth();

            _fixtures = SetPairingsRoundRobin(_competition.Group, _competition);

            if (!_competition.SkipLeague)
            {
                switch (_hierarchyDepth)
                {
                    case 0://first league
                        break;
                    case 1://second league
                        // New keys are Count + 1, which assumes the round robin used keys 1 to
                        // Count. With 34 round-robin days and RelegationMatchDayCount 6, days 35
                        // to 40 are added. Days 35 to 38 hold two placeholder matches and days 39
                        // and 40 hold one, and the indices become 35 through 40, the layout
                        // SeriaAFinalizer indexes.
                        for (int j = 1; j <= _leagueData.RelegationMatchDayCount; j++)
                        {
                            _fixtures.Add(_fixtures.Count + 1, new List<IMatch> { new Match(null, null, _fixtures.Count + 1, _competition) });

                            if (j < _leagueData.RelegationMatchDayCount - 1)
                            {
                                _fixtures[_fixtures.Count].Add(new Match(null, null, _fixtures.Count, _competition));
                            }
                            _relegationMatchDayIndices.Add(_fixtures.Count);
                        }
                        break;
                    case 2://class league
                        for (int i = 1; i <= _leagueData.RelegationMatchDayCount; i++)
                        {
                            _fixtures.Add(_fixtures.Count + 1, new List<IMatch> { new Match(null, null, _fixtures.Count + 1, _competition) });

                            if (i < _leagueData.RelegationMatchDayCount - 1)
                            {
                                _fixtures[_fixtures.Count].Add(new Match(null, null, _fixtures.Count, _competition));
                            }
                            _relegationMatchDayIndices.Add(_fixtures.Count);
                        }
                        break;
                    default:
                        Debug.Log("No League with the ID: " + _hierarchyDepth + " available");
                        break;
                }
            }

            return _fixtures;
        }

        public override List<int> GetRelegationMatchDayIndices()
        {
            return _relegationMatchDayIndices;
        }
    }
}
