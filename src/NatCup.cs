/*
 * Runs a country's national cup as a knockout inside the season's competition data. StartNewSeason
 * registers the cup under a free ID, takes the finalizer's qualified clubs as the group, builds
 * and dates the pairings and records round 1 for each club; OnSeasonLoad rebuilds that runtime
 * state after a load. The country picks the ruleset, the round count and where the pairings come
 * from. Matches are computed per day only while pairings remain and the match day is within the
 * round limit.
 */
using Career;
using LeaguesV2;
using System.Collections.Generic;

public class NatCup : CompetitionBase
{
    /// <summary>
    /// Round each club has reached; it starts at 1 for every group club and is raised by
    /// SetRoundReachedForTeamsJoiningLater.
    /// </summary>
    public Dictionary<Club, int> ClubReachedRound = new Dictionary<Club, int>();
    public Dictionary<int, Club> TemporaryWinnersPerMatch = new Dictionary<int, Club>();

    public int userMatchIndex = -99;
    public int currentMatchIndex = 1;
    public int CountryID;
    public RulesStore.LeagueID Type = RulesStore.LeagueID.NationalCup;

    public NatCup(int countryID)
    {
        CountryID = countryID;
        Ruleset = CreateRuleset();
    }
    public NatCup(int id, RulesStore.LeagueID type, string name = "") : base(id, name)
    {
        Type = RulesStore.LeagueID.NationalCup;
    }

    public NatCup(int id, int countryID, RulesStore.LeagueID type, string name, int userMatchIndex, int currentMatchIndex, Dictionary<Club, int> clubReachedRound, Dictionary<int, Club> temporaryWinnersPerMatch, int CurrentMatchDayCount) : base(id, name)
    {
        this.userMatchIndex = userMatchIndex;
        this.currentMatchIndex = currentMatchIndex;
        Type = type;
        CountryID = countryID;
        ClubReachedRound = clubReachedRound;
        this.TemporaryWinnersPerMatch = temporaryWinnersPerMatch;
        this.CurrentMatchDayCount = CurrentMatchDayCount;
    }

    public override void StartNewSeason(CompetitionData CompData)
    {
        // make sure that id is unique
        while (CompData.SeasonalContenders[0].ContainsKey(ID))
        {
            ID--;
        }
        // The loop above lowers the ID one step at a time until it is free, e.g. with 40 and 39
        // taken an ID of 40 ends at 38, so this Add cannot hit a used key.
        CompData.SeasonalContenders[0].Add(ID, new List<Club>());
        CompData.SeasonalContenders[0][ID] = Ruleset.Finalizer.GetQualifiedClubs();
        // Group must be set before SetAllPairings, because the one-legged knockout pairs the clubs
        // in Group, and SetMatchDates needs the new Schedule.
        Group = CompData.SeasonalContenders[0][ID];
        Schedule = new ContestSchedule();
        Schedule.PairingsPerDay = SetAllPairings(Schedule.PairingsPerDay);
        SetMatchDates();
        CurrentMatchDayCount = 1;
        HasRankingBeenComputed = false;
        Statistics.Add(new ContestStatistics(ID, CompData.SeasonalLeagueStatistics, CompData.SeasonalContenders[0][ID]));
        LatestStatistics.CreateStandings(CompData.SeasonalContenders[0][ID]);

        foreach (Club cl in Group)
        {
            // Dictionary.Add throws on a key that is already present, so ClubReachedRound must
            // hold none of this season's clubs at this point.
            ClubReachedRound.Add(cl, 1);
        }

        SetScheduleLimit(ScheduleLimitOption.SingleKO);
    }

    public override void OnSeasonLoad(CompetitionData compData)
    {
        // Recreates the ruleset from CountryID and redoes StartNewSeason's runtime setup from
        // saved data: the group from SeasonalContenders, clubs pointed back at this cup,
        // statistics, limit and dates.
        Ruleset = CreateRuleset();
        Group = compData.SeasonalContenders[0][ID];
        foreach (Club cl in Group)
            cl.CurrentNatCup = this;
        HasRankingBeenComputed = false;

        foreach (ContestStatistics stat in Statistics)
        {
            stat.OnSeasonLoad(compData);
        }
        
        LatestStatistics.UpdateParticipants(Group);
        LatestStatistics.CreateStandings(compData.SeasonalContenders[0][ID]);
        SetScheduleLimit(ScheduleLimitOption.SingleKO);
        SetMatchDates();
    }

    private void SetMatchDates()
    {
        foreach (KeyValuePair<int, List<IMatch>> pair in Schedule.GetAllPairings())
        {
            int matchDayNumber = pair.Key;
            // Each pairing key is a match day number, mapped to the calendar date of that
            // national-cup match day, and every match of the day gets that date.
            CalDate matchDayDate = GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(matchDayNumber, EventDefinitions.Season.MatchNatCup);
            foreach (IMatch match in pair.Value)
            {
                match.Date = matchDayDate.ToDateTime();
            }
        }
    }

    public override void SetScheduleLimit(ScheduleLimitOption round)
    {
        // Italien and Spanien get 7 rounds and every other country gets 6; ComputeMatchesForDay
        // stops computing once the match day passes this limit.
        if(CountryID == (int)Country.NAME_ID.Italien || CountryID == (int)Country.NAME_ID.Spanien)
        {
            ScheduleLimit = 7;
        }
        else ScheduleLimit = 6;
    }

    public override Dictionary<int, List<IMatch>> SetAllPairings(Dictionary<int, List<IMatch>> targetPairings)
    {
        // The countries with their own ruleset (Deutschland, Italien, Spanien) take pairings from
        // its scheduler and ignore targetPairings; the rest get a one-legged knockout built from
        // Group.
        if (CountryID == (int)Country.NAME_ID.Deutschland || CountryID == (int)Country.NAME_ID.Italien || CountryID == (int)Country.NAME_ID.Spanien)
        {
            return Ruleset.Scheduler.GetPairingsPerDay();
        }
        return CompetitionSetupHelper.SetPairingsOneLeggedKO(Group, targetPairings, this);
    }

    public void UpdateNextMatchDayPairings()
    {
        // The finalizer fills the next round's pairings, so dates are assigned afterwards to cover
        // the new matches.
        Ruleset.Finalizer.UpdatePairingsForNextCupRound();
        SetMatchDates();
    }

    public List<Club> GetWinnersOfPreviousRound(int previousMatchDay)
    {
        List<Club> prevMatchDayWinners = new List<Club>();
        // Gives one winner per match of that day, in the order the day's dictionary yields them; a
        // day missing from MatchDays throws.
        foreach (MatchData mat in LatestStatistics.MatchDays[previousMatchDay].Values)
        {
            prevMatchDayWinners.Add(mat.Winner);
        }
        return prevMatchDayWinners;
    }


    /// <summary>
    /// The calendar index of the last day that holds a national cup match; 0 when the calendar has
    /// none.
    /// </summary>
    public override int GetLastMatchIndex()
    {
        IReadOnlyList<CalDate> dates = GameManager.Instance.Calendar.GetDates();
        for (int i = dates.Count - 1; i > 0; i--)
        {
            if (dates[i].Event == EventDefinitions.Season.MatchNatCup)
                return i;
        }
        return 0;
    }

    #region Computation
    public override void ComputeMatchesForDay(ICalDate date)
    {
        base.ComputeMatchesForDay(date);

        // Beyond the base step, matches run only when the current day has pairings and the match
        // day count is within the limit; e.g. with a limit of 6, match day 7 computes nothing
        // here.
        if (GetCurrentPairings().Count != 0 && GetCurrentMatchDayCount() <= GetScheduleLimit())
        {
            CompetitionSetupHelper.ComputeMatchWeekNatCup(userClub, GetMatchManager(), this);
        }
    }
    #endregion

    public void SetRoundReachedForTeamsJoiningLater()
    {
        for(int i = 2; i <= ScheduleLimit; i++)
        {
            // Rounds are visited from 2 up to ScheduleLimit, so a club appearing in several rounds
            // keeps the highest one; empty slots with null clubs are skipped.
            foreach(Match m in Schedule.PairingsPerDay[i])
            {
                if(m.AwayClub != null) ClubReachedRound[m.AwayClub] = i;
                if(m.HomeClub != null) ClubReachedRound[m.HomeClub] = i;
            }
        }
    }
    protected override CompetitionRulesetBase CreateRuleset()
    {
        switch (CountryID)
        {
            case (int)Country.NAME_ID.Deutschland:
                return new LeaguesV2.DFB.DfbRuleset(this);
            case (int)Country.NAME_ID.Italien:
                return new LeaguesV2.CoppaItalia.CoppaItaliaRuleset(this);
            case (int)Country.NAME_ID.Spanien:
                return new LeaguesV2.CopaDelRey.CopaDelReyRuleset(this);
            default:
                return base.CreateRuleset();
        }
    }

    #region Databasestuff
    public override bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        ID = System.Convert.ToInt32(dataRow["ID"]);
        Name = dataRow["Name"].ToString();
        object returnedMatchday = dataRow["Matchday"];
        // A null Matchday starts the cup at match day 1, and a null ScheduleLimit also becomes 1.
        CurrentMatchDayCount = returnedMatchday == System.DBNull.Value ? 1 : System.Convert.ToInt32(returnedMatchday);
        object returnedScheduleLimit = dataRow["ScheduleLimit"];
        ScheduleLimit = returnedScheduleLimit == System.DBNull.Value ? 1 : System.Convert.ToInt32(returnedScheduleLimit);
        Ruleset = CreateRuleset();
        CountryID = System.Convert.ToInt32(dataRow["countryIDQuasaLia"]);
        Type = (RulesStore.LeagueID)System.Convert.ToInt32(dataRow["Type"]);
        // Rebuilt after CountryID is read, so the switch in CreateRuleset sees the loaded country.
        Ruleset = CreateRuleset();
        return true;
    }

    public override bool Load(System.Data.IDataReader reader, CoreData tempCoreData)
    {
        int idOrdinal = System.Convert.ToInt32(DBBase.reader.GetOrdinal("ID"));
        int countryIDOrdinal = System.Convert.ToInt32(DBBase.reader.GetOrdinal("countryIDQuasaLia"));
        int nameOrdinal = System.Convert.ToInt32(DBBase.reader.GetOrdinal("Name"));
        int typeOrdinal = System.Convert.ToInt32(DBBase.reader.GetOrdinal("Type"));
        ID = DBBase.reader.GetInt32(idOrdinal);
        CountryID = DBBase.reader.GetInt32(countryIDOrdinal);
        Name = DBBase.reader.IsDBNull(nameOrdinal) ? "" : DBBase.reader.GetString(nameOrdinal);
        Type = (RulesStore.LeagueID)DBBase.reader.GetInt32(typeOrdinal);
        Ruleset = CreateRuleset();
        return true;
    }


    public override void Save(System.Data.IDbCommand dbcmd, List<string> parameters)
    {
        // Fills parameters 0 to 6 in this order: ID, country, name, type, the two match indices
        // and the current match day.
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], CountryID);
        DBBase.SetParameterValue(parameters[2], Name);
        DBBase.SetParameterValue(parameters[3], Type);
        DBBase.SetParameterValue(parameters[4], userMatchIndex);
        DBBase.SetParameterValue(parameters[5], currentMatchIndex);
        DBBase.SetParameterValue(parameters[6], CurrentMatchDayCount);

        dbcmd.ExecuteNonQuery();
    }
    #endregion
}
