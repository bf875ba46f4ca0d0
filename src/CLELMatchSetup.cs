/*
 * Runs the draw and the match play for one stage of the owning CLEL object. PotSetup takes the
 * draw list's clubs for a stage, sorts them, gives one club a bye if their count is odd, fills
 * pots in ranking order and shuffles each pot. Draw then turns the pots either into groups with a
 * double round robin schedule or directly into pairings keyed by index and route. PlayClMatch
 * plays one group matchday or every pairing, writes the results into the owner's CLELStatistics
 * standings and rebuilds CurrentStageRanking, which GetCurrentStageWinners reads afterwards. Pots,
 * groups, progressions, standings and rankings all live on clel, so the order is draw, then play,
 * then read winners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Apart from RouteList it keeps no draw or match state of its own and writes pots, groups,
/// progressions and rankings back to the owner.
/// </summary>
public class CLELMatchSetup
{
    // used for anything in the match. Create match, determine score and so on.
    private CLEL clel;
    /// <summary>
    /// Taken from the owner at construction; only its CurrentMode is read, in DeterminePotSize.
    /// </summary>
    private CLELControl control;
    /// <summary>
    /// Debug display that receives groups and rankings after each update; resolved once in the
    /// constructor.
    /// </summary>
    private CLELDebug debugHelp;
    /// <summary>
    /// Route of each pairing put into the ranking lists, rebuilt on every ranking update and handed
    /// with them to the debug display.
    /// </summary>
    private List<CLELControl.Route> RouteList;

    public CLELMatchSetup(CLEL mother)
    {
        // GameObject.Find returns null when no active object is named GameManager, so this
        // constructor needs that scene object to exist.
        debugHelp = GameObject.Find("GameManager").GetComponentInChildren<CLELDebug>();
        this.clel = mother;
        control = mother.control;
        // Starting empty means GetCurrentStageWinners returns an empty dictionary until a round
        // has been played.
        clel.CurrentStageRanking = new List<ListWrapper<Club>>();
    }

    /// <summary>
    /// Group stages in the group phase mode use four pots, one club per pot per group; every other
    /// combination uses two pots, so clubs are paired one from each.
    /// </summary>
    public int DeterminePotSize(Uefa.Progression p)
    {
        if (control.CurrentMode == CLELControl.Mode.GroupPhase && p == Uefa.Progression.CL_GroupStage)
            return 4;
        else if (control.CurrentMode == CLELControl.Mode.GroupPhase && p == Uefa.Progression.EL_GroupStage)
            return 4;
        else
            return 2;
    }


    public KeyValuePair<Club, Uefa.Progression> HandleBye(List<KeyValuePair<Club, Uefa.Progression>> StageList, int potCount, CLELControl.ByeRule byeRule)
    {
        // Worked example: 9 clubs over 2 pots gives potSize 4, so the first pot spans indexes 0-3
        // and the second 4-7, with index 8 left over.
        int potSize = (int)Math.Floor((float)StageList.Count / (float)potCount);

        // Random.Range with int arguments excludes its maximum, so for potSize 4 the seeded index
        // is 0, 1 or 2 and the unseeded one, Range(4, 7), is 4, 5 or 6.
        int seededWinner = UnityEngine.Random.Range(0, potSize - 1);
        int unseededWinner = UnityEngine.Random.Range(potSize, potSize * potCount - 1);

        switch (byeRule)
        {
            case CLELControl.ByeRule.worstClub:
                // PotSetup sorts StageList by UefaPoints.Compare first, so this is whichever club
                // that ordering puts last.
                return StageList[StageList.Count - 1];

            case CLELControl.ByeRule.unseeded:
                return StageList[unseededWinner];

            case CLELControl.ByeRule.seeded:
                return StageList[seededWinner];

            default:
                // An unhandled rule value aborts the draw instead of picking a club.
                throw new System.Exception("Bye Rule not found.");
        }
    }

    public void MarkClubForBye(Dictionary<Club, Uefa.Progression> DrawList, List<KeyValuePair<Club, Uefa.Progression>> StageList, CLELControl.ByeRule byeRule, int potCount)
    {
        KeyValuePair<Club, Uefa.Progression> winner;
        winner = HandleBye(StageList, potCount, byeRule);

        // Removing the bye club from StageList before the pots are filled leaves an even count, so
        // every remaining club gets an opponent.
        if (winner.Key != null)
        {
            // The bye counts as a win and moves the club on without a match.
            clel.IncrementProgression(winner, Win: true);
            StageList.Remove(winner);
        }
    }

    public Dictionary<int, List<Club>> DistributeClubsToPots(Dictionary<int, List<Club>> Pots, List<KeyValuePair<Club, Uefa.Progression>> Contenders)
    {
        // The copy shares the List<Club> instances of Pots, so the caller's pots are filled as
        // well.
        Dictionary<int, List<Club>> newPots = new Dictionary<int, List<Club>>(Pots);
        int count = 0;
        int potCount = Pots.Keys.Count; // amount of pots
        int potSize = (int)Math.Floor((float)Contenders.Count / (float)potCount); // amount of elements in a pot
        int randomIndex = 0;

        Debug.Log("PotCount: " + potCount + " PotSize: " + potSize);

        // Clubs fill the pots in list order, potSize per pot: with 8 contenders and 2 pots,
        // indexes 0-3 go to pot 0; at index 4 randomIndex has reached 4, so count moves to pot 1
        // and randomIndex restarts. More contenders than potCount * potSize would move count past
        // the last pot key and throw KeyNotFoundException.
        foreach (KeyValuePair<Club, Uefa.Progression> club in Contenders)
        {
            if (randomIndex < potSize)
                newPots[count].Add(club.Key);
            else
            {
                count++;
                newPots[count].Add(club.Key);
                randomIndex = 0;
            }
            randomIndex++;
        }

        // The first contender's stage decides which pot set the owner stores; an empty list throws
        // here, and pots of other stages are returned without being stored.
        if (Contenders[0].Value == Uefa.Progression.CL_GroupStage)
            clel.SetPots(newPots, CL: true);

        if (Contenders[0].Value == Uefa.Progression.EL_GroupStage)
            clel.SetPots(newPots, CL: false);


        return newPots;
    }

    public Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> Draw(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairings, Dictionary<Club, Uefa.Progression> DrawList, int potCount, CLELControl.Route way, Uefa.Progression Stage, CLELControl.ByeRule byeRule)
    {
        // Pots come back filled and shuffled; group stages append groups to clel.GetGroups(2),
        // store them and schedule from the stored groups, while other stages pair the pots
        // directly.
        Dictionary<int, List<Club>> Pots = PotSetup(DrawList, potCount, Stage, byeRule);

        Debug.Log("Route is: " + way);

        if (Stage == Uefa.Progression.CL_GroupStage)
        {
            clel.SetGroups(PotsToGroups(Pots, clel.GetGroups(2), potCount));
            return GroupsToPairings(pairings, clel.GetGroups(2), potCount, way);
        }
        else if (Stage == Uefa.Progression.EL_GroupStage)
        {
            clel.SetGroups(PotsToGroups(Pots, clel.GetGroups(2), potCount));
            return GroupsToPairings(pairings, clel.GetGroups(2), potCount, way);
        }
        else
            return PotsToPairings(pairings, Pots, potCount, way);
    }

    /// <summary>
    /// One step of the circle method for round robins: index 0 stays fixed and the club at index 1
    /// moves to the end, e.g. [A,B,C,D] becomes [A,C,D,B]. The list is changed in place and needs
    /// at least two clubs.
    /// </summary>
    public List<Club> RotateClubs(List<Club> group)
    {
        Club movedClub;
        movedClub = group[1]; // shift 1 to end
        group.RemoveAt(1);
        group.Add(movedClub);

        return group;
    }
    public Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> GroupsToPairings(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairs, List<List<Club>> Groups, int potCount, CLELControl.Route way)
    {
        // The incoming dictionary is replaced, so the caller sees the new pairings only through
        // the return value.
        pairs = new Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>>();


        for (int k = 0; k < Groups.Count; k++) // group loop OK
        {
            // This is the same list as Groups[k], so every rotation reorders the stored group too;
            // for four clubs the six rotations bring back the original order.
            List<Club> switchedgroup = Groups[k];
            int current_groupcount = Groups[k].Count; // OK
            // n*(n-1) is the match count of a double round robin; half of it is used as the number
            // of rounds, each with n/2 matches, e.g. 4 clubs give 6 rounds of 2 matches.
            int amount_of_pairings = current_groupcount * (current_groupcount - 1); // OK

            // Counts matches, not rounds: for groups of four, round r gets keys 2r and 2r+1, the
            // numbering PlayClMatch selects for each GroupDay state.
            int matchday_counter = 0;
            for (int j = 0; j < amount_of_pairings / 2; j++) // method to create only groupcount * (groupcount - 1) / 2 matches -> so like it should be (all games)
            {
                // Position i plays its mirror n-1-i; with an odd count the middle club sits out
                // that round.
                for (int i = 0; i < Groups[k].Count / 2; i++) // group halfing -> jedes spiel besteht nur aus 2 leuten
                {
                    // double round robin with: Group vs Group, Rest vs Rest
                    // e.g. 5 Clubs, 20 Matches (2 Matches over halves of pot)
                    if (j >= amount_of_pairings / 2 / 2)
                    {
                        // For four clubs rounds 3 to 5 repeat the fixtures of rounds 0 to 2,
                        // because three rotations restore the order, now with home and away
                        // swapped.
                        pairs.Add(new KeyTuple<int, CLELControl.Route>(matchday_counter++, way), new KeyValuePair<Club, Club>(switchedgroup[current_groupcount - 1 - i], switchedgroup[i]));
                    }
                    else
                    {
                        pairs.Add(new KeyTuple<int, CLELControl.Route>(matchday_counter++, way), new KeyValuePair<Club, Club>(switchedgroup[i], switchedgroup[current_groupcount - 1 - i]));
                    }
                }
                switchedgroup = RotateClubs(switchedgroup);
            }

            // Group bracket is created from ro16 path (first path ( = Red = first group = 0 offset))
            way--;
        }
        return pairs;
    }

    void DebugLogList(string heading, List<KeyValuePair<Club, Uefa.Progression>> theList)
    {
        // Lists each club with its UEFA points of the current season, for logging the order before
        // and after sorting.
        string theString = "";
        foreach (KeyValuePair<Club, Uefa.Progression> club in theList)
        {
            theString += club.Key.Name + " " + club.Key.UefaScore.GetPointsOfSeason(UefaPoints.SeasonOffset.Zero) + " | ";
        }
        Debug.Log(heading + theString);
    }

    private List<KeyValuePair<Club, Uefa.Progression>> DistributeCLClubsToELInRo32(List<KeyValuePair<Club, Uefa.Progression>> CLclubs, List<KeyValuePair<Club, Uefa.Progression>> StageList)
    {
        List<KeyValuePair<Club, Uefa.Progression>> result;
        List<KeyValuePair<Club, Uefa.Progression>> speedBracket = new List<KeyValuePair<Club, Uefa.Progression>>();
        List<KeyValuePair<Club, Uefa.Progression>> deepBracket = new List<KeyValuePair<Club, Uefa.Progression>>();

        DebugLogList("Before Sort: ", CLclubs);
        // Sorts the caller's list in place by stage points; the top four go ahead of the stage
        // clubs and the rest behind them.
        CLclubs.Sort((lhs, rhs) => { return UefaPoints.CompareStagePoints(lhs.Key, rhs.Key); });
        DebugLogList("After Sort: ", CLclubs);

        for (int loopIndex = 0; loopIndex < CLclubs.Count; loopIndex++)
        {
            if (loopIndex < 4)
                speedBracket.Add(CLclubs[loopIndex]);
            else
                deepBracket.Add(CLclubs[loopIndex]);
        }

        // When DistributeClubsToPots splits this list, the front CL clubs land in the first pot
        // and the rest in the last: 8 CL clubs, 24 stage clubs and two pots give pot 0 four CL and
        // 12 stage clubs, and pot 1 12 stage and four CL clubs.
        result = speedBracket.Concat(StageList).Concat(deepBracket).ToList();

        DebugLogList("New Stage List is: ", result);

        return result;
    }

    public Dictionary<int, List<Club>> PotSetup(Dictionary<Club, Uefa.Progression> DrawList, int PotCount, Uefa.Progression Stage, CLELControl.ByeRule byeRule)
    {
        List<KeyValuePair<Club, Uefa.Progression>> StageList = new List<KeyValuePair<Club, Uefa.Progression>>();
        List<KeyValuePair<Club, Uefa.Progression>> CLClubs = new List<KeyValuePair<Club, Uefa.Progression>>();

        // adding the Stage members to StageList, sorting it and filling the pots.
        foreach (KeyValuePair<Club, Uefa.Progression> club in DrawList)
            if (club.Value == Stage)
                StageList.Add(club);


        // Clubs marked EL_CLRo32 are gathered apart and merged only after the stage clubs are
        // sorted.
        if (Stage == Uefa.Progression.EL_Ro32)
        {
            foreach (KeyValuePair<Club, Uefa.Progression> club in DrawList)
                if (club.Value == Uefa.Progression.EL_CLRo32)
                    CLClubs.Add(club);
        }

        // Pot membership follows this ranking, as clubs are cut into pots in this order.
        StageList.Sort((lhs, rhs) => { return UefaPoints.Compare(lhs.Key, rhs.Key); });


        if (Stage == Uefa.Progression.EL_Ro32)
            StageList = DistributeCLClubsToELInRo32(CLClubs, StageList);


        // The bye is taken after the CL clubs are merged, so the parity check covers the whole
        // field.
        if (StageList.Count % 2 != 0) // handling bye
            MarkClubForBye(DrawList, StageList, byeRule, PotCount);

        Dictionary<int, List<Club>> Pots = new Dictionary<int, List<Club>>();

        // Keys 0 to PotCount-1 must exist before distribution, which addresses pots by consecutive
        // number.
        for (int i = 0; i < PotCount; i++)
            Pots[i] = new List<Club>();

        Pots = DistributeClubsToPots(Pots, StageList);

        // Shuffling after filling keeps each club in the pot its ranking earned but randomizes its
        // index, and that index decides its group or opponent.
        for (int i = 0; i < Pots.Count; i++)
            Pots[i].FisherYatesShuffle();

        return Pots;
    }

    /// <summary>
    /// Builds one group per pot index: group j takes the j-th club of every pot, so 4 pots of 8
    /// give 8 groups of 4. Pot 1's size sets the group count, so at least two pots are needed;
    /// groups are appended to the passed list, which is changed and returned.
    /// </summary>
    public List<List<Club>> PotsToGroups(Dictionary<int, List<Club>> Pots, List<List<Club>> Groups, int potCount)
    {
        // adding groups and shuffling enties
        int amount = Pots[1].Count;

        for (int j = 0; j < amount; j++)
        {
            List<Club> inGroup = new List<Club>();

            for (int i = 0; i < potCount; i++)
            {
                inGroup.Add(Pots[i][j]);
            }

            Groups.Add(inGroup);
        }
        debugHelp.UpdateDebugCLELGroups(Groups);
        return Groups;
    }

    /// <summary>
    /// Pairs the j-th clubs of consecutive pots: with two pots Pots[0][j] is at home against
    /// Pots[1][j] under key (j, way). Entries go into the caller's dictionary, which must not
    /// already hold these keys, as Dictionary.Add throws on a duplicate.
    /// </summary>
    public Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> PotsToPairings(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairs, Dictionary<int, List<Club>> Pots, int potCount, CLELControl.Route way)
    {
        int amount = Pots[1].Count;

        for (int j = 0; j < amount; j++)
        {
            Club home = null;

            for (int i = 0; i < potCount; i++)
            {
                // home alternates between empty and set, so pots are used in pairs 0-1, 2-3 and so
                // on.
                if (home == null)
                {
                    home = Pots[i][j];
                }
                else
                {
                    KeyTuple<int, CLELControl.Route> key = new KeyTuple<int, CLELControl.Route>(j, way);
                    pairs.Add(key, new KeyValuePair<Club, Club>(home, Pots[i][j]));
                    home = null;
                }
            }
        }
        return pairs;
    }

    public void PlayClMatch(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairings, CLELControl.State State = CLELControl.State.None)
    {
        // -1 matches no key GroupsToPairings creates; it is kept only when no GroupDay state
        // applies, and then all pairings are played instead.
        int pNumber1 = -1; int pNumber2 = -1; // standard to not match for group playing

        // To always recent matches
        if (State >= CLELControl.State.GroupDay01)
        {
            // Later checks overwrite earlier ones, relying on GroupDay01 to GroupDay06 ascending
            // in the enum: GroupDay0d selects keys 2d-2 and 2d-1, e.g. GroupDay03 gives 4 and 5,
            // and any state after GroupDay06 still gives 10 and 11.
            pNumber1 = 0;
            pNumber2 = 1;
        }
        if (State >= CLELControl.State.GroupDay02)
        {
            pNumber1 = 2;
            pNumber2 = 3;
        }
        if (State >= CLELControl.State.GroupDay03)
        {
            pNumber1 = 4;
            pNumber2 = 5;
        }
        if (State >= CLELControl.State.GroupDay04)
        {
            pNumber1 = 6;
            pNumber2 = 7;
        }
        if (State >= CLELControl.State.GroupDay05)
        {
            pNumber1 = 8;
            pNumber2 = 9;
        }
        if (State >= CLELControl.State.GroupDay06)
        {
            pNumber1 = 10;
            pNumber2 = 11;
        }

        // None is excluded explicitly; every other state before GroupDay01 plays all pairings.
        if (State != CLELControl.State.None && State >= CLELControl.State.GroupDay01)
            PlayCLGroupMatch(pairings, pNumber1, pNumber2);
        else
            PlayCLNormalMatch(pairings);
    }

    /// <summary>
    /// Each group's schedule uses the same key numbers and differs only by route, so for groups of
    /// four both keys select one matchday across all groups.
    /// </summary>
    public void PlayCLGroupMatch(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairings, int pNumber1, int pNumber2)
    {
        foreach (var pair in pairings)
        {
            if (pair.Key.Item1 == pNumber1 || pair.Key.Item1 == pNumber2)
            {
                // matchday ok till here
                MatchData stats = GameManager.Instance.MatchMgr.ComputeMatch(
                    pair.Value,
                    0,
                    trackable: true,
                    RulesStore.LeagueID.ChampionsLeague,
                    null,
                    false);

                // The override comes before the standings update, so the standings record the
                // forced 3:0 for the current user's club.
                if (SettingsService.Instance.UserClubWinEveryCLELMatch)
                {
                    Club user = GameManager.Instance.GetClubOfCurrentUser();
                    if (stats.Clubs[0].ID == user.ID)
                    {
                        stats.Goals[0] = 3;
                        stats.Goals[1] = 0;
                    }
                    else if(stats.Clubs[1].ID == user.ID)
                    {
                        stats.Goals[0] = 0;
                        stats.Goals[1] = 3;
                    }
                }
                // Both clubs' standings take the same result before logging, which reads those
                // standings.
                clel.CLELStatistics.GetStandings(pair.Value.Value).UpdateStats(stats);
                clel.CLELStatistics.GetStandings(pair.Value.Key).UpdateStats(stats);
                DebugLogMatchAndStats(pair.Value.Key, pair.Value.Value, stats);
            }
        }

        // Passing the matchday numbers limits the ranking rebuild to the clubs that just played.
        UpdateCurrentStageRanking(pairings, pNumber1, pNumber2);
    }

    /// <summary>
    /// Plays every pairing once, whatever its key, with the same override and standings update as
    /// the group path.
    /// </summary>
    public void PlayCLNormalMatch(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairings)
    {
        foreach (var pair in pairings)
        {
            MatchData stats = GameManager.Instance.MatchMgr.ComputeMatch(
                    pair.Value,
                    0,
                    trackable: true,
                    RulesStore.LeagueID.ChampionsLeague,
                    null,
                    false);

            if (SettingsService.Instance.UserClubWinEveryCLELMatch)
            {
                Club user = GameManager.Instance.GetClubOfCurrentUser();
                if (stats.Clubs[0].ID == user.ID)
                {
                    stats.Goals[0] = 3;
                    stats.Goals[1] = 0;
                }
                else if(stats.Clubs[1].ID == user.ID)
                {
                    stats.Goals[0] = 0;
                    stats.Goals[1] = 3;
                }
            }

            clel.CLELStatistics.GetStandings(pair.Value.Value).UpdateStats(stats);
            clel.CLELStatistics.GetStandings(pair.Value.Key).UpdateStats(stats);
            DebugLogMatchAndStats(pair.Value.Key, pair.Value.Value, stats);
        }

        UpdateCurrentStageRanking(pairings);
    }

    void DebugLogMatchAndStats(Club c, Club enemy, MatchData stats)
    {
        // Both clubs must already have standings, otherwise the dictionary lookup throws.
        Dictionary<Club, ContenderStats> clubToStandings = clel.CLELStatistics.GetClubToStandingsDict();
        Debug.Log(c.Name + " vs " + enemy.Name + " ["+ stats.Goals[0] + ":" + stats.Goals[1] + "] " +
            "Played[" + clubToStandings[c].Played + "|" + clubToStandings[enemy].Played + "] " +
           c.Name + "[" + clubToStandings[c].GoalsFor + ":" + clubToStandings[c].GoalsAgainst + "=" + clubToStandings[c].GoalDifference + "] " +
           enemy.Name + " [" + clubToStandings[enemy].GoalsFor + ":" + clubToStandings[enemy].GoalsAgainst + "=" + clubToStandings[enemy].GoalDifference + "]");
    }
    /// <summary>
    /// -100 is the sentinel for all pairings; any other numbers restrict the rebuild to those
    /// matchday keys.
    /// </summary>
    private void UpdateCurrentStageRanking(Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> pairings, int pNumber1 = -100, int pNumber2 = -100)
    {
        // Both lists are rebuilt from scratch, so rankings of earlier rounds are dropped.
        clel.CurrentStageRanking = new List<ListWrapper<Club>>();
        RouteList = new List<CLELControl.Route>();

        // update all of them
        if (pNumber1 == -100 && pNumber2 == -100)
        {
            int count = 0;

            foreach (var pair in pairings)
            {
                RouteList.Add(pair.Key.Item2);
                clel.CurrentStageRanking.Add(new ListWrapper<Club>());
                clel.CurrentStageRanking[count].list.Add(pair.Value.Key);
                clel.CurrentStageRanking[count].list.Add(pair.Value.Value);
                // Each pairing becomes its own two-club list sorted by ClubComparer, so index 0 is
                // the club it ranks first; RouteList stays parallel to these lists.
                clel.CurrentStageRanking[count].list.Sort(new ClubComparer(clel.CLELStatistics)); // sort clubs by stats. Currently displayed clubs are saved. To make it not too difficult. 
                count++;
            }

            debugHelp.UpdateDebugCurrentStageRanking(clel.CLELStatistics, pairings.Count, clel.CurrentStageRanking, RouteList);
        }
        else
        {
            int loopCount = -1;
            // even flips on every pairing visited, matched or not, and a new list opens only when
            // a matched pairing sits at an even position; two matched pairings at an even and the
            // next odd position, such as one group's two matches of a matchday, share one list of
            // four clubs.
            bool even = true;
            // match players
            foreach (var pair in pairings)
            {
                if (pair.Key.Item1 == pNumber1 || pair.Key.Item1 == pNumber2)
                {
                    if (even)
                    {
                        clel.CurrentStageRanking.Add(new ListWrapper<Club>());
                        loopCount++;
                    }

                    RouteList.Add(pair.Key.Item2);
                    clel.CurrentStageRanking[loopCount].list.Add(pair.Value.Key);
                    clel.CurrentStageRanking[loopCount].list.Add(pair.Value.Value);
                    // Re-sorting after each add leaves the list ordered once its last club is in.
                    clel.CurrentStageRanking[loopCount].list.Sort(new ClubComparer(clel.CLELStatistics));
                }
                even = !even;
            }

            // loopCount starts at -1 and counts opened lists, so loopCount + 1 is their number;
            // RouteList here holds one entry per matched pairing, not per list.
            debugHelp.UpdateDebugCurrentStageRanking(clel.CLELStatistics, loopCount + 1, clel.CurrentStageRanking, RouteList);
        }
    }
    /// <summary>
    /// Reads the ranking built by the last round: position 0 takes the club ClubComparer puts first
    /// in each list. Progressions are looked up again through clel; a club in two lists makes Add
    /// throw, as does a position beyond a list's size.
    /// </summary>
    public Dictionary<Club, Uefa.Progression> GetCurrentStageWinners(int position = 0)
    {
        //since we are here and we have the sorted stuff - lets return the winners to update the draw.
        Dictionary<Club, Uefa.Progression> winners = new Dictionary<Club, Uefa.Progression>();


        foreach (var pair in clel.CurrentStageRanking)
            winners.Add(pair.list[position], clel.GetClubProgression(pair.list[position], clel.cLeague));


        return winners;
    }
}
