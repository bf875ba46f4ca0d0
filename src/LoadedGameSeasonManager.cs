/*
 * Rebuilds season state after a saved game is loaded, as one coroutine step. It builds the current
 * season's start date, hands it to the calendar and SeasonManager, then re-initialises
 * competitions, the national cup, league scheduling and the finance, staff, transfer, reputation,
 * sponsor, quest and progression systems in a fixed order. Finally it sets automatic match
 * calculation from the user's settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enums.Users.Settings;
using UnityEngine;

/// <summary>
/// Needed to start the setup of a season from a loaded game
/// like NewSeasonStart
/// </summary>
public class LoadedGameSeasonManager : MonoBehaviour 
{
    public IEnumerator StartLoadedSeason()
    {
        Debug.Log("<color=red>LoadedGameSeasonManager: SEASON START LOADING NOT IMPLEMENTED</color>");
        var gM = GameManager.Instance;
        int SeasonStartYear = GameDesignData.SeasonData.StartYear;
        int SeasonStartMonth = GameDesignData.SeasonData.StartMonth;
        int SeasonStartDay = GameDesignData.SeasonData.StartDay;
        // The year is the configured start year plus the number of seasons counted in the save, so
        // a start year of 2000 with 3 counted seasons gives 2003.
        CalDate date = new CalDate(SeasonStartYear + GameManager.Instance.Data.Counts.Seasons, SeasonStartMonth, SeasonStartDay, EventDefinitions.Season.None);
        gM.Calendar.OnSeasonLoad(date, GameManager.Instance.Data.Counts.SeasonalTurns, GameDesignData.Competition.EMWMInterval, gM.Data.GameSessionData.IsEmWmActive);
        gM.SeasonMgr.OnSeasonLoad(date);
        gM.Data.CompData.InitializeNewSeason(gM.Data.Countries);
        gM.CompetitionMgr.OnSeasonLoad(gM.Calendar, gM);
        gM.Calendar.InitializeNatCupHelperDictionary();
        // Reuses the first saved national cup if the dictionary has any entry; otherwise a new cup
        // is created for the user club's nation and started fresh.
        if (GameManager.Instance.Data.NatCups.Count > 0)
        {
            NatCup curCup = GameManager.Instance.Data.NatCups.First().Value;
            gM.CompetitionMgr.TheNatCup = curCup;
            gM.CompetitionMgr.TheNatCup.OnSeasonLoad(gM.Data.CompData);
        }
        else
        {
            Debug.LogWarning("No NatCup in save file. Starting a new one");
            gM.CompetitionMgr.TheNatCup = new NatCup(gM.GetClubOfCurrentUser().NationID);
            gM.CompetitionMgr.TheNatCup.StartNewSeason(gM.Data.CompData);
        }

        gM.CompetitionMgr.ScheduleLeagueDates(gM.Data.Countries);
        gM.CompetitionMgr.LoadNewLeagues();
        gM.Calendar.MarkUserLeagueDates(gM.GetClubOfCurrentUser().CurrentLeague);
        gM.Calendar.InitializeCompetitionHelperDictionaries();
        // SeasonPlan is used once here to schedule league dates and then cleared, so later calls
        // must not rely on it.
        gM.Calendar.SeasonPlan.ScheduleLeagueDates(gM.Calendar);
        gM.Calendar.SeasonPlan = null;
        gM.Calendar.GetAllDaysWithOutEvents();
        gM.TrainingMgr2.Initialize();
        gM.Finances.OnSeasonLoad();
        gM.StaffMgr.OnSeasonLoad();
        gM.CompetitionMgr.OnSeasonStart(gM.GetClubOfCurrentUser().Nation);
        gM.Calendar.UpdateRelegationDates();
        gM.GetClubOfCurrentUser().History = new List<ClubHistory>();
        gM.LicenseMgr.OnSeasonStart();

        gM.TransferSys.OnSeasonLoad(gM.Calendar.GetCurrentDate());

        gM.ReputationMgr.OnSeasonLoad(gM.Data.Counts.Turns);

        gM.SponsorMgr.OnSeasonLoad();

        gM.QuestMgr.OnSeasonLoad();

        gM.ProgressionSys.Initialize();

        // Automatic calculation is switched on exactly when the user's Match window option is off.
        gM.MatchMgr.IsAutoCalculateOn = !gM.GetCurrentUser().userSettings.MatchDayWindowOptions[MatchDayWindows.Match];
        yield return null;

    }
}
