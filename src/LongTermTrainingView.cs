/*
 * Drives the long-term training screen, which shows one row per week of the current training plan
 * alongside the co-trainer automation controls. Start caches the training manager and counts the
 * user club's matches per week, then builds the sliders, dropdowns, buttons and rows; rows take
 * their data from the plan's weeks, with past weeks greyed and locked and the current week in red.
 * Changes to a slider, the toggle or the rule dropdown are written back into the current user's
 * automation settings, and while automation is on, slider changes restart a half-second timer
 * after which an automated week is rebuilt. Rows report clicks through SetSelectedRow, so
 * SetTrainingWeekForPlan can assign a week to the chosen row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Cotrainer and automation related GUI
/// </summary>
public class LongTermTrainingView : MonoBehaviour
{
    #region fields

    #region noninspector

    //Data container for table rows for TrainingWeeks
    public TrainingWeekTableRow currentSelectedTrainingPlanTableRow;
    /// <summary>
    /// Automation rule dropdown; its selected index is stored as PersonalTrainingOption, so the
    /// order of the options built for it defines what a saved value means.
    /// </summary>
    public CM_DropDown PersonalTrainingRulesDropdown;

    /// <summary>
    /// Fetched from the current user in InitializeGUI; it must be set before SetupSliders and the
    /// dropdown setup read it.
    /// </summary>
    TrainingAutomationSettings automationSettings;

    [SerializeField] Toggle CoTrainerOptionTgl;

    [Header("WeekList")]
    [SerializeField] Button CoTrainerPlanBtn;
    [SerializeField] Button DeletePlanBtn;

    [SerializeField] Slider GameformSld;
    [SerializeField] TextMeshProUGUI GameformValueText;

    [SerializeField] Slider GamestyleSld;
    [SerializeField] TextMeshProUGUI GamestyleValueText;
    /// <summary>
    /// Week index to number of user-club matches in that week, filled once by InitMatchesPerWeek;
    /// weeks without an entry read as 0 through GetValueOrDefault.
    /// </summary>
    Dictionary<int, int> matchCountPerWeek = new Dictionary<int, int>();

    /// <summary>
    /// Row backgrounds alternate between index 0 for even weeks and index 1 for odd weeks, so at
    /// least two colors are needed.
    /// </summary>
    [SerializeField] Color[] lightDarkAlternatingRowColors;

    [SerializeField] Button LoadDefaultWeekBtn;

    [SerializeField] Button LoadPlanBtn;
    [SerializeField] Button LoadWeekBtn;

    [SerializeField] Slider RegenerationSld;
    [SerializeField] TextMeshProUGUI RegenerationValueText;
    [Header("TrainingPlan Saving Options")]
    [SerializeField] Button SavePlanBtn;

    [Header("Trainingweek Saving Options")]
    [SerializeField] Button SaveWeekBtn;
    [SerializeField] Slider StaminaSld;
    [SerializeField] TextMeshProUGUI StaminaValueText;
    [SerializeField] Slider TechniqueSld;
    [SerializeField] TextMeshProUGUI TechniqueValueText;
    [Header("Trainingpriorities")]
    [SerializeField] Slider TrainingDaysSld;
    [SerializeField] TextMeshProUGUI TrainingDayValueText;
    /// <summary>
    /// Set first thing in Start; InitializeGUI and every row builder read the current plan through
    /// it.
    /// </summary>
    TrainingManager2 trainingManager;
    [SerializeField] Slider TrainingUnitSld;
    [SerializeField] TextMeshProUGUI TrainingUnitValueText;

    [SerializeField] TrainingWeekSelectionView TrainingWeekView;

    /// <summary>
    /// Rows in week order; WeekID equals the list index because rows are added in a loop starting
    /// at 0.
    /// </summary>
    List<TrainingWeekTableRow> trainingWeekTableRows = new List<TrainingWeekTableRow>();

    /// <summary>
    /// Option i+1 of every per-week personal training dropdown maps to userKickers[i], so this
    /// order must not change while those dropdowns exist.
    /// </summary>
    List<Kicker> userKickers = new List<Kicker>();
    /// <summary>
    /// The five per-area sliders (stamina, technique, game form, game style, regeneration) whose
    /// sum is kept equal to the total units slider.
    /// </summary>
    List<Slider> UnitSliders;

    [SerializeField] GameObject WeekEntryPrefab;
    [SerializeField] RectTransform WeekListContent;

    [SerializeField] TextMeshProUGUI WorkloadValue;
    #endregion
    #endregion
    #region methods

    public void FillPlanWithLoadedTrainingPlan()
    {
        // Destroys every child of the list content, not only the tracked rows, before the loop
        // rebuilds rows from the loaded plan with full week data.
        ResetPlanGUI();
        trainingWeekTableRows.Clear();

        for (int i = 0; i < trainingManager.CurrentTrainingPlan.TrainingWeeks.Count; i++)
        {
            TrainingWeek singleWeek = trainingManager.CurrentTrainingPlan.GetTrainingWeek(i);
            TrainingWeekTableRow row = GUIUtilities.SpawnGUI(WeekEntryPrefab, true, WeekListContent).GetComponent<TrainingWeekTableRow>();

            // Only the current and future weeks get a click handler, so a past week can never
            // become the selected row.
            if (i >= trainingManager.GetCurrentGameWeekID())
            {
                row.GetComponentInParent<Button>().onClick.AddListener(() => { SetSelectedRow(row); });
            }
            row.WeekID = i;

            row.Week.SetText((i + 1).ToString() + ". " + SettingsService.GetLocalizedText("Week"));

            row.TrainingViewRef = this;
            // Shows 0 for weeks in which InitMatchesPerWeek found no match.
            row.GamesThisWeek.SetText(matchCountPerWeek.GetValueOrDefault(i).ToString() ?? "");
            row.WeekDescription.SetText(singleWeek.GetWeekName());
            // Freshness and stamina chances are rounded to whole numbers for display, e.g. 12.6
            // shows as 13.
            row.Freshness.SetText(Mathf.Round(singleWeek.GetFreshnessPointChanceForEntireWeek()));
            row.Stamina.SetText(Mathf.Round(singleWeek.GetStaminaPointChanceForEntireWeek()));

            // Passes WeekID so the dropdown's listener writes the chosen kicker into this row's
            // week of the plan.
            SetupPersonalTrainingDropDown(row.PersonalTrainingDropdown, singleWeek.GetKickerInSpecialTraining(), row.WeekID);
            trainingWeekTableRows.Add(row);

            // The current week is colored red; earlier weeks are then greyed and disabled below,
            // so a row is either current, past or left in its default color.
            if (trainingManager.GetCurrentGameWeekID() == i)
            {
                SetRowTextColorOfCurrentWeek(row, Color.red);
            }
            if (i < trainingManager.GetCurrentGameWeekID())
            {
                row.GetComponent<Button>().interactable = false;
                row.PersonalTrainingDropdown.interactable = false;
                SetRowTextColorOfCurrentWeek(row, new Color(0.53f, 0.53f, 0.53f));
            }
        }
    }

    /// <summary>
    /// Displays complete training plan i.e. all week rows
    /// </summary>
    public void PopulatePlanView()
    {
        // Rows must already exist; this only copies each row's week from the plan by WeekID and
        // spawns nothing.
        foreach (var row in trainingWeekTableRows)
        {
            row.AssignTrainingWeek(trainingManager.CurrentTrainingPlan.GetTrainingWeek(row.WeekID));
        }

        // Recoloring runs after the assignment so the current and past week styling is applied on
        // top of the fresh row contents.
        HandleRowColorationAndInteractability();
    }

    /// <summary>
    /// Gets called from within row itself
    /// </summary>
    /// <param name="row"></param>
    public void SetSelectedRow(TrainingWeekTableRow row)
    {
        // Deselects every other row in the same pass; a row that is not in the list leaves the
        // previous selection stored.
        foreach (var r in trainingWeekTableRows)
        {
            r.MarkRowAsSelected(r == row);
            if (r == row)
            {
                currentSelectedTrainingPlanTableRow = row;
            }
        }
    }

    /// <summary>
    /// Bridge function for settinging trainingweeek to row
    /// </summary>
    /// <param name="week"></param>
    public void SetTrainingWeekForPlan(TrainingWeek week)
    {
        // Does nothing when no row has been clicked yet.
        if (currentSelectedTrainingPlanTableRow != null)
        {
            currentSelectedTrainingPlanTableRow.AssignTrainingWeek(week);
        }
    }

    /// <summary>
    /// Destroys all spawned week rows
    /// </summary>
    void ClearPlanRows()
    {
        //Empty pool gameobjects if need be
        if (trainingWeekTableRows != null && trainingWeekTableRows.Count > 0)
        {
            for (int i = 0; i < trainingWeekTableRows.Count; i++)
            {
                // Rows go back through Pool.Destroy, and the list is cleared afterwards so it
                // never holds destroyed rows.
                Pool.Destroy(trainingWeekTableRows[i].gameObject);
            }

            trainingWeekTableRows.Clear();
        }
    }

    /// <summary>
    /// Checks if user has co trainer staffmember
    /// Disables gui if he does not
    /// </summary>
    /// <returns> true, if a cotrainer has been found, false otherwise</returns>
    bool CoTrainerCheck()
    {
        // Counts co-trainer staff; any count above zero enables every automation control, and zero
        // disables them all.
        bool foundCoTrainer = (GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.CoTrainer).Count > 0);
        TrainingDaysSld.interactable = foundCoTrainer;
        TrainingUnitSld.interactable = foundCoTrainer;
        StaminaSld.interactable = foundCoTrainer;
        TechniqueSld.interactable = foundCoTrainer;
        GameformSld.interactable = foundCoTrainer;
        GamestyleSld.interactable = foundCoTrainer;
        RegenerationSld.interactable = foundCoTrainer;
        CoTrainerOptionTgl.interactable = foundCoTrainer;
        PersonalTrainingRulesDropdown.interactable = foundCoTrainer;

        return foundCoTrainer;
    }

    /// <summary>
    /// Spawns empty rows, one for each training week
    /// </summary>
    void CreateEmptyPlanRows()
    {
        // Removes the previous rows first, so calling this again replaces the list instead of
        // adding a second set.
        ClearPlanRows();

        //Spawn new rows
        for (int i = 0; i < trainingManager.CurrentTrainingPlan.TrainingWeeks.Count; i++)
        {
            TrainingWeekTableRow row = GUIUtilities.SpawnGUI(WeekEntryPrefab, true, WeekListContent).GetComponent<TrainingWeekTableRow>();

            if (i >= trainingManager.GetCurrentGameWeekID())
            {
                row.GetComponentInParent<Button>().onClick.AddListener(() => { SetSelectedRow(row); });
            }
            row.WeekID = i;
            // Example: week 0 gets color 0, week 1 gets color 1, week 2 gets color 0 again.
            row.CellBackground.color = (i % 2 == 0) ? lightDarkAlternatingRowColors[0] : lightDarkAlternatingRowColors[1];

            row.Week.SetText((i + 1).ToString() + ". " + SettingsService.GetLocalizedText("Week"));
            // Rows get only their number, match count and click wiring here; PopulatePlanView
            // fills in the week data afterwards.
            row.GamesThisWeek.SetText(matchCountPerWeek.GetValueOrDefault(i).ToString() ?? "");

            row.TrainingViewRef = this;

            trainingWeekTableRows.Add(row);
        }
    }
    /// <summary>
    /// Decrements or increments the highest slider value so the sum of unit sliders matches the total units,
    /// except if the specified slider has the highest value.
    /// </summary>
    /// <param name="exception"> The slider which shouldn't be modified, if it has the highest value </param>
    void DecrValueOfHighestSlider(Slider exception = null)
    {
        // Moves a single slider by one step per call. Because changing a value fires that slider's
        // listener, which calls this again with the changed slider as the exception, the
        // correction repeats until the sum matches.
        float sum = 0;
        foreach (Slider s in UnitSliders)
        {
            sum += s.value;
        }

        // Example with 10 units and all five at 2: raising stamina to 4 gives a sum of 12, so
        // technique, the first slider after stamina in the stable sort, drops to 1. Its listener
        // then sees 11 with stamina highest and not excepted, lowers stamina to 3, and the sum
        // reaches 10.
        if (sum > TrainingUnitSld.value)
        {
            var sortedList = UnitSliders.OrderByDescending(s => s.value).ToList();
            // Skips the excepted slider only when it is the top one, and then falls back to the
            // second highest; this needs at least two sliders.
            Slider sliderToChange = (exception != null && sortedList[0] == exception) ? sortedList[1] : sortedList[0];
            sliderToChange.value--;
        }

        if (sum < TrainingUnitSld.value)
        {
            var sortedList = UnitSliders.OrderByDescending(s => s.value).ToList();
            Slider sliderToChange = (exception != null && sortedList[0] == exception) ? sortedList[1] : sortedList[0];
            sliderToChange.value++;
        }
    }
    void EnableCoTrainerWeekCreation(bool state)
    {
        // Turning on builds a new automated week from the stored settings and redraws the plan;
        // turning off resets the short-term week to the plan's current week.
        if (state)
        {
            //Create automated week with new setup
            GameManager.Instance.TrainingMgr2.CreateAndSetAutomatedWeek(automationSettings, true);
            //Redraw base training plan to indicate change has happened
            PopulatePlanView();
        }
        //Empty automated week
        else
        {
            GameManager.Instance.TrainingMgr2.CurrentTrainingPlan.SetShortTermWeekToCurrentWeek();
        }

        // Persists the toggle state and slider values whichever branch ran.
        UpdateAutomationUserSettings();
    }
    /// <summary>
    /// Gray out all rows up to the currently active game week.
    /// </summary>
    void HandleRowColorationAndInteractability()
    {
        for (int i = 0; i < trainingWeekTableRows.Count; i++)
        {
            // Compares by WeekID rather than by list position, so rows are styled correctly
            // regardless of where they sit in the list.
            if (trainingManager.GetCurrentGameWeekID() == trainingWeekTableRows[i].WeekID)
            {
                SetRowTextColorOfCurrentWeek(trainingWeekTableRows[i], Color.red);
            }
            //Grey them out and set to unusable further down the line
            if (trainingManager.GetCurrentGameWeekID() > trainingWeekTableRows[i].WeekID)
            {
                trainingWeekTableRows[i].GetComponent<Button>().interactable = false;
                trainingWeekTableRows[i].PersonalTrainingDropdown.interactable = false;
                // Past weeks also stop accepting dropped weeks, on top of being unclickable.
                trainingWeekTableRows[i].IsDropZone = false;

                SetRowTextColorOfCurrentWeek(trainingWeekTableRows[i], new Color(0.53f, 0.53f, 0.53f));
            }
        }
    }
    void InitializeGUI()
    {
        // The kicker list is captured once here; the per-week dropdowns built later index into it.
        userKickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        automationSettings = GameManager.Instance.GetCurrentUser().userSettings.TrainingAutomationSettings;
        // Runs before Start sets the training days slider from preview mode, so that later
        // assignment overrides this check for that slider.
        CoTrainerCheck();
        SetupSliders();
        SetupPersonalTrainingAutomationDropdown();
        // The stored state is assigned before the listener is attached, so restoring it does not
        // trigger a week rebuild.
        CoTrainerOptionTgl.isOn = automationSettings.AutomationEnabled;
        // A switch-on when the user has edited the short-term week asks for confirmation first.
        // Confirming rebuilds the week; cancelling sets the toggle back to off without firing this
        // listener again.
        CoTrainerOptionTgl.onValueChanged.AddListener((bool turnedOn) =>
        {
            //If cotrainer should be turned on and longterm plan has been modified earlier by the user
            //ask before overwriting
            if (turnedOn && trainingManager.CurrentTrainingPlan.ShortTermWasModifiedByUser)
            {
                GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedWord("Warning"),
                SettingsService.GetLocalizedPhrase("Training_ShortTermModifiedWarning"),
                    () => { EnableCoTrainerWeekCreation(turnedOn); },
                    () => { CoTrainerOptionTgl.SetIsOnWithoutNotify(false); }, order: PopUpManager.CallOrder.ActThenDespawn);
            }
            else
            {
                EnableCoTrainerWeekCreation(turnedOn);
            }
        });

        // Rows are spawned empty and then filled, which needs trainingManager and
        // matchCountPerWeek to be ready.
        CreateEmptyPlanRows();
        PopulatePlanView();

        //============= Setup buttons
        SetupTrainingWeekLoadButton();
        SetupSaveWeekSetButton();

        SetupLoadDefaultWeek();
        SetupLoadPlanButton();
        SetupSavePlanButton();
        SetupCoTrainerPlanButton();
        SetupDeletePlanButton();
    }
    void InitMatchesPerWeek()
    {
        //Get week when the season starts
        DateTime seasonStart = DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.GetStartDate());
        //Go back 1 day. Since weeks start one day before the actual season startss
        seasonStart = seasonStart.AddDays(-1);
        // Steps through every calendar date in order, adding its matches to the running week
        // index, and moves to the next week after each date that falls on this weekday. That makes
        // this weekday the last day of each counted week: with a Monday start, every Sunday closes
        // a week.
        System.DayOfWeek seasonStartWeekday = seasonStart.DayOfWeek;
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();
        CalDate startDate = GameManager.Instance.Calendar.GetStartDate();
        CalDate endDate = GameManager.Instance.Calendar.GetEndDate();
        TimePeriod seasonDuration = new TimePeriod(DateTimeHelper.ToDateTime(startDate), DateTimeHelper.ToDateTime(endDate));
        // A set of match dates for quick lookups; a date is counted at most once even if the club
        // plays several matches on it.
        HashSet<DateTime> matchDays = new HashSet<DateTime>(
            GameManager.Instance.CompetitionMgr.GetAllMatches(userClub, seasonDuration).Select(kvp => kvp.Key)
        );

        int weekIterator = 0;
        for (int i = 0; i < GameManager.Instance.Calendar.Dates.Length; i++)
        {
            DateTime date = DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.Dates[i]);

            //Increase number of games for this week
            if (matchDays.Contains(date))
            {
                // Counts are added onto the existing dictionary rather than reset, so running this
                // a second time would double every week.
                matchCountPerWeek[weekIterator] = matchCountPerWeek.GetValueOrDefault(weekIterator) + 1;
            }

            // The index advances after the date is counted, so a match on the closing weekday
            // still belongs to the week that day ends.
            if (date.DayOfWeek == seasonStartWeekday)
            {
                weekIterator++;
            }
        }
    }
    void ResetPlanGUI()
    {
        // Make sure the content container is empty
        foreach (Transform child in WeekListContent)
        {
            // Clears the content container itself, which also catches rows that are not in
            // trainingWeekTableRows.
            Pool.Destroy(child.gameObject);
        }
    }
    void SetRowTextColorOfCurrentWeek(TrainingWeekTableRow row, Color color)
    {
        row.Week.SetTextColor(color);
        row.WeekDescription.SetTextColor(color);
        row.Freshness.SetTextColor(color);
        row.Stamina.SetTextColor(color);
        row.GamesThisWeek.SetTextColor(color);
    }
    void SetupCoTrainerPlanButton()
    {
        CoTrainerPlanBtn.onClick.AddListener(() =>
        {
            // Resets all weeks to their defaults and redraws the existing rows in place.
            trainingManager.CurrentTrainingPlan.ResetTrainingWeeksToDefault();
            PopulatePlanView();
        });
    }
    void SetupDeletePlanButton()
    {
        void AskUser()
        {
            //ask if user really wants to do this!
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(
                SettingsService.GetLocalizedText("TrainingPlan_EmptyPlanConfirmationTitle", LocalizationManager.Category.Phrases),
                SettingsService.GetLocalizedText("TrainingPlan_EmptyPlanConfirmation", LocalizationManager.Category.Phrases),
                    () => { trainingManager.CurrentTrainingPlan.EmptyTrainingPlan(); PopulatePlanView(); },
                    () => { },
                    order: PopUpManager.CallOrder.ActThenDespawn);
        }
        // The plan is emptied only through the confirm callback of the warning popup, and
        // cancelling does nothing.
        DeletePlanBtn.onClick.AddListener(AskUser);
    }
    void SetupLoadDefaultWeek()
    {
        LoadDefaultWeekBtn.onClick.AddListener(() =>
        {
            // Resets the editable weeks, then rebuilds the week selection view so it shows the new
            // defaults.
            trainingManager.SetEditableWeeksToDefault();
            TrainingWeekView.InitializeGUI(this);
        });
    }
    /// <summary>
    /// Load TrainingPlan button stuff
    /// </summary>
    void SetupLoadPlanButton()
    {
        LoadPlanBtn.onClick.AddListener(() =>
        {
            // The load popup gets this view as a reference so the loaded plan can be shown here.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingPlanPopUpLoad).GetComponent<TrainingPlanPopUpLoad>().LongTermTrainingView = this;
            });
        });
    }
    /// <summary>
    /// Automation training rules
    /// </summary>
    void SetupPersonalTrainingAutomationDropdown()
    {
        // The position in this list is the value stored in PersonalTrainingOption and passed to
        // GetPersonalTrainingKicker; index 0 means no automatic choice.
        var options = new List<TMP_Dropdown.OptionData>
        {
            new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Training_Automation_KickerInSpecial_NoAutoSelection", LocalizationManager.Category.Phrases)),
            new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Training_Automation_KickerInSpecial_WorstFormOverall", LocalizationManager.Category.Phrases)),
            new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Training_Automation_KickerInSpecial_WorstFormInLineUp", LocalizationManager.Category.Phrases)),
            new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Training_Automation_KickerInSpecial_GKandDef", LocalizationManager.Category.Phrases)),
            new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Training_Automation_KickerInSpecial_Midfield", LocalizationManager.Category.Phrases)),
            new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Training_Automation_KickerInSpecial_Offense", LocalizationManager.Category.Phrases))
        };
        PersonalTrainingRulesDropdown.AddOptions(options);
        // The saved value is restored before the listener is attached, so restoring it writes
        // nothing back.
        PersonalTrainingRulesDropdown.value = automationSettings.PersonalTrainingOption;
        PersonalTrainingRulesDropdown.onValueChanged.AddListener((int x) =>
        {
            UpdateAutomationUserSettings();
            // A rule is applied only while automation is on and a real rule is chosen; it sets the
            // special training kicker of the current week only.
            if (CoTrainerOptionTgl.isOn && x > 0)
            {
                trainingManager.CurrentTrainingPlan.GetCurrentTrainingWeek().SetKickerInSpecialTraining(trainingManager.Automation.GetPersonalTrainingKicker(x));
                PopulatePlanView();
            }
        });
    }
    void SetupPersonalTrainingDropDown(CM_DropDown dropdown, Kicker selectedKicker, int rowid)
    {
        var options = new List<TMP_Dropdown.OptionData>();
        // Index 0 stands for no kicker, which shifts every kicker one place up in the options.
        options.Add(new TMP_Dropdown.OptionData(" - "));
        for (int ki = 0; ki < userKickers.Count; ki++)
        {
            options.Add(new TMP_Dropdown.OptionData((userKickers[ki].GetFullFormattedName(false))));
        }

        dropdown.ClearOptions();
        dropdown.AddOptions(options);
        // The saved kicker is found by matching its formatted name. If several kickers share that
        // name, the last match wins, and with no match the dropdown stays on " - ".
        if (selectedKicker != null)
        {
            string kickerName = selectedKicker.GetFullFormattedName(false);
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == kickerName)
                {
                    dropdown.value = i;
                }
            }
        }
        dropdown.onValueChanged.AddListener(i =>
        {
            // Index 0 clears the week's special training kicker, and index i picks userKickers[i -
            // 1].
            if (i - 1 > -1)
            {
                trainingManager.CurrentTrainingPlan.GetTrainingWeek(rowid).SetKickerInSpecialTraining(userKickers[i - 1]);
            }
            else
            {
                trainingManager.CurrentTrainingPlan.GetTrainingWeek(rowid).SetKickerInSpecialTraining((Kicker)null);
            }
        });
    }
    /// <summary>
    /// Save plan button stuff
    /// </summary>
    void SetupSavePlanButton()
    {
        void PushAndPeek()
        {
            // The popup is opened through PushAndPeekPopUp, as the other load and save popups here
            // are.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(Spawn);
            
        }

        void Spawn()
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingPlanPopUpSave);
        }
        SavePlanBtn.onClick.AddListener(PushAndPeek);
    }
    /// <summary>
    /// Save trainingweek button stuff
    /// </summary>
    void SetupSaveWeekSetButton()
    {
        SaveWeekBtn.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                // Both views are handed to the popup, so it can reach the selected week as well as
                // this plan view.
                TrainingWeekSetPopupSave popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingWeekSetPopUpSave).GetComponent<TrainingWeekSetPopupSave>();
                popup.TrainingWeekSelectionView = TrainingWeekView;
                popup.LongTermTrainingView = this;
            });
        });
    }
    /// <summary>
    /// Setup one particular slider
    /// </summary>
    /// <param name="sld"> Slider to setup </param>
    /// <param name="minValue"> Minimum value </param>
    /// <param name="maxValue"> Maximum value</param>
    /// <param name="currValue"> Current value </param>
    /// <param name="additionalAction"> Additional action in case we have non generic behavior to attach</param>
    /// <returns></returns>
    Slider SetupSlider(Slider sld, TextMeshProUGUI sliderValueDisplay, float minValue, float maxValue, float currValue = 0, UnityAction<float> additionalAction = null)
    {
        sld.minValue = minValue;
        sld.maxValue = maxValue;
        // Limits are set before the value so the clamp holds, e.g. a stored 7 on a 0 to 5 slider
        // becomes 5 and shows "5".
        sld.value = Mathf.Clamp(currValue, minValue, maxValue);
        sliderValueDisplay.text = Mathf.RoundToInt(sld.value).ToString();
        sld.wholeNumbers = true;
        // Listeners are added after the initial value is set, so setup does not run the display
        // update or the extra action.
        sld.onValueChanged.AddListener((x) =>
        {
            sliderValueDisplay.text = Mathf.RoundToInt(x).ToString();
        });
        if (additionalAction != null)
        {
            sld.onValueChanged.AddListener(additionalAction);
        }
        return sld;
    }
    /// <summary>
    /// Setup all automatic week creation sliders
    /// </summary>
    void SetupSliders()
    {
        //What GameDesignData should the sliders have
        TrainingConfigs gdData = GameDesignData.Training;

        //If initial values are zero, set everything to defaultvalues
        if (automationSettings.ConditionValue == 0 && automationSettings.TechniqueValue == 0 &&
            automationSettings.PlayformValue == 0 && automationSettings.PlaystyleValue == 0 &&
            automationSettings.RegenerationValue == 0 && TrainingUnitSld.value == 15)
        {
            // Defaults are applied only when all five stored priorities are zero and the units
            // slider still reads 15; with 2 each, the five sum to 10.
            automationSettings.ConditionValue = 2;
            automationSettings.TechniqueValue = 2;
            automationSettings.PlayformValue = 2;
            automationSettings.PlaystyleValue = 2;
            automationSettings.RegenerationValue = 2;
        }

        ///Unit sliders
        UnitSliders = new List<Slider>{
            SetupSlider(StaminaSld, StaminaValueText, 0, automationSettings.UnitValue, automationSettings.ConditionValue),
            SetupSlider(TechniqueSld, TechniqueValueText, 0, automationSettings.UnitValue, automationSettings.TechniqueValue),
            SetupSlider(GameformSld, GameformValueText, 0, automationSettings.UnitValue, automationSettings.PlayformValue),
            SetupSlider(GamestyleSld, GamestyleValueText, 0, automationSettings.UnitValue, automationSettings.PlaystyleValue),
            SetupSlider(RegenerationSld, RegenerationValueText, 0, automationSettings.UnitValue, automationSettings.RegenerationValue)
        };
        // Each unit slider's maximum is the stored total units, so no single area can exceed the
        // total.
        foreach (Slider s in UnitSliders)
        {
            s.onValueChanged.AddListener((x) =>
            {
                //Make sure at all times the sum of unit sliders is in sync with the total training units value
                DecrValueOfHighestSlider(s);
                UpdateWorkLoadDisplay();
                UpdateAutomationUserSettings();
                if (automationSettings.AutomationEnabled)
                {
                    // Stopping first and starting again delays the rebuild until 0.5 s after the
                    // last change, so dragging a slider triggers only one automated week.
                    StopAllCoroutines();
                    StartCoroutine(WeekCreationCooldown());
                }
            });
        }
        UpdateWorkLoadDisplay();

        /// Training days slider. Ranges from MinAutomatedTrainingDays to MaxAutomatedTrainingDays
        SetupSlider(TrainingDaysSld, TrainingDayValueText, gdData.MinAutomatedTrainingDays, gdData.MaxAutomatedTrainingDays, automationSettings.DayValue, (x) =>
        {
            UpdateAutomationUserSettings();
            // Any day count above the minimum raises the unit cap to the six-day maximum;
            // otherwise the normal maximum applies.
            TrainingUnitSld.maxValue = (x > gdData.MinAutomatedTrainingDays) ? gdData.MaxAutomatedTrainingUnitsSixDays : gdData.MaxAutomatedTrainingUnits;
            if (automationSettings.AutomationEnabled)
            {
                StopAllCoroutines();
                StartCoroutine(WeekCreationCooldown());
            }
        });

        //Training unit slider. Ranges from MinAutomatedTrainingUnits to (between) MaxAutomatedTrainingUnits and MaxAutomatedTrainingUnitsSixDays
        int trainingUnitMaxValue = (TrainingDaysSld.value > gdData.MinAutomatedTrainingDays) ? gdData.MaxAutomatedTrainingUnitsSixDays : gdData.MaxAutomatedTrainingUnits;
        // The initial cap uses the same rule as the days listener, based on the days slider value
        // that was just restored.
        SetupSlider(TrainingUnitSld, TrainingUnitValueText, gdData.MinAutomatedTrainingUnits, trainingUnitMaxValue, automationSettings.UnitValue, (x) =>
        {
            // Every area slider is capped to the new total, and the sum is rebalanced toward it,
            // once per slider in this loop.
            UnitSliders.ForEach((s) =>
            {
                s.maxValue = TrainingUnitSld.value;
                DecrValueOfHighestSlider();
                UpdateAutomationUserSettings();
            });
            if (automationSettings.AutomationEnabled)
            {
                StopAllCoroutines();
                StartCoroutine(WeekCreationCooldown());
            }
        });
    }

	/// <summary>
	/// Load set of ONE trainingweek button stuff
	/// </summary>
	void SetupTrainingWeekLoadButton()
    {
        LoadWeekBtn.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                TrainingWeekSetPopUpLoad popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingWeekSetPopUpLoad).GetComponent<TrainingWeekSetPopUpLoad>();
                popup.TrainingWeekSelectionView = TrainingWeekView;
                popup.LongTermTrainingView = this;
            });
        });
    }
    void Start()
    {
        // Must be set before InitMatchesPerWeek and InitializeGUI, which both read the plan
        // through it.
        trainingManager = GameManager.Instance.TrainingMgr2;
        // Match counts must exist before the rows are created, because the rows display them.
        InitMatchesPerWeek();

        InitializeGUI();
        TrainingWeekView.InitializeGUI(this);
        // Runs after CoTrainerCheck, so in preview mode the days slider stays locked even when a
        // co-trainer is present.
        TrainingDaysSld.interactable = !SettingsService.IsPreviewModeOn;
    }
    /// <summary>
    /// Updates user settings 
    /// </summary>
    void UpdateAutomationUserSettings()
    {
        TrainingAutomationSettings settings = GameManager.Instance.GetCurrentUser().userSettings.TrainingAutomationSettings;

        // Slider values are whole numbers, so the int casts keep their exact values.
        settings.DayValue = (int)TrainingDaysSld.value;
        settings.UnitValue = (int)TrainingUnitSld.value;
        settings.ConditionValue = (int)StaminaSld.value;
        settings.TechniqueValue = (int)TechniqueSld.value;
        settings.PlayformValue = (int)GameformSld.value;
        settings.PlaystyleValue = (int)GamestyleSld.value;
        settings.RegenerationValue = (int)RegenerationSld.value;
        settings.AutomationEnabled = CoTrainerOptionTgl.isOn;
        settings.PersonalTrainingOption = PersonalTrainingRulesDropdown.value;
    }
    void UpdateWorkLoadDisplay()
    {
        float totalUnits = 0;
        foreach (Slider s in UnitSliders)
        {
            totalUnits += s.value;
        }
        // Each unit counts as 10 percent, e.g. five sliders at 2 give 10 units, shown as "100 %".
        WorkloadValue.text = (((int)totalUnits) * 10).ToString() + " %";
    }
    IEnumerator WeekCreationCooldown()
    {
        // Accumulates frame time, so the wait spans at least 0.5 s of game time whatever the frame
        // rate.
        float timer = 0.5f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        // Builds the week from the cached settings object once the wait has run to its end.
        GameManager.Instance.TrainingMgr2.CreateAndSetAutomatedWeek(automationSettings, true);
    }
    #endregion
}
