/*
 * Drives automated test play through the week routine and prepares a game for it. SetDevOptions
 * configures user settings, staff and line-up up front. The coroutines are then started from
 * popups and GUI code and, when OverrideAutomatedWeekRoutine is set, click the matching button
 * after a short delay. Successful-negotiation popups share a countdown: the first one starts
 * TimedCheckForPopUps, and each later one resets _currentTimerTicks to 4. Only when the countdown
 * runs out does the check rebuild the line-up and advance the week through ClickNextButton, with
 * _isTimedPopUpCheckRunning keeping a second countdown from starting.
 */
using Enums.Users.Settings;
using Enums.Tactics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StateMachines;

public static class DevOptions
{
    /// <summary>
    /// Set when TimedCheckForPopUps is started and cleared when it finishes, so a burst of
    /// successful-negotiation popups starts only one countdown.
    /// </summary>
    private static bool _isTimedPopUpCheckRunning = false;

    /// <summary>
    /// Remaining one-second ticks of the popup countdown; every write of 4 restarts the wait while
    /// PopupTimer counts it down.
    /// </summary>
    private static int _currentTimerTicks = 4;

    /// <summary>
    /// Switch checked by the popup coroutines; when false they only yield and click nothing.
    /// ClickNextButton does not read it.
    /// </summary>
    public static bool OverrideAutomatedWeekRoutine { set; get; }

    /// <summary>
    /// This method enables some debug and test logs
    ///
    /// set to true, if you want to get more detailed debug information
    /// we try to avoid as many raw "Debug.Log" as possible
    /// modules that might produce a lot of outputs are enabled via a unique config flag, which is set in this file
    /// </summary>
    public static bool s_LogMissingExternalResources = false;
    public static bool s_LogSavegameInfos = false;

    public static void GetStatus()
    {
    }

    /// <summary>
    /// Automatically Clicks Next Button in the WeekRoutine
    /// </summary>
    public static IEnumerator ClickNextButton()
    {
        // Looked up once; the same GameGUI is used for every wait and for the final click.
        GameGUI gameGUIRef = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
        // Waits one frame per loop until both the navigation flag and the next-animation flag are
        // clear.
        while (gameGUIRef.isNavigationInProcess || gameGUIRef.isNextAnimationInProgress)
        {
            yield return null;
        }

        // Waits until no popup is shown and no popup actions are queued, logging once per waiting
        // frame.
        while (GUIManager.Instance.PopUpMgr.ActivePopUp != null || GUIManager.Instance.PopUpMgr.PopUpActions.Count != 0)
        {
            Debug.Log(
                "Test Automation: A Popup is active, Next Turn Button click postponed, until Popup is closed");
            yield return null;
        }

        // The match-day button takes precedence when it is active in the hierarchy and is clicked
        // after a one-second wait; otherwise the next-turn button is clicked at once.
        if (gameGUIRef.BtnStartMatchDay.gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(1f);
            gameGUIRef.BtnStartMatchDay.onClick.Invoke();
        }
        else
        {
            gameGUIRef.BtnNextTurn.onClick.Invoke();
        }
    }

    /// <summary>
    /// Automatically Clicks accept Button in the Kicker negotiation Popup.
    /// </summary>
    /// <param name="BtnAccept">Button accept.</param>
    public static IEnumerator ClickNegotiationAcceptButton(Button BtnAccept)
    {
        // Yields one frame before reading the flag, so the button is clicked only if the flag is
        // still set a frame later.
        yield return null;
        if (OverrideAutomatedWeekRoutine)
        {
            Debug.Log("Test Automation: Clicking Accept for Kicker Negotiation.");
            yield return new WaitForSeconds(0.15f);
            BtnAccept.onClick.Invoke();
        }
    }

    /// <summary>
    /// Cancels the tournament pop up and clicks next button
    /// </summary>
    public static IEnumerator CancelTournamentPopUp()
    {
        if (OverrideAutomatedWeekRoutine)
        {
            yield return new WaitForSeconds(0.15f);
            // Removes the popup first, then starts ClickNextButton on the popup manager, which
            // itself waits until no popup is active or queued before clicking.
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
            GUIManager.Instance.PopUpMgr.StartCoroutine<int>(ClickNextButton());
            yield return new WaitForSeconds(0.15f);
        }

        yield return null;
    }

    /// <summary>
    /// Accepts the prolonging contract for one year by club option.
    /// </summary>
    public static IEnumerator AcceptProlongingContractForOneYearByClubOption(
        MultiOptionWarningPopUp multiOptWarningPopUp)
    {
        // The popup is identified by comparing its title with the localized ContractInfo text, so
        // this only acts when the title matches the value for the current language.
        if (OverrideAutomatedWeekRoutine &&
            multiOptWarningPopUp.TxtTitle.text == SettingsService.Localization
                .GetLocalizedValue("ContractInfo"))
        {
            Debug.Log("Test Automation: Clicking second Button for ClubOption Negotiation Info.");
            yield return new WaitForSeconds(0.15f);
            // Clicks the second option button, so the popup needs at least two.
            multiOptWarningPopUp.OptionButtons[1].onClick.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Accepts the kicker prolongs contract after games played.
    /// </summary>
    public static IEnumerator AcceptKickerProlongsContractAfterGamesPlayed(WarningView warningView)
    {
        // Uses the same ContractInfo title check as
        // AcceptProlongingContractForOneYearByClubOption; the two are told apart by the view type
        // passed in.
        if (OverrideAutomatedWeekRoutine &&
            warningView.TxtTitle.text == SettingsService.Localization
                .GetLocalizedValue("ContractInfo"))
        {
            Debug.Log("Test Automation: Accepting Prolong after X Games Popup.");
            yield return new WaitForSeconds(0.15f);
            warningView.BtnAccept.onClick.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Accepts the transfer decision popup.
    /// </summary>
    public static IEnumerator AcceptTransferDecisionPopUp(WarningView warningView)
    {
        if (OverrideAutomatedWeekRoutine &&
            warningView.TxtTitle.text == SettingsService.Localization
                .GetLocalizedValue("TransferDecision"))
        {
            yield return new WaitForSeconds(0.15f);
            warningView.BtnAccept.onClick.Invoke();
            yield return new WaitForSeconds(0.15f);
            // After accepting, the next-turn button is clicked directly, without ClickNextButton's
            // waits for navigation or other popups.
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnNextTurn.onClick.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Accepts the successfull negotiation popup.
    /// </summary>
    public static IEnumerator AcceptSuccessfulNegotiationPopUp(WarningView warningView)
    {
        if (OverrideAutomatedWeekRoutine &&
            warningView.TxtTitle.text == SettingsService.GetLocalizedText(
                "Negotiations_Head_Successful", LocalizationManager.Category.Phrases))
        {
            // Only the first matching popup starts the countdown; the flag is set right after it
            // is started.
            if (!_isTimedPopUpCheckRunning)
            {
                GameManager.Instance.StartCoroutine<int>(TimedCheckForPopUps());
                _isTimedPopUpCheckRunning = true;
            }

            // Every matching popup resets the countdown to four ticks. Example: popups arrive at 0
            // s and 2.5 s. The ticks fall to 2 by 2 s, the reset puts them back to 4, and the
            // countdown ends at about 6 s.
            _currentTimerTicks = 4;
            yield return new WaitForSeconds(0.15f);
            warningView.BtnAccept.onClick.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Closes the kicker level up pop up.
    /// </summary>
    public static IEnumerator CloseKickerLevelUpPopUp(Button button)
    {
        // Only acts while automation is on; the button to press is supplied by the caller.
        if (OverrideAutomatedWeekRoutine)
        {
            Debug.Log("Test Automation: Closing Kicker LevelUp PopUp");
            yield return new WaitForSeconds(0.15f);
            button.onClick.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Closes the staff level up pop up.
    /// </summary>
    public static IEnumerator CloseStaffLevelUpPopUp(Button button)
    {
        if (OverrideAutomatedWeekRoutine)
        {
            Debug.Log("Test Automation: Closing Staff LevelUp PopUp");
            yield return new WaitForSeconds(0.15f);
            button.onClick.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Waits until the popup timer has run out, resets the line up and goes to next week.
    /// </summary>
    private static IEnumerator TimedCheckForPopUps()
    {
        // Sets the ticks to 4 again before waiting, matching the reset done by the popup that
        // started this check.
        _currentTimerTicks = 4;
        Debug.Log("Test Automation: Starting Popup Timer." + _currentTimerTicks);
        yield return PopupTimer();
        Debug.Log(
            "Test Automation: Need to reset Lineup, because kickers got rehired(add/removed).");
        // Runs once the countdown has reached zero. The line-up is rebuilt because negotiations
        // changed the squad, and then the week is advanced.
        SetCoTrainerLineUp(GameManager.Instance.GetClubOfCurrentUser());
        Debug.Log("Test Automation: No more Popups, click Next Button.");
        GUIManager.Instance.PopUpMgr.StartCoroutine<int>(ClickNextButton());
        // Cleared last, so a popup arriving after this point starts a new countdown.
        _isTimedPopUpCheckRunning = false;
    }

    /// <summary>
    /// Counts the popup timer down, one tick per second
    /// </summary>
    private static IEnumerator PopupTimer()
    {
        // One tick per second; a reset to 4 made while this loop is waiting lengthens it.
        while (_currentTimerTicks > 0)
        {
            Debug.Log("Test Automation Countdown: " + _currentTimerTicks);
            yield return new WaitForSeconds(1);
            _currentTimerTicks--;
        }

        _isTimedPopUpCheckRunning = true;
    }

    /// <summary>
    /// Needs a GameManager whose current user has a club. The steps run in a fixed order, and the
    /// co-trainer is hired before the line-up is set.
    /// </summary>
    public static void SetDevOptions(GameManager gameManager)
    {
        SetMainSponsor(gameManager);
        SetMatchDayWindowOptions(gameManager.Data);
        HireCoTrainer(gameManager.StaffMgr);
        SetCoTrainerLineUp(gameManager.GetClubOfCurrentUser());
        SetTrainingCampsForCurrentSeason(gameManager.Data, gameManager.GetClubOfCurrentUser(),
            gameManager.Calendar);
    }

    private static void SetMainSponsor(GameManager gameManager)
    {
    }

    private static void SetMatchDayWindowOptions(CoreData Data)
    {
        // Applies to every user in the data, not only the current one.
        foreach (KeyValuePair<int, User> user in Data.Users)
        {
            // The loop index is cast to the enum, so this relies on the dictionary keys being the
            // enum values 0 to Count-1.
            for (int i = 0; i < user.Value.userSettings.MatchDayWindowOptions.Count; i++)
            {
                user.Value.userSettings.MatchDayWindowOptions[(MatchDayWindows)i] = false;
            }

            for (int i = 0; i < user.Value.userSettings.TransferDisplayOptions.Count; i++)
            {
                user.Value.userSettings.TransferDisplayOptions[(TransferDisplaySettings)i] = false;
            }

            user.Value.userSettings.WeekRoutineOptions[WeekRoutine.StartWeekInManagerOffice] = false;
            user.Value.userSettings.WeekRoutineOptions[WeekRoutine.AutoVisitOffice] = true;
            user.Value.userSettings.WeekroutineSpeed = 3;
        }
    }

    static void SetCoTrainerLineUp(Club currentUserClub)
    {
        Debug.Log("Test Automation: CoTrainer Line Up Set");
        List<Kicker> clubKickers = currentUserClub.Kickers;

        // Builds the formation list for the LongBalls play style, picks kickers from the whole
        // squad by strength, and makes that line-up the coach's selected one.
        currentUserClub.Coach.PlayStyle.SetSelectedLineUp(Utils.LineUpHelper.GetTargetLineUpFromFormationList(
            Utils.LineUpHelper.GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID.LongBalls, true), clubKickers,
            Utils.LineUpHelper.LineUpOption.Strength));

        // Names the line-up just selected, marking it as produced here.
        currentUserClub.Coach.PlayStyle.SelectedLineUp.Name = "DevOption";
    }

    static void HireCoTrainer(StaffManager StaffMgr)
    {
        // Generates and hires a new co-trainer on every call, with no count check here, unlike
        // SetKickerSkillIndividualTrainingTestMockups.
        StaffMgr.HireStaffMember(StaffGeneratorHelper.GenerateStaff(GameManager.Instance.Data,
            StaffConfigs.StaffType.CoTrainer));
    }

    public static void SetTrainingCampsForCurrentSeason(CoreData Data, Club currentClub,
        CalendarManager calendarManager)
    {
    }

    #region Test Automation Sets

    public static void SetKickerSkillIndividualTrainingTestMockups()
    {
        // Kickers 0 to 2 are indexed directly, so the current user's club needs at least three
        // kickers.
        List<Kicker> kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        KickerAttributesConfig kickerAttriConfig = GameDesignData.KickerAttributes.Config;

        //Kicker 1
        for (int i = 0; i < kickerAttriConfig.MeritMaxCountBoundaries[1]; i++)
        {
            // Kicker 1 gets merits 0 to M-1 and flaws M to M+F-1, where M and F are the second
            // entries of the merit and flaw count boundaries. With M = 3 and F = 2, that is merits
            // 0, 1, 2 and flaws 3, 4.
            kickers[0].Skills.SetMerit(i);
        }

        for (int i = kickerAttriConfig.MeritMaxCountBoundaries[1];
            i < kickerAttriConfig.FlawMaxCountBoundaries[1] + kickerAttriConfig.MeritMaxCountBoundaries[1];
            i++)
        {
            kickers[0].Skills.SetFlaw(i);
        }

        //Kicker 2
        for (int i = 0; i < kickerAttriConfig.MeritMaxCountBoundaries[1] - 1; i++)
        {
            // Kicker 2 gets one merit fewer (0 to M-2) but the same flaws, so the first two
            // kickers differ by exactly one merit.
            kickers[1].Skills.SetMerit(i);
        }

        for (int i = kickerAttriConfig.MeritMaxCountBoundaries[1];
            i < kickerAttriConfig.FlawMaxCountBoundaries[1] + kickerAttriConfig.MeritMaxCountBoundaries[1];
            i++)
        {
            kickers[1].Skills.SetFlaw(i);
        }

        //Kicker 3
        for (int i = 0; i < 5; i++)
        {
            // Kicker 3 gets merits 0 to 4 whatever the config boundaries are, and no flaws are set
            // here.
            kickers[2].Skills.SetMerit(i);
        }

        //setting staff skills
        StaffManager staffManager = GameManager.Instance.StaffMgr;
        // A co-trainer is hired only when none is on staff, before index 0 is read below.
        if (staffManager.GetStaffMembers(StaffConfigs.StaffType.CoTrainer).Count < 1)
        {
            HireCoTrainer(staffManager);
        }

        Staff cotrainer = staffManager.GetStaffMembers(StaffConfigs.StaffType.CoTrainer)[0];
        List<StaffSkillObject> skillListForStaff = StaffGeneratorHelper.GetSkillListForType(cotrainer.Occupation);
        // Skills is stored as an int. It is expanded to one flag per skill of the occupation, the
        // first two flags are switched on, and the result is packed back, leaving the other flags
        // as they were.
        BitArray skillBitArray = KickerGeneratorHelper.IntToBitArray(cotrainer.Skills, skillListForStaff.Count);
        skillBitArray[0] = true;
        skillBitArray[1] = true;
        cotrainer.Skills = KickerGeneratorHelper.BitArrayToInt(skillBitArray);

        // The same ensure-then-set sequence, applied to the goalkeeper trainer.
        if (staffManager.GetStaffMembers(StaffConfigs.StaffType.GoalkeeperTrainer).Count < 1)
        {
            staffManager.HireStaffMember(StaffGeneratorHelper.GenerateStaff(GameManager.Instance.Data,
                StaffConfigs.StaffType.GoalkeeperTrainer));
        }

        Staff goalKeeperTrainer = staffManager.GetStaffMembers(StaffConfigs.StaffType.GoalkeeperTrainer)[0];
        skillListForStaff = StaffGeneratorHelper.GetSkillListForType(goalKeeperTrainer.Occupation);
        BitArray gkSkillBitArray =
            KickerGeneratorHelper.IntToBitArray(goalKeeperTrainer.Skills, skillListForStaff.Count);
        gkSkillBitArray[0] = true;
        gkSkillBitArray[1] = true;
        goalKeeperTrainer.Skills = KickerGeneratorHelper.BitArrayToInt(gkSkillBitArray);
    }

    #endregion
}
