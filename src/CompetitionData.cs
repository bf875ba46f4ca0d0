using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


    /// <summary>
    /// can be interpreted as a timeline of the league, for easy refreshing and looking into the past
    /// </summary>
    public class CompetitionData
    {
        public bool UpdateStatisticsBySeasonEnd;
        public Dictionary<int, FriendlyMatchStatistics> SeasonalFriendlyMatches;
        /// <summary>
        /// Index 0 always holds the current season; older seasons move to higher indexes as new
        /// ones are inserted.
        /// </summary>
        public List<Dictionary<int /*TrophyID*/, List<Club>>> SeasonalContenders;

    public void InitializeNewSeason(Dictionary<int, Country> countries)
        {

        }



    public CompetitionData()
    {
        //if root isnt set then set it and initialize its list
        if (SeasonalContenders == null)
        {
            // Starts with one empty season so index 0 is valid before the first
            // SetupContendersListForNewSeason.
            SeasonalContenders = new List<Dictionary<int, List<Club>>>();
            SeasonalContenders.Add(new Dictionary<int, List<Club>>());
        }
    }

    /// <summary>
    /// insert a new entry at index 0 of SeasonalContenders
    /// </summary>
    public void SetupContendersListForNewSeason()
    {
        // Inserting at the front shifts earlier seasons back by one, so a stored index becomes
        // stale after each new season.
        SeasonalContenders.Insert(0, new Dictionary<int, List<Club>>());
    }

    /// <summary>
    /// must be called after SetupContendersListForNewSeason was called
    /// </summary>
    /// <param name="id"></param>
    /// <param name="contenders"></param>
    public void InsertContendersForCurrentSeason(int id, List<Club> contenders)
    {
        Debug.Log("Brimenix Debug Database : test " + SeasonalContenders?.ToString());
        // Dictionary.Add throws when this id is already registered for the current season.
        SeasonalContenders[0].Add(id, contenders);
        Debug.Log("Brimenix Debug Database : test ");
    }

    public void InsertContendersForCurrentSeason(Dictionary<int, List<Club>> contenders)
    {
        foreach (var entry in contenders)
        {
            SeasonalContenders[0].Add(entry.Key, entry.Value);
        }
    }

    /// <summary>
    /// just enlist the club in the group with its competitionID
    /// </summary>
    /// <param name="club"></param>
    /// <param name="CompetitionID"></param>
    public void AddNewClub(Club club, int CompetitionID)
    {
        // Throws if CompetitionID has no contender list in the current season.
        SeasonalContenders[0][CompetitionID].Add(club);
    }

    /// <summary>
    /// search for the dummy within the given competitionID and replace the dummy with the new club on same position
    /// </summary>
    /// <param name="club"></param>
    /// <param name="CompetitionID"></param>
    public void ReplaceDummyParticipant(Club club, int CompetitionID)
    {
        List<Club> clubs = SeasonalContenders[0][CompetitionID];
        // A club with ID -1 is treated as a placeholder; only the first one is replaced, and
        // nothing changes when none is found.
        Club dummy = clubs.FirstOrDefault((Club c) => c.ID == -1);

        if (dummy != null)
        {
            Debug.Log("The Dummy " + dummy.Name + " will be replaced with " + club.Name);
            int index = clubs.IndexOf(dummy);
            clubs[index] = club;
        }
        
    }

    public int CalDateToSeasonalLeagueStatisticsIndex(CalDate date)
    {
        // Ignores the date and always returns the current season count.
        return GameManager.Instance.Data.Counts.Seasons;
    }

    public int SeasonalLeagueStatistics
        {
            get
            {
                if (GameManager.Instance)
                {
                    // Gives 0 when no GameManager instance exists.
                    return GameManager.Instance.Data.Counts.Seasons + 1; //+1 because when seasons start then they start from 1 you know
                }

                return 0;
            }
            
           
        }
}
