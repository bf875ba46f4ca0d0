/*
 * Moves winners forward through a Copa del Rey that runs as a NatCup, working on the shared
 * Schedule.PairingsPerDay. IsCupRoundResultValid decides whether a played match settles its tie,
 * and for the two-legged ties of days 5 and 6 it places the deciding club into the single match on
 * day 7. UpdatePairingsForNextCupRound fills the current day's empty club slots with the previous
 * day's winners in slot order, then resets the tournament's per-match winner table and match
 * index.
 */
using System;
using System.Collections.Generic;

namespace LeaguesV2.CopaDelRey
{
    public class CopaDelReyFinalizer : CompetitionFinalizerBase
    {
        public CopaDelReyFinalizer(ICompetitionBase rootLeague) : base(rootLeague) { }

        public override bool IsCupRoundResultValid(MatchData currentMatchData)
        {
            // Stays null unless the current match comes after both day 5 ties and its home club
            // plays in one of them; it then holds that tie's day 5 result.
            MatchData MatchA = null;
            IMatch MatchAPairing = (RootLeague as NatCup).Schedule.PairingsPerDay[5][0];
            IMatch MatchBPairing = (RootLeague as NatCup).Schedule.PairingsPerDay[5][1];
            if (MatchBPairing.GetResultData().MatchDayIndex < currentMatchData.MatchDayIndex && MatchAPairing.GetResultData().MatchDayIndex < currentMatchData.MatchDayIndex)
            {
                // The tie is matched on the current home club against both clubs of each day 5
                // pairing, because the return leg swaps home and away.
                if (currentMatchData.Clubs[0] == MatchAPairing.HomeClub
                    || currentMatchData.Clubs[0] == MatchAPairing.AwayClub)
                {
                    MatchA = MatchAPairing.GetResultData();
                }
                else if (currentMatchData.Clubs[0] == MatchBPairing.HomeClub
                    || currentMatchData.Clubs[0] == MatchBPairing.AwayClub)
                {
                    MatchA = MatchBPairing.GetResultData();
                }
            }
            // A non-null club from IsWinnerOfBothMatchesFound goes into the first free side of the
            // day 7 match, home before away, so the tie settled first supplies the home club. If
            // both sides are already set, nothing is written and true is still returned.
            if (MatchA != null && IsWinnerOfBothMatchesFound(MatchA, currentMatchData) != null)
            {
                if ((RootLeague as NatCup).Schedule.PairingsPerDay[7][0].HomeClub == null)
                {
                    (RootLeague as NatCup).Schedule.PairingsPerDay[7][0].HomeClub = IsWinnerOfBothMatchesFound(MatchA, currentMatchData);
                }
                else if ((RootLeague as NatCup).Schedule.PairingsPerDay[7][0].AwayClub == null)
                {
                    (RootLeague as NatCup).Schedule.PairingsPerDay[7][0].AwayClub = IsWinnerOfBothMatchesFound(MatchA, currentMatchData);
                }
                return true;
            }
            else if (MatchA == null && currentMatchData.Winner != null)
            {
                // A match not linked to a day 5 tie counts as valid once it has a Winner.
                return true;
            }
            // A linked match with no club from IsWinnerOfBothMatchesFound, or any other match
            // without a Winner, is not valid.
            return false;

        }
        public override void UpdatePairingsForNextCupRound()
        {
            NatCup _tournament = (RootLeague as NatCup);
            if (_tournament.Schedule.PairingsPerDay.ContainsKey(_tournament.GetCurrentMatchDayCount()))
            {
                int _currentWinnerIndex = 0;
                int currentMatchDayCount = _tournament.GetCurrentMatchDayCount();
                // _currentWinnerIndex walks this list in order, so it must hold at least as many
                // clubs as there are empty sides to fill, or indexing throws.
                List<Club> _cupWinners = _tournament.GetWinnersOfPreviousRound(currentMatchDayCount - 1);
                // Each empty day 5 slot gets two consecutive winners, and the day 6 slot at the
                // same index gets the reverse fixture. Example: winners [W1, W2, W3, W4] give W1 v
                // W2 and W3 v W4 on day 5, and W2 v W1 and W4 v W3 on day 6.
                if (currentMatchDayCount == 5)
                {
                    for (int i = 0; i < _tournament.Schedule.PairingsPerDay[currentMatchDayCount].Count; i++)
                    {
                        if (_tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].HomeClub == null
                            && _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].AwayClub == null)
                        {
                            _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i] = new Match(_cupWinners[_currentWinnerIndex], _cupWinners[_currentWinnerIndex + 1], _tournament.GetCurrentMatchDayCount(), _tournament);
                            _tournament.Schedule.PairingsPerDay[currentMatchDayCount + 1][i] = new Match(_cupWinners[_currentWinnerIndex + 1], _cupWinners[_currentWinnerIndex], _tournament.GetCurrentMatchDayCount() + 1, _tournament);
                            _currentWinnerIndex += 2;
                        }
                    }
                }
                else
                if (currentMatchDayCount < 5)
                {
                    // Before day 5, each slot is rebuilt as a new Match for the current day: a
                    // club already placed keeps its side and each empty side takes the next
                    // winner. Example: [A v empty, empty v empty] with winners [W1, W2, W3]
                    // becomes A v W1 and W2 v W3.
                    for (int i = 0; i < _tournament.Schedule.PairingsPerDay[currentMatchDayCount].Count; i++)
                    {
                        if (_tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].HomeClub != null && _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].AwayClub != null)
                        {
                            _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i] = new Match(_tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].HomeClub, _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].AwayClub, _tournament.GetCurrentMatchDayCount(), _tournament);
                        }
                        else if (_tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].HomeClub != null)
                        {
                            _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i] = new Match(_tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].HomeClub, _cupWinners[_currentWinnerIndex], _tournament.GetCurrentMatchDayCount(), _tournament);
                            _currentWinnerIndex++;
                        }
                        else
                        if (_tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].AwayClub != null)
                        {
                            _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i] = new Match(_cupWinners[_currentWinnerIndex], _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i].AwayClub, _tournament.GetCurrentMatchDayCount(), _tournament);
                            _currentWinnerIndex++;
                        }
                        else
                        {
                            _tournament.Schedule.PairingsPerDay[currentMatchDayCount][i] = new Match(_cupWinners[_currentWinnerIndex], _cupWinners[_currentWinnerIndex + 1], _tournament.GetCurrentMatchDayCount(), _tournament);
                            _currentWinnerIndex += 2;
                        }
                    }
                }
                string TempWinners = "Winners for next Matchup" + Environment.NewLine;
                foreach (KeyValuePair<int, Club> kvp in _tournament.TemporaryWinnersPerMatch)
                {
                    TempWinners += kvp.Key + " Match Winner is: " + kvp.Value.Name + Environment.NewLine;
                }
                string pr = "Pairings for next Matchup: " + _tournament.GetCurrentMatchDayCount() + Environment.NewLine;
                foreach (IMatch match1 in _tournament.Schedule.PairingsPerDay[_tournament.GetCurrentMatchDayCount()])
                {
                    pr += (match1.HomeClub != null ? match1.HomeClub.Name : "Null") + " vs " + (match1.AwayClub != null ? match1.AwayClub.Name : "Null") + Environment.NewLine;
                }
                // Clearing the winner table and setting the match index back to 1 lets the new
                // round record its results from its first match.
                _tournament.TemporaryWinnersPerMatch = new();
                _tournament.currentMatchIndex = 1;
            }
        }
    }
}
