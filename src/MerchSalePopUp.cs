/*
 * Shows a merchandise product's stock, demand and prices in a pop-up and lets the player choose a
 * residual discount with a slider. Init fills the fields and wires the slider, close and okay
 * buttons. Moving the slider only changes tempDiscount and the previewed prices. The product's
 * ResidualDiscount is written back only when Okay is pressed, which also refreshes the trade GUI's
 * storage rows.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MerchSalePopUp : MonoBehaviour, IPopUp
{
    public Image ProductIcon;
    public TextMeshProUGUI ProductTitle;
    [Space(10)]
    public TextMeshProUGUI StorageText;
    public TextMeshProUGUI AverageSalesText;
    public TextMeshProUGUI PurchasePriceText;
    public TextMeshProUGUI RecSalePriceText;
    public TextMeshProUGUI SliderLabelText;
    public TextMeshProUGUI SalePriceWODiscText;
    public Slider ResidualSlider;

    [Space(10)]
    public Button CloseButton;
    public Button OkayButton;

    /// <summary>
    /// Discount fraction chosen on the slider, kept apart from product.ResidualDiscount until Okay
    /// commits it.
    /// </summary>
    private float tempDiscount;

    /// <summary>
    /// Assignments are discarded; the getter returns GUIManager's pop-up manager each time.
    /// </summary>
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

    public void Init(MerchandiseProduct product, MerchTradeGUI gui)
    {
        Func<int, bool, string> intDecimalSeparator = GUIUtilities.ConvertIntToStringWithThousandSeparator;
        Func<decimal, int, string> decimalFormatWithThousandsSeparator = GUIUtilities.ConvertDecimalToString;

        //initialize basic elements
        ProductIcon.sprite = product.Icon;
        ProductTitle.text = product.Name;

        //update dynamic values
        StorageText.text = product.StorageCount < 1000 ? product.StorageCount.ToString() : intDecimalSeparator(product.StorageCount, true);

        //Utilizing the formula for weekly demand, as there is no "daily demand" unit and it would still just be a 7th of the demand anyway (which we know from the Weekly Demand formula)
        int calculation = MerchandiseManager.Instance.MerchCalculator.CalculateWeeklyDemand(product, true, true);
        AverageSalesText.text = calculation < 1000 ? calculation.ToString() : intDecimalSeparator(calculation, true);

        PurchasePriceText.text = decimalFormatWithThousandsSeparator((decimal)product.PurchaseValue, 2);

        // The fan discount is applied first, then the residual discount on the reduced price: a
        // sale value of 20 with fan discount 0.1 gives 18, and a residual of 0.25 gives 13.5.
        float sale_price_w_fan_disc = product.SaleValue - product.SaleValue * MerchandiseManager.Instance.MerchUserSettings.FanDiscount;
        decimal modified_sale_price = (decimal)(sale_price_w_fan_disc - sale_price_w_fan_disc * product.ResidualDiscount);
        RecSalePriceText.text = GUIUtilities.ConvertDecimalToString(modified_sale_price, 2);

        // Unlike the recommended price, this skips the fan discount and rounds the residual amount
        // to a whole number: 20 with 0.25 gives 20 - 5 = 15.
        SalePriceWODiscText.text = decimalFormatWithThousandsSeparator((decimal)(product.SaleValue - Mathf.RoundToInt(product.SaleValue * product.ResidualDiscount)), 2);


        //Display Discount as a useful value to the user
        ResidualSlider.onValueChanged.AddListener(x =>
        {
            // The slider works in tenths: a value of 3 gives tempDiscount 0.3 and the label "30%".
            tempDiscount = x / 10;
            SliderLabelText.text = ((x * 10).ToString() + "%");
            UpdateDynamicValues(product);
        });
        // Set after the listener is attached, so a change here runs the listener and fills the
        // label and prices; a stored 0.3 becomes slider value 3.
        ResidualSlider.value = (product.ResidualDiscount*10);
        CloseButton.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        });

        OkayButton.onClick.AddListener(() =>
        {
            // Only this step changes the product; closing discards the slider choice.
            product.ResidualDiscount = tempDiscount;
            gui.UpdateAllStorageRows();
            Manager.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        });
    }

    /// <summary>
    /// Repeats Init's two price calculations with tempDiscount in place of the stored residual
    /// discount.
    /// </summary>
    private void UpdateDynamicValues(MerchandiseProduct product)
    {
        float sale_price_w_fan_disc = product.SaleValue - product.SaleValue * MerchandiseManager.Instance.MerchUserSettings.FanDiscount;
        decimal modified_sale_price = (decimal)(sale_price_w_fan_disc - sale_price_w_fan_disc * tempDiscount);
        RecSalePriceText.text = GUIUtilities.ConvertDecimalToString(modified_sale_price, 2);

        SalePriceWODiscText.text = GUIUtilities.ConvertDecimalToString((decimal)(product.SaleValue - Mathf.RoundToInt(product.SaleValue * tempDiscount)), 2);
    }


    public void InitializeGUI()
    {
       
    }
}
