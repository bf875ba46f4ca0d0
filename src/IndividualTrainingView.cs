using System;
using System.Collections.Generic;
using KitManagerSystem;
using Enums.Training;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cydetro;
using Cydetro.DataBridge;
using StateMachine.GameState;
using MetricDataHelper;
using Enums;
using GameStateMangerSpace;
using static PortraitGenerator;
using ManagerNextDLL;

/// <summary>
/// Training screen that lists every squad player as a row, each linked back to its Kicker so group
/// intensity changes can refresh the row dropdowns in place.
/// </summary>
public class IndividualTrainingView : MonoBehaviour {

    #region Members
    private int[] intensitySettings;
    private Dictionary<IndividualTrainingTableRow, Kicker> _tableRows = new Dictionary<IndividualTrainingTableRow, Kicker>();
    private int _maxSkillToDisplay = 5;
    [SerializeField] private TableSortingHelperKickers SortingHelper;

    [SerializeField] private DataTable _dataTable;
    [SerializeField] private RectTransform _tableContent;
    [SerializeField] private GameObject  _tableCellPrefab;
    #endregion Members

    [System.Serializable]
    public struct PositionColors
    {
        public string Description;
        public Color LightColor;
        public Color DarkColor;
    }


    public IntensityButton[] IntensityButtons;
    public IndividualTrainingView.PositionColors[] KickerPositionColors;

    #region Unity Function
    // Use this for initialization
    void Start() {
        intensitySettings = GameManager.Instance.GetCurrentUser().userSettings.IntensityButtonSettings;
        UpdateSquadList();
        FillTable();


        // The four buttons and the first four entries of the user's intensity settings must line
        // up one to one; the same index is passed to the click handler.
        IntensityButtons[0].CurrentIntensity = (TrainingEnums.TrainingIntensities)intensitySettings[0];
        IntensityButtons[1].CurrentIntensity = (TrainingEnums.TrainingIntensities)intensitySettings[1];
        IntensityButtons[2].CurrentIntensity = (TrainingEnums.TrainingIntensities)intensitySettings[2];
        IntensityButtons[3].CurrentIntensity = (TrainingEnums.TrainingIntensities)intensitySettings[3];
        // Each lambda captures a fixed index rather than a loop variable, so every button always
        // updates its own settings slot.
        IntensityButtons[0].ButtonObject.onClick.AddListener(() => IncrementIntensityForButton(IntensityButtons[0], 0));
        IntensityButtons[1].ButtonObject.onClick.AddListener(() => IncrementIntensityForButton(IntensityButtons[1], 1));
        IntensityButtons[2].ButtonObject.onClick.AddListener(() => IncrementIntensityForButton(IntensityButtons[2], 2));
        IntensityButtons[3].ButtonObject.onClick.AddListener(() => IncrementIntensityForButton(IntensityButtons[3], 3));

        // Rebuilds the table whenever the last popup closes, so changes made in the skill picker
        // or spec sheet show up in the rows.
        GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(FillTable);

        // Re-sorting through the helper also triggers a full rebuild.
        SortingHelper.ListUpdater += FillTable;
    }

    private void UpdateSquadList()
    {
        List<Kicker> Kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;

        SortingHelper.SetRawKickerList(Kickers, false);
        SortingHelper.SetSortedKickerList(Kickers);
    }

    private void IncrementIntensityForButton(IntensityButton intensityButton, int index)
    {
        // Cycles 0 → 1 → 2 → 0, so a group button never reaches the fourth value that the
        // per-player dropdown offers; e.g. 2 wraps to 0.
        intensityButton.CurrentIntensity = (TrainingEnums.TrainingIntensities)((int)intensityButton.CurrentIntensity < 2 ? (int)intensityButton.CurrentIntensity + 1 : 0);

        // Writes into the array taken from the user settings in Start, so the group choice is kept
        // there without a separate save step.
        intensitySettings[index] = (int)intensityButton.CurrentIntensity;

        ChangeAllIntensities(intensityButton);
    }

    private void ChangeAllIntensities(IntensityButton intensityButton)
    {
        GameManager.Instance.TrainingMgr2.SetTrainingIntensityForAllKickersByPlaytime(intensityButton.IntensityCategory, intensityButton.CurrentIntensity);

        foreach (KeyValuePair<IndividualTrainingTableRow, Kicker> kickerToRow in _tableRows)
        {
            // The rows are not rebuilt here; each row's dropdown is re-read from the per-player
            // map so rows outside the changed group keep their values.
            kickerToRow.Key.Intensity.SetValue((int)GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[kickerToRow.Value.ID]);
        }
    }
    #endregion Unity Funciton 

    private void FillTable()
    {
        // Old rows are destroyed and the row map emptied before spawning, otherwise stale rows
        // would stay in the map and receive group intensity updates.
        ClearRows();

        // Option order must match the intensity enum values, since the dropdown index is cast
        // straight to the enum and back.
        List<TMP_Dropdown.OptionData> intensityOptions = new List<TMP_Dropdown.OptionData>();
        intensityOptions.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("Easy")));
        intensityOptions.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("Normal")));
        intensityOptions.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("Hard")));
        intensityOptions.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("VeryHard")));

        // Index 0 means build-up and 1 means injured; the value set further down relies on this
        // order.
        List<TMP_Dropdown.OptionData> intensityBuildUpInjuryOptions = new List<TMP_Dropdown.OptionData>();
        intensityBuildUpInjuryOptions.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("BuildUp")));
        intensityBuildUpInjuryOptions.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("Injured")));


        KickerAttributesConfig KickerConfig = GameDesignData.KickerAttributes.Config;

        foreach (Kicker userClubKicker in SortingHelper.GetSortedKickerList())
        {

            IndividualTrainingTableRow currentRow = GUIUtilities.SpawnGUI(_tableCellPrefab, true, _tableContent).GetComponent<IndividualTrainingTableRow>();

            currentRow.Border.color = GetColorFromKickerPosition(userClubKicker.Position);

            currentRow.SquadNumberBackgroundLight.color = GetColorGradientFromKickerPosition(userClubKicker.Position)[0];
            currentRow.SquadNumberBackgroundDark.color = GetColorGradientFromKickerPosition(userClubKicker.Position)[1];

            _tableRows[currentRow] = userClubKicker;

            currentRow.Number.SetText(userClubKicker.SquadNumber);
            currentRow.Position.SetText(SettingsService.GetLocalizedWord(userClubKicker.newPosition.GetLocalizationKey()));

            currentRow.Position.SetBackGroundColor(userClubKicker.newPosition.ToPosition().GetColorPositionClusterSpecific());

            currentRow.Portrait.Image.enabled = false;

            PortraitGenerator.instance.CreatePortrait(userClubKicker, currentRow.Portrait.Image.transform, PortraitGenerator.PortraitSize.Small);


            // Passes the whole sorted list and this player's index so the spec sheet can step
            // through players in the order shown.
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortingHelper.GetSortedKickerList(),
                                                                    SortingHelper.GetSortedKickerList().IndexOf(userClubKicker),
                                                                    currentRow.GetComponent<Button>());


            currentRow.TrainingGoalButton.onClick.AddListener(() => ShowSkillSelectPopup(userClubKicker));


            // Counts merits and flaws together; only the first five take an icon slot and every
            // later one goes into the overflow tooltip.
            int MeritCount = 0;
            string SkillOverFlowString = "";

            for (int i = 0; i < KickerConfig.SkillList.SkillList.Count; i++)
            {
                if (userClubKicker.HasMerit(i))
                {
                    // The row must provide at least five SkillObjects, because the slot index is
                    // this running count.
                    if (MeritCount < _maxSkillToDisplay)
                    {
                        currentRow.SkillObjects[MeritCount].gameObject.SetActive(true);
                        string toolTipTitle = "<b>" + SettingsService.GetLocalizedWord("GoodAt") + "</b> "
                                                    + KickerConfig.SkillList.SkillList[i].LocalizedToolTipString;
                        currentRow.SkillObjects[MeritCount].InitKickerSkillIcon(i, toolTipTitle);

                        currentRow.SkillObjects[MeritCount].SetBackgroundColor(GameDesignData.Colors.GuiBase.BrightGreen);
                    }
                    else
                    {
                        SkillOverFlowString += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.BrightGreen)
                            + ">" + SettingsService.GetLocalizedText(KickerConfig.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words)
                            + "</color>" + Environment.NewLine; ;
                    }

                    MeritCount += 1;
                }

                if (userClubKicker.HasFlaw(i))
                {
                    if (MeritCount < _maxSkillToDisplay)
                    {
                        currentRow.SkillObjects[MeritCount].gameObject.SetActive(true);
                        string toolTipTitle = "<b>" + SettingsService.GetLocalizedWord("BadAt") + "</b> "
                                                    + KickerConfig.SkillList.SkillList[i].LocalizedToolTipString;
                        currentRow.SkillObjects[MeritCount].InitKickerSkillIcon(i, toolTipTitle);

                        currentRow.SkillObjects[MeritCount].SetBackgroundColor(GameDesignData.Colors.GuiBase.BrightRed);
                    }
                    else
                    {
                        SkillOverFlowString += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.BrightRed)
                            + ">" + SettingsService.GetLocalizedText(KickerConfig.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words)
                            + "</color>" + Environment.NewLine; ;
                    }

                    MeritCount += 1;
                }
            }

            // Example: 7 merits and flaws fill 5 icons and the badge reads "+7", the total count
            // rather than the 2 hidden ones.
            if (MeritCount > _maxSkillToDisplay)
            {
                currentRow.SkillOverflowObject.SetActive(true);
                UIHoverToolTip SkillOverLoadToolTip = currentRow.SkillOverflowObject.GetComponent<UIHoverToolTip>();

                currentRow.SkillOverflowObject.GetComponentInChildren<TextMeshProUGUI>().text = "+" + MeritCount.ToString();
                SkillOverLoadToolTip.UpdateToolTipText(SkillOverFlowString);
            }

            //skill to train
            KickerSkillObject currentSkillToTrain = userClubKicker.Skills.GetSkillToTrain();

            // Without a skill to train, the progress bars are hidden and the goal shows the
            // localized "Nothing" in gray.
            if (currentSkillToTrain != null)
            {
                currentRow.TrainingGoal.GetComponent<UIHoverToolTip>().UpdateToolTipText(currentSkillToTrain.LocalizedSkillName);

                // A goal that is one of the player's flaws is tinted red, otherwise green.
                if (userClubKicker.Skills.HasFlaw(currentSkillToTrain.skillID))
                {

                    currentRow.TrainingGoal.SetImageColor(GameDesignData.Colors.GuiBase.DarkRed);
                }
                else
                {
                    currentRow.TrainingGoal.SetImageColor(GameDesignData.Colors.GuiBase.DarkGreen);
                }


                foreach (Transform trainingBar in currentRow.TrainingProgress.gameObject.transform)
                {
                    trainingBar.gameObject.SetActive(true);
                }

                currentRow.TrainingProgress.ForegroundFillBar.fillAmount = userClubKicker.Skills.GetSkillTrainingProgress(currentSkillToTrain.skillID);

                if (!userClubKicker.Injured)
                {
                    currentRow.TrainingProgress.SetForegroundFillBarColor(GameDesignData.Colors.GuiBase.DarkGreen);
                }
                else
                {
                    currentRow.TrainingProgress.SetForegroundFillBarColor(GameDesignData.Colors.GuiBase.DarkRed);
                }

            }
            else
            {
                currentRow.TrainingGoal.GetComponent<UIHoverToolTip>().UpdateToolTipText(SettingsService.GetLocalizedText("Nothing", LocalizationManager.Category.Words));

                currentRow.TrainingGoal.SetImageColor(GameDesignData.Colors.GuiBase.Gray);

                foreach (Transform trainingBar in currentRow.TrainingProgress.gameObject.transform)
                {
                    trainingBar.gameObject.SetActive(false);
                }
            }

            currentRow.Name.SetText(userClubKicker.GetFullFormattedName(false));

            // The injury icons are only switched on here and never off, so this relies on every
            // row being freshly spawned.
            if (userClubKicker.Injured)
            {
                foreach (Transform t in currentRow.InjuryStatus.transform)
                {
                    t.gameObject.SetActive(true);
                }
            }

            currentRow.Talent.SetTalent(userClubKicker.Talent, userClubKicker.IsLegendary);

            currentRow.Strength.SetText(userClubKicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));

            currentRow.Freshness.SetText(userClubKicker.Freshness);
            currentRow.Stamina.SetText(userClubKicker.Stamina);
            currentRow.Form.SetText(userClubKicker.Form);



            if (userClubKicker.Injured)
            {
                currentRow.Strength.SetTextColor(GameDesignData.Colors.GuiBase.DarkRed);
                currentRow.Freshness.SetTextColor(GameDesignData.Colors.GuiBase.DarkRed);
                currentRow.Stamina.SetTextColor(GameDesignData.Colors.GuiBase.DarkRed);
                currentRow.Form.SetTextColor(GameDesignData.Colors.GuiBase.DarkRed);
            }
            else
            {
                currentRow.Strength.SetTextColor(GameDesignData.Colors.GuiBase.StartMenuTextColorBase);
                currentRow.Freshness.SetTextColor(GameDesignData.Colors.GuiBase.StartMenuTextColorBase);
                currentRow.Stamina.SetTextColor(GameDesignData.Colors.GuiBase.StartMenuTextColorBase);
                currentRow.Form.SetTextColor(GameDesignData.Colors.GuiBase.StartMenuTextColorBase);
            }


            // Only healthy players get an editable intensity; injured ones show build-up or
            // injured as a read-only value.
            if (!userClubKicker.Injured)
            {
                currentRow.Intensity.SetOptions(intensityOptions);

                currentRow.Intensity.SetValue((int)GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[userClubKicker.ID]);

                currentRow.Intensity.Dropdown.interactable = true;
                // Listeners are removed before adding so a reused row does not fire twice.
                currentRow.Intensity.Dropdown.onValueChanged.RemoveAllListeners();
                currentRow.Intensity.Dropdown.onValueChanged.AddListener((val) =>
                { 
                    GameManager.Instance.TrainingMgr2.SetTrainingIntensityForKicker(userClubKicker, (TrainingEnums.TrainingIntensities)val);
                });
            }
            else
            {
                currentRow.Intensity.SetOptions(intensityBuildUpInjuryOptions);

                // Build-up maps to option 0 and any other injured state to option 1.
                currentRow.Intensity.SetValue(userClubKicker.InBuildUp ? 0 : 1);

                currentRow.Intensity.Dropdown.interactable = false;
                currentRow.Intensity.Dropdown.onValueChanged.RemoveAllListeners();
            }


            currentRow.Special.SetOn(userClubKicker.SpecialTraining);
            currentRow.Special.Checkbox.onValueChanged.RemoveAllListeners();
            // The toggle writes straight to the player with no table refresh.
            currentRow.Special.Checkbox.onValueChanged.AddListener(value => {
                SetSpecialTraining(value, userClubKicker);
            });
        }
    }

    private void ShowSkillSelectPopup(Kicker kicker)
    {
        // The popup is built inside a delegate handed to the popup manager, which decides when it
        // is spawned.
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate {
            SkillSelectionPopUp SkillSelector = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingSkillSelectionPopUp).GetComponent<SkillSelectionPopUp>();

            SkillSelector.CloseButton.onClick.RemoveAllListeners();
            // Both close and okay despawn the popup, which in turn fires onFinalDespawn and
            // rebuilds the table.
            SkillSelector.CloseButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None));

            SkillSelector.OkayButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None));

            //set skill in select popup
            SkillSelector.InitializeKicker(kicker);
        });
    }

    protected void ClearRows()
    {
        _dataTable.ClearTableCells();

        _tableRows.Clear();
    }

    public void SetSpecialTraining(bool value, Kicker kicker)
    {
        kicker.SpecialTraining = value;
    }

    /// <summary>
    /// Positions without a listed case fall back to black.
    /// </summary>
    protected Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return GameDesignData.Colors.GuiBase.Goalkeeper;
            case Kicker.Positions.Defense:
                return GameDesignData.Colors.GuiBase.Defense;
            case Kicker.Positions.Midfield:
                return GameDesignData.Colors.GuiBase.Midfield;
            case Kicker.Positions.Forward:
                return GameDesignData.Colors.GuiBase.Forward;
            default:
                return Color.black;
        }
    }

    //same order as above, 0 light, 1 dark
    protected Color[] GetColorGradientFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return new Color[] { KickerPositionColors[0].LightColor, KickerPositionColors[0].DarkColor };
            case Kicker.Positions.Defense:
                return new Color[] { KickerPositionColors[1].LightColor, KickerPositionColors[1].DarkColor };
            case Kicker.Positions.Midfield:
                return new Color[] { KickerPositionColors[2].LightColor, KickerPositionColors[2].DarkColor };
            case Kicker.Positions.Forward:
                return new Color[] { KickerPositionColors[3].LightColor, KickerPositionColors[3].DarkColor };
            default:
                return new Color[] { Color.black, Color.black };
        }
    }

    private void OnDestroy()
    {
        // Only the popup listener is removed here.
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(FillTable);


    }


}
