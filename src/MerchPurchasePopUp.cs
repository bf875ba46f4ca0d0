/*
 * Lets the player pick how many pieces of one product to buy, showing stock, weekly demand, bulk
 * discount and prices, and routes the purchase through a MerchConfirmationPopUp. Init reads the
 * spin box, fills the texts and wires the listeners. Each spin box change refreshes tempAmount and
 * calls UpdateDynamicValues, which keeps fullPrice in step with the amount that the Okay button
 * later passes on.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MerchPurchasePopUp : MonoBehaviour, IPopUp
{
    public Image ProductIcon;
    public TextMeshProUGUI ProductTitle;

    [Space]
    public TextMeshProUGUI StorageText;
    public TextMeshProUGUI AverageSalesText;
    public TextMeshProUGUI BulkDiscount;
    public TextMeshProUGUI PricePerPiece;
    public TextMeshProUGUI PurchaseValue;

    public SpinBox AmountSpinBox;

    [Space]
    public Button CloseButton;
    public Button OkayButton;

    private int tempAmount;
    private decimal fullPrice;


    public PopUpManager Manager
    {
        get { return GUIManager.Instance.PopUpMgr; }
        set { }
    }

    public void Init(MerchandiseProduct product, MerchTradeGUI gui)
    {
        Func<int, bool, string> makeIntPretty = GUIUtilities.ConvertIntToStringWithThousandSeparator;
        Func<decimal, int, string> makeDecimalPretty = GUIUtilities.ConvertDecimalToString;

        ProductIcon.sprite = product.Icon;
        ProductTitle.text = product.Name;
        tempAmount = (int) AmountSpinBox.GetCurrentValue();
        int weeklyDemand =
            MerchandiseManager.Instance.MerchCalculator.CalculateWeeklyDemand(product, true);
        float discount =
            MerchandiseManager.Instance.MerchCalculator.CalculatePurchaseDiscount(tempAmount, false);
        // The discounted unit price is rounded to a whole number before it is multiplied. For
        // example, a PurchaseValue of 12.5 with a discount of 0.1 gives 11.25, which rounds to 11,
        // so 200 pieces cost 2,200.
        decimal priceTag = decimal.Round((decimal) (product.PurchaseValue - (product.PurchaseValue*discount)));
        fullPrice = priceTag * tempAmount;


        StorageText.text = product.StorageCount < 1000 ? product.StorageCount.ToString() : makeIntPretty(product.StorageCount, true);
        AverageSalesText.text = weeklyDemand < 1000 ? weeklyDemand.ToString() : makeIntPretty(weeklyDemand, true);
        BulkDiscount.text = (discount*100.0f) + "%";
        PricePerPiece.text = makeDecimalPretty(priceTag, 2);
        PurchaseValue.text = makeDecimalPretty(fullPrice, 2);

        
        AmountSpinBox.onValueChanged.AddListener(delegate (string x) { tempAmount = (int) AmountSpinBox.GetCurrentValue(); UpdateDynamicValues(product);});
        CloseButton.onClick.AddListener(delegate { Manager.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock); });
        OkayButton.onClick.AddListener(delegate
        {
            MerchConfirmationPopUp productConfirmationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(gui.ConfirmationPopUp).GetComponent<MerchConfirmationPopUp>();
            productConfirmationPopUp.Init(tempAmount, product, fullPrice);
            productConfirmationPopUp.OnUserSelection.AddListener(delegate (bool confirmed)
            {
                // Only a confirmed choice closes this popup and buys. After a refusal the purchase
                // popup stays open, so the amount can still be changed.
                if (confirmed)
                {
                    Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
                    // tempAmount is read at the moment of confirmation, so it holds the last value
                    // the spin box reported.
                    MerchandiseManager.Instance.PurchaseProduct(product, tempAmount, true, false, true);
                }
            });
        });

        // Okay is enabled only while total storage across all products is below MaxStorage. This
        // is checked once here and not again when the amount changes.
        OkayButton.interactable = MerchandiseManager.Instance.GetStorageCountAllProducts() < GameDesignData.Merchandise.MaxStorage;
    }

    /// <summary>
    /// Repeats the price steps from Init for the current tempAmount and leaves the stock and demand
    /// texts as they were.
    /// </summary>
    private void UpdateDynamicValues(MerchandiseProduct product)
    {
        float discount = MerchandiseManager.Instance.MerchCalculator.CalculatePurchaseDiscount(tempAmount, false);
        decimal priceTag = decimal.Round((decimal)(product.PurchaseValue - (product.PurchaseValue * discount)));
        fullPrice = priceTag * tempAmount;

        BulkDiscount.text = (discount * 100.0f) + "%";
        PricePerPiece.text = GUIUtilities.ConvertDecimalToString(priceTag, 2);
        PurchaseValue.text = GUIUtilities.ConvertDecimalToString(fullPrice, 2);
    }

    public void InitializeGUI()
    {
    }

}
