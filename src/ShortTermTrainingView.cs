/*
 * Builds the short-term training screen: a dropdown for choosing one kicker for personal training,
 * a head-to-head comparison of the user's club and its next opponent, and save, load and reset
 * buttons for week sets. Start runs InitializeGUI first because that call fills trainingManager,
 * which everything after it reads. The chosen kicker is written into both the short-term week and
 * the current training week, so the two stay in step. The load and save popups get references back
 * to this view and the week selection view, and SetTrainingWeekForCurrentWeek is the public way to
 * push a new week into the week plan panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShortTermTrainingView : MonoBehaviour
{
    // Week Plan
    [Header ("Week Training Plan")]
    [Space(5)]
    [SerializeField] TrainingWeekSelectionView WeekSelection;
    [SerializeField] WeekPlanSettingView WeekPlanSetting;

    // Week Selection
    [Header("Training Week Selection")]
    [Space(5)]
    [SerializeField] CM_DropDown PersonalTrainingDD;
    [SerializeField] TextMeshProUGUI LeftClubName;
    [SerializeField] TextMeshProUGUI RightClubName;
    [SerializeField] Image LeftClubCrest;
    [SerializeField] Image RightClubCrest;


    // Center
    [Header("Settings")]
    [Space(5)]
    [SerializeField] Button SaveBtn;
    [SerializeField] Button LoadBtn;
    [SerializeField] Button ResetBtn;

    // Comparison
    [Header("Club Comparsion")]
    [Space(5)]
    [SerializeField] Image LeftGradientImage;
    [SerializeField] Image RightGradientImage;
    [SerializeField] TextMeshProUGUI LeftClubStrengthValue;
    [SerializeField] TextMeshProUGUI RightClubStrengthValue;
    [SerializeField] Slider CenterStrengthBar;
    [SerializeField] TextMeshProUGUI LeftClubStaminaValue;
    [SerializeField] TextMeshProUGUI RightClubStaminaValue;
    [SerializeField] Slider CenterStaminaBar;
    [SerializeField] TextMeshProUGUI LeftClubFreshnessValue;
    [SerializeField] TextMeshProUGUI RightClubFreshnessValue;
    [SerializeField] Slider CenterFreshBar;
    [SerializeField] TextMeshProUGUI LeftClubTeamTrust;
    [SerializeField] TextMeshProUGUI RightClubTeamTrust;
    [SerializeField] Slider CenterTrustBar;
    [SerializeField] TextMeshProUGUI LeftClubMoodValue;
    [SerializeField] TextMeshProUGUI RightClubMoodValue;
    [SerializeField] Slider CenterMoodBar;
    [SerializeField] TextMeshProUGUI LeftClubWillToWinValue;
    [SerializeField] TextMeshProUGUI RightClubWillToWinValue;
    [SerializeField] TextMeshProUGUI LeftClubRespectValue;
    [SerializeField] TextMeshProUGUI RightClubRespectValue;
    [SerializeField] Slider CenterRespectBar;

    // Vars
    private TrainingManager2 trainingManager;

    // Functions
    void Start()
    {
        InitializeGUI();
        // Only when automation is off and the user has not edited the short-term week is it reset
        // to the current week; otherwise the edited or automated week is kept.
        if (!GameManager.Instance.GetCurrentUser().userSettings.TrainingAutomationSettings.AutomationEnabled && !trainingManager.CurrentTrainingPlan.ShortTermWasModifiedByUser)
        {
            trainingManager.CurrentTrainingPlan.SetShortTermWeekToCurrentWeek();
        }
        // The week plan panel gets its week before its own InitializeGUI runs, so that it draws
        // from this week.
        WeekPlanSetting.SetTrainingWeek(trainingManager.CurrentTrainingPlan.ShortTermTrainingWeek);
        WeekSelection.InitializeGUI(null, this);
        WeekPlanSetting.InitializeGUI(true);
    }

    private void InitializeGUI()
    {
        trainingManager = GameManager.Instance.TrainingMgr2;

        SetupPersonalTrainingDropDown(PersonalTrainingDD);

        Club currentPlayerClub = GameManager.Instance.GetClubOfCurrentUser();
        CalDate nextMatch = GameManager.Instance.Calendar.GetNextMatch(currentPlayerClub, GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable);
        Club opponentClub = NextMatchDataHelper.GetNextEnemyClub(currentPlayerClub, nextMatch);

        Club leftClub;
        Club rightClub;


        // The club playing at home goes on the left. The user's club always gets the false colour
        // variant and the opponent gets the true one, whichever side each is on.
        if (GameManager.Instance.NextMatchHelper.IsPlayingAtHome(currentPlayerClub))
        {
            LeftClubCrest.overrideSprite = currentPlayerClub.TeamLogo;
            LeftGradientImage.color = GUIUtilities.GetEnemyOrUserColor(false);
            LeftClubName.text = currentPlayerClub.Name;

            RightClubCrest.overrideSprite = opponentClub.TeamLogo;
            RightGradientImage.color = GUIUtilities.GetEnemyOrUserColor(true);
            RightClubName.text = opponentClub.Name;

            leftClub = currentPlayerClub;
            rightClub = opponentClub;
        }
        else
        {
            LeftClubCrest.overrideSprite = opponentClub.TeamLogo;
            LeftGradientImage.color = GUIUtilities.GetEnemyOrUserColor(true);
            LeftClubName.text = opponentClub.Name;

            RightClubCrest.overrideSprite = currentPlayerClub.TeamLogo;
            RightGradientImage.color = GUIUtilities.GetEnemyOrUserColor(false);
            RightClubName.text = currentPlayerClub.Name;

            rightClub = currentPlayerClub;
            leftClub = opponentClub;
        }

        // Left club stats
        LeftClubStrengthValue.text = leftClub.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength);
        LeftClubStaminaValue.text = leftClub.GetAverageCondition().ToString();
        LeftClubFreshnessValue.text = leftClub.GetAverageFreshness().ToString();
        LeftClubTeamTrust.text = leftClub.GetTeamTrust().ToString();
        LeftClubMoodValue.text = leftClub.Mood.ToString();
        LeftClubWillToWinValue.text = leftClub.WillToWin.ToString();
        LeftClubRespectValue.text = leftClub.GetTeamRespect().ToString();

        // The strength is only available here as display text, so it is parsed back into a number
        // for the bar. A failed parse leaves 0.
        float leftClubStrengthValue;
        float.TryParse(leftClub.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength), out leftClubStrengthValue);

        // Right club stats
        RightClubStrengthValue.text = rightClub.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength);
        RightClubStaminaValue.text = rightClub.GetAverageCondition().ToString();
        RightClubFreshnessValue.text = rightClub.GetAverageFreshness().ToString();
        RightClubTeamTrust.text = rightClub.GetTeamTrust().ToString();
        RightClubMoodValue.text = rightClub.Mood.ToString();
        RightClubWillToWinValue.text = rightClub.WillToWin.ToString();
        RightClubRespectValue.text = rightClub.GetTeamRespect().ToString();

        float rightClubStrengthValue;
        float.TryParse(rightClub.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength), out rightClubStrengthValue);

        // Club attributes
        CenterStrengthBar.value = GetCenterBarPositionPercent(leftClubStrengthValue, rightClubStrengthValue);
        CenterStaminaBar.value = GetCenterBarPositionPercent(leftClub.GetAverageCondition(), rightClub.GetAverageCondition());
        CenterFreshBar.value = GetCenterBarPositionPercent(leftClub.GetAverageFreshness(), rightClub.GetAverageFreshness());
        CenterTrustBar.value = GetCenterBarPositionPercent(leftClub.GetTeamTrust(), rightClub.GetTeamTrust());
        CenterMoodBar.value = GetCenterBarPositionPercent(leftClub.Mood, rightClub.Mood);
        CenterRespectBar.value = GetCenterBarPositionPercent(leftClub.GetTeamRespect(), rightClub.GetTeamRespect());

        SetupSaveWeekSetButton();
        SetupLoadWeekSetButton();
        SetupLoadDefaultWeekButton();
    }

    private void SetTeamAttributeBarValue(CellComponentFillBar bar, float minMaxValue, float value, float bonus = 0f)
    {
        bar.SetForegroundFillBar((value >= 0 ? Mathf.InverseLerp(0, minMaxValue, value) : Mathf.InverseLerp(0, -minMaxValue, value)));

        if (bonus > 0)
        {
            bar.BackgroundFillBar.gameObject.SetActive(true);
            bar.OverlayFillBar.gameObject.SetActive(false);

            bar.SetBackgroundFillBar(value + bonus);
            bar.SetBackgroundFillBarColor(bar.OverlayFillBar.color);
        }
        else if (bonus < 0)
        {
            // The bonus is negative, overlay
            float originalXPosition = 0;
            float newXPosition = 0;

            bar.OverlayFillBar.gameObject.SetActive(true);
            bar.BackgroundFillBar.gameObject.SetActive(false);

            bar.SetOverlayFillBar(Math.Abs(bonus));

            originalXPosition = bar.ForegroundFillBar.rectTransform.sizeDelta.x * bar.ForegroundFillBar.fillAmount;
            newXPosition = bar.OverlayFillBar.rectTransform.sizeDelta.x * bar.OverlayFillBar.fillAmount;

            bar.OverlayFillBar.rectTransform.localPosition = new Vector3((0 - (originalXPosition - newXPosition)), bar.OverlayFillBar.rectTransform.localPosition.y, bar.OverlayFillBar.rectTransform.localPosition.z);
        }
    }

    private float GetCenterBarPositionPercent(float a, float b)
    {
        // When both values are 0, the sum would be zero, so the bar is centred at 0.5 instead.
        if (a == 0 && b == 0)
        {
            return 0.5f;
        }

        float sum = a + b;
        float axisPosition = b - a;

        // The expression reduces to b / (a + b). For example, a = 30 and b = 70 gives sum 100 and
        // axisPosition 40, and (100 + 40) / 2 / 100 = 0.7.
        return (sum + axisPosition) / 2 / sum;
    }

    private void SetupLoadWeekSetButton()
    {
        // The old listeners are cleared first, so rebuilding the GUI does not stack several load
        // handlers on the button.
        LoadBtn.onClick.RemoveAllListeners();
        LoadBtn.onClick.AddListener(() =>
        {
            // The popup is spawned inside the callback passed to PushAndPeekPopUp. It receives
            // this view and the week selection view, so it can act on them after a load.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                TrainingWeekSetPopUpLoad popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingWeekSetPopUpLoad).GetComponent<TrainingWeekSetPopUpLoad>();
                popup.TrainingWeekSelectionView = WeekSelection;
                popup.ShortTermTrainingView = this;
            });
        });
    }

    private void SetupSaveWeekSetButton()
    {
        SaveBtn.onClick.AddListener(() =>
        {
            // Works the same way as the load button, but spawns the save popup.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                TrainingWeekSetPopupSave popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingWeekSetPopUpSave).GetComponent<TrainingWeekSetPopupSave>();
                popup.TrainingWeekSelectionView = WeekSelection;
                popup.ShortTermTrainingView = this;
            });
        });
    }

    private void SetupLoadDefaultWeekButton()
    {
        ResetBtn.onClick.AddListener(() =>
        {
            // The editable weeks go back to their defaults, and then the week selection is rebuilt
            // so it shows them.
            trainingManager.SetEditableWeeksToDefault();
            WeekSelection.InitializeGUI(null, this);
        });
    }

    /// <summary>
    /// The false flag differs from the true passed in Start.
    /// </summary>
    public void SetTrainingWeekForCurrentWeek(TrainingWeek week)
    {
        Debug.Log("SETTING TRAINING WEEK FOR CURRENT WEEK: " + week.name);
        WeekPlanSetting.SetTrainingWeek(week);
        WeekPlanSetting.InitializeGUI(false);
    }

    private void OnPersonalTrainingValueChanged(int dropDownValue)
    {
        // Option 0 is the " - " placeholder, so option n maps to Kickers[n - 1]. For example,
        // option 3 selects Kickers[2].
        if (dropDownValue > 0)
        {
            trainingManager.CurrentTrainingPlan.ShortTermTrainingWeek.SetKickerInSpecialTraining(GameManager.Instance.GetClubOfCurrentUser().Kickers[dropDownValue - 1]);
            trainingManager.CurrentTrainingPlan.GetCurrentTrainingWeek().SetKickerInSpecialTraining(GameManager.Instance.GetClubOfCurrentUser().Kickers[dropDownValue - 1]);
        }
        else
        {
            trainingManager.CurrentTrainingPlan.ShortTermTrainingWeek.SetKickerInSpecialTraining((Kicker)null);
            trainingManager.CurrentTrainingPlan.GetCurrentTrainingWeek().SetKickerInSpecialTraining((Kicker)null);
        }
        // After a manual choice, PersonalTrainingOption is set back to 0.
        GameManager.Instance.GetCurrentUser().userSettings.TrainingAutomationSettings.PersonalTrainingOption = 0;
    }

    private void SetupPersonalTrainingDropDown(CM_DropDown dropdown)
    {
        List<Kicker> kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();

        // The placeholder takes index 0, which shifts every kicker up by one to match the index
        // math in OnPersonalTrainingValueChanged.
        options.Add(new TMP_Dropdown.OptionData(" - "));

        for (int i = 0; i < kickers.Count; i++)
        {
            options.Add(new TMP_Dropdown.OptionData(kickers[i].GetFullFormattedName()));
        }

        dropdown.ClearOptions();
        dropdown.AddOptions(options);

        SetSelectedKickerInDropdown(dropdown);
        // The handler is replaced rather than added, so repeated setups call
        // OnPersonalTrainingValueChanged once for each change from this view.
        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener((int x) =>
        {
            OnPersonalTrainingValueChanged(x);
        });
    }

    private void SetSelectedKickerInDropdown(CM_DropDown dropdown)
    {
        TrainingPlan trainingPlan = trainingManager.CurrentTrainingPlan;
        // The current week's kicker is copied into the short-term week, so both weeks hold the
        // same kicker before the dropdown reads from them.
        trainingPlan.ShortTermTrainingWeek.SetKickerInSpecialTraining(trainingPlan.GetCurrentTrainingWeek().GetKickerInSpecialTraining());

        TrainingWeek tw = trainingManager.CurrentTrainingPlan.ShortTermTrainingWeek;
        // A kicker who is no longer in the user's club falls through to the placeholder, just like
        // having no kicker at all.
        if (tw.GetKickerInSpecialTraining() != null && GameManager.Instance.GetClubOfCurrentUser().Kickers.Contains(tw.GetKickerInSpecialTraining()))
        {
            string kickerName = tw.GetKickerInSpecialTraining().GetFullFormattedName();
            // Options are matched by their display name, and the loop does not stop early, so if
            // two kickers share a name the last match is selected.
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == kickerName)
                {
                    dropdown.value = i;
                }
            }
        }
        else
        {
            dropdown.value = 0;
        }
    }
}
