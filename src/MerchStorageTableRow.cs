/*
 * Displays one product's row in the storage table: stock, average buy price, sale price after fan
 * and residual discounts, weekly sales and weekly income. Init keeps only the product ID and wires
 * the sale and restock buttons to their popups. UpdateRowData looks the product up again through
 * MerchandiseManager on every call, so the trade GUI can refresh all rows after any storage or
 * price change.
 */
using Enums.Finances.Merch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MerchStorageTableRow : MonoBehaviour
{
    private Products prodID;

    public Image ProductIcon;
    public TextMeshProUGUI ProductName;
    public TextMeshProUGUI BuyPrice;
    public TextMeshProUGUI SalePrice;
    public TextMeshProUGUI StorageAmount;
    public TextMeshProUGUI SalesPerWeek;
    public TextMeshProUGUI Income;

    public Button SaleButton;
    public Button StorageButton;

    public void Init(MerchandiseProduct product, MerchTradeGUI gui)
    {
        ProductIcon.sprite = product.Icon;
        ProductName.text = product.Name;
        prodID = product.ProductID;
        UpdateRowData();


        // Each press spawns a new popup from the trade GUI's prefab and passes it the product
        // captured at Init.
        SaleButton.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.SpawnPopUp(gui.SalePopUp).GetComponent<MerchSalePopUp>().Init(product, gui); });
        StorageButton.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.SpawnPopUp(gui.PurchasePopUp).GetComponent<MerchPurchasePopUp>().Init(product, gui); });
    }

    public void UpdateRowData()
    {
        MerchandiseProduct currentlyStored = MerchandiseManager.Instance.GetProduct(prodID);
        // Counts below 1000 skip the separator formatter.
        StorageAmount.text = currentlyStored.StorageCount < 1000 ? currentlyStored.StorageCount.ToString() : GUIUtilities.ConvertIntToStringWithThousandSeparator(currentlyStored.StorageCount);
        BuyPrice.text = GUIUtilities.ConvertDecimalToString(MerchandiseManager.Instance.MerchCalculator.GetAveragePurchasePrice(currentlyStored), 2);

        //we need to look at both fan shop sales and
        //regular retail sales here. We chop the value off to two decimal places
        //So the display does not change just because we don't do a full recalulcation
        //all the time.
        float allDiscounts = currentlyStored.SaleValue - (currentlyStored.SaleValue*MerchandiseManager.Instance.MerchUserSettings.FanDiscount);
        // For example, a SaleValue of 10 with a FanDiscount of 0.2 gives 8, and a ResidualDiscount
        // of 0.1 then gives 7.2.
        decimal salePrice = (decimal) (allDiscounts - (allDiscounts * currentlyStored.ResidualDiscount));
        SalePrice.text = GUIUtilities.ConvertDecimalToString(salePrice, 2);

        int weeklySales = currentlyStored.WeeklySales;
        SalesPerWeek.text = weeklySales < 1000 ? weeklySales.ToString() : GUIUtilities.ConvertIntToStringWithThousandSeparator(weeklySales);

        Income.text = GUIUtilities.ConvertDecimalToStringNoCents(currentlyStored.WeeklyIncome);
    }
}
