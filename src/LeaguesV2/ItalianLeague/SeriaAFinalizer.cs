/*
 * Runs the relegation play-offs of the second and third tiers of a league tree, reached from the
 * root as ChildLeagues[0] and its own ChildLeagues[0]. UpdateRelegationMatches fills in the
 * play-off fixtures that SeriaAScheduler appends, stage by stage, as each tier's current match day
 * reaches them. RelegationMatches exposes the two-legged ties, and the winner and loser queries
 * read their aggregate scores. IsRelegationResultValid decides whether a just-played match may
 * stand by comparing a second leg with its first. Apart from the pairing step, these methods take
 * their day keys from the second tier's scheduler, so both tiers must keep their play-off days at
 * the same keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LeaguesV2.ItalianLeague
{
    public class SeriaAFinalizer : CompetitionFinalizerBase
    {
        public SeriaAFinalizer(ICompetitionBase rootLeague) : base(rootLeague)
        {
        }

        /// <summary>
        /// Built fresh on each read from the current schedules, so it reflects pairings written
        /// since the last read. For each tier, the list holds the first match of play-off days 0,
        /// 1, 4 and 5 in that order. Elements 0 and 1 are the two legs of the tie between the
        /// configured positions, and elements 2 and 3 are the two legs of the final. It needs at
        /// least six indices, and the second tier's scheduler must be a SeriaAScheduler that has
        /// already generated its schedule.
        /// </summary>
        public override Dictionary<ILeague, List<IMatch>> RelegationMatches
        {
            get
            {
                List<int> _relegationMatchDayIndices = (RootLeague.ChildLeagues[0].Ruleset.Scheduler as SeriaAScheduler).GetRelegationMatchDayIndices();
                Dictionary<ILeague, List<IMatch>> _relegationMatches = new Dictionary<ILeague, List<IMatch>>
                {
                    { RootLeague.ChildLeagues[0] as ILeague, new List<IMatch>{RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0],RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][0],RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0],RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[5]][0]} },
                    { RootLeague.ChildLeagues[0].ChildLeagues[0] as ILeague, new List<IMatch>{RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0],RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][0],RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0],RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[5]][0]} },
                };
                return _relegationMatches;
            }
        }
        /// <summary>
        /// Each tier maps to a one-element list holding the aggregate winner of its final (elements
        /// 2 and 3), or to an empty list when the league's ID is 87.
        /// </summary>
        public override Dictionary<ILeague, List<Club>> GetRelegationWinnersPerLeague()
        {
            Dictionary<ILeague, List<IMatch>> _relegationMatches = RelegationMatches;
            Dictionary<ILeague, List<Club>> _relegationMatchWinners = new Dictionary<ILeague, List<Club>>();

            foreach (KeyValuePair<ILeague, List<IMatch>> _elementPair in _relegationMatches)
            {
                _relegationMatchWinners.Add(_elementPair.Key, new List<Club>());
                if (_elementPair.Key.ID != 87)
                {
                    _relegationMatchWinners[_elementPair.Key].Add(ReturnWinnerOfRelegationLegs(_relegationMatches[_elementPair.Key][2], _relegationMatches[_elementPair.Key][3],_elementPair.Key));
                }
            }
            return _relegationMatchWinners;
        }
        /// <summary>
        /// Each tier maps to the aggregate loser of the tie between the configured positions
        /// (elements 0 and 1); as with the winners, ID 87 yields an empty list.
        /// </summary>
        public override Dictionary<ILeague, List<Club>> GetRelegationLosersPerLeague()
        {
            Dictionary<ILeague, List<IMatch>> _relegationMatches = RelegationMatches;
            Dictionary<ILeague, List<Club>> _relegationMatchLosers = new Dictionary<ILeague, List<Club>>();

            foreach (KeyValuePair<ILeague, List<IMatch>> _elementPair in _relegationMatches)
            {
                _relegationMatchLosers.Add(_elementPair.Key, new List<Club>());
                if (_elementPair.Key.ID != 87)
                {
                    _relegationMatchLosers[_elementPair.Key].Add(ReturnLoserRelegationLegs(_relegationMatches[_elementPair.Key][0], _relegationMatches[_elementPair.Key][1],_elementPair.Key));
                }
            }
            return _relegationMatchLosers;
        }
        /// <summary>
        /// Each tier is paired against its own current match day. Calling this before a stage's
        /// first day leaves that stage's fixtures as the scheduler created them, with no clubs set.
        /// </summary>
        public override void UpdateRelegationMatches()
        {
            SetRelegationPairsForLeague(RootLeague.ChildLeagues[0] as League);
            SetRelegationPairsForLeague(RootLeague.ChildLeagues[0].ChildLeagues[0] as League);
        }

        /// <summary>
        /// Each stage is filled once the current matchday reaches its first day and, except for the
        /// semi-final draw, is rewritten on every later call. It only stays stable if the standings and results it reads no longer
        /// change.
        /// </summary>
        private void SetRelegationPairsForLeague(League league)
        {
            // The play-off uses six days. Days 0 and 1 hold a two-legged tie between the
            // configured positions, plus single games between 5th and 8th and between 6th and 7th.
            // Days 2 and 3 hold two two-legged semi-finals, and days 4 and 5 hold the two-legged
            // final. A non-empty index list needs five entries for the stage checks below and six
            // once the final is paired; the ranking needs at least eight clubs.
            int _currentMatchDay = league.CurrentMatchDayCount;
            List<Club> _rankedClubs = league.GetRankedClubs();
            List<int> _relegationMatchDayIndices = league.Ruleset.Scheduler.GetRelegationMatchDayIndices();
            List<int> _relegationDecentPositions = GetDecentRelegationPositions(league);
            if (_relegationMatchDayIndices != null && _relegationMatchDayIndices.Count > 0)
            {
                if (_currentMatchDay >= _relegationMatchDayIndices[0])
                {
                    // Both legs use the same two clubs with home and away swapped; the aggregate
                    // helpers rely on this swap and read the second leg's clubs to name the
                    // result.
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0].HomeClub = _rankedClubs[_relegationDecentPositions[0]];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0].AwayClub = _rankedClubs[_relegationDecentPositions[1]];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][0].HomeClub = _rankedClubs[_relegationDecentPositions[1]];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][0].AwayClub = _rankedClubs[_relegationDecentPositions[0]];
                    // Ranking indices 4 to 7 are places 5 to 8. Draws are switched off on these
                    // single games, whose Winner the semi-final draw reads.
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][1].HomeClub = _rankedClubs[4];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][1].AwayClub = _rankedClubs[7];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][1].GetResultData().IsDrawAllowed = false;
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][1].HomeClub = _rankedClubs[5];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][1].AwayClub = _rankedClubs[6];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][1].GetResultData().IsDrawAllowed = false;
                }
                // The draw happens from the first semi-final day up to, but not including, the
                // second. With play-off days 35 to 40, only a current match day of 37 redraws.
                if (_currentMatchDay >= _relegationMatchDayIndices[2] && _currentMatchDay < _relegationMatchDayIndices[3])
                {
                    // The semi-finalists are the two single-game winners plus ranking indices 2
                    // and 3, i.e. third and fourth place.
                    Club[] _openClubs = new Club[] { league.Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][1].Winner, league.Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][1].Winner, _rankedClubs[2], _rankedClubs[3] };
                    // The draw is shuffled again on every call that reaches this stage, so the
                    // pairings can change until the first semi-final leg's day has passed.
                    _openClubs.Shuffle();
                    // The pairs are _openClubs 0 against 1 and 2 against 3, each with home and
                    // away swapped between days 2 and 3.
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0].HomeClub = _openClubs[0];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0].AwayClub = _openClubs[1];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][0].HomeClub = _openClubs[1];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][0].AwayClub = _openClubs[0];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1].HomeClub = _openClubs[2];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1].AwayClub = _openClubs[3];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][1].HomeClub = _openClubs[3];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][1].AwayClub = _openClubs[2];
                }
                // The final is rewritten on every call from this day on, so it follows the
                // semi-final results as they stand; a level aggregate goes to the second leg's
                // home club.
                if (_currentMatchDay >= _relegationMatchDayIndices[4])
                {
                    Club[] _finalRelegationClubs = new Club[] { ReturnWinnerOfRelegationLegs(league.Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0], league.Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][0], league), ReturnWinnerOfRelegationLegs(league.Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1], league.Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][1], league) };
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0].HomeClub = _finalRelegationClubs[0];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0].AwayClub = _finalRelegationClubs[1];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[5]][0].HomeClub = _finalRelegationClubs[1];
                    league.Schedule.PairingsPerDay[_relegationMatchDayIndices[5]][0].AwayClub = _finalRelegationClubs[0];
                }
            }
        }

        /// <summary>
        /// The league of the match's first club decides which schedule is checked: SecondLeague
        /// uses the second tier, and any other league uses the third. If the match is a second leg,
        /// found by that tier's second-leg home club equalling Clubs[0], and its winner differs
        /// from the first leg's, the first leg's result is kept for a combined check.
        /// </summary>
        public override bool IsRelegationResultValid(MatchData currentMatchData)
        {
            List<int> _relegationMatchDayIndices = (RootLeague.ChildLeagues[0].Ruleset.Scheduler as SeriaAScheduler).GetRelegationMatchDayIndices();
            MatchData _firstRelegationMatch = null;

            if (currentMatchData.Clubs[0].CurrentLeague.GetLeagueID() == RulesStore.LeagueID.SecondLeague)// second league 
            {
                if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][0].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0].GetResultData();
                    }
                }
                // The day-1 check above stands alone, while the semi-final and final checks form
                // one chain. A match found by both keeps the later first leg.
                if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][0].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0].GetResultData();
                    }
                }
                else if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][1].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1].GetResultData();
                    }
                }
                else if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[5]][0].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0].GetResultData();
                    }
                }
            }
            else// first league
            {
                if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[1]][0].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[0]][0].GetResultData();
                    }
                }
                if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][0].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][0].GetResultData();
                    }
                }
                else if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[3]][1].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[2]][1].GetResultData();
                    }
                }
                else if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[5]][0].HomeClub == currentMatchData.Clubs[0])
                {
                    if (RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0].Winner != currentMatchData.Winner)
                    {
                        _firstRelegationMatch = RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[_relegationMatchDayIndices[4]][0].GetResultData();
                    }
                }
            }

            if (_firstRelegationMatch != null)
            {
                if (IsWinnerOfBothMatchesFound(_firstRelegationMatch, currentMatchData) != null)
                {
                    return true;//either draw (#penalties required) or relegation round qualification determined, go for it.
                }
            }
            // Reached with no stored first leg: single games, first legs, and second legs won by
            // the same club as the first leg. These pass only with a Winner, so two drawn legs,
            // whose null winners compare equal, return false.
            if(_firstRelegationMatch == null && currentMatchData.Winner != null)
            {
                return true;//just the match is played, show winner.
            }
            return false;
        }

        /// <summary>
        /// Compares the first leg's Goals[0] plus the second leg's Goals[1] with the reverse sum.
        /// Because the legs swap home and away, these are the aggregates of the first leg's host
        /// and of the second leg's home club. For example, 2–1 then 1–1 gives 3 against 2, so the
        /// second leg's away club wins. 1–0 then 1–0 gives 1 against 1, which logs a warning and
        /// goes to the second leg's home club. If the chosen club is unset, the league's
        /// third-ranked club is returned, which needs league to be passed.
        /// </summary>
        private Club ReturnWinnerOfRelegationLegs(IMatch firstMatch, IMatch secondMatch, ILeague league = null)
        {
            int _currentLeagueHomeClubGoals = firstMatch.GetResultData().Goals[0] + secondMatch.GetResultData().Goals[1];
            Club _winner;
            int _lowerLeagueHomeClubGoals = firstMatch.GetResultData().Goals[1] + secondMatch.GetResultData().Goals[0];
            if (_currentLeagueHomeClubGoals > _lowerLeagueHomeClubGoals)
            {
                _winner = secondMatch.AwayClub;
            }
            else
            {
                _winner = secondMatch.HomeClub;
            }
            if (_currentLeagueHomeClubGoals == _lowerLeagueHomeClubGoals)
            {
                Debug.LogWarning("No winner was determined in the relegation matches.");
            }
            if (_winner == null)
            {
                _winner = league.GetRankedClubs()[2];
            }
            return _winner;
        }
        /// <summary>
        /// Mirrors the winner helper. The second leg's home club loses when the first leg's host
        /// has the larger aggregate; otherwise the away club loses, including on a level aggregate.
        /// An unset club falls back to ranking index 14, the 15th-placed club.
        /// </summary>
        private Club ReturnLoserRelegationLegs(IMatch firstMatch, IMatch secondMatch, ILeague league = null)
        {
            int _currentLeagueHomeClubGoals = firstMatch.GetResultData().Goals[0] + secondMatch.GetResultData().Goals[1];
            Club _loser;
            int _lowerLeagueHomeClubGoals = firstMatch.GetResultData().Goals[1] + secondMatch.GetResultData().Goals[0];
            if (_currentLeagueHomeClubGoals > _lowerLeagueHomeClubGoals)
            {
                _loser = secondMatch.HomeClub;
            }
            else
            {
                _loser = secondMatch.AwayClub;
            }
            if (_currentLeagueHomeClubGoals == _lowerLeagueHomeClubGoals)
            {
                Debug.LogWarning("No loser was determined in the relegation matches.");
            }
            if (_loser == null)
            {
                _loser = league.GetRankedClubs()[14];
            }
            return _loser;
        }
        /// <summary>
        /// Turns configured places, counted from the bottom of the table, into ranking indices.
        /// With 20 clubs, places 3 and 4 become indices 17 and 16, i.e. 18th and 17th. The order of
        /// the configured list decides which club hosts the first leg.
        /// </summary>
        private List<int> GetDecentRelegationPositions(ILeague league)
        {
            List<int> _shapedRelegationPositions = GameDesignData.League.GetLeagueData(league).RelegationDecentPlaces;
            List<int> _decentRelegationPositions = new List<int>();
            foreach (int _position in _shapedRelegationPositions)
            {
                _decentRelegationPositions.Add(league.Group.Count - _position);
            }
            return _decentRelegationPositions;
        }
        private int GetCurrentMatchDayOfCurrentLeague(ILeague league)
        {
            return league.CurrentMatchDayCount;
        }

        /// <summary>
        /// Writes the whole table as one multi-line error-level log entry, with one line per club
        /// giving its rank, ID and name.
        /// </summary>
        private void DebugLeagueStandings(ILeague league)
        {
            string _linebreak = Environment.NewLine;
            string _leagueStandings = "Ranking at MatchDay: " + league.CurrentMatchDayCount + _linebreak;
            foreach (Club _club in league.GetRankedClubs())
            {
                _leagueStandings = _leagueStandings + _club.CurrentRankInLeague + ".  ID: " + _club.ID + " - " + _club.Name + _linebreak;
            }
            Debug.LogError(_leagueStandings);
        }
    }
}
