/*
 * Default finalizer with no play-offs. It reports no relegation matches, winners or losers,
 * accepts every result and has nothing to update. Promotion and relegation are worked out directly
 * by walking down from the root through leagues that have exactly one child, swapping the bottom
 * two clubs of each upper group with the top two of the group below.
 */
using System.Collections.Generic;

namespace LeaguesV2.Generic
{
    public class GenericFinalizer : CompetitionFinalizerBase
    {
        public GenericFinalizer(ICompetitionBase rootLeague) : base(rootLeague)
        {
        }

        public override Dictionary<ILeague, List<IMatch>> RelegationMatches => new Dictionary<ILeague, List<IMatch>>();

        /// <summary>
        /// Takes each Group's order as its ranking, with index 0 first. For an upper group of 18
        /// clubs, indices 16 and 17 move down with the numbers 17, 1 and 18, 2. Indices 0 and 1 of
        /// the lower group move up with 1, 17 and 2, 18.
        /// </summary>
        protected override List<ClubChange> DoCalculateChanges(List<Match> relegationMatches)
        {
            List<ClubChange> _relegationChanges = new List<ClubChange>();
            ICompetitionBase league = RootLeague;
            while (league != null)
            {
                ICompetitionBase _childLeague;
                // The walk continues only while a league has exactly one child; no children, a
                // null list or several children end it after this league.
                if (league.ChildLeagues?.Count == 1)
                {
                    _childLeague = league.ChildLeagues[0];
                }
                else
                {
                    _childLeague = null;
                }
                if (_childLeague != null)
                {
                var _topLeagueRankedClubs = league.Group;
                var _bottomLeagueRankedClubs = _childLeague.Group;
                // A group of fewer than four clubs ends the whole walk here, but changes already
                // collected for higher pairs are kept.
                if (_topLeagueRankedClubs.Count < 4 || _bottomLeagueRankedClubs.Count < 4)
                {
                    break;
                }
                int _upperLeagueRelegationDropoutPositionIndex = _topLeagueRankedClubs.Count - 2;
                int _upperLeagueRelegationDropoutPositionIndexMinusOne = _topLeagueRankedClubs.Count - 1;
                int _lowerLeaugeHigherRankedJump = 0;
                int _lowerLeagueLowerRankedJump = 1;
                _relegationChanges
                    .Add(new ClubChange(_topLeagueRankedClubs[_upperLeagueRelegationDropoutPositionIndex], league, _childLeague, _upperLeagueRelegationDropoutPositionIndex + 1, 1));
                _relegationChanges.Add(new ClubChange(_topLeagueRankedClubs[_upperLeagueRelegationDropoutPositionIndexMinusOne], league, _childLeague, _upperLeagueRelegationDropoutPositionIndexMinusOne +1, 2));

                _relegationChanges.Add(new ClubChange(_bottomLeagueRankedClubs[_lowerLeaugeHigherRankedJump], _childLeague, league, 1, _upperLeagueRelegationDropoutPositionIndex + 1));
                _relegationChanges.Add(new ClubChange(_bottomLeagueRankedClubs[_lowerLeagueLowerRankedJump], _childLeague, league, 2, _upperLeagueRelegationDropoutPositionIndexMinusOne + 1));
                }
                league = _childLeague;
            }
         

            return _relegationChanges;
        }

        public override void UpdateRelegationMatches()
        {
        }

        public override Dictionary<ILeague, List<Club>> GetRelegationWinnersPerLeague()
        {
            return new Dictionary<ILeague, List<Club>>();
        }
        public override Dictionary<ILeague, List<Club>> GetRelegationLosersPerLeague()
        {
            return new Dictionary<ILeague, List<Club>>();
        }
        public override bool IsRelegationResultValid(MatchData currentMatchData)
        {
            return true;
        }
    }
}
