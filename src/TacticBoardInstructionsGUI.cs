/*
 * Builds the tactic board's instructions panel from four enum-backed sliders and one checkbox, all
 * bound to selections stored in the match-day data. Start calls InitGUI directly, which reads the
 * match-day data, wires the checkbox and then the sliders. Each slider starts at its stored enum
 * value and shows that value's localized name. Its listener casts the new value back to the enum,
 * refreshes the label and calls SaveChanges. SaveChanges writes the selected play style back to
 * the match-day data.
 */
using Enums.Tactics;
using Enums.Tactics.PlayStyle;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticBoardInstructionsGUI : MonoBehaviour
{
    #region Properties

    [Header("Sliders")]
    [Space(2)]
    [SerializeField]
    private InstructionSlider PlayingTechniqueSlider;
    [SerializeField]
    private InstructionSlider RoughnessSlider;
    [SerializeField]
    private InstructionSlider CommitmentSlider;
    [SerializeField]
    private InstructionSlider HoldingPosition;

    [Header("Checkbox")]
    [Space(2)]
    [SerializeField]
    private Toggle AutomaticCommitmentReduction;

    /// <summary>
    /// Must hold at least four texts, used in order for playing technique, roughness, commitment
    /// and holding position.
    /// </summary>
    [Header("Texts")]
    [Space(2)]
    [SerializeField]
    private List<TextMeshProUGUI> SliderSettingTexts;

    private PlayStyle _curPlayStyle;

    MatchDayData matchDayData;

    #endregion

    private void Start()
    {
        InitGUI();
    }
    private void InitGUI()
    {
        matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        _curPlayStyle = matchDayData.GetSelectedPlayStyle();

        SetupCheckboxes();
        SetupSettingSliders();
    }

    private void SetupCheckboxes()
    {
        // The listener is added before isOn is set, so the initial assignment fires it whenever
        // the stored value differs from the toggle's current state.
        AutomaticCommitmentReduction.onValueChanged.AddListener((bool value) => {
            matchDayData.SetAutomaticCommitmentReduction(value);
            SaveChanges();
        });
        AutomaticCommitmentReduction.isOn = matchDayData.AutomaticCommitmentReduction;
    }

    private void SetupSettingSliders()
    {
        // Playing Technique
        PlayingTechniqueSlider.slider.maxValue = System.Enum.GetNames(typeof(PlayingTechniques)).Length - 1;
        // Slider positions map to enum values by a plain cast, so this relies on the enum values
        // running 0, 1, 2 and so on, matching the name count used for maxValue.
        PlayingTechniqueSlider.slider.value = (int)matchDayData.SelectedPlayingTechnique;
        SliderSettingTexts[0].text = SettingsService.GetLocalizedText(matchDayData.SelectedPlayingTechnique.GetLocalizationKey(), LocalizationManager.Category.Words);
        // The listener is added after the initial value is set, so setting that value does not
        // trigger a save; the float-to-enum cast truncates, so 1.7 becomes 1.
        PlayingTechniqueSlider.slider.onValueChanged.AddListener((float value) => { 
            matchDayData.SelectedPlayingTechnique = (PlayingTechniques)value;
            SliderSettingTexts[0].text = SettingsService.GetLocalizedText(matchDayData.SelectedPlayingTechnique.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChanges();
        });

        // Roughness Level
        RoughnessSlider.slider.maxValue = System.Enum.GetNames(typeof(RoughnessLevels)).Length - 1;
        RoughnessSlider.slider.value = (int)matchDayData.SelectedRoughness;
        SliderSettingTexts[1].text = SettingsService.GetLocalizedText(matchDayData.SelectedRoughness.GetLocalizationKey(), LocalizationManager.Category.Words);
        RoughnessSlider.slider.onValueChanged.AddListener((float value) => {
            matchDayData.SelectedRoughness = (RoughnessLevels)value;
            SliderSettingTexts[1].text = SettingsService.GetLocalizedText(matchDayData.SelectedRoughness.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChanges();
        });

        // Commitment
        CommitmentSlider.slider.maxValue = System.Enum.GetNames(typeof(Commitments)).Length - 1;
        CommitmentSlider.slider.value = (int)matchDayData.SelectedCommitment;

        // Gives the MatchEngineProcessor obtained through SMUtils.Select a reference to this
        // commitment slider.
        SMUtils.Select<MatchEngineProcessor>().Value.CommitmentSlider = CommitmentSlider;
        SliderSettingTexts[2].text = SettingsService.GetLocalizedText(matchDayData.SelectedCommitment.GetLocalizationKey(), LocalizationManager.Category.Words);
        CommitmentSlider.slider.onValueChanged.AddListener((float value) => {
            matchDayData.SelectedCommitment = (Commitments)value;
            matchDayData.SelectedCommitment.GetLocalizationKey();
            SliderSettingTexts[2].text = SettingsService.GetLocalizedText(matchDayData.SelectedCommitment.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChanges();
        });

        // Holding Position
        HoldingPosition.slider.maxValue = System.Enum.GetNames(typeof(HoldingPositions)).Length - 1;
        HoldingPosition.slider.value = (int)matchDayData.SelectedHoldingPosition;
        SliderSettingTexts[3].text = SettingsService.GetLocalizedText(matchDayData.SelectedHoldingPosition.GetLocalizationKey(), LocalizationManager.Category.Words);
        HoldingPosition.slider.onValueChanged.AddListener((float value) => {
            matchDayData.SelectedHoldingPosition = (HoldingPositions)value;
            SliderSettingTexts[3].text = SettingsService.GetLocalizedText(matchDayData.SelectedHoldingPosition.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChanges();
        });
    }

    private void SaveChanges()
    {
        // Only the play style object is passed here; the slider and checkbox selections are
        // written straight onto matchDayData by their listeners.
        matchDayData.SetPlayStyleSettings(_curPlayStyle);
    }
}
