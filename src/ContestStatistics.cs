/*
 * Stores one season of a competition: a ContenderStats per club in Standings, match data per match
 * day keyed by the (home ID, away ID) pair, and the participant list. AddStatistics records a
 * match and UpdateStandings applies the same MatchData to both clubs' standings. CreateStandings
 * has to run first, because UpdateStandings and GetRanking index Standings by club ID and throw on
 * a missing key. Query methods filter MatchDays by day, club or pairing. Load and Save persist
 * only the competition ID, the season and the participant IDs as comma-separated text.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class ContestStatistics : ISaveGame
{
    /// <summary>
    /// Left at -1 by the parameterless constructor until GuidCreation sets it.
    /// </summary>
    public int competitionID = -1;
    public int SeasonNum
    {
        get;
        private set;
    }
    /// <summary>
    /// Keyed by club ID by CreateStandings; CLEL keys it by position in Participants, which is
    /// what GetClubToStandingsDict and ResetStandings read the key as.
    /// </summary>
    public Dictionary<int, ContenderStats> Standings;
    /// <summary>
    /// Outer key is the match day. Inner key is (home club ID, away club ID), so (A,B) and (B,A)
    /// are separate matches.
    /// </summary>
    public Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>> MatchDays
    {
        get;
        private set;
    }
    public List<Club> Participants
    {
        get;
        private set;
    }

    /// <summary>
    /// Keeps the caller's list itself, so later changes to that list show in Participants.
    /// Standings start empty and need CreateStandings.
    /// </summary>
    public ContestStatistics(int id, int seasonNum, List<Club> Group)
    {
        MatchDays = new Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>();
        Standings = new Dictionary<int, ContenderStats>();

        competitionID = id;
        Participants = Group;
        SeasonNum = seasonNum;
    }
    public ContestStatistics()
    {
        MatchDays = new Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>();
        Standings = new Dictionary<int, ContenderStats>();
        Participants = new List<Club>();

        SeasonNum = 1;

        // competitionID is still -1 at this point, so this always sets it to 1.
        GuidCreation();
    }
    public Dictionary<Club, ContenderStats> GetClubToStandingsDict()
    {
        Dictionary<Club, ContenderStats> clubToStandings = new Dictionary<Club, ContenderStats>();

        foreach (KeyValuePair<int, ContenderStats> pair in Standings)
        {
            clubToStandings.Add(Participants[pair.Key], pair.Value);
        }
        return clubToStandings;
    }

    /// <summary>
    /// updates the reference of the list with a new list without creating a new entry in the competition. Enlisted list should reflect on data only.
    /// </summary>
    /// <param name="Group"></param>
    public void UpdateParticipants(List<Club> Group)
    {
        Participants = Group;
    }

    public void DebugAddOneEntry(List<Club> Clubs, ContenderStats Stats)
    {
        // Only the first club's ID is used as the key. Other entries in the list are ignored.
        Standings.Add(Clubs[0].ID, Stats);
    }

    public bool HasStandings(Club club)
    {
        return Standings.ContainsKey(club.ID);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a club that has no standings entry.
    /// </summary>
    public ContenderStats GetStandings(Club club)
    {
        return Standings[club.ID];
    }

    /// <summary>
    /// creates a standing list from a ContestStatistics object
    /// </summary>
    /// <param name="LeagueGroup"></param>
    public void CreateStandings(List<Club> LeagueGroup)
    {
        // Null clubs are logged and skipped. A duplicate club ID makes Dictionary.Add throw.
        foreach (var club in LeagueGroup)
        {
            if (club == null)
            {
                UnityEngine.Debug.Log("<color=red> CLUB IS NULL</color>");
                continue;
            }
            Standings.Add(club.ID, new ContenderStats(club, SeasonNum));
        }

    }

    public void ResetStandings()
    {
        // Keys are copied first so values can be replaced while iterating.
        foreach (var key in Standings.Keys.ToList())
        {
            Standings[key] = new ContenderStats(Participants[key], SeasonNum);
        }
    }

    /// <summary>
    /// First() throws on an empty group.
    /// </summary>
    public Club GetWinner(List<Club> Group)
    {
        return GetRanking(Group).First();
    }


    /// <summary>
    /// Sorts by points, then goal difference, then goals for, then the two comparers built with
    /// this object, then away goals for, all descending. The query runs lazily each time it is
    /// enumerated, so it reads Standings as they are at that moment. Any club without an entry
    /// throws.
    /// </summary>
    public IEnumerable<Club> GetRanking(List<Club> Group)
    {
        return Group.OrderByDescending(s => Standings[s.ID].Points)
                .ThenByDescending(s => Standings[s.ID].GoalDifference)
                .ThenByDescending(s => Standings[s.ID].GoalsFor)
                .ThenByDescending(s => s, new DirectResultClubComparer(this))
                .ThenByDescending(s => s, new DirectAwayGoalsClubComparer(this))
                .ThenByDescending(s => Standings[s.ID].GoalsForAway);
    }


    //Nur für Dictionary Primary Key
    public void GuidCreation()
    {
        // The parameterless constructor is the only shown caller. The parameterized constructor
        // keeps the ID it was given and never calls this.
        if (competitionID == -1)
        {
            competitionID = 1;
        }
        else
        {
            Debug.Log("ID already set " + competitionID);
        }
    }

    /// <summary>
    /// Creates the day's dictionary on first use. A second entry for the same home and away pair on
    /// one day is logged and dropped, so the first result stays.
    /// </summary>
    public void AddStatistics(int MatchDayCount, KeyValuePair<Club, Club> pairing, MatchData matchStats)
    {
        if (!MatchDays.ContainsKey(MatchDayCount))
        {
            MatchDays.Add(MatchDayCount, new Dictionary<KeyValuePair<int, int>, MatchData>());
        }

        KeyValuePair<int, int> pairingIds = new KeyValuePair<int, int>(pairing.Key.ID, pairing.Value.ID);
        if (!MatchDays[MatchDayCount].ContainsKey(pairingIds))
        {
            MatchDays[MatchDayCount].Add(pairingIds, matchStats);
        }
        else
        {
            Debug.LogError($"MatchDay statistics for match '{pairing.Key.Name}' - '{pairing.Value.Name}' already added! Skipped.");
        }
    }

    /// <summary>
    /// adds new or updates already existing entry in the referenced Standings dictionary
    /// </summary>
    /// <param name="matchStats"></param>
    public void UpdateStandings(MatchData matchStats)
    {
        //Owner Club
        Standings[matchStats.Clubs[0].ID].UpdateStats(matchStats);

        //Guest Club
        Standings[matchStats.Clubs[1].ID].UpdateStats(matchStats);
    }

    /// <summary>
    /// Flattens every day's matches into one list, in the dictionary's enumeration order.
    /// </summary>
    public List<MatchData> GetTotalMatchStats()
    {
        List<MatchData> matchStats = new List<MatchData>();
        foreach (var dates in MatchDays)
        {
            foreach (var singleMatchday in dates.Value)
            {
                matchStats.Add(singleMatchday.Value);
            }
        }
        return matchStats;
    }

    /// <summary>
    /// An unrecorded day gives an empty list, not null.
    /// </summary>
    public List<MatchData> GetCurrentMatchStats(int currentMatchDayCount)
    {
        List<MatchData> matchStats = new List<MatchData>();

        if (!MatchDays.ContainsKey(currentMatchDayCount))
        {
            return matchStats;
        }

        foreach (var singleMatchday in MatchDays[currentMatchDayCount])
        {
            matchStats.Add(singleMatchday.Value);
        }

        return matchStats;
    }

    /// <summary>
    /// A 0 for the day or the limit means MatchDays.Count. Days are walked backwards from the
    /// chosen day to day 1, and the limit is checked only between days. For example, with a limit
    /// of 1, a day holding two matches of the club adds both.
    /// </summary>
    public List<MatchData> GetLastMatchesOfClub(Club club, int selectedMatchDay = 0, int resultLimit = 0, CWLeagueTableView.ELocation location = CWLeagueTableView.ELocation.Both)
    {
        selectedMatchDay = selectedMatchDay == 0 ? MatchDays.Count : selectedMatchDay;

        resultLimit = resultLimit == 0 ? MatchDays.Count : resultLimit;

        // This works out to selectedMatchDay itself, e.g. 10 - (10 - 4) = 4.
        int tempMatchDayCountProper = MatchDays.Count - (MatchDays.Count - selectedMatchDay);
        List<MatchData> matchStats = new List<MatchData>();
        for (int i = tempMatchDayCountProper; i > 0 && matchStats.Count < resultLimit; i--)
        {
            if (MatchDays.ContainsKey(i))
            {
                foreach (var match /*contains clubpair and matchstats*/ in MatchDays[i])
                {
                    switch (location)
                    {
                        case CWLeagueTableView.ELocation.Both:
                            if (match.Key.Key == club.ID || match.Key.Value == club.ID)
                            {
                                matchStats.Add(match.Value);
                            }
                            break;
                        case CWLeagueTableView.ELocation.Home:
                            if (match.Key.Key == club.ID)
                            {
                                matchStats.Add(match.Value);
                            }
                            break;
                        case CWLeagueTableView.ELocation.Away:
                            if (match.Key.Value == club.ID)
                            {
                                matchStats.Add(match.Value);
                            }
                            break;
                    }
                    
                }
            }
        }
        return matchStats;
    }

    /// <summary>
    /// Throws KeyNotFoundException when the day is missing, and throws an Exception when no match
    /// on that day involves the club. Otherwise it returns the first match found.
    /// </summary>
    public MatchData GetMatchDataOfClubOnDay(Club club, int MatchDayCount)
    {
        Debug.Log("How many MatchDays in Statistics: " + MatchDays.Count);
        foreach (var pair in MatchDays[MatchDayCount])
        {
            if (pair.Key.Key == club.ID || pair.Key.Value == club.ID)
            {
                return pair.Value;
            }
        }
        throw (new Exception("No MatchData found"));
    }

    /// <summary>
    /// Gives null for a null club or an unrecorded match. The pair is read as (home, away).
    /// </summary>
    public MatchData GetMatchStatsOfPairing(int matchDayCount, KeyValuePair<Club, Club> pairing)
    {
        if (pairing.Key == null || pairing.Value == null)
            return null;

        KeyValuePair<int, int> pairingIds = new KeyValuePair<int, int>(pairing.Key.ID, pairing.Value.ID);

        if (MatchDays.ContainsKey(matchDayCount) && MatchDays[matchDayCount].ContainsKey(pairingIds))
        {
            return MatchDays[matchDayCount][pairingIds];
        }
        return null;
    }

    /// <summary>
    /// Matches both directions, so home and away games between the two clubs are all included.
    /// </summary>
    public List<MatchData> GetTotalMatchStatsBetweenClubs(Club Club1, Club Club2)
    {
        List<MatchData> matchStats = new List<MatchData>();
        foreach (var dates in MatchDays) //for each Week
        {
            foreach (var singleMatchday in dates.Value) // for each Match in that Week
            {
                if (singleMatchday.Key.Key == Club1.ID && singleMatchday.Key.Value == Club2.ID || singleMatchday.Key.Key == Club2.ID && singleMatchday.Key.Value == Club1.ID)
                {
                    matchStats.Add(singleMatchday.Value);
                }
            }
        }
        return matchStats;
    }

    /// <summary>
    /// Forwards the load to every recorded MatchData.
    /// </summary>
    public virtual void OnSeasonLoad(CompetitionData compData)
    {
        foreach (var matchday in MatchDays)
        {
            foreach (var match in matchday.Value)
            {
                match.Value.OnSeasonLoad(compData);
            }
        }
    }

    /// <summary>
    /// Adds the loaded clubs to the existing Participants without clearing them. Each
    /// comma-separated entry is parsed as an int and used to index tempCoreData.Clubs, so a
    /// non-numeric entry makes int.Parse throw.
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        //this competitonID is already given, so we dont need to get "our" competition
        competitionID = Convert.ToInt32(dataRow["CompetitionID"]);//List with CompetitionStats, where it is already loaded, as its created with it so no need to search in the list to add it
        SeasonNum = Convert.ToInt32(dataRow["Season"]);

        foreach (var item in dataRow["Participants"].ToString().Split(',').Select(x => int.Parse(x)))
        {
            Participants.Add(tempCoreData.Clubs[item]);
        }
        return true;
    }

    /// <summary>
    /// Parameter order is competition ID, season, then participant IDs joined with commas, the same
    /// text format that Load splits. Standings and match days are not written.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], competitionID.ToString());
        DBBase.SetParameterValue(parameters[1], SeasonNum);
        DBBase.SetParameterValue(parameters[2], string.Join(",", Participants.Select(x => x.ID).ToList()));

        dbcmd.ExecuteNonQuery();
    }
}
