/*
 * Shows the manager's private finances in serialized TextMeshPro fields. The tab buttons and label
 * texts are public, so other code reaches them directly. The six value texts are private and
 * change only through the matching setters, each of which formats one decimal with
 * GUIUtilities.ConvertDecimalToString and overwrites the text. The setters keep no state and need
 * no order of calls.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// View of the manager's private-life screen (PrivateMattersController): the category tabs, the
/// labels that PrivateLifeLocalisation fills and the financial figures.
/// </summary>
public class PrivateMattersView : MonoBehaviour
{
    [Header("Category Tabs")]
    [SerializeField] public SubMenuButtonControl ButtonControlScript;
    [SerializeField] public Button PropertiesButton;
    [SerializeField] public Button VehiclesButton;
    [SerializeField] public Button LuxeryGoodsButton;
    [SerializeField] public Button VacationButton;
    [SerializeField] public TextMeshProUGUI PropertiesTXT;
    [SerializeField] public TextMeshProUGUI VehiclesTXT;
    [SerializeField] public TextMeshProUGUI LuxeryGoodsTXT;
    [SerializeField] public TextMeshProUGUI HolidaysTXT;

    [Header("Labels")]
    [SerializeField] public TextMeshProUGUI HeaderTXT;
    [SerializeField] public TextMeshProUGUI ManagerSalaryTXT;
    [SerializeField] public TextMeshProUGUI SalaryDevelopmentTXT;
    [SerializeField] public TextMeshProUGUI LivingExpensesTXT;
    [SerializeField] public TextMeshProUGUI MonthlyBalanceTXT;
    [SerializeField] public TextMeshProUGUI PrivateAccountBalanceTXT;
    [SerializeField] public TextMeshProUGUI AssetsAndInvestmentsTXT;
    [SerializeField] public TextMeshProUGUI TotalAssetsTXT;

    [Header("Values")]
    [SerializeField] private TextMeshProUGUI salaryValue;
    [SerializeField] private TextMeshProUGUI livingExpensesValue;
    [SerializeField] private TextMeshProUGUI monthlyBalanceValue;
    [SerializeField] private TextMeshProUGUI privateAccountBalanceValue;
    [SerializeField] private TextMeshProUGUI assetsAndInvestmentsValue;
    [SerializeField] private TextMeshProUGUI totalAssetsValue;

    /// <summary>
    /// Each call replaces the whole text, so the value set last is the one shown.
    /// </summary>
    public void SetSalaryValue(decimal value)
    {
        salaryValue.text = GUIUtilities.ConvertDecimalToString(value);
    }

    public void SetLivingExpensesValue(decimal value)
    {
        livingExpensesValue.text = GUIUtilities.ConvertDecimalToString(value);
    }

    /// <summary>
    /// The balance is shown as passed in; it is not computed here from salary and living expenses.
    /// </summary>
    public void SetMonthlyBalanceValue(decimal value)
    {
        monthlyBalanceValue.text = GUIUtilities.ConvertDecimalToString(value);
    }

    public void SetPrivateAccountBalanceValue(decimal value)
    {
        privateAccountBalanceValue.text = GUIUtilities.ConvertDecimalToString(value);
    }

    public void SetAssetsAndInvestmentsValue(decimal value)
    {
        assetsAndInvestmentsValue.text = GUIUtilities.ConvertDecimalToString(value);
    }

    /// <summary>
    /// Likewise taken as given, not summed here from account balance and assets.
    /// </summary>
    public void SetTotalAssetsValue(decimal value)
    {
        totalAssetsValue.text = GUIUtilities.ConvertDecimalToString(value);
    }
}
