/*
 * Keeps one tournament configuration per calendar date, plus a nested scheduler that marks or
 * clears tournament setup events in the calendar by date index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TournamentManager  {

   

    public TournamentScheduler Scheduler;
    public FriendlyMatchStatistics Statistics;
    private Dictionary<CalDate, TournamentData> Configurations = new Dictionary<CalDate, TournamentData>();     

    public TournamentManager(MatchManager manager, CoreData data, CalendarManager cm, CompetitionManager cpMan) {
        

        Scheduler = new TournamentScheduler(cm);

        Statistics = new FriendlyMatchStatistics(cpMan);
    }


    /// <summary>
    /// Stores the data for the date, replacing any earlier entry for that date.
    /// </summary>
    public void AddTournamentData(CalDate calDate, TournamentData data) {
        if(Configurations.ContainsKey(calDate)) {
            Configurations[calDate] = data;
        } 
        else {
            Configurations.Add(calDate,data);
        }
    }

    /// <summary>
    /// Returns null when nothing is stored for the date.
    /// </summary>
    public TournamentData GetTorunamentData(CalDate date) {
        if(Configurations.ContainsKey(date)) {
            return Configurations[date];
        }
        return null;
    }

    public  class TournamentScheduler{             

        CalendarManager CM;

        public TournamentScheduler(CalendarManager cm){
            this.CM = cm;         
        }

        public void ScheduleTournamentGame(int DateIndex){
            CM.SetEvent(EventDefinitions.Season.TournamentSetup, DateIndex); 
        }

        /// <summary>
        /// Overwrites that date's event with None, whatever event was set there.
        /// </summary>
        public void DescheduleTournamentGame(int DateIndex){
            CM.SetEvent(EventDefinitions.Season.None, DateIndex);
        }

}

 
}
