/*
 * Builds one contract-focused squad table row per player, showing salary, premiums, contract end,
 * options and market worth next to identity data. SpawnRow first resets the lent and contract-end
 * widgets to an unlent layout. It then changes them depending on whether the player is lent and
 * what displayBase reports. Finally it fills the remaining widgets and wires the squad number
 * input and the spec sheet button. Colours, the prefab and UpdateSquadTable come from the
 * inherited SquadView.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContractDataSquadView : SquadView
{
    public override GameObject SpawnRow(Kicker k, int index, List<Kicker> kickers)
    {
        ContractDataTableRow dataTableRow = GUIUtilities.SpawnGUI(TableRowPrefab, true, TableContent, null).GetComponent<ContractDataTableRow>();
        // Captures the prefab's button colour from this fresh row, so unmarked rows are restored
        // to it below.
        initialRowColor = dataTableRow.RowButton.targetGraphic.color;
        // The position colour goes on the row root's Image rather than on a separate border.
        dataTableRow.GetComponent<Image>().color = GetColorFromKickerPosition(k.Position);
        dataTableRow.SquadNumberBackgroundLight.color = GetColorGradientFromKickerPosition(k.Position)[0];
        dataTableRow.SquadNumberBackgroundDark.color = GetColorGradientFromKickerPosition(k.Position)[1];
        // These defaults give the unlent layout: lent background off, contract end visible,
        // options crest hidden.
        dataTableRow.LentKickerBG.SetActive(false);
        dataTableRow.KickerContractEnd.gameObject.SetActive(true);
        dataTableRow.LentCrestConOptions.gameObject.SetActive(false);
        bool displayBase;
        // A lent player with displayBase false shows the previous club's logo beside the options.
        // With displayBase true, the lent background appears, the contract end is hidden, and both
        // crests show the current contract club's logo. A player who is not lent keeps the
        // defaults.
        if (k.IsCurrentlyLent(out displayBase))
        {
            if(!displayBase)
            {
                dataTableRow.LentCrestConOptions.gameObject.SetActive(true);
                dataTableRow.LentCrestConOptions.SetImage(k.GetPreviousClub().TeamLogo);
            }
            else
            {
                dataTableRow.LentKickerBG.SetActive(true);
                dataTableRow.LentClubrest.transform.gameObject.SetActive(true);
                dataTableRow.LentCrest.transform.parent.gameObject.SetActive(true);
                dataTableRow.KickerContractEnd.gameObject.SetActive(false);
                dataTableRow.LentClubrest.SetImage(k.GetCurrentContract().CurrentClub.TeamLogo);
                dataTableRow.LentCrest.SetImage(k.GetCurrentContract().CurrentClub.TeamLogo);
            }
        }
        // The injury icon is only switched on here; for an uninjured player it keeps the state the
        // prefab gave it.
        if (k.Injured)
        {
            dataTableRow.InjuryImg.gameObject.SetActive(true);
        }
        dataTableRow.RowButton.targetGraphic.color = TransferChecks.IsMarkedForTransfer(k) ?
            markedForTransferRowColor : initialRowColor;

        dataTableRow.SquadNumberInput.text = k.SquadNumber.ToString();
        // Input that is not an integer is ignored. Values above 99 are clamped to 99 before the
        // club's CheckAndSwapKickerNumber runs and the table is rebuilt.
        dataTableRow.SquadNumberInput.onEndEdit.AddListener(delegate (string x)
        {
            int number;
            if (!int.TryParse(x, out number))
                return;
            k.CurrentClub.SquadNumbers.CheckAndSwapKickerNumber(k, (number > 99) ? 99 : number);
            UpdateSquadTable();
        });
        dataTableRow.KickerPortrait.enabled = false;
        PortraitGenerator.instance.CreatePortrait(k, dataTableRow.KickerPortrait.transform, PortraitGenerator.PortraitSize.Small);
        dataTableRow.KickerName.text = k.GetFullFormattedName(false);
        dataTableRow.KickerPosition.text = SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(k.newPosition), LocalizationManager.Category.Words);
        dataTableRow.Age.SetText(k.Age);
        dataTableRow.Nationality.SetFlag(k.NativeCountry);
        dataTableRow.KickerStrength.SetText(k.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
        dataTableRow.KickerMorale.SetText(k.Motivation);
        dataTableRow.MoraleIcon.sprite = GameDesignData.KickerAttributes.MoraleConfig.GetSmileyIcon(k.Motivation);
        dataTableRow.KickerSalary.SetText(GUIUtilities.ConvertDecimalToString(k.GetCurrentContract().Salary, 0));
        // The sum from GetAllSetPremiums is formatted with zero decimals, like salary and market
        // worth.
        dataTableRow.KickerPremiums.SetText(GUIUtilities.ConvertDecimalToString(k.GetCurrentContract().GetAllSetPremiums(), 0));
        dataTableRow.KickerContractEnd.SetText(k.GetCurrentContract().GetEndDate().GetYear());
        dataTableRow.KickerMarketworth.SetText(GUIUtilities.ConvertDecimalToString(k.MarketWorth, 0));

        // A null or empty options string is shown as a dash, so the cell is never blank.
        string contractOptions = k.GetCurrentContract().GetAllContractOptions();
        dataTableRow.KickerContractOptions.SetText(string.IsNullOrEmpty(contractOptions) ? "-" : contractOptions);
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickers, index, dataTableRow.RowButton);

        return dataTableRow.gameObject;
    }
}
