/*
 * Builds fixture tables for knockout and round-robin competitions, and plays a matchday's fixtures
 * for leagues and both cup types. The pairing methods clear a caller-supplied dictionary keyed by
 * round number and fill it with Match objects; inside them, clubs are referred to by their
 * position in the group and -1 marks a bye. The compute methods skip any match with a missing club
 * and hand the user's own match to SetUserMatchData. They simulate every other match with
 * ComputeMatch and record it through the private statistics helpers. Each cup call also moves the
 * cup's match index and matchday counter forward.
 */
using LeaguesV2;
using System;
using System.Collections.Generic;
using System.Linq;
using DorlaRen.Math;
using UnityEngine;
using StateMachines;

public class CompetitionSetupHelper
{
    /// <summary>
    /// Creates null-club placeholder matches for every round, then fills round 1 by pairing pot 1
    /// with pot 2 by position, so each club from the stronger half meets one from the weaker half.
    /// </summary>
    public static Dictionary<int, List<IMatch>> SetPairingsOneLeggedKO(List<Club> Group, Dictionary<int, List<IMatch>> result, CompetitionBase competition)
    {
        result.Clear();

        // The round count is derived from the constant 64, not from the group size, so rounds
        // beyond the group's needs end up with no matches.
        int logarithmRoundN = (int)Math.Log(64, 2);

        //Pots
        List<List<int>> pot = SetupPots(Group);

        //GenerateResult
        int nextCount = MathExtension.IsEven(Group.Count) ? Group.Count : Group.Count + 1;
        // Round i gets nextCount / 2 placeholders, then nextCount halves by integer division: 10
        // clubs give rounds of 5, 2 and 1 matches, and the remaining rounds are empty.
        for (int i = 1; i <= logarithmRoundN; i++)
        {
            result.Add(i, new List<IMatch>());

            for (int j = 0; j < (nextCount / 2); j++)
            {
                result[i].Add(new Match(null, null, i, competition));
            }
            nextCount /= 2;
        }

        //Result pairings
        for (int i = 0; i < result[1].Count; i++)
        {
            // A -1 from the odd-count pot is the bye and leaves the away club empty.
            result[1][i] = new Match(Group[pot[0][i]], pot[1][i] == -1 ? null : Group[pot[1][i]], 1, competition);
        }
        return result;
    }

    /// <summary>
    /// Sorts club indices by professional squad strength, splits them into a stronger and a weaker
    /// half, then shuffles each half without moving clubs between pots. Example: 5 clubs ranked
    /// 3,0,4,1,2 become 3,0,4,1,2,-1, giving pot 1 {3,0,4} and pot 2 {1,2,-1}. Because -1 is
    /// appended after sorting, it always lands in the weaker pot, so only the away side can be a
    /// bye.
    /// </summary>
    private static List<List<int>> SetupPots(List<Club> Group)
    {
        List<int> pot1 = new List<int>();
        List<int> pot2 = new List<int>();

        List<int> ids = new List<int>();
        for (int i = 0; i < Group.Count; i++)
        {
            ids.Add(i);
        }
        ids = ids.OrderByDescending(p => Group[p].GetStrengthDummy(Club.SquadType.Professional)).ToList();

        //Inject -1 is going to be dummy
        if (!MathExtension.IsEven(Group.Count))
        {
            ids.Add(-1);
        }

        for (int i = 0, half = ids.Count / 2; i < half; i++)
        {
            pot1.Add(ids[i]);
            pot2.Add(ids[i + half]);
        }

        pot1.FisherYatesShuffle();
        pot2.FisherYatesShuffle();
        return new List<List<int>> { pot1, pot2 };
    }

    /// <summary>
    /// Works like ComputeLeagueMatches, except that every match is simulated under the single
    /// matchDay argument instead of its own MatchDayIndex.
    /// </summary>
    public static Dictionary<IMatch, MatchData> ComputeRelegationMatches(Club TheUserClub, MatchManager matchManager, ILeague league, IEnumerable<IMatch> matches, int matchDay)
    {
        Dictionary<IMatch, MatchData> ComputedMatches = new Dictionary<IMatch, MatchData>();
        foreach (var match in matches)
        {
            if (match.HomeClub == null || match.AwayClub == null)
                continue;

            if (match.HomeClub == TheUserClub || match.AwayClub == TheUserClub)
            {
                matchManager.SetUserMatchData(new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), matchDay, true, league.Type, league);
            }
            else
            {
                var res = matchManager.ComputeMatch(new KeyValuePair<Club, Club>(
                    match.HomeClub,
                    match.AwayClub),
                    matchDay, true, league.Type, league);

                UpdateStatistics(new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), res, league);
                ComputedMatches[match] = res;
            }
        }
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SetDirty();
        return ComputedMatches;
    }

    /// <summary>
    /// Simulates a batch of league fixtures, each under its own MatchDayIndex; the returned
    /// dictionary holds only the simulated matches, so byes and the user's match are absent.
    /// </summary>
    public static Dictionary<IMatch, MatchData> ComputeLeagueMatches(Club TheUserClub, MatchManager matchManager, ILeague league, IEnumerable<IMatch> matches)
    {
        Dictionary<IMatch, MatchData> ComputedMatches = new Dictionary<IMatch, MatchData>();
        foreach (var match in matches)
        {
            if (match.HomeClub == null || match.AwayClub == null)
                continue;

            if (match.HomeClub == TheUserClub || match.AwayClub == TheUserClub)
            {
                matchManager.SetUserMatchData(new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), match.MatchDayIndex, true, league.Type, league);
            }
            else
            {
                var res = matchManager.ComputeMatch(new KeyValuePair<Club, Club>(
                    match.HomeClub,
                    match.AwayClub),
                        match.MatchDayIndex, true, league.Type, league);

                UpdateStatistics(new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), res, league);

                ComputedMatches[match] = res;
            }
        }
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SetDirty();
        return ComputedMatches;
    }

    //Rotate -> move second element to the end: (0, 1, 2) -> (0, 2, 1) (1, 0, 2) -> (1, 2, 0) (2, 0, 1) -> (2, 1, 0)
    public static List<int> RotateClubsIds(List<int> group)
    {
        // Changes the passed list and returns the same instance; index 0 stays fixed, which lets
        // SetPairingsRoundRobin cycle every other entry past it. The list needs at least two
        // entries.
        int movedId = group[1];
        group.RemoveAt(1);
        group.Add(movedId);
        return group;
    }

    /// <summary>
    /// Builds a double round robin with n the club count rounded up to even: rounds 1 to n-1 form
    /// the first half, and rounds n to 2n-2 repeat each pairing with home and away swapped. Any
    /// pair containing the -1 entry is dropped, so that club rests that round.
    /// </summary>
    public static Dictionary<int, List<IMatch>> SetPairingsRoundRobin(List<Club> Group, Dictionary<int, List<IMatch>> result, ICompetitionBase competition)
    {
        result.Clear();
        List<int> clubIds = new List<int>();

        for (int i = 0; i < Group.Count; i++)
        {
            clubIds.Add(i);
        }

        if (!MathExtension.IsEven(Group.Count))
            clubIds.Add(-1);

        int countTemp = MathExtension.IsEven(Group.Count) ? Group.Count : Group.Count + 1;

        // Equals countTemp - 1, the total pairings divided by the matches per round; for example,
        // 6 clubs give 15 / 3 = 5 rounds.
        int NumberRounds = ((countTemp * (countTemp - 1) / 2) / (countTemp / 2));
        for (int i = 1; i <= NumberRounds; i++)
        {
            result.Add(i, new List<IMatch>());
            result.Add(i + NumberRounds, new List<IMatch>());

            for (int j = 0; j < (countTemp / 2); j++)
            {
                // Position j meets its mirror countTemp-1-j; even rounds put the mirrored club at
                // home and odd rounds the club at j. With 4 clubs, round 1 is 0-3 and 1-2, the
                // rotation gives 0,2,3,1, and round 2 is 1-0 and 3-2.
                if (i % 2 == 0)
                {
                    if (clubIds[(countTemp - 1) - j] != -1 && clubIds[j] != -1)
                    {
                        result[i].Add(new Match(Group[clubIds[(countTemp - 1) - j]], Group[clubIds[j]], i, competition));
                        result[i + NumberRounds].Add(new Match(Group[clubIds[j]], Group[clubIds[(countTemp - 1) - j]], i + NumberRounds, competition));
                    }
                }
                else
                {
                    if (clubIds[(countTemp - 1) - j] != -1 && clubIds[j] != -1)
                    {
                        result[i + NumberRounds].Add(new Match(Group[clubIds[(countTemp - 1) - j]], Group[clubIds[j]], i + NumberRounds, competition));
                        result[i].Add(new Match(Group[clubIds[j]], Group[clubIds[(countTemp - 1) - j]], i, competition));
                    }
                }
            }
            clubIds = RotateClubsIds(clubIds);
        }
        return result;
    }

    /// <summary>
    /// Adds the result to the league, dated with the current calendar date, unless a valid user
    /// lineup exists and this MatchData is the user's own match data.
    /// </summary>
    private static void UpdateStatistics(KeyValuePair<Club, Club> pairing, MatchData matchStats, ILeague league)
    {
        if (!GameManager.Instance.MatchMgr.IsLineUpValid || GameManager.Instance.MatchMgr.UserMatchData != matchStats)
            league.AddResult(matchStats, GameManager.Instance.Calendar.GetCurrentDate());
    }

    /// <summary>
    /// currentMatchIndex advances once per played match and is also the key under which the winner
    /// is stored. Byes are skipped before the increment, so they use no index.
    /// </summary>
    public static void ComputeMatchWeekAmCup(Club TheUserClub, MatchManager matchManager, AmCup AmCup)
    {
        foreach (var match in AmCup.GetCurrentPairings())
        {
            if (match.HomeClub == null || match.AwayClub == null)
                continue;

            if (match.HomeClub == TheUserClub || match.AwayClub == TheUserClub)
            {
                matchManager.SetUserMatchData(new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), AmCup.GetCurrentMatchDayCount(), true, RulesStore.LeagueID.NationalCup, AmCup, false);
            }
            else
            {
                var res = matchManager.ComputeMatch(new KeyValuePair<Club, Club>(
                    match.HomeClub,
                    match.AwayClub),
                    AmCup.GetCurrentMatchDayCount(), true, RulesStore.LeagueID.AmateurCup, AmCup, false);

                updateStatistics(AmCup.GetCurrentMatchDayCount(), new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), res, AmCup);
            }
            if (match.HomeClub == TheUserClub || match.AwayClub == TheUserClub)
                AmCup.userMatchIndex = AmCup.currentMatchIndex;
            AmCup.currentMatchIndex++;
        }

        // The check runs only after the whole matchday is processed, so if it throws, indices and
        // statistics have already changed and UpdateCurrentMatchDayCount is not reached.
        if (TheUserClub.CurrentAMCup != null && TheUserClub.CurrentAMCup != AmCup)
            throw new System.Exception("AmCup of Club differs of competitionmanagers AmCup. this should never happen.");

        AmCup.UpdateCurrentMatchDayCount();
    }

    /// <summary>
    /// Under the same guard as UpdateStatistics, files the result under the matchday, updates
    /// standings, adds one reached round for the winner and records the winner at the current match
    /// index.
    /// </summary>
    private static void updateStatistics(int MatchDayCount, KeyValuePair<Club, Club> pairing, MatchData matchStats, AmCup amCup)
    {
        if (!GameManager.Instance.MatchMgr.IsLineUpValid || GameManager.Instance.MatchMgr.UserMatchData != matchStats)
        {
            amCup.LatestStatistics.AddStatistics(MatchDayCount, pairing, matchStats);
            amCup.LatestStatistics.UpdateStandings(matchStats);
            amCup.ClubReachedRound[matchStats.Winner] += 1;
            amCup.TemporaryWinnersPerMatch.Add(amCup.currentMatchIndex, matchStats.Winner);
        }
    }

    /// <summary>
    /// Follows the same flow as ComputeMatchWeekAmCup, using NationalCup as the league ID for both
    /// the user's match and the simulated ones.
    /// </summary>
    public static void ComputeMatchWeekNatCup(Club TheUserClub, MatchManager matchManager, NatCup NatCup)
    {
        foreach (var match in NatCup.GetCurrentPairings())
        {
            if (match.HomeClub == null || match.AwayClub == null)
                continue;

            if (match.HomeClub == TheUserClub || match.AwayClub == TheUserClub)
            {
                matchManager.SetUserMatchData(new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), NatCup.GetCurrentMatchDayCount(), true, RulesStore.LeagueID.NationalCup, NatCup, false);
            }
            else
            {
                var res = matchManager.ComputeMatch(new KeyValuePair<Club, Club>(
                    match.HomeClub,
                    match.AwayClub),
                        NatCup.GetCurrentMatchDayCount(), true, RulesStore.LeagueID.NationalCup, NatCup, false);
                updateStatistics(NatCup.GetCurrentMatchDayCount(), new KeyValuePair<Club, Club>(match.HomeClub, match.AwayClub), res, NatCup);
            }
            if (match.HomeClub == TheUserClub || match.AwayClub == TheUserClub)
                NatCup.userMatchIndex = NatCup.currentMatchIndex;
            NatCup.currentMatchIndex++;
        }

        if (TheUserClub.CurrentNatCup != null && TheUserClub.CurrentNatCup != NatCup)
            throw new System.Exception("natCup of Club differs of competitionmanagers natcup. this should never happen.");

        NatCup.UpdateCurrentMatchDayCount();
    }

    private static void updateStatistics(int MatchDayCount, KeyValuePair<Club, Club> pairing, MatchData matchStats, NatCup natCup)
    {
        if (!GameManager.Instance.MatchMgr.IsLineUpValid || GameManager.Instance.MatchMgr.UserMatchData != matchStats)
        {
            natCup.LatestStatistics.AddStatistics(MatchDayCount, pairing, matchStats);
            natCup.LatestStatistics.UpdateStandings(matchStats);
            natCup.ClubReachedRound[matchStats.Winner] += 1;
            natCup.TemporaryWinnersPerMatch.Add(natCup.currentMatchIndex, matchStats.Winner);
        }
    }
}
