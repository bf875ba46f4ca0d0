/*
 * Runs an amateur cup as a single-elimination competition drawn from the lower leagues of the
 * user's nation. StartNewSeason picks a free ID and gathers qualified clubs through
 * GetQualifiedClubs. It stores them in the shared seasonal contenders table, builds one-legged
 * knockout pairings and fresh statistics, and marks every entrant as having reached round 1. Each
 * day ComputeMatchesForDay plays the current pairings, and UpdateNextMatchDayPairings turns the
 * winners held in TemporaryWinnersPerMatch into the next day's matches. OnSeasonLoad rebuilds the
 * in-memory links after Load has restored the scalar fields from a database row.
 */
using System;
using System.Collections.Generic;
using LeaguesV2;

public class AmCup : CompetitionBase
{
    /// <summary>
    /// Round each club has reached. StartNewSeason seeds every entrant with 1 using Add, which
    /// throws on a club already present, so the dictionary must not hold this season's clubs
    /// beforehand.
    /// </summary>
    public Dictionary<Club, int> ClubReachedRound;
    /// <summary>
    /// Winners keyed by 1-based match slot. UpdateNextMatchDayPairings pairs slot 1 with 2, 3 with
    /// 4 and so on, so it needs two entries per match of the coming day.
    /// </summary>
    public Dictionary<int, Club> TemporaryWinnersPerMatch;
    public int userMatchIndex = -99;
    /// <summary>
    /// 1-based counter that UpdateNextMatchDayPairings resets to 1 and Save writes out.
    /// </summary>
    public int currentMatchIndex = 1;

    // empty CTR for Instance-Creation
    public AmCup() 
    {
        ClubReachedRound = new Dictionary<Club, int>();
        TemporaryWinnersPerMatch = new Dictionary<int, Club>();
    }
    // default CTR for actually usage in Code
    public AmCup(int id, string name = "") : base(id, name) 
    { 
        ClubReachedRound = new Dictionary<Club, int>();
        TemporaryWinnersPerMatch = new Dictionary<int, Club>();
    }

    public override void StartNewSeason(CompetitionData CompData)
    {
        // Bumps this cup's own ID until the key is free, so the Add below cannot hit a duplicate.
        // For example, ID 5 with 5 and 6 taken ends at 7.
        while (CompData.SeasonalContenders[0].ContainsKey(ID))
        {
            ID++;
        }
        CompData.SeasonalContenders[0].Add(ID, new List<Club>());
        CompData.SeasonalContenders[0][ID] = GetQualifiedClubs(GameManager.Instance.GetClubOfCurrentUser().Nation.leagues);

        // Group refers to the same list stored in the contenders table, and SetAllPairings reads
        // Group, so this assignment must come before the pairings are built.
        Group = CompData.SeasonalContenders[0][ID];
        Schedule = new ContestSchedule();
        Schedule.PairingsPerDay = SetAllPairings(Schedule.PairingsPerDay);
        CurrentMatchDayCount = 1;
        HasRankingBeenComputed = false;

        // Appends this season's statistics; the next line fills standings on that newest entry.
        Statistics.Add(new ContestStatistics(ID, CompData.SeasonalLeagueStatistics, CompData.SeasonalContenders[0][ID]));
        Statistics[Statistics.Count - 1].CreateStandings(CompData.SeasonalContenders[0][ID]);

        foreach (Club c in Group)
        { 
            ClubReachedRound.Add(c, 1);
        }

        SetScheduleLimit(ScheduleLimitOption.SingleKO);
    }
    public override void SetScheduleLimit(ScheduleLimitOption round)
    {
        UnityEngine.Debug.LogException(new NotImplementedException("No rules for AMCUP set"));
    }

    public List<Club> GetQualifiedClubs(LeaguesV2.ILeague[] leagues)
    {
        List<Club> Participants = new List<Club>();

        // Each element is cast to League, so any other ILeague implementation throws
        // InvalidCastException. Leagues of levels not handled below add no clubs.
        foreach (League l in leagues)
        {
            RulesStore.LeagueID level = l.GetLeagueID();
            // Level rules: fourth league positions above 6, fifth and sixth above 2, all of the
            // seventh, eighth below 3. Each entrant's CurrentAMCup is pointed at this cup.
            if (level == RulesStore.LeagueID.FourthLeague)
            {
                foreach (Club c in l.Group)
                {
                    if (l.GetPositionOfClub(c) > 6)
                    {
                        c.CurrentAMCup = this; // Toggle Relevance Flag in Club
                        Participants.Add(c);
                    }
                }
            }
            if (level == RulesStore.LeagueID.FifthLeague || level == RulesStore.LeagueID.SixthLeague)
            {
                foreach (Club c in l.Group)
                {
                    if (l.GetPositionOfClub(c) > 2)
                    {
                        c.CurrentAMCup = this; // Toggle Relevance Flag in Club
                        Participants.Add(c);
                    }
                }
            }
            if (level == RulesStore.LeagueID.SeventhLeague)
            {
                foreach (Club c in l.Group)
                {
                    c.CurrentAMCup = this; // Toggle Relevance Flag in Club
                    Participants.Add(c);
                }
            }
            if (level == RulesStore.LeagueID.EighthLeague)
            {
                foreach (Club c in l.Group)
                {
                    if (l.GetPositionOfClub(c) < 3)
                    {
                        c.CurrentAMCup = this; // Toggle Relevance Flag in Club
                        Participants.Add(c);
                    }
                }
            }
        }
        return Participants;
    }

    public override Dictionary<int, List<IMatch>> SetAllPairings(Dictionary<int, List<IMatch>> targetPairings)
    {
        return CompetitionSetupHelper.SetPairingsOneLeggedKO(Group, targetPairings, this);
    }
    public void UpdateNextMatchDayPairings()
    {
        // With no pairings for the current day nothing changes, and the winners and match index
        // stay as they are.
        if (Schedule.PairingsPerDay.ContainsKey(GetCurrentMatchDayCount()))
        {
            int firstClub = 1;
            int secondClub = 2;

            // Match i gets the winners of slots 2i+1 and 2i+2, e.g. two matches use slots 1-2 and
            // 3-4. A missing slot throws KeyNotFoundException.
            for (int i = 0; i < Schedule.PairingsPerDay[GetCurrentMatchDayCount()].Count; i++)
            {
                Schedule.PairingsPerDay[GetCurrentMatchDayCount()][i] = new Match(TemporaryWinnersPerMatch[firstClub], TemporaryWinnersPerMatch[secondClub], CurrentMatchDayCount, this);
                firstClub = firstClub + 2;
                secondClub = secondClub + 2;
            }

            // Clears the winners and restarts the counter so the new round fills slots from 1
            // again.
            TemporaryWinnersPerMatch = new Dictionary<int, Club>();
            currentMatchIndex = 1;
        }
    }

    public override void ComputeMatchesForDay(ICalDate date)
    {
        base.ComputeMatchesForDay(date);
        // The knockout round is played only while the day has pairings and the day count is within
        // the schedule limit.
        if (GetCurrentPairings().Count != 0 && GetCurrentMatchDayCount() <= GetScheduleLimit())
        {
            CompetitionSetupHelper.ComputeMatchWeekAmCup(userClub, GetMatchManager(), this);
        }
    }

    public override void OnSeasonLoad(CompetitionData compData)
    {
        Group = compData.SeasonalContenders[0][ID];
        // Re-points every loaded club at this cup, as GetQualifiedClubs does when a season starts.
        foreach (Club c in Group)
            c.CurrentAMCup = this;
        HasRankingBeenComputed = false;

        foreach (ContestStatistics stat in Statistics)
        {
            stat.OnSeasonLoad(compData);
        }

        LatestStatistics.UpdateParticipants(Group);
        LatestStatistics.CreateStandings(compData.SeasonalContenders[0][ID]);
        SetScheduleLimit(ScheduleLimitOption.SingleKO);
    }

    /// <summary>
    /// The calendar index of the last day that holds an amateur cup match; 0 when the calendar has
    /// none.
    /// </summary>
    public override int GetLastMatchIndex()
    {
        IReadOnlyList<CalDate> dates = GameManager.Instance.Calendar.GetDates();
        for (int i = dates.Count - 1; i > 0; i--)
        {
            if (dates[i].Event == EventDefinitions.Season.MatchAmCup)
                return i;
        }
        return 0;
    }

    #region Databasestuff
    public override bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        ID = Convert.ToInt32(dataRow["ID"]);
        Name = dataRow["Name"].ToString();
        object returnedMatchday = dataRow["Matchday"];
        // Convert.ToInt32 cannot take DBNull, so a null column falls back to 1.
        CurrentMatchDayCount = returnedMatchday == DBNull.Value ? 1 : Convert.ToInt32(returnedMatchday);
        object returnedScheduleLimit = dataRow["ScheduleLimit"];
        ScheduleLimit = returnedScheduleLimit == DBNull.Value ? 1 : Convert.ToInt32(returnedScheduleLimit);
        return true;
    }

    /// <summary>
    /// Parameter order must match the command's columns: ID, name, both match indices, matchday.
    /// </summary>
    public override void Save(System.Data.IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], Name);
        DBBase.SetParameterValue(parameters[2], userMatchIndex);
        DBBase.SetParameterValue(parameters[3], currentMatchIndex);
        DBBase.SetParameterValue(parameters[4], CurrentMatchDayCount);

        dbcmd.ExecuteNonQuery();
    }
    #endregion
}
