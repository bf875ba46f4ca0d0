/*
 * Models a league competition. It marks the calendar days it plays on, runs each day's matches,
 * records results into statistics, and works out promotions and demotions. The PlayDays flags are
 * indexed by calendar day. CreateSchedule and ScheduleRelegationMatches fill them, and
 * HasGameToday and GetLastDay read them. StartNewSeason or OnSeasonLoad must run before schedule,
 * match-day or ranking code, because they set Group and Schedule. Four country IDs get their own
 * ruleset, pairings and relegation days from a country scheduler, while other leagues get
 * round-robin pairings from their group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using LeaguesV2;

/// <summary>
/// C# implementation of the League
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class League : CompetitionBase, ILeague
{

    public League()
    {
    }
    public League(RulesStore.LeagueID type)
    {
        Type = type;
    }
    public League(int ID, RulesStore.LeagueID type, int countryID, string name = "")
        : base(ID, name)
    {
        Type = type;
        CountryID = countryID;
    }

    /// <summary>
    /// Selects the ruleset in CreateRuleset and the country branches in pairing and relegation
    /// code. Only a constructor or Load sets it.
    /// </summary>
    public int CountryID { get; private set; }

    public float LeagueAverageStrength { get; set; }

    public float LowerStrengthBound { get; set; }

    public RulesStore.LeagueID Type { get; set; }

    public float UpperStrengthBound { get; set; }

    /// <summary>
    /// Statistics always get the match, under the last match-day count. The standings change only
    /// outside a MatchRelegation day and only when both clubs are in the same league.
    /// </summary>
    public void AddResult(MatchData matchData, CalDate currentDate)
    {
        LatestStatistics.AddStatistics(GetLastMatchDayCount(), new KeyValuePair<Club, Club>(matchData.Clubs[0], matchData.Clubs[1]), matchData);
        //if leages is after MachtLeague event in calender or if Matchlegaue is after this event in calendar date the stats are not discarded  
        if (currentDate.Event != EventDefinitions.Season.MatchRelegation && matchData.Clubs[0].CurrentLeague == matchData.Clubs[1].CurrentLeague)
            LatestStatistics.UpdateStandings(matchData);

        // Marks the ranking as computed after every result, so later ranking reads see this match.
        MarkRankingAsComputed();

        // When the next match day is a relegation round, the finalizer rebuilds its relegation
        // pairings now that this result counts.
        if (IsNextMatchRelegation())
        {
            Ruleset.Finalizer.UpdateRelegationMatches();
        }
    }

    /// <summary>
    /// The base class runs first. This method then acts only if the PlayDays flag for today's turn
    /// is set.
    /// </summary>
    public override void ComputeMatchesForDay(ICalDate date)
    {
        base.ComputeMatchesForDay(date);

        if (!HasGameToday())
            return;

        // Matches run while the current count is at most ScheduleLimit. For example, with a limit
        // of 34, match day 34 still plays and count 35 only logs.
        if (GetCurrentMatchDayCount() <= GetScheduleLimit())
        {
            // Builds the day's matches from the current pairings and then advances the match-day
            // count. The relegation check below therefore sees the next match day.
            CompetitionSetupHelper.ComputeLeagueMatches(userClub, GetMatchManager(), this, GetCurrentPairings());
            UpdateCurrentMatchDayCount();

            // Handles leagues of countries other than the user's own league's country. AddResult
            // makes the same relegation call for results it receives.
            if (CountryID != userClub.CurrentLeague.CountryID)
            {
                if (IsNextMatchRelegation())
                {
                    Ruleset.Finalizer.UpdateRelegationMatches();
                }
            }
        }
        else
        {
            Debug.Log("<color=white>League finished.</color>");
        }
    }

    /// <summary>
    /// Computes the maximum schedule for League (first round plays). calDate, season and day are initalized when data has been loaded.
    /// Creates a bool pattern computing matches or not.
    /// </summary>
    /// <param name="calendar">the season calendar</param>
    public void CreateSchedule(ICalendarUgly calendar)
    {
        IReadOnlyList<CalDate> dateTimes = calendar.GetDates();

        // Clears every flag so that a rebuilt schedule does not keep days from a previous run.
        for (int j = 0; j < PlayDays.Length; j++)
            PlayDays[j] = false;

        var leagueData = GameDesignData.League.GetLeagueData(this);

        // Without winter holidays, the first half must end by decemberDayIndex (the December 1
        // index plus 29) and the second half starts at the calendar's round-2 index.
        int day1Round2 = calendar.IndexOfFirstLeagueMatch;
        int day2Round2 = calendar.IndexOfFirstLeagueMatchRound2;
        CalDate decstart = new CalDate(calendar.GetStartYear(), DateEvents.MONTH_DEC, DateEvents.DAY_1, EventDefinitions.Season.None);
        int decemberDayIndex = calendar.ComputeIndex(decstart) + 29;

        // for winter holidays
        if (leagueData.WinterHolidaysEndDayMonthPair.Key > 0)
        {
            long nextEndIndex = new CalDate(calendar.GetStartYear() + 1, leagueData.WinterHolidaysEndDayMonthPair.Value, leagueData.WinterHolidaysEndDayMonthPair.Key, EventDefinitions.Season.None).AddDays(1);
            CalDate secCalDateStart = calendar.GetNextDayNameOfMonth(DayOfWeek.Saturday, new CalDate(nextEndIndex, EventDefinitions.Season.None));
            day2Round2 = calendar.ComputeIndex(secCalDateStart);

            long nextStartIndex = new CalDate(calendar.GetStartYear(), leagueData.WinterHolidaysStartDayMonthPair.Value, leagueData.WinterHolidaysStartDayMonthPair.Key, EventDefinitions.Season.None).AddDays(-7);
            CalDate firstCalDateFinish = calendar.GetNextDayNameOfMonth(DayOfWeek.Saturday, new CalDate(nextStartIndex, EventDefinitions.Season.None));
            decemberDayIndex = calendar.ComputeIndex(firstCalDateFinish);
        }

        int indexCounter = day1Round2;

        // A double round robin of N clubs needs 2N-2 match days. For example, 18 clubs give 34
        // match days, split into two halves of 17.
        int numRunningMatchdays = (Group.Count * 2) - 2;
        int firstSeasonHalf = numRunningMatchdays / 2;//int half 

        // game data  
        int interval = leagueData.RegularMatchInterval;

        //make sure that the divided league settings fit into the season schedule
        while (calendar.EndIndex- day2Round2 < interval* firstSeasonHalf + leagueData.RelegationMatchDayCount * leagueData.RelegationMatchInterval
            || decemberDayIndex - day1Round2 < interval * firstSeasonHalf)
        {
            interval--;
        }


        for (int day = 0; day < numRunningMatchdays; day++)
        {
            // The second half restarts at day2Round2 instead of continuing from the first half's
            // last day.
            if (day == firstSeasonHalf)
            {
                indexCounter = day2Round2;
            }
                
            PlayDays[indexCounter] = true;
            // After the final regular match day, the step is RelegationMatchInterval, so the next
            // index leaves room for relegation. Every other step uses the fitted interval.
            indexCounter += day+1 >= numRunningMatchdays ? leagueData.RelegationMatchInterval : interval;
            // Skips ahead in steps of two while the day holds another event. The user's league may
            // not play on vacation days, other leagues may. Skipping stops at the end of the
            // calendar.
            while (indexCounter < dateTimes.Count && (((dateTimes[indexCounter].Event != EventDefinitions.Season.None && dateTimes[indexCounter].Event != EventDefinitions.Season.Vacation) && 
                     this != GameManager.Instance.GetClubOfCurrentUser().CurrentLeague) ||
                    (dateTimes[indexCounter].Event != EventDefinitions.Season.None && 
                      this == GameManager.Instance.GetClubOfCurrentUser().CurrentLeague)))
            {
                indexCounter += 2;
            }
        }

    }

    public void Destroy()
    {
    }
    public void EndSeason()
    {
    }
    public override bool Equals(object obj)
    {
        // Equal only to another League with the same base equality, ID, Type and CountryID.
        // GetHashCode combines the same fields.
        League league = obj as League;

        return league != null &&
               base.Equals(obj) &&
               ID == league.ID &&
               Type == league.Type &&
               CountryID == league.CountryID;
    }

    /// <summary>
    /// Determines who is after this season's demoted clubs
    /// </summary>
    /// <returns></returns>
    public List<Club> GetDemotions()
    {
        // needed data
        List<Club> leagueClubs = GetRankedClubs();
        int leagueClubCount = leagueClubs.Count;
        LeagueDataObject leagueData = GameDesignData.League.GetLeagueData(this);
        List<Club> demotions = new List<Club>();

        // The reversed copy puts the last-placed club at index 0, so places are counted from the
        // bottom.
        List<Club> reversedClubsList = new List<Club>(leagueClubs);
        reversedClubsList.Reverse();
        
        // Skip leagues demote the bottom two clubs and need more than four clubs, otherwise this
        // throws.
        if (SkipLeague)
        {
            if (reversedClubsList.Count > 4)
            {
                demotions.Add(reversedClubsList[0]);
                demotions.Add(reversedClubsList[1]);
            }
            else
                throw new Exception("Not enough Clubs in Skipleague to define winner/losers");
        }
        else
        {
            // Relegation-round losers the finalizer recorded for this league come first, followed
            // by the direct places.
            Dictionary<ILeague, List<Club>> relegationData = Ruleset.Finalizer.GetRelegationLosersPerLeague();
            if (relegationData.ContainsKey(this))
                demotions.AddRange(relegationData[this]);

            if (leagueClubCount < leagueData.DirectDecentPlaces.Count)
                throw new Exception("The League Contender List is too small for Rankingcomputation.");

            if (leagueData.DirectDecentPlaces.Count > 0)
            {
                // Each number is a place counted from the bottom. With places {1, 2} in an 18-club
                // league, the 18th and then the 17th clubs are added.
                foreach (var number in leagueData.DirectDecentPlaces)
                {
                    demotions.Add(reversedClubsList[number - 1]);
                }
            }

            // When the user's club is in the third league and on the list, its slot is taken by
            // the club at reversed index DirectDecentPlaces[0] + 1. With first place 1, that is
            // index 2, the third club from the bottom.
            if (userClub.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.ThirdLeague && demotions.Contains(userClub))
                demotions[demotions.IndexOf(userClub)] = reversedClubsList[leagueData.DirectDecentPlaces[0] + 1];
        }

        return demotions;
    }
    public override int GetHashCode()
    {
        return HashCode.Combine(base.GetHashCode(), ID, Type, CountryID);
    }

    /// <summary>
    /// A bug was found in which the league rounds were set to not numRunningMatchdays, but rather could be longer than
    /// a calender year's span. Lead to IndexOutOfRangeExceptions. This should fix it for Ranking computation. 
    /// </summary>
    /// <returns></returns>
    public override int GetLastMatchIndex()
    {
        // German leagues share one end index: the largest last play day among the root league, its
        // first child and that child's first child. Leagues give their own last flagged day, and
        // other competitions give their own last match index.
        if (CountryID == (int)Country.NAME_ID.Deutschland)
        {
            int indexLastRelMatchLastRoundBundesliga
                = Ruleset.Finalizer.RootLeague is League ?
                 (Ruleset.Finalizer.RootLeague as League).GetLastDay()
                : Ruleset.Finalizer.RootLeague.GetLastMatchIndex();
            int indexLastRelMatchAfter1stRoundBundesliga2
                = Ruleset.Finalizer.RootLeague.ChildLeagues[0] is League ?
                 (Ruleset.Finalizer.RootLeague.ChildLeagues[0] as League).GetLastDay()
                : Ruleset.Finalizer.RootLeague.ChildLeagues[0].GetLastMatchIndex();
            int indexLastRelMatchAfter2ndRoundBundesliga3
                = Ruleset.Finalizer.RootLeague.ChildLeagues[0].ChildLeagues[0] is League ?
                 (Ruleset.Finalizer.RootLeague.ChildLeagues[0].ChildLeagues[0] as League).GetLastDay()
                : Ruleset.Finalizer.RootLeague.ChildLeagues[0].ChildLeagues[0].GetLastMatchIndex();

            return Mathf.Max(indexLastRelMatchLastRoundBundesliga, indexLastRelMatchAfter1stRoundBundesliga2, indexLastRelMatchAfter2ndRoundBundesliga3);
        }
        else
        {
            // Other countries use their own last flagged play day, which is 0 when none is set.
            return GetLastDay();
        }
    }

    public RulesStore.LeagueID GetLeagueID()
    {
        return Type;
    }

    /// <summary>
    /// Every club gets the same PlayDays array, since all clubs in the league share one calendar.
    /// </summary>
    public bool[] GetMatchDayIndexesForClub(Club c)
    {
        return PlayDays;
    }

    public IReadOnlyList<IMatch> GetMatchesOfClub(Club club)
    {
        var pairings = Schedule.GetAllPairings();

        // The flattening runs through PLINQ without AsOrdered, so the order of the returned
        // matches is not guaranteed.
        var allMatches = pairings.AsParallel().SelectMany(kvp => kvp.Value);
        var clubMatches = allMatches.Where(m => club.Equals(m.HomeClub) || club.Equals(m.AwayClub));
        return clubMatches.ToArray();
    }

    public IReadOnlyList<IMatch> GetMatchesOfClub(Club club, TimePeriod period)
    {
        var pairings = Schedule.GetAllPairings();

        var allMatches = pairings.AsParallel().SelectMany(kvp => kvp.Value);
        // A match whose date cannot be resolved gets DateTime's default value from GetDate and is
        // judged against the period with that value.
        var clubMatches = allMatches.Where(m => period.IsInsidePeriod(GetDate(m)) && (club.Equals(m.HomeClub) || club.Equals(m.AwayClub)));
        return clubMatches.ToArray();
    }

    /// <summary>
    /// The pairings of the given match day of the schedule; none for a day without pairings.
    /// </summary>
    public IEnumerable<IMatch> GetMatchesOnMatchDay(int matchDay)
    {
        // Returns the list held in the schedule itself when the day exists, and an empty sequence
        // otherwise.
        return Schedule.PairingsPerDay.TryGetValue(matchDay, out List<IMatch> matches) ? matches : Enumerable.Empty<IMatch>();
    }

    public IMatch GetMatchOnDay(Club competitor, ICalDate date)
    {
        var currentPairings = Schedule.GetAllPairings();
        // Converts the calendar date to a match-day index. First throws if no pairing on that day
        // involves the competitor.
        int matchDayIndex = GameManager.Instance.Calendar.GetMatchDayIndexOf(date as CalDate);

        var match = currentPairings[matchDayIndex].First(m => m.HomeClub.Equals(competitor) || m.AwayClub.Equals(competitor));

        return match;
    }

    public List<Club> GetPromotions()
    {
        // needed data
        List<Club> leagueClubs = GetRankedClubs();
        int leagueClubCount = leagueClubs.Count;
        LeagueDataObject leagueData = GameDesignData.League.GetLeagueData(this);
        List<Club> promotions = new List<Club>();

        // Skip leagues promote the top two clubs. Two specific league IDs add the third, or the
        // third and fourth, club. More than four clubs are required.
        if (SkipLeague)
        {
            if (leagueClubs.Count > 4)
            {
                promotions.Add(leagueClubs[0]); // After this season, 1st [width]Leaguer is promoted
                promotions.Add(leagueClubs[1]);  // After this season, 2nd [width]Leaguer is promoted
                if (ID == 90)
                    promotions.Add(leagueClubs[2]);
                if (ID == 37)
                {
                    promotions.Add(leagueClubs[2]);
                    promotions.Add(leagueClubs[3]);
                }

            }
            else
                throw new Exception("Not enough Clubs in Skipleague to define winner/losers");
        }
        else
        {
            if (leagueClubCount < leagueData.DirectPromotionPlaces.Count)
                throw new Exception("The League Contender List is too small for Rankingcomputation.");

            // Direct promotion takes the top clubs of the ranking, one per configured place, then
            // adds relegation-round winners from the finalizer.
            for (int i = 0; i < leagueData.DirectPromotionPlaces.Count; i++)
            {
                promotions.Add(leagueClubs[i]);
            }

            Dictionary<ILeague, List<Club>> relegationData = Ruleset.Finalizer.GetRelegationWinnersPerLeague();
            if (relegationData.ContainsKey(this))
                promotions.AddRange(relegationData[this]);
        }

        return promotions;
    }

    public IReadOnlyList<IMatch> GetRelegationMatchesOfClub(Club club, TimePeriod period)
    {
        return new IMatch[]{};
    }

    public List<IMatch> GetRelegationMatchesOnMatchDay(DateTime date)
    {
        // Only the four scheduler countries supply relegation match-day indices. For any other
        // country the list stays empty and no matches are returned.
        List<int> relegationMatchDayIndices = new List<int>();
        if (CountryID == (int)Country.NAME_ID.Deutschland)
            relegationMatchDayIndices = (Ruleset.Scheduler as LeaguesV2.Bundesliga.BundesligaScheduler).GetRelegationMatchDayIndices();

        if (CountryID == (int)Country.NAME_ID.England)
            relegationMatchDayIndices = (Ruleset.Scheduler as LeaguesV2.PremierLeague.PremierLeagueScheduler).GetRelegationMatchDayIndices();

        if (CountryID == (int)Country.NAME_ID.Spanien)
            relegationMatchDayIndices = (Ruleset.Scheduler as LeaguesV2.PrimeraDivision.PrimeraDivisionScheduler).GetRelegationMatchDayIndices();

        if (CountryID == (int)Country.NAME_ID.Italien)
            relegationMatchDayIndices = (Ruleset.Scheduler as LeaguesV2.ItalianLeague.SeriaAScheduler).GetRelegationMatchDayIndices();


        List<IMatch> relegationMatches = new List<IMatch>();
        
        // The date is turned into a league match-day index. A result of -1 means the day is not a
        // league match day, and the list stays empty.
        CalDate calDate = new CalDate(date.Year, date.Month, date.Day, EventDefinitions.Season.MatchLeague);
        int currentMatchIndex = GameManager.Instance.Calendar.GetLeagueMatchDayIndexOf(calDate);

        if (currentMatchIndex != -1)
        {
            for (int i = 0; i < relegationMatchDayIndices.Count; i++)
            {
                // Adds the pairings of each relegation index that equals today's match-day index.
                if (relegationMatchDayIndices[i] == currentMatchIndex)
                    relegationMatches.AddRange(Schedule.PairingsPerDay[relegationMatchDayIndices[i]]);
            }
        }

        return relegationMatches;
    }

    public TimePeriod GetWinterBreak()
    {
        return new TimePeriod();
    }

    public bool HasGameToday()
    {
        // PlayDays is read with the seasonal turn count as its index, so turns and calendar day
        // indexes must stay in step.
        int seasonalTurnCount = GameManager.Instance.SeasonalTurnCount;
        return PlayDays[seasonalTurnCount];
    }

    public void InitLeague(CompetitionData compData)
    {

    }

    public void InitRelegation()
    {

    }

    public bool IsCurrentMatchDayLastOfFirstSeasonHalf()
    {
        // A first half has N-1 match days. With 18 clubs, match day 17 is its last, and counts
        // above 17 mean the half is done.
        return CurrentMatchDayCount == Group.Count - 1;
    }

    public bool IsFirstSeasonHalfDone()
    {
        return CurrentMatchDayCount > Group.Count - 1;
    }

    public bool IsNextMatchRelegation()
    {
        // Germany checks only the first relegation index. England and Spain check the first two,
        // and only for the second league. Italy accepts any listed index once the scheduler
        // reports some. Every other case is false.
        if (CountryID == (int)Country.NAME_ID.Deutschland)
        {
            List<int> RelegationBundeslia = (Ruleset.Scheduler as LeaguesV2.Bundesliga.BundesligaScheduler).GetRelegationMatchDayIndices();
            return CurrentMatchDayCount == RelegationBundeslia[0];
        }
        if (CountryID == (int)Country.NAME_ID.England && this.GetLeagueID() == RulesStore.LeagueID.SecondLeague)
        {
            List<int> RelegationPremierLeague = (Ruleset.Scheduler as LeaguesV2.PremierLeague.PremierLeagueScheduler).GetRelegationMatchDayIndices();
            return CurrentMatchDayCount == RelegationPremierLeague[0] || CurrentMatchDayCount == RelegationPremierLeague[1];
        }
        if (CountryID == (int)Country.NAME_ID.Spanien && this.GetLeagueID() == RulesStore.LeagueID.SecondLeague) //Only do this for Segunda Division
        {
            List<int> RelegationPrimeraDivision = (Ruleset.Scheduler as LeaguesV2.PrimeraDivision.PrimeraDivisionScheduler).GetRelegationMatchDayIndices();
            return CurrentMatchDayCount == RelegationPrimeraDivision[0] || CurrentMatchDayCount == RelegationPrimeraDivision[1];
        }
        if (CountryID == (int)Country.NAME_ID.Italien)//Only do this for Serie A
        {
            if (Ruleset.Scheduler.GetRelegationMatchDayIndices() != null)
            {
                if (Ruleset.Scheduler.GetRelegationMatchDayIndices().Count > 0)
                {
                    List<int> RelegationSeriaA = (Ruleset.Scheduler as LeaguesV2.ItalianLeague.SeriaAScheduler).GetRelegationMatchDayIndices();
                    return RelegationSeriaA.Contains(CurrentMatchDayCount);
                }
            }
        }
        
        return false;
    }

    public bool IsRelegationIndex(int matchIndex)
    {
        LeagueDataObject leagueData = GameDesignData.League.GetLeagueData(this);
        // The last RelegationMatchDayCount indices below ScheduleLimit count as relegation. For
        // example, with a limit of 36 and a count of 2, indices 34 and up qualify.
        return matchIndex >= ScheduleLimit - leagueData.RelegationMatchDayCount;
    }

    public override bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        ID = Convert.ToInt32(dataRow["ID"]);
        Name = dataRow["Name"].ToString();

        object matchTurn = dataRow["Matchday"];
        // A null Matchday or ScheduleLimit column falls back to 1.
        CurrentMatchDayCount = DBNull.Value != matchTurn ? Convert.ToInt32(matchTurn) : 1;

        object scheduleLimit = dataRow["ScheduleLimit"];
        ScheduleLimit = DBNull.Value != scheduleLimit ? Convert.ToInt32(scheduleLimit) : 1;

        Ruleset = CreateRuleset();

        CountryID = Convert.ToInt32(dataRow["countryIDFMZocker"]);
        Type = (RulesStore.LeagueID)Convert.ToInt32(dataRow["Type"]);

        // Must run after CountryID is read, because CreateRuleset chooses the ruleset by
        // CountryID.
        Ruleset = CreateRuleset();

        return true;
    }

    public override bool Load(IDataReader reader, CoreData tempCoreData)
    {
        int idColumn = DBBase.reader.GetOrdinal("ID");
        int countryIdColumn = DBBase.reader.GetOrdinal("countryIDFMZocker");
        int nameColumn = DBBase.reader.GetOrdinal("Name");
        int typeColumn = DBBase.reader.GetOrdinal("Type");

        ID = DBBase.reader.GetInt32(idColumn);
        CountryID = DBBase.reader.GetInt32(countryIdColumn);
        // This overload reads ID, country, name and type, with an empty name for a null column. It
        // leaves the match-day count and schedule limit unchanged.
        Name = DBBase.reader.IsDBNull(nameColumn) ? "" : DBBase.reader.GetString(nameColumn);
        Type = (RulesStore.LeagueID)DBBase.reader.GetInt32(typeColumn);

        Ruleset = CreateRuleset();

        return true;
    }
    /// <summary>
    /// Called when season initially loads from CoreData
    /// </summary>
    public override void OnSeasonLoad(CompetitionData compData)
    {
        // Rebuilds Group and the schedule from saved season data but keeps the loaded match-day
        // count. HasRankingBeenComputed is cleared so the ranking is recomputed.
        Group = compData.SeasonalContenders[0][ID];

        Schedule = new ContestSchedule();
        Schedule.PairingsPerDay = SetAllPairings(Schedule.PairingsPerDay);

        HasRankingBeenComputed = false;

        foreach (ContestStatistics stats in Statistics)
            stats.OnSeasonLoad(compData);

        // Leagues with type values from FourthLeague through EighthLeague are skip leagues.
        // GetPromotions and GetDemotions use fixed top-two and bottom-two rules for them.
        SkipLeague = GetLeagueID() <= RulesStore.LeagueID.EighthLeague && GetLeagueID() >= RulesStore.LeagueID.FourthLeague;

        //if last leaguerun is over, activate relegation (if bundesliga, premier league, seria A, primera division)
        if (CurrentMatchDayCount> Group.Count * 2.0f-2.0f)
        {
            if ( CountryID== (int)Country.NAME_ID.Deutschland)//bundesliga
                if (AreAllChildLeaguesIntialized(Ruleset.Finalizer.RootLeague as League))
                    Ruleset.Finalizer.UpdateRelegationMatches();
            if (CountryID == (int)Country.NAME_ID.Italien)//seria a
                if (AreAllChildLeaguesIntialized(Ruleset.Finalizer.RootLeague as League))
                    Ruleset.Finalizer.UpdateRelegationMatches();
            if (CountryID == (int)Country.NAME_ID.England)//PrimerLeague
                if (AreAllChildLeaguesIntialized(Ruleset.Finalizer.RootLeague as League))
                    Ruleset.Finalizer.UpdateRelegationMatches();
            if (CountryID == (int)Country.NAME_ID.Spanien)//Primera Division
                if (AreAllChildLeaguesIntialized(Ruleset.Finalizer.RootLeague as League))
                    Ruleset.Finalizer.UpdateRelegationMatches();
        }
    }

    public override void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Parameters are filled in a fixed order: ID, country, name, type, match-day count,
        // schedule limit, then -1. The caller's parameter names must follow this order.
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], CountryID);
        DBBase.SetParameterValue(parameters[2], Name);
        DBBase.SetParameterValue(parameters[3], Type);
        DBBase.SetParameterValue(parameters[4], CurrentMatchDayCount);
        DBBase.SetParameterValue(parameters[5], ScheduleLimit);
        DBBase.SetParameterValue(parameters[6], -1);

        dbcmd.ExecuteNonQuery();
    }

    public void ScheduleRelegationMatches(ICalendarUgly calendar)
    {
        IReadOnlyList<CalDate> dateTimes = calendar.GetDates();

        var leagueData = GameDesignData.League.GetLeagueData(this);

        // Relegation starts one RelegationMatchInterval after the last match index. For example,
        // with a last index of 250 and an interval of 3, the first round is on day 253 and the
        // next is on 256 or later.
        int startIndex = GetLastMatchIndex() + leagueData.RelegationMatchInterval;
        int indexCounter = startIndex;

        for (int round = 0; round < leagueData.RelegationMatchDayCount; round++)
        {
            PlayDays[indexCounter] = true;

            // After the last round there is no step, so the skip loop runs only between rounds.
            if (round + 1 < leagueData.RelegationMatchDayCount)
            {
                indexCounter += leagueData.RelegationMatchInterval;
                // Occupied days are skipped two at a time using the same event rules as
                // CreateSchedule.
                while (((dateTimes[indexCounter].Event != EventDefinitions.Season.None && dateTimes[indexCounter].Event != EventDefinitions.Season.Vacation) &&
                         this != GameManager.Instance.GetClubOfCurrentUser().CurrentLeague) ||
                        (dateTimes[indexCounter].Event != EventDefinitions.Season.None &&
                          this == GameManager.Instance.GetClubOfCurrentUser().CurrentLeague))
                {
                    indexCounter += 2;
                }
            }
        }
    }

    public override Dictionary<int, List<IMatch>> SetAllPairings(Dictionary<int, List<IMatch>> targetPairings)
    {
        // The four scheduler countries take their pairings from the country scheduler, and
        // targetPairings is not used. Other leagues get round-robin pairings filled into
        // targetPairings.
        if (CountryID == (int)Country.NAME_ID.Deutschland || CountryID == (int)Country.NAME_ID.Italien || CountryID == (int)Country.NAME_ID.England || CountryID == (int)Country.NAME_ID.Spanien)//Bundesliga || Seria A 
        {
            return Ruleset.Scheduler.GetPairingsPerDay();
        }
        else
        {
            return CompetitionSetupHelper.SetPairingsRoundRobin(Group, targetPairings, this);
        }
    }

    public override void SetScheduleLimit(ScheduleLimitOption round)
    {
        // Both options set the limit to the number of pairing days in the current schedule, so
        // Schedule must already be built.
        switch (round)
        {
            case ScheduleLimitOption.LeagueFirstRound:
                ScheduleLimit = Schedule.PairingsPerDay.Count;
                break;
            case ScheduleLimitOption.LeagueSecondRound:
                ScheduleLimit = Schedule.PairingsPerDay.Count;
                break;
        }
    }

    public override void StartNewSeason(CompetitionData CompData)
    {
        Group = CompData.SeasonalContenders[0][ID];

        Schedule = new ContestSchedule();
        Schedule.PairingsPerDay = SetAllPairings(Schedule.PairingsPerDay);

        // Unlike OnSeasonLoad, this resets the match-day count to 1 and points every club in the
        // group at this league.
        CurrentMatchDayCount = 1;
        HasRankingBeenComputed = false;

        foreach (Club c in Group)
        {
            c.CurrentLeague = this;
        }

        SkipLeague = GetLeagueID() <= RulesStore.LeagueID.EighthLeague && GetLeagueID() >= RulesStore.LeagueID.FourthLeague;

        // Appends a new statistics entry for this season and builds its standings from the same
        // contenders.
        Statistics.Add(new ContestStatistics(ID, CompData.SeasonalLeagueStatistics, CompData.SeasonalContenders[0][ID]));
        Statistics[Statistics.Count - 1].CreateStandings(CompData.SeasonalContenders[0][ID]);

        // Only leagues outside the skip-league range get a schedule limit here, set after the
        // schedule is rebuilt above.
        if (GetLeagueID() > RulesStore.LeagueID.EighthLeague || GetLeagueID() < RulesStore.LeagueID.FourthLeague)
        {
            SetScheduleLimit(ScheduleLimitOption.LeagueFirstRound);
        }
    }
    protected override CompetitionRulesetBase CreateRuleset()
    {
        // Country IDs without a case here get the base ruleset.
        switch (CountryID)
        {
            case 21: //Germany
                return new LeaguesV2.Bundesliga.BundesligaRuleset(this);
            case 14: //England
                return new LeaguesV2.PremierLeague.PremierLeagueRuleset(this);
            case 27: //Italy
                return new LeaguesV2.ItalianLeague.SeriaARuleset(this);
            case 45: //Spain
                return new LeaguesV2.PrimeraDivision.PrimeraDivisionRuleset(this);
            default:
                return base.CreateRuleset();
        }
    }

    private bool AreAllChildLeaguesIntialized(League parentLeague)
    {
        //if one of the three bundesligas indices is bugged the order cannot be changed
        if (parentLeague.GetAllPairings().Count > 0 
            && (parentLeague).ChildLeagues[0].GetAllPairings().Count > 0 
            && parentLeague.ChildLeagues[0].ChildLeagues[0].GetAllPairings().Count > 0)
        {
            return true;
        }
        return false;
    }

    private DateTime GetDate(IMatch match)
    {
        try
        {
            // Looks up the calendar date of the match's league match-day index. Any exception is
            // logged, and DateTime's default value is returned.
            return GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(match.MatchDayIndex, EventDefinitions.Season.MatchLeague).ToDateTime();
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return new DateTime();
        }

    }

    private int GetLastDay()
    {
        // Scans from the end and returns the highest flagged day index, or 0 when no day is
        // flagged.
        for (int i = PlayDays.Length - 1; i > 0; i--)
        {
            if (PlayDays[i])
                return i;
        }
        return 0;
    }
}
