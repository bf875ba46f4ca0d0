/*
 * Fills a pop-up with the season's merchandise purchase costs, income and profit, plus a profit
 * forecast up to season end. Profit and forecast are coloured by their sign. InitializeGUI reads
 * MerchandiseManager totals and refreshes weekly demand. It then scales the weekly batch figures
 * by the remaining weeks and hooks the close button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MerchTurnOverPopUp : MonoBehaviour, IPopUp
{
    public TextMeshProUGUI ProductPurchase;
    public TextMeshProUGUI SeasonalTurnOver;
    public TextMeshProUGUI SeasonProfit;
    public TextMeshProUGUI ProfitPrediction;

    public Button CloseButton;

    [Space(10)]
    public Color NegativeColor;
    public Color PositiveColor;

    public PopUpManager Manager
    {
        get
        {
            return GUIManager.Instance.PopUpMgr;
        }

        set
        {

        }
    }

    public void InitializeGUI()
    {
        MerchandiseManager merch = MerchandiseManager.Instance;
        ProductPurchase.text = GUIUtilities.ConvertDecimalToStringNoCents(merch.SeasonalPurchaseExpenses);

        SeasonalTurnOver.text = GUIUtilities.ConvertDecimalToStringNoCents(merch.SeasonalIncome);

        decimal seasonalProfit = merch.SeasonalIncome - merch.SeasonalPurchaseExpenses;
        // Rich text colour tag: the positive colour is used for zero or more, the negative colour
        // below zero.
        SeasonProfit.text = ("<color=#" + ColorUtility.ToHtmlStringRGB(seasonalProfit >= 0 ? PositiveColor : NegativeColor) + ">" + GUIUtilities.ConvertDecimalToStringNoCents(seasonalProfit));

        // Integer division drops partial weeks: 20 days left gives 2 weeks.
        int remSeasonWeeks = GameManager.Instance.Calendar.GetDaysLeftUntilSeasonEnd() / 7;
        //Updates the ProductSales values which the batch-calculations utilize
        merch.MerchCalculator.CalculateWeeklyDemandAllProducts(false, false);

        decimal weeklyBatchPurchasePrice = merch.MerchCalculator.CalculateWeeklyBatchPurchasePricePerProduct(false, false) * remSeasonWeeks;
        decimal weeklyBatchSalePrice = merch.MerchCalculator.CalculateWeeklyBatchSalePricePerProduct(false, false) * remSeasonWeeks;

        // Income so far plus projected sales minus projected purchases, rounded to a whole value:
        // 1000 + 600 - 400 gives 1200.
        decimal profitPrediciton = decimal.Round(merch.SeasonalIncome + weeklyBatchSalePrice - weeklyBatchPurchasePrice);

        ProfitPrediction.text = ("<color=#" + ColorUtility.ToHtmlStringRGB(profitPrediciton >= 0 ? PositiveColor : NegativeColor) + ">" + GUIUtilities.ConvertDecimalToStringNoCents(profitPrediciton));

        CloseButton.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        });
    }
}
