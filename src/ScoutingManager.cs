/*
 * Advances scouting missions turn by turn. Each OnTurnStart counts one turn and lets
 * MissionHandler calculate progress once the count reaches the configured interval, then restarts
 * the count. InitializeData has to run first, since it creates MissionHandler and loads the
 * config.
 */
using System;
using System.Linq;
using UnityEngine;

public class ScoutingManager
{
    private int PassedDayCounter;
    private Club userClub;
    ScoutingConfig config;

    public ScoutingMissionHandler MissionHandler;

    public int GetPassedDayCounter()
    {
        return this.PassedDayCounter;
    }

    public void InitializeData(Club userClub, CoreData data, StaffManager staffManager)
    {
        this.MissionHandler = new ScoutingMissionHandler(userClub.CurrentLeague.Type, data.ScoutData, staffManager);

        this.userClub = userClub;

        this.config = GameDesignData.Scouting;
    }

    /// <summary>
    /// This function is responisble for resolving the missions of the missionhandler when a trigger is activated
    /// </summary>
    private void CheckProcessTrigger()
    {
        // Debug mode takes a snapshot of the mission keys, calls ProgressDays RemainingDays - 1
        // times per mission (4 times for 5 remaining), calculates at once and leaves the turn
        // counter untouched.
        if (SettingsService.Instance.ScoutingMissionDebug)
        {
            var keysList = MissionHandler.Missions.Keys.ToList();
            var remainingDays = 0;
            for (int i = 0; i < keysList.Count; i++)
            {
                remainingDays = MissionHandler.Missions[keysList[i]].RemainingDays;
                for (int j = 0; j < remainingDays - 1; j++)
                {
                    MissionHandler.Missions[keysList[i]].ProgressDays();
                }
            }
            this.MissionHandler.CalculateProcess();
            return;
        }
        else
        {
            this.PassedDayCounter++;

            // trigger calculation only every configured interval
            if (this.PassedDayCounter >= config.ScoutingProgressInterval)
            {
                this.MissionHandler.CalculateProcess();
                this.PassedDayCounter = 0;
            }
        }
    }

    public void OnTurnEnd()
    {

    }

    public void OnTurnStart()
    {
        this.CheckProcessTrigger();

    }
}
