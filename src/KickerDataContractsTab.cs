/*
 * Fills a kicker's contract tab with the wages, bonuses and clauses of the current contract.
 * InitGUI does nothing when the kicker has no current contract, so the texts from any earlier call
 * stay on screen. Amounts are formatted with zero decimals. Yes/no clauses and zero counts show
 * "-" instead of a value.
 */
using static LocalizationManager;
using TMPro;
using UnityEngine;

public class KickerDataContractsTab : MonoBehaviour
{
    [Header("Wage and Bonuses")]
    [SerializeField] private TextMeshProUGUI IncomeText;
    [SerializeField] private TextMeshProUGUI ParticipationText;
    [SerializeField] private TextMeshProUGUI PointsText;
    [SerializeField] private TextMeshProUGUI GoalTextToZeroLabel;
    [SerializeField] private TextMeshProUGUI GoalText;
    [SerializeField] private TextMeshProUGUI ToZeroText;
    [SerializeField] private TextMeshProUGUI MasteryText;
    [SerializeField] private TextMeshProUGUI IntCupText;
    [SerializeField] private TextMeshProUGUI NoRelegationText;

    [Header("Contract Clauses")]
    [SerializeField] private TextMeshProUGUI AutomaticRenewalOnNonRelegationText;
    [SerializeField] private TextMeshProUGUI ClubOptionInput;
    [SerializeField] private TextMeshProUGUI KickerOptionInput;
    [SerializeField] private TextMeshProUGUI AutoRenewAfterInput;
    [SerializeField] private TextMeshProUGUI ExitClauseInput;
    [SerializeField] private TextMeshProUGUI RORInput;
    [SerializeField] private TextMeshProUGUI SalaryRedInput;
    [SerializeField] private TextMeshProUGUI PermPlaceText;

    public void InitGUI(Kicker kicker)
    {
        // A null contract returns before any field is written.
        var contract = kicker.GetCurrentContract();
        if (contract == null)
            return;
        IncomeText.text = GUIUtilities.ConvertDecimalToString(contract.Salary, 0);
        ParticipationText.text = GUIUtilities.ConvertDecimalToString(contract.ParticipationBonus, 0);
        PointsText.text = GUIUtilities.ConvertDecimalToString(contract.PointBonus, 0);
        // The contract has a single GoalBonus value. For goalkeepers it is shown as the
        // clean-sheet bonus: the label switches, GoalText shows "-" and ToZeroText shows the
        // amount. For every other position it is the reverse.
        GoalTextToZeroLabel.text = kicker.newPosition == Kicker.NewPositions.GK ? SettingsService.GetLocalizedText("GoalToZeroBonus", LocalizationManager.Category.Words) : SettingsService.GetLocalizedText("GoalBonus", LocalizationManager.Category.Words);
        GoalText.text = kicker.newPosition == Kicker.NewPositions.GK ? "-" : GUIUtilities.ConvertDecimalToString(contract.GoalBonus, 0);
        ToZeroText.text = kicker.newPosition == Kicker.NewPositions.GK ? GUIUtilities.ConvertDecimalToString(contract.GoalBonus, 0) : "-";
        MasteryText.text = GUIUtilities.ConvertDecimalToString(contract.MasteryBonus, 0);
        IntCupText.text = GUIUtilities.ConvertDecimalToString(contract.InternationalBonus, 0);
        NoRelegationText.text = GUIUtilities.ConvertDecimalToString(contract.NonRelegationBonus, 0);
        ExitClauseInput.text = GUIUtilities.ConvertDecimalToString(contract.ExitClause, 0);
        RORInput.text = GUIUtilities.ConvertDecimalToString(contract.ReleaseOnRelegation, 0);
        // This field only ever gets a localized label and no contract data.
        PermPlaceText.text = SettingsService.GetLocalizedText("PermanentPlace", LocalizationManager.Category.Phrases);
        // The value is shown as its raw number followed by " %", for example 10 gives "10 %".
        SalaryRedInput.text = contract.SalaryReductionNonRelegation.ToString() + " %";
        // Each one-year option shows as "1" plus the localized word for years, or "-" when not
        // granted.
        ClubOptionInput.text = contract.ClubOptionOneYear ? "1 " + SettingsService.GetLocalizedText("Years", LocalizationManager.Category.Words) : "-";
        KickerOptionInput.text = contract.PlayerOptionOneYear ? "1 " + SettingsService.GetLocalizedText("Years", LocalizationManager.Category.Words) : "-";
        // Zero means no automatic renewal and shows "-". A value of 20 shows "20" followed by the
        // localized word for appearances.
        AutoRenewAfterInput.text = contract.AutomaticRenewalAfterGames != 0 ? contract.AutomaticRenewalAfterGames.ToString() + " " + SettingsService.GetLocalizedText("Appearances", LocalizationManager.Category.Words) : "-";
        AutomaticRenewalOnNonRelegationText.text = contract.AutomaticRenewalOnNonRelegation ? SettingsService.GetLocalizedText("Yes", LocalizationManager.Category.Words) : "-";
    }
}
