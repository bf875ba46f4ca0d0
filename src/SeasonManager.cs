/*
 * Runs season start and end. StartSeason runs SeasonSetup as a typed coroutine and hands the
 * result to CoreUtils.CoroutineExceptionHandling once it finishes. SeasonSetup spawns the
 * preseason preparation GUI, makes sure a start date exists, waits for move sets, then calls each
 * system's season start hook in a fixed order. StartYear, StartMonth and StartDay feed the
 * calendar; they come from design data, a loaded date through OnSeasonLoad, or
 * SetInitialSeasonData(year), and EndSeason advances the year by one for the next start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeasonManager : MonoBehaviour
{
    /// <summary>
    /// Gates ShowEndOfSeasonScreens; SeasonSetup reads it before setting it true, so with a false
    /// value the first setup skips those screens and every later one shows them.
    /// </summary>
    public bool showEndOfSeasonScreens;
    public int StartYear { get; private set; }
    public int StartMonth { get; private set; }
    public int StartDay { get; private set; }

    public IEnumerator StartSeason()
    {
        Coroutine<int> cor = this.StartCoroutine<int>(SeasonSetup());
        yield return cor.coroutine;
        //shows an error if the coroutine didn't start at all
        CoreUtils.CoroutineExceptionHandling("<color= orange>SeasonManager: START SEASON COROUTINE ENDED: </color>", cor, this);
    }

    private IEnumerator SeasonSetup()
    {
        ShowPreseasonPreparation();
        // Runs before Calendar.OnSeasonStart, which receives these three values.
        CheckDate();
        GameManager gM = GameManager.Instance;
        gM.OnSeasonStart();
        // The rest of the setup continues only after the move set coroutine has finished.
        var MoveSets = StartCoroutine(gM.Data.InitializeMoveSetPerUserDictionary());
        yield return MoveSets;
        gM.ProgressionSys.Initialize();
        gM.Calendar.OnSeasonStart(StartYear, StartMonth, StartDay, GameDesignData.Competition.EMWMInterval, gM.Data.GameSessionData.IsEmWmActive);
        gM.Data.SeasonHistory.OnSeasonStart();
        gM.Calendar.GetAllDaysWithOutEvents();
        gM.TrainingMgr2.Initialize();
        gM.Finances.OnSeasonStart(gM.GetClubOfCurrentUser());
        gM.StaffMgr.OnSeasonStart();
        gM.TicketMgr.OnSeasonStart();
        gM.CompetitionMgr.OnSeasonStart(gM.GetClubOfCurrentUser().Nation);
        gM.GetClubOfCurrentUser().GetYouthKickerManager().CleanUpYouthAtSeasonStart();
        gM.GetClubOfCurrentUser().GetYouthKickerManager().UpdateYouthBudget();
        gM.GetClubOfCurrentUser().FillUpAmateurs();
        gM.GetClubOfCurrentUser().History = new List<ClubHistory>();
        gM.LicenseMgr.OnSeasonStart();
        gM.Calendar.InitializeNatCupHelperDictionary();
        // A new national cup is created every season for the user club's nation, unlike the load
        // path in LoadedGameSeasonManager, which reuses a saved one.
        gM.CompetitionMgr.TheNatCup = new NatCup(gM.GetClubOfCurrentUser().NationID);
        gM.CompetitionMgr.TheNatCup.StartNewSeason(gM.Data.CompData);


        gM.CompetitionMgr.OnSeasonStart(gM.Calendar, gM);
        gM.CompetitionMgr.ScheduleLeagueDates(gM.Data.Countries);

        gM.Calendar.MarkUserLeagueDates(gM.GetClubOfCurrentUser().CurrentLeague);
        gM.Calendar.InitializeCompetitionHelperDictionaries();
        // SeasonPlan schedules league dates once and is then cleared.
        gM.Calendar.SeasonPlan.ScheduleLeagueDates(gM.Calendar);
        gM.Calendar.SeasonPlan = null;

        gM.TransferSys.OnSeasonStart(gM.Calendar.GetCurrentDate());

        gM.ReputationMgr.OnSeasonStart(gM.Data.Counts.Turns);

        gM.SponsorMgr.OnSeasonStart();

        gM.QuestMgr.OnSeasonStart();

        gM.MerchandiseMgr.OnSeasonStart();

        SeasonStartDebugging();

        ShowEndOfSeasonScreens();
        showEndOfSeasonScreens = true;
        yield return null;
    }

    public void OnSeasonLoad(CalDate date)
    {
        StartYear = date.GetYear();
        StartMonth = date.GetMonth();
        StartDay = date.GetDay();
    }

    /// <summary>
    /// Spawns the guiprefab of the preseason preparation system
    /// </summary>
    private void ShowPreseasonPreparation()
    {
        GUIUtilities.SpawnGUI(SMUtils.Select<PreseasonPreparationProcessor>().Owner.GuiPrefab, true, GUIManager.Instance.RefLib.SeasonPrepCanvas.transform);
    }

    private void SeasonStartDebugging()
    {
    }

    private void SetInitialSeasonData()
    {
        StartYear = GameDesignData.SeasonData.StartYear;
        StartMonth = GameDesignData.SeasonData.StartMonth;
        StartDay = GameDesignData.SeasonData.StartDay;
    }

    public void SetInitialSeasonData(int year)
    {
        StartYear = year;
        StartMonth = GameDesignData.SeasonData.StartMonth;
        StartDay = GameDesignData.SeasonData.StartDay;
    }

    private void CheckDate()
    {
        // If any one part is zero all three are reset from design data, so a zero day also
        // replaces an already set year.
        if (StartYear == 0 || StartMonth == 0 || StartDay == 0)
            SetInitialSeasonData();
    }

    private void UpdateValuesForNextSeason()
    {
        // Only the year moves on; month and day stay, so the next season starts on the same
        // calendar day.
        StartYear++;
    }

    public void EndSeason()
    {
        GameManager gM = GameManager.Instance;
        UpdateValuesForNextSeason();
        gM.CompetitionMgr.OnEndSeason();
        gM.SponsorMgr.OnSeasonEnd();
        gM.QuestMgr.OnSeasonEnd();

        // The season's turn count restarts at zero after the competition, sponsor and quest
        // season-end hooks have run.
        gM.SeasonalTurnCount = 0;
        gM.Data.Counts.OnSeasonEnd();
        gM.TrainingMgr2.StatisticData.OnSeasonEnd();
        Debug.Log("<color=red>SeasonManager: SeasonCount is: " + gM.SeasonCount + "</color> Data.Counts.Seasons is: " +
            gM.Data.Counts.Seasons + " " );
    }

    public void OnSeasonStart()
    {
        GameManager.Instance.CompetitionMgr.OnSeasonStart(GameManager.Instance.Data);
    }

    /// <summary>
    /// Shows all end of season screens if they are enabled
    /// After that the season start is executed normally in the using class
    /// </summary>
    private void ShowEndOfSeasonScreens()
    {
        // Displays the popups held by the popup manager, then resets the form average through
        // GameManager.Instance.SeasonMgr rather than through this instance.
        if (showEndOfSeasonScreens)
        {
            Debug.Log("SeasonManager:" + GameManager.Instance.GetClubOfCurrentUser().Name + " Country: " + GameManager.Instance.GetClubOfCurrentUser().Nation.Name);

            GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
            GameManager.Instance.SeasonMgr.ResetKickerFormAverageOnSeasonEnd();
        }
    }

    /// <summary>
    /// Checks if any staff levelled up
    /// </summary>
    private void ShowStaffLevelUpPopup()
    {
        GameManager.Instance.StaffMgr.UpdateStaffTalentLevel();
    }

    private void ShowKickerLevelUpPopup()
    {
        GameDesignData.KickerAttributes.Config.UpdateKickerStrengthLevelUp();
    }

    /// <summary>
    /// The lambda sets the popup manager's holder to the user's JerseyHolder before spawning the
    /// JerseyDesigner popup, in that order.
    /// </summary>
    private void ShowJerseyPopup()
    {
        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
        {
            GUIManager.Instance.PopUpMgr.holder = GameManager.Instance.GetCurrentUser().JerseyHolder;
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.JerseyDesigner);
        });
    }

    public void OffSeasonWinter()
    {
    }

    /// <summary>
    /// Resets the weekly form average of all kickers of the user's club
    /// </summary>
    public void ResetKickerFormAverageOnSeasonEnd()
    {
        // Only the current user's club is affected; kickers of other clubs keep their weekly form
        // average.
        foreach (var kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
        {
            kicker.ResetWeeklyFormAverage();
        }

    }


}
