/*
 * Fills a popup with one row per kicker, comparing current motivation, form, stamina and freshness
 * against an earlier set of values. InitializePerformance receives parallel lists of attribute
 * values and stores them. It then resolves every kicker ID to a Kicker, and only after that spawns
 * the rows, so each row's spec-sheet button is wired with the complete kicker list. Each row reads
 * its values by position, turns the current value into a bar fill, and shows the change as a
 * colored signed string from GetDifferenceString.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrainingPerformancePopup : MonoBehaviour
{
    #region RowTemplate

    [SerializeField]
    private GameObject RowTemplate;

    #endregion RowTemplate

    #region Anchor

    /// <summary>
    /// Parent GameObject for the rows
    /// </summary>
    [SerializeField]
    private Transform Anchor;

    #endregion Anchor

    #region Datatable

    [SerializeField]
    private DataTable Datatable;

    #endregion Datatable

    #region Closebutton

    [SerializeField]
    private Button Closebutton;

    #endregion Closebutton

    private int currentDayIndex;
    private int lastWeekDayIndex;
    private TrainingStatisticData data;

    private List<Kicker> kickers = new List<Kicker>();

    private List<int> motivationList;
    private List<int> formList;
    private List<int> staminaList;
    private List<int> freshnessList;

    private List<int> motivationListLast;
    private List<int> formListLast;
    private List<int> staminaListLast;
    private List<int> freshnessListLast;

    /// <summary>
    /// All eight lists are parallel to kickerIDs: entry n of each belongs to kickerIDs[n], so every
    /// list must be at least as long as kickerIDs or row spawning throws an out-of-range exception.
    /// Each call adds another close listener and appends to kickers, so the method is meant to run
    /// once per popup instance.
    /// </summary>
    public void InitializePerformance(List<int> kickerIDs, List<int> motivationList, List<int> motivationListLast, List<int> formList, List<int> formListLast, List<int> staminaList, List<int> staminaListLast, List<int> freshnessList, List<int> freshnessListLast)
    {
        Closebutton.onClick.AddListener(() => { GUIManager.Instance.PopUpMgr.DespawnPopUp(); });

        // Every ID is resolved before any row is spawned because SpawnRowNew hands the whole
        // kickers list to the spec-sheet button, which would otherwise see only the kickers
        // spawned so far.
        foreach (var kickerID in kickerIDs)
        {
            kickers.Add(GameManager.Instance.Data.Kickers[kickerID]);
        }

        this.motivationList = motivationList;
        this.formList = formList;
        this.staminaList = staminaList;
        this.freshnessList = freshnessList;

        this.motivationListLast = motivationListLast;
        this.formListLast = formListLast;
        this.staminaListLast = staminaListLast;
        this.freshnessListLast = freshnessListLast;

        int index = 0;
        foreach (var kickerID in kickerIDs)
        {
            SpawnRowNew(kickerID, index);
            index++;
        }

        // Runs after the last row is instantiated, so the table is scaled with every row present.
        Datatable.ScaleScrollTable(null);
    }

    /// <summary>
    /// count is the kicker's position in kickerIDs and indexes every value list. Each bar is filled
    /// with the value divided by element 1 of the matching boundaries array, cast to float so the
    /// ratio isn't truncated: motivation 30 with a boundary of 60 gives a fill of 0.5, where
    /// integer division would give 0.
    /// </summary>
    private void SpawnRowNew(int kickerID, int count)
    {
        var kicker = GameManager.Instance.Data.Kickers[kickerID];
        var row = Instantiate(RowTemplate, Anchor).GetComponent<TrainingPerformancePopupRow>();
        row.Name.text = kicker.GetFullFormattedName();
        row.Face.enabled = false;
        PortraitGenerator.instance.CreatePortrait(kicker, row.Face.transform, PortraitGenerator.PortraitSize.Small);
        row.MainPositionToken.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
        row.Strength.text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        row.Age.text = kicker.Age.ToString();

        row.Morale.SetForegroundFillBar((float)motivationList[count] / (float)GameDesignData.KickerAttributes.Config.MotivationBoundaries[1]);
        row.Morale.SetTextValue(motivationList[count]);
        row.Morale.SetAdditionalTextValue(GetDifferenceString(motivationList[count], motivationListLast[count]));

        row.Form.SetFillAmount(formList[count], GameDesignData.KickerAttributes.Config.FormBoundaries[1], true);
        row.Form.SetText(formList[count].ToString());
        row.Form.SetAdditionalText(GetDifferenceString(formList[count], formListLast[count]));

        row.Stamina.SetForegroundFillBar((float)staminaList[count] / (float)GameDesignData.KickerAttributes.Config.StaminaBoundaries[1]);
        row.Stamina.SetTextValue(staminaList[count]);
        row.Stamina.SetAdditionalTextValue(GetDifferenceString(staminaList[count], staminaListLast[count]));

        row.Freshness.SetForegroundFillBar((float)freshnessList[count] / (float)GameDesignData.KickerAttributes.Config.FreshnessBoundaries[1]);
        row.Freshness.SetTextValue(freshnessList[count]);
        row.Freshness.SetAdditionalTextValue(GetDifferenceString(freshnessList[count], freshnessListLast[count]));

        // IndexOf returns the first match, so if kickerIDs holds the same ID twice, both rows open
        // the spec sheet at the first occurrence.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickers, kickers.IndexOf(kicker), row.RowButton);

        // The border color comes from kicker.Position, while the position token above reads
        // newPosition.
        row.Border.color = GUIUtilities.GetLightColorPositionClusterSpecific(kicker.Position);
    }

    /// <summary>
    /// Builds the same row layout from the kicker's live attributes instead of the passed lists,
    /// comparing each against the kicker's entry in data.LastWeeksKickerValues; a kicker missing
    /// from that dictionary makes the lookup throw KeyNotFoundException.
    /// </summary>
    private void SpawnRow(Kicker kicker)
    {
        var row = Instantiate(RowTemplate, Anchor).GetComponent<TrainingPerformancePopupRow>();
        row.Name.text = kicker.GetFullFormattedName();
        row.Face.enabled = false;
        PortraitGenerator.instance.CreatePortrait(kicker, row.Face.transform, PortraitGenerator.PortraitSize.Small);
        row.MainPositionToken.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
        row.Strength.text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        row.Age.text = kicker.Age.ToString();

        row.Morale.SetForegroundFillBar((float)kicker.Motivation / (float)GameDesignData.KickerAttributes.Config.MotivationBoundaries[1]);
        row.Morale.SetTextValue(kicker.Motivation);
        row.Morale.SetAdditionalTextValue(GetDifferenceString(kicker.Motivation, data.LastWeeksKickerValues[kicker].Motivation));

        row.Form.SetFillAmount(kicker.Form, GameDesignData.KickerAttributes.Config.FormBoundaries[1], true);
        row.Form.SetText(kicker.Form.ToString());
        row.Form.SetAdditionalText(GetDifferenceString(kicker.Form, data.LastWeeksKickerValues[kicker].Form));

        row.Stamina.SetForegroundFillBar((float)kicker.Stamina / (float)GameDesignData.KickerAttributes.Config.StaminaBoundaries[1]);
        row.Stamina.SetTextValue(kicker.Stamina);
        row.Stamina.SetAdditionalTextValue(GetDifferenceString(kicker.Stamina, data.LastWeeksKickerValues[kicker].Stamina));

        row.Freshness.SetForegroundFillBar((float)kicker.Freshness / (float)GameDesignData.KickerAttributes.Config.FreshnessBoundaries[1]);
        row.Freshness.SetTextValue(kicker.Freshness);
        row.Freshness.SetAdditionalTextValue(GetDifferenceString(kicker.Freshness, data.LastWeeksKickerValues[kicker].Freshness));

        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickers, kickers.IndexOf(kicker), row.RowButton);

        row.Border.color = GUIUtilities.GetLightColorPositionClusterSpecific(kicker.Position);
    }

    /// <summary>
    /// Returns the change as TextMeshPro rich text. A negative difference already carries its minus
    /// sign and is wrapped in red, while zero and positive differences get an explicit plus and the
    /// fixed hex color. For example, 5 against 8 gives red -3, 8 against 5 gives +3, and equal
    /// values give +0.
    /// </summary>
    private string GetDifferenceString(int value, int lastValue)
    {
        int difference = value - lastValue;
        if (difference < 0)
        {
            return "<color=red>" + difference.ToString() + "</color>";
        }

        return "<color=#49A542>" + "+" + difference.ToString() + "</color>";
    }
}
