/*
 * Connects the global game data to the leagues and national cups. It builds per-club match lists
 * keyed by date and drives the league side of the season cycle. LoadNewLeagues sets leagues up,
 * OnEndSeason works out who plays where next season, and OnSeasonStart(CoreData) ends the old
 * season, moves clubs into their new leagues and starts the next one. The TheNatCup setter keeps
 * GameManager.Instance.Data.NatCups in step with the current national cup. CalManager must be
 * assigned by OnSeasonLoad or OnSeasonStart(CalendarManager, GameManager) before
 * ScheduleLeagueDates or GetMatchDay run.
 */
using System;
using LeaguesV2;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CompetitionManager : MonoBehaviour
{
    public AmCup theAMCup;
    /// <summary>
    /// Backing field for TheNatCup; writing the property instead also updates the shared NatCups
    /// registry.
    /// </summary>
    private NatCup theNatCup;

    public NatCup TheNatCup
    {
        get => theNatCup;
        // Removes the old cup by its ID and then registers the new one through the indexer, so an
        // entry with the same ID is overwritten rather than rejected. Assigning null only removes
        // the old entry.
        set
        {
            if (theNatCup != null)
            {
                GameManager.Instance.Data.NatCups.Remove(theNatCup.ID);
            }

            theNatCup = value;

            if (value != null)
            {
                GameManager.Instance.Data.NatCups[value.ID] = value;
            }
        }
    }

    public FriendlyMatchManager FriendlyMatchManager;
    public TournamentManager TournamentManager;
    /// <summary>
    /// Filled from the user club's current league in OnSeasonLoad and
    /// OnSeasonStart(CalendarManager, GameManager).
    /// </summary>
    public Dictionary<int, List<IMatch>> AllPairingsUserLeague;
    /// <summary>
    /// Set by InitFriendlyManager; GetClub reads it, so it stays null until that call.
    /// </summary>
    public Dictionary<int, Club> CoreDataClubs;
    public TournamentFee TournamentFeeConfig;
    public Club UserClub;
    /// <summary>
    /// Assigned by OnSeasonLoad and OnSeasonStart(CalendarManager, GameManager);
    /// ScheduleLeagueDates and GetMatchDay pass it on.
    /// </summary>
    public CalendarManager CalManager;

    /// <summary>
    /// Flattens every pairing list of the cup and keeps matches of the club whose calendar date
    /// falls inside the period. That date is derived from the match-day index with the MatchAmCup
    /// season event. The result is keyed by m.Date, not by that derived date, and ToDictionary
    /// throws if two kept matches share a Date.
    /// </summary>
    public IReadOnlyDictionary<DateTime, IMatch> GetAmCupMatches(Club club, TimePeriod period)
    {
        if (theAMCup == null)
        {
            return new Dictionary<DateTime, IMatch>();
        }

        return theAMCup.Schedule.GetAllPairings()
            .SelectMany(kvp => kvp.Value)
            .Where(m => period.IsInsidePeriod(DateTimeHelper.ToDateTime(
                GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(m.MatchDayIndex, EventDefinitions.Season.MatchAmCup))))
            .Where(m => club.Equals(m.HomeClub) || club.Equals(m.AwayClub))
            .ToDictionary(m => m.Date, m => m);
    }


    /// <summary>
    /// index is a dictionary key, not a position; a missing key throws KeyNotFoundException.
    /// </summary>
    public Club GetClub(int index)
    {
        return CoreDataClubs[index];
    }

    /// <summary>
    /// Keyed by match Date; two matches of the club on the same Date make ToDictionary throw.
    /// </summary>
    public IReadOnlyDictionary<DateTime, IMatch> GetLeagueMatches(Club club, TimePeriod period)
    {
        return club.CurrentLeague.GetMatchesOfClub(club, period).ToDictionary(m => m.Date, m => m);
    }

    public IReadOnlyDictionary<DateTime, IMatch> GetLeagueRelegationMatches(Club club, TimePeriod period)
    {
        return club.CurrentLeague.GetRelegationMatchesOfClub(club, period).ToDictionary(m => m.Date, m => m);
    }

    public TimePeriod GetLeagueWinterBreakDays(Club club)
    {
        return club.CurrentLeague.GetWinterBreak();
    }

    public int GetMatchDay(CalDate date)
    {
        return CalManager.GetMatchDayIndexOf(date);
    }


    /// <summary>
    /// Merges league, relegation and national cup matches; Am cup matches are not included. All
    /// keys must be distinct across the three sources, otherwise the final ToDictionary throws.
    /// </summary>
    public IReadOnlyDictionary<DateTime, IMatch> GetAllMatches(Club club, TimePeriod period)
    {
        return GetLeagueMatches(club, period)
            .Concat(GetLeagueRelegationMatches(club, period))
            .Concat(GetNatCupMatches(club, period))
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    /// <summary>
    /// Unlike GetAmCupMatches, filters by club first and then keys each match by the calendar date
    /// derived from its match-day index with MatchNatCup. The period filter runs on those keys, and
    /// the pairs are rebuilt into a dictionary. Two club matches on the same match day would
    /// collide on that key and throw.
    /// </summary>
    public IReadOnlyDictionary<DateTime, IMatch> GetNatCupMatches(Club club, TimePeriod period)
    {
        if (theNatCup == null)
        {
            return new Dictionary<DateTime, IMatch>();
        }

        return theNatCup.Schedule.GetAllPairings()
            .SelectMany(kvp => kvp.Value)
            .Where(m => club.Equals(m.HomeClub) || club.Equals(m.AwayClub))
            .ToDictionary(m => DateTimeHelper.ToDateTime(
                GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(m.MatchDayIndex, EventDefinitions.Season.MatchNatCup)), m => m)
            .Where(kvp => period.IsInsidePeriod(kvp.Key))
            .ToDictionary(m => m.Key, m => m.Value);
    }

    /// <summary>
    /// Both managers receive this instance; the method also fills CoreDataClubs for GetClub.
    /// </summary>
    public void InitFriendlyManager(MatchManager manager, CoreData data, CalendarManager cm)
    {
        CoreDataClubs = data.Clubs;
        FriendlyMatchManager = new FriendlyMatchManager(manager, data, cm, this);
        TournamentManager = new TournamentManager(manager, data, cm, this);
    }

    /// <summary>
    /// Runs in two passes over all non-null countries. A league whose InitLeague throws is logged
    /// and left out of the list, so InitRelegation is only called on leagues that initialised
    /// without an exception. Null countries and null leagues are logged and skipped.
    /// </summary>
    public void LoadNewLeagues()
    {
        var leagues = new List<ILeague>();
        foreach (var countryItem in GameManager.Instance.Data.Countries)
        {
            if (countryItem.Value != null)
            {
                foreach (var l in countryItem.Value.leagues)
                {
                    if (l == null)
                    {
                        Debug.LogWarning("Why is there an empty League?");
                        continue;
                    }

                    try
                    {
                        l.InitLeague(GameManager.Instance.Data.CompData);
                        leagues.Add(l);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError($"Exception at {l}");
                        Debug.LogException(e);
                    }
                }
            }
            else
            {
                Debug.LogWarning("Why is there an empty Country?");
            }
        }

        // Adjust Relegation after league Setup
        foreach (var l in leagues)
        {
            l.InitRelegation();
        }
    }

    public void OnEndSeason()
    {
        // Works out next season's contenders using the current user's club for the contract
        // checks.
        UpdateLeagueContenders(GameManager.Instance.Data, GameManager.Instance.GetClubOfCurrentUser());
    }

    /// <summary>
    /// Reloads every league through UpdateLeagues before reading the user club and its league
    /// pairings.
    /// </summary>
    public void OnSeasonLoad(CalendarManager calman, GameManager gameManager)
    {
        UpdateLeagues();
        UserClub = gameManager.GetClubOfCurrentUser();
        AllPairingsUserLeague = UserClub.CurrentLeague.GetAllPairings();
        CalManager = calman;
    }

    public void OnSeasonStart(CalendarManager calman, GameManager gameManager)
    {
        UserClub = gameManager.GetClubOfCurrentUser();
        AllPairingsUserLeague = UserClub.CurrentLeague.GetAllPairings();
        CalManager = calman;
    }

    /// <summary>
    /// Needs TournamentFeeConfig, which Start assigns.
    /// </summary>
    public void OnSeasonStart(Country userCountry)
    {
        TournamentFeeConfig.GetAllFeesForHome(userCountry.leagues);
        TournamentFeeConfig.GetAllFeesForAway(userCountry.leagues);
    }

    /// <summary>
    /// The first pass calls EndSeason on every league of every non-null country before any club is
    /// moved. The second pass points each club listed in SeasonalContenders[0] for a league at that
    /// league and then starts its new season with CompData.
    /// </summary>
    public void OnSeasonStart(CoreData coreData)
    {
        foreach (var countryItem in coreData.Countries)
        {
            if (countryItem.Value != null)
                foreach (var iLeague in countryItem.Value.leagues)
                {
                    // Null leagues are skipped silently here; the second pass logs them.
                    iLeague?.EndSeason();
                }
        }

        foreach (var countryItem in coreData.Countries)
        {
            if (countryItem.Value != null)
            {
                foreach (var iLeague in countryItem.Value.leagues)
                {
                    // Null league entries are skipped before the contender lookup.
                    if (iLeague == null)
                    {
                        Debug.LogWarning("Why is there an empty League?");
                        continue;
                    }
                    foreach(var club in coreData.CompData.SeasonalContenders[0][iLeague.ID])
                    {
                        club.CurrentLeague = iLeague;
                    }
                    if (iLeague != null)
                    {
                        iLeague.StartNewSeason(coreData.CompData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Null leagues are skipped; CalManager must already be set.
    /// </summary>
    public void ScheduleLeagueDates(Dictionary<int, Country> countries)
    {
        foreach (var cItem in countries)
        {
            foreach (var lItem in cItem.Value.leagues)
            {
                lItem?.CreateSchedule(CalManager);
            }
        }
    }

    /// <summary>
    /// Builds next season's club list for every league, keyed by league ID. For playable countries,
    /// a first pass collects each league's promotions, demotions and a promotions-then-demotions
    /// list. It feeds these to the contract handler. A second pass copies each league's current
    /// contenders and swaps moving clubs in place, pairing them by position. Leagues are walked by
    /// array index, with index 0 as the top, and index 0 reads the league at index 1. Non-playable
    /// countries keep their current contender lists unchanged.
    /// </summary>
    private Dictionary<int, List<Club>> GetNewSeasonalContendersForLeaguesFromCurrentSeason(CoreData data,
        Club userClub)
    {
        var compData = data.CompData;
        var newSeasonalClubContenderList = new Dictionary<int, List<Club>>();
        foreach (var cItem in data.Countries)
        {
            var country = cItem.Value;
            var countrysLeagues = country.leagues;
            var rankedClubsForActualSeason = new Dictionary<int, List<Club>>();
            var promotionDict = new Dictionary<int, List<Club>>();
            var demotionDict = new Dictionary<int, List<Club>>();
            if (country.isPlayable)
            {
                for (int countryLeagueIndex = 0;
                     countryLeagueIndex < countrysLeagues.Length;
                     countryLeagueIndex++)
                {
                    var clubSortedListPerLeague = countrysLeagues[countryLeagueIndex].GetRankedClubs();
                    promotionDict.Add(countrysLeagues[countryLeagueIndex].ID,
                        countrysLeagues[countryLeagueIndex].GetPromotions());
                    demotionDict.Add(countrysLeagues[countryLeagueIndex].ID,
                        countrysLeagues[countryLeagueIndex].GetDemotions());
                    rankedClubsForActualSeason.Add(countrysLeagues[countryLeagueIndex].ID,
                        GetWinnerLoserList(clubSortedListPerLeague, countrysLeagues[countryLeagueIndex]));
                }

                // The contract checks run on this season's outcomes, before the contender lists
                // are rewritten below.
                GameManager.Instance.TransferSys.ContractHandler.CheckClubKickersForAutomaticRenewalOnNonRelegation(
                    userClub,
                    rankedClubsForActualSeason);
                GameManager.Instance.TransferSys.ContractHandler.CheckClubKickersForSalaryReductionAfterRelegation(
                    userClub,
                    rankedClubsForActualSeason);
                GameManager.Instance.TransferSys.ContractHandler.CheckClubKickersForReleaseOnRelegation(demotionDict);

                for (int countryLeagueIndex = 0;
                     countryLeagueIndex < countrysLeagues.Length;
                     countryLeagueIndex++)
                {
                    var sortedClubContenders = new List<Club>();
                    sortedClubContenders.AddRange(
                        compData.SeasonalContenders[0][countrysLeagues[countryLeagueIndex].ID]);

                    // Top league: its i-th demoted club is replaced by the i-th promoted club of
                    // the league below, for as many pairs as both lists have. Example: demotions
                    // [X,Y] and promotions below [P,Q,R] give min 2, so X becomes P and Y becomes
                    // Q, and R stays down.
                    if (countryLeagueIndex == 0)
                    {
                        for (int i = 0;
                             i < Mathf.Min(demotionDict[countrysLeagues[countryLeagueIndex].ID].Count,
                                 promotionDict[countrysLeagues[countryLeagueIndex + 1].ID].Count);
                         i++)
                        {
                            if (sortedClubContenders.Contains(
                                    demotionDict[countrysLeagues[countryLeagueIndex].ID][i]))
                            {
                                int index = sortedClubContenders.IndexOf(
                                    demotionDict[countrysLeagues[countryLeagueIndex].ID][i]);
                                // An incoming club that is already in this league means a club
                                // would appear twice, so the whole computation aborts.
                                if (sortedClubContenders.Contains(promotionDict[
                                        countrysLeagues[countryLeagueIndex + 1].ID][i]))
                                {
                                    throw new Exception("Double Club in League");
                                }

                                sortedClubContenders[index] = promotionDict[
                                    countrysLeagues[countryLeagueIndex + 1].ID][i];
                            }
                        }
                    }
                    else if (countryLeagueIndex == countrysLeagues.Length - 1)
                    {
                        for (int i = 0;
                             i < Mathf.Min(promotionDict[countrysLeagues[countryLeagueIndex].ID].Count,
                                 demotionDict[countrysLeagues[countryLeagueIndex - 1].ID].Count);
                         i++
                        )
                        {
                            if (sortedClubContenders.Contains(
                                    promotionDict[countrysLeagues[countryLeagueIndex].ID][i]))
                            {
                                int index = sortedClubContenders.IndexOf(
                                    promotionDict[countrysLeagues[countryLeagueIndex].ID][i]);
                                if (sortedClubContenders.Contains(
                                        demotionDict[countrysLeagues[countryLeagueIndex - 1].ID][i]))
                                {
                                    throw new Exception("Double Club in League");
                                }

                                sortedClubContenders[index] = demotionDict[
                                    countrysLeagues[countryLeagueIndex - 1].ID][i];
                            }
                        }
                    }
                    else
                    {
                        // gehe von oben nach unten durch, prüfe delegation und schreibe diesen an die promoSTelle rein, wenn dieser reingeht
                        for (int i = 0;
                             i < Mathf.Min(promotionDict[countrysLeagues[countryLeagueIndex].ID].Count,
                                 demotionDict[countrysLeagues[countryLeagueIndex - 1].ID].Count);
                         i++)
                        {
                            if (sortedClubContenders.Contains(
                                    promotionDict[countrysLeagues[countryLeagueIndex].ID][i]))
                            {
                                int index = sortedClubContenders.IndexOf(
                                    promotionDict[countrysLeagues[countryLeagueIndex].ID][i]);
                                if (sortedClubContenders.Contains(
                                        demotionDict[countrysLeagues[countryLeagueIndex - 1].ID][i]))
                                {
                                    throw new Exception("Double Club in League");
                                }

                                sortedClubContenders[index] = demotionDict[
                                    countrysLeagues[countryLeagueIndex - 1].ID][i];
                            }
                        }

                        // gehe von unten nach oben durch, prüfe delegation und schreibe diesen an die promoSTelle rein, wenn dieser reingeht
                        for (int i = 0;
                             i < Mathf.Min(demotionDict[countrysLeagues[countryLeagueIndex].ID].Count,
                                 promotionDict[countrysLeagues[countryLeagueIndex + 1].ID].Count);
                         i++)
                        {
                            if (sortedClubContenders.Contains(
                                    demotionDict[countrysLeagues[countryLeagueIndex].ID][i]))
                            {
                                int index = sortedClubContenders.IndexOf(
                                    demotionDict[countrysLeagues[countryLeagueIndex].ID][i]);
                                if (sortedClubContenders.Contains(
                                        promotionDict[countrysLeagues[countryLeagueIndex + 1].ID][i]))
                                {
                                    throw new Exception("Double Club in League");
                                }

                                sortedClubContenders[index] = promotionDict[
                                    countrysLeagues[countryLeagueIndex + 1].ID][i];
                            }
                        }
                    }

                    newSeasonalClubContenderList.Add(countrysLeagues[countryLeagueIndex].ID,
                        sortedClubContenders);
                }
            }
            else
            {
                // The cast to League throws if an element is another ILeague implementation. The
                // existing list is reused, not copied.
                foreach (League iLeague in countrysLeagues)
                {
                    newSeasonalClubContenderList.Add(iLeague.ID,
                        compData.SeasonalContenders[0][iLeague.ID]);
                }
            }
        }

        return newSeasonalClubContenderList;
    }

    /// <summary>
    /// sorted is only checked for its size against the design data's direct promotion and descent
    /// places. The returned list is the league's own promotions followed by its demotions. Example:
    /// 2 direct promotion and 3 descent places need at least 5 clubs, or the method throws.
    /// </summary>
    private List<Club> GetWinnerLoserList(List<Club> sorted, ILeague league)
    {
        int sortedSize = sorted.Count;

        var leagueData = GameDesignData.League.GetLeagueData(league);
        var contenders = new List<Club>();

        if (sortedSize < leagueData.DirectPromotionPlaces.Count + leagueData.DirectDecentPlaces.Count)
            throw new Exception("The League Contender List is too small for Rankingcomputation.");

        contenders.AddRange(league.GetPromotions());
        contenders.AddRange(league.GetDemotions());

        return contenders;
    }

    /// <summary>
    /// Destroys every league of every non-null country when this component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var item in GameManager.Instance.Data.Countries)
        {
            if(item.Value == null) continue;
            
            foreach (var l in item.Value.leagues)
            {
                l.Destroy();
            }
        }
    }

    /// <summary>
    /// The fee config comes from design data and gets its Awake call here, before
    /// OnSeasonStart(Country) reads fees from it.
    /// </summary>
    private void Start()
    {
        TournamentFeeConfig = GameDesignData.Competition.TournamentFee;
        TournamentFeeConfig.Awake();
    }

    /// <summary>
    /// Sets the statistics flag and prepares the new season before computing the new lists.
    /// GetNewSeasonalContendersForLeaguesFromCurrentSeason reads SeasonalContenders[0]. It
    /// therefore runs before SetupContendersListForNewSeason, and any change that call makes comes
    /// after the lists are read. The result is then inserted as the current season's contenders.
    /// </summary>
    private void UpdateLeagueContenders(CoreData data, Club userClub)
    {
        var compData = data.CompData;
        compData.UpdateStatisticsBySeasonEnd = true;
        compData.InitializeNewSeason(data.Countries);
        var newSeasonalClubContenderList = GetNewSeasonalContendersForLeaguesFromCurrentSeason(data, userClub);
        compData.SetupContendersListForNewSeason();
        compData.InsertContendersForCurrentSeason(newSeasonalClubContenderList);
    }

    /// <summary>
    /// Like the first pass of LoadNewLeagues, but calls OnSeasonLoad with no exception handling, so
    /// one failing league stops the loop.
    /// </summary>
    private void UpdateLeagues()
    {
        foreach (var cItem in GameManager.Instance.Data.Countries)
        {
            if (cItem.Value != null)
            {
                foreach (var l in cItem.Value.leagues)
                {
                    if (l == null)
                    {
                        Debug.LogWarning("Why is there an empty League?");
                        continue;
                    }

                    l.OnSeasonLoad(GameManager.Instance.Data.CompData);
                }
            }
            else
            {
                Debug.LogWarning("Why is there an empty Country?");
            }
        }
    }
}
