/*
 * Builds one compact squad table row per player. SpawnRow instantiates the row prefab under the
 * table content and colours it by lent status, position and transfer marking. It then fills every
 * widget from the Kicker and its current contract, and wires the squad number input and the spec
 * sheet button. The inherited SquadView supplies the prefab, parent, colours and UpdateSquadTable,
 * which the number input calls to rebuild the table after a change.
 */
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Newtonsoft.Json;
using TMPro;

public class CompactSquadView : SquadView
{
    public override GameObject SpawnRow(Kicker k, int index, List<Kicker> kickers)
    {
        CompactSquadTableRow row = GUIUtilities.SpawnGUI(TableRowPrefab, true, TableContent, null).GetComponent<CompactSquadTableRow>();

        // The prefab's own button colour is captured from each new row before it may be replaced,
        // so unmarked rows keep that colour.
        initialRowColor = row.RowButton.targetGraphic.color;
        bool displayBase;
        // A lent player with displayBase true gets the lent background, and the squad number is
        // replaced by the current contract club's logo. Any other player gets a position-coloured
        // border and number background.
        if (k.IsCurrentlyLent(out displayBase) && displayBase)
        {
            row.LentKickerBG.SetActive(true);
            row.SquadNumber.transform.gameObject.SetActive(false);
            row.LentClubrest.transform.gameObject.SetActive(true);
            row.LentClubrest.SetImage(k.GetCurrentContract().CurrentClub.TeamLogo);
        }
        else
        {
            row.BorderRecolorable.color = GetColorFromKickerPosition(k.Position);
            // Element 0 of the position gradient goes to the light background and element 1 to the
            // dark one.
            row.SquadNumberBackgroundLight.color = GetColorGradientFromKickerPosition(k.Position)[0];
            row.SquadNumberBackgroundDark.color = GetColorGradientFromKickerPosition(k.Position)[1];
            row.LentKickerBG.SetActive(false);
        }

        row.RowButton.targetGraphic.color = TransferChecks.IsMarkedForTransfer(k) ?
            markedForTransferRowColor : initialRowColor;

        row.SquadNumber.SetText(k.SquadNumber);
        row.SquadNumberInput.text = k.SquadNumber.ToString();
        // Input that is not an integer is ignored. A larger number is clamped, so typing 150
        // requests number 99. The club's CheckAndSwapKickerNumber gets the value, then
        // UpdateSquadTable rebuilds the table.
        row.SquadNumberInput.onEndEdit.AddListener(delegate (string x)
        {
            int number;
            if (!int.TryParse(x, out number))
                return;
            k.CurrentClub.SquadNumbers.CheckAndSwapKickerNumber(k, (number > 99) ? 99 : number);
            UpdateSquadTable();
        });
        // The placeholder image is disabled because PortraitGenerator is given its transform to
        // build the portrait there instead.
        row.KickerPortrait.enabled = false;
        PortraitGenerator.instance.CreatePortrait(k, row.KickerPortrait.transform, PortraitGenerator.PortraitSize.Small);
        row.KickerName.text = k.GetFullFormattedName(false);
        row.KickerPosition.text = SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(k.newPosition), LocalizationManager.Category.Words);
        row.Age.SetText(k.Age);
        row.Nationality.SetFlag(k.NativeCountry);
        row.KickerStrength.SetText(k.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
        row.KickerForm.SetText(k.Form);
        row.KickerTrueStrength.SetText(k.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength));
        row.KickerTalent.SetTalent(k.Talent,k.IsLegendary);
        row.KickerFreshness.SetText(k.Freshness);
        row.KickerStamina.SetText(k.Stamina);
        row.KickerMorale.SetText(k.Motivation);
        row.KickerMoraleIcon.sprite = GameDesignData.KickerAttributes.MoraleConfig.GetSmileyIcon(k.Motivation);
        row.KickerSalary.SetText(GUIUtilities.ConvertDecimalToString(k.GetCurrentContract().Salary, 0));
        row.KickerContractEnd.SetText(k.GetCurrentContract().GetEndDate().GetYear());
        row.KickerMarketworth.SetText(GUIUtilities.ConvertDecimalToString(k.MarketWorth, 0));
        // The whole kickers list and this row's index are passed, so the spec sheet opened from
        // the row knows where the player sits in that list.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickers, index, row.RowButton);

        return row.gameObject;
    }
}
