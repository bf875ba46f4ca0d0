/*
 * Base class for a competition that keeps a group of clubs, a schedule of pairings per match day
 * and a list of per-season statistics whose last entry is the current one. CurrentMatchDayCount
 * drives every "current" and "previous" query, capped by ScheduleLimit, and advancing it through
 * UpdateCurrentMatchDayCount invalidates the cached ranking. The ranking is built from
 * LatestStatistics and reused until the HasRankingBeenComputed flag is cleared. Competitions link
 * into a tree through parent and child references. Subclasses supply scheduling, season start,
 * loading and saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
using LeaguesV2;
using Object = UnityEngine.Object;

public abstract class CompetitionBase : ICompetitionBase, ISaveGame
{
    public enum ScheduleLimitOption
    {
        Default,
        LeagueFirstRound,
        LeagueSecondRound,
        SingleKO
    }

    /// <summary>
    /// Equality and hashing use only this ID, so two instances made with the default constructor
    /// compare equal.
    /// </summary>
    public int ID { get; protected set; }
    public List<ContestStatistics> Statistics { get; private set; } = new List<ContestStatistics>();
    /// <summary>
    /// Indexing with ^1 reads the last list entry, so this throws ArgumentOutOfRangeException while
    /// Statistics is empty.
    /// </summary>
    public ContestStatistics LatestStatistics
    {
        get
        {
            return Statistics[^1];
        }
    }

    public ContestSchedule Schedule { get; protected set; } 
    public List<Club> Group { get; protected set; }
    public bool[] PlayDays { get; } = new bool[366];

    public int CurrentMatchDayCount { get; protected set; }
    /// <summary>
    /// ContestSchedule.GetCurrentPairing returns this day's pairings for any counter beyond the
    /// limit, so later match days repeat the limit day.
    /// </summary>
    public int ScheduleLimit { get; protected set; }
    public Club userClub { get; set; }
    public IReadOnlyList<ICompetitionBase> ChildLeagues => childLeagues;

    private List<ICompetitionBase> childLeagues;

    public bool HasRankingBeenComputed { get; protected set; }
    private MatchManager matchMgr;
    /// <summary>
    /// Cache filled by GetRankedClubs and reused while HasRankingBeenComputed stays true.
    /// </summary>
    private List<Club> RankedList;
    public string Name { get; set; }
    public ICompetitionBase ParentLeague { get; private set; }
    public CompetitionRulesetBase Ruleset { get; protected set; }

    [Obsolete("Remove when lower leagues have an even clubcount")]
    public bool SkipLeague { get; protected set; }

    /// <summary>
    /// empty id with no schedule
    /// </summary>
    public CompetitionBase()
    {
        ID = Int32.MaxValue;
        Group = new List<Club>();
        Schedule = new ContestSchedule();
        // CreateRuleset is virtual and runs here, before a derived constructor body, so an
        // override cannot rely on fields that constructor sets.
        Ruleset = CreateRuleset();
    }
    /// <summary>
    /// competition with a licenced id but no schedule
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    public CompetitionBase(int id, string name="")
    {
        ID = id;
        Name = name;
        Group = new List<Club>();
        Schedule = new ContestSchedule();
        Ruleset = CreateRuleset();
    }

    /// <summary>
    /// Counts parent links up to the root, so a root gives 0 and a child of a child of the root
    /// gives 2.
    /// </summary>
    public int CalcLeagueHierarchyDepth()
    {
        int depth = 0;
        ICompetitionBase curComp = this;
        while (curComp.ParentLeague != null)
        {
            curComp = curComp.ParentLeague;
            depth++;
        }
        return depth;
    }

    //Updates the data of the competition on date before simulation of the clubs !IMPORTANT
    public virtual void ComputeMatchesForDay(ICalDate date)
    {
        if (userClub == null)
        {
            userClub = GameManager.Instance.GetClubOfCurrentUser();
        }

        if (matchMgr == null)
        {
            matchMgr = GameManager.Instance.MatchMgr;
        }
    }

    /// <summary>
    /// Any CompetitionBase subtype with the same ID counts as equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        CompetitionBase other = obj as CompetitionBase;
        return other != null && ID == other.ID;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(ID);
    }

    public abstract int GetLastMatchIndex();
    public abstract void OnSeasonLoad(CompetitionData compData);
    
    public abstract Dictionary<int, List<IMatch>> SetAllPairings(Dictionary<int, List<IMatch>> targetPairings);
    public abstract void SetScheduleLimit(ScheduleLimitOption round);
    public abstract void StartNewSeason(CompetitionData CompData);

    public int GetCurrentMatchDayCount()
    {
        return CurrentMatchDayCount;
    }
    /// <summary>
    /// Reads the day before the counter, so a counter of 5 returns the results stored under match
    /// day 4.
    /// </summary>
    public List<MatchData> GetCurrentMatchDayResults()
    {
        return Statistics.Last().GetCurrentMatchStats(GetLastMatchDayCount());
    }

    public List<IMatch> GetCurrentPairings()
    {
        return Schedule.GetCurrentPairing(CurrentMatchDayCount, ScheduleLimit, Group);
    }

    public Dictionary<int, List<IMatch>> GetAllPairings()
    {
        return Schedule.GetAllPairings();
    }

    
    /// <summary>
    /// Position is 1-based, so position 1 is ElementAt(0). It ranks afresh from LatestStatistics
    /// without using the cache and throws if the position exceeds the group size.
    /// </summary>
    public Club GetClub(int position)
    {
        return LatestStatistics.GetRanking(Group).ElementAt(position - 1);
    }

    /// <summary>
    /// The counter minus one, floored at zero, so 3 gives 2, and both 1 and 0 give 0.
    /// </summary>
    public int GetLastMatchDayCount()
    {
        if (CurrentMatchDayCount > 0)
        {
            return CurrentMatchDayCount - 1;   
        }
        else
        {
            return 0;
        }
    }

    public List<MatchData> GetTotalMatchDayResults()
    {
        return Statistics.Last().GetTotalMatchStats();
    }

    /// <summary>
    /// Returns the opponent in the first current pairing that contains the club, or null if none
    /// does. A null pairing list makes the foreach throw.
    /// </summary>
    public Club GetNextEnemy(Club club, bool hasToBeHomeMatch = false)
    {
        Club nextEnemy = null;
        foreach (Match pairing in GetCurrentPairings())
        {
            if (pairing.HomeClub == club)
            {
                nextEnemy = pairing.AwayClub;
                break;
            }
            if (pairing.AwayClub == club)
            {
                nextEnemy = pairing.HomeClub;
                break;
            }  
            if (pairing.HomeClub == club && !hasToBeHomeMatch)
            {
                nextEnemy = pairing.AwayClub;
                break;
            }              
        }

        return nextEnemy;
    }

    public List<IMatch> GetPreviousPairings()
    {
        return Schedule.GetLastPairing(GetLastMatchDayCount(), Group);
    }
    /// <summary>
    /// Same scan over the previous day. GetLastPairing returns an empty list for a missing day, so
    /// the result is then null.
    /// </summary>
    public Club GetLastEnemy(Club club)
    {
        Club lastEnemy = null;
        foreach (Match pairing in GetPreviousPairings())
        {
            if (pairing.HomeClub == club)
            {
                lastEnemy = pairing.AwayClub;
                break;
            }
            if (pairing.AwayClub == club)
            {
                lastEnemy = pairing.HomeClub;
                break;
            }
        }

        return lastEnemy;
    }

    /// <summary>
    /// The pair is read as (home, away), so swapping the clubs looks up a different entry.
    /// </summary>
    public MatchData GetMatchDayResultOfPairing(KeyValuePair<Club, Club> pair)
    {
        return Statistics.Last().GetMatchStatsOfPairing(GetLastMatchDayCount(), pair);
    }

    public MatchManager GetMatchManager()
    {
        return matchMgr;
    }
/// <summary>
/// returns true if you are playing home
/// </summary>
/// <param name="club"></param>
/// <returns></returns>
    public bool IsPlayingAtHome(Club club)
    {
        // False both when the club plays away and when it has no current pairing.
        bool isPlayingAtHome = false;
        foreach (Match pairing in GetCurrentPairings())
        {
            if (pairing.HomeClub == club)
            {
                isPlayingAtHome = true;
                break;
            }
            if (pairing.AwayClub == club)
            {
                isPlayingAtHome = false;
                break;
            }               
        }
        return isPlayingAtHome;
    }

    /// <summary>
    /// Clears the flag, so the next GetRankedClubs call rebuilds RankedList.
    /// </summary>
    public void MarkRankingAsComputed()
    {
        HasRankingBeenComputed = false;
    }

    /// <summary>
    /// Setting both references beforehand stops ComputeMatchesForDay from fetching them from
    /// GameManager.
    /// </summary>
    public void OverrideSettings(Club userClub, MatchManager matchManager)
    {
        this.userClub = userClub;
        matchMgr = matchManager;
    }

    /// <summary>
    /// Keeps the caller's list itself. Unless the flag is false, each child's ParentLeague is
    /// pointed at this competition. A null list is stored without touching parents.
    /// </summary>
    public void SetChildLeagues(List<ICompetitionBase> Children, bool UpdateChildParents = true)
    {
        childLeagues = Children;
        if (UpdateChildParents && childLeagues != null)
        {
            foreach (ICompetitionBase child in childLeagues)
            {
                child.SetParentLeague(this);
            }
        }
    }

    public void SetParentLeague(ICompetitionBase Parent)
    {
        ParentLeague = Parent;
    }

    public int GetScheduleLimit()
    {
        return ScheduleLimit;
    }

    public Club GetWinner()
    {
        return LatestStatistics.GetWinner(Group);
    }

    /// <summary>
    /// 1-based, so a club missing from the ranking gives IndexOf -1 + 1 = 0. When no statistics
    /// exist yet it returns -1.
    /// </summary>
    public int GetPositionOfClub(Club club)
    {
        List<Club> rankedClubs = GetRankedClubs();
        if (rankedClubs != null)
        {
            return GetRankedClubs().IndexOf(club) + 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns the shared cached list, which callers can see change after a rebuild. It is null
    /// until at least one statistics entry exists.
    /// </summary>
    public List<Club> GetRankedClubs()
    {
        if (Statistics.Count > 0) 
        {
            if (!HasRankingBeenComputed)
            {
                RankedList = LatestStatistics.GetRanking(Group).ToList();
                HasRankingBeenComputed = true;
            }
            return RankedList;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Clearing the flag here makes the next ranking query reflect standings updated for the new
    /// day.
    /// </summary>
    public void UpdateCurrentMatchDayCount()
    {
        CurrentMatchDayCount++;
        HasRankingBeenComputed = false;
    }

    protected virtual CompetitionRulesetBase CreateRuleset()
    {
        return new LeaguesV2.Generic.GenericRuleset(this);
    }

    public abstract bool Load(DataRow dataRow, CoreData tempCoreData);

    /// <summary>
    /// Default body, so competitions that don't read from a data reader report failure.
    /// </summary>
    public virtual bool Load(IDataReader reader, CoreData tempCoreData)
    {
        return false;
    }

    public abstract void Save(IDbCommand dbcmd, List<string> parameters);
}
