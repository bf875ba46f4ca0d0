/*
 * Writes localized text into the private-life UI through SettingsService. The page texts (header,
 * top tables and category buttons) are refreshed together by LocalizeAllPrivateLifeTexts, which
 * skips the work when the language has not changed since its last run. Asset names and
 * descriptions come from per-language arrays on AssetData, indexed by
 * PrivateLifeManager.CurrentLanguageISOIndex(). The popup methods read the selected asset from
 * privateMattersModel.currentAssetHolder, so that must be set before they are called. They build
 * phrases by replacing the XXX and YYY placeholders in templates.
 */
using UnityEngine;
using TMPro;

public class PrivateLifeLocalisation : MonoBehaviour
{
    /// <summary>
    /// Holds the last language applied. It starts at the enum's default value, so if the current
    /// language has that value, the first call returns without localizing anything.
    /// </summary>
    public LocalizationManager.Languages CurrentLocalizedLanguage;

    public void LocalizeAllPrivateLifeTexts()
    {
        // Repeated calls in the same language cost nothing. To force a refresh,
        // CurrentLocalizedLanguage must be changed first.
        if (CurrentLocalizedLanguage == SettingsService.Localization.CurrentLanguage)
        {
            return;
        }
        LocalizeHeader();
        LocalizeTopTables();
        LocalizeCategoryButtons();        
        // The language is recorded only after all three steps finish. If one of them throws, the
        // next call tries again.
        CurrentLocalizedLanguage = SettingsService.Localization.CurrentLanguage;
    }
    public void LocalizeHeader()
    {
        PrivateMattersController.instance.privateMattersView.HeaderTXT.text = SettingsService.GetLocalizedText("PrivateLifeHeader", LocalizationManager.Category.Words);
    }
    public void LocalizeTopTables()
    {
        PrivateMattersController.instance.privateMattersView.ManagerSalaryTXT.text = SettingsService.GetLocalizedText("ManagerSalary", LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.SalaryDevelopmentTXT.text = SettingsService.GetLocalizedText("SalaryDevelopment", LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.LivingExpensesTXT.text = SettingsService.GetLocalizedText("LivingExpenses", LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.MonthlyBalanceTXT.text = SettingsService.GetLocalizedText("Balance(Monthly)", LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.PrivateAccountBalanceTXT.text = SettingsService.GetLocalizedText("PrivateAccountBalance", LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.AssetsAndInvestmentsTXT.text = SettingsService.GetLocalizedText("AssetsAndInvestments", LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.TotalAssetsTXT.text = SettingsService.GetLocalizedText("TotalAssetsValue", LocalizationManager.Category.Words);
    }
    /// <summary>
    /// The holidays label is written only while VacationButton is active. Because the language is
    /// then recorded, a button activated later keeps its old text until the language changes.
    /// </summary>
    public void LocalizeCategoryButtons()
    {
        PrivateMattersController.instance.privateMattersView.PropertiesTXT.text = SettingsService.GetLocalizedText(PrivateLifeManager.InventoryCategory.properties.GetLocalizationText(), LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.VehiclesTXT.text = SettingsService.GetLocalizedText(PrivateLifeManager.InventoryCategory.vehicles.GetLocalizationText(), LocalizationManager.Category.Words);
        PrivateMattersController.instance.privateMattersView.LuxeryGoodsTXT.text = SettingsService.GetLocalizedText(PrivateLifeManager.InventoryCategory.luxuryGoods.GetLocalizationText(), LocalizationManager.Category.Words);

        if (PrivateMattersController.instance.privateMattersView.VacationButton.gameObject.activeSelf == true)
        {
            PrivateMattersController.instance.privateMattersView.HolidaysTXT.text = SettingsService.GetLocalizedText(PrivateLifeManager.InventoryCategory.holidays.GetLocalizationText(), LocalizationManager.Category.Words);
        }
        
    }
    /// <summary>
    /// An asset with no assetData, or with id 0, is skipped, and its labels keep the values Setup
    /// wrote.
    /// </summary>
    public void LocalizePrivateAsset(PrivateAssetHolder assetHolder)
    {
        // Because && short-circuits, id is not read when assetData is null.
        if (assetHolder.assetData != null && assetHolder.assetData.id != 0)
        {
            assetHolder.assetNameTXT.text = GetAssetLocalizedName(assetHolder.assetData);
            assetHolder.ownershipLabelTXT.text = GetLocalizedOwnershipLabelText(assetHolder);
        }
    }

    public void LocalizeBuyConfirmPopup(PrivateLifeBuyConfirmPopup buyConfirmPopup)
    {
        PrivateAssetHolder assetHolder = PrivateMattersController.instance.privateMattersModel.currentAssetHolder;
        buyConfirmPopup.HeaderTXT.text = SettingsService.GetLocalizedText("BuyAsset", LocalizationManager.Category.Words);
        buyConfirmPopup.QuestionTXT.text = SettingsService.GetLocalizedText("WantToBuyAsset", LocalizationManager.Category.Phrases);

        buyConfirmPopup.AssetNameTXT.text = SettingsService.GetLocalizedText("BuyAssetXXXForYYY", LocalizationManager.Category.Phrases);
        // Replace swaps every occurrence. The name goes in first, then the cost replaces YYY; for
        // a cost of 250000, YYY becomes the result of GUIUtilities.ConvertDecimalToString(250000).
        buyConfirmPopup.AssetNameTXT.text = buyConfirmPopup.AssetNameTXT.text.Replace("XXX", assetHolder.assetData.assetName[PrivateLifeManager.CurrentLanguageISOIndex()]);
        buyConfirmPopup.AssetNameTXT.text = buyConfirmPopup.AssetNameTXT.text.Replace("YYY", GUIUtilities.ConvertDecimalToString(assetHolder.assetData.cost));

        buyConfirmPopup.ConfirmButtonTXT.text = SettingsService.GetLocalizedText("OfCourse", LocalizationManager.Category.Words);
        buyConfirmPopup.CancelButtonTXT.text = SettingsService.GetLocalizedText("RatherNot", LocalizationManager.Category.Words);
    }
    public void LocalizeSellConfirmPopup(PrivateLifeSellConfirmPopup sellConfirmPopup)
    {
        PrivateAssetHolder assetHolder = PrivateMattersController.instance.privateMattersModel.currentAssetHolder;
        sellConfirmPopup.HeaderTXT.text = SettingsService.GetLocalizedText("SellAsset", LocalizationManager.Category.Words);
        sellConfirmPopup.QuestionTXT.text = SettingsService.GetLocalizedText("WantToSellAsset", LocalizationManager.Category.Phrases);

        // The sell popup uses the same template key as the buy popup, filled with sellValue where
        // the buy popup uses cost.
        sellConfirmPopup.AssetNameTXT.text = SettingsService.GetLocalizedText("BuyAssetXXXForYYY", LocalizationManager.Category.Phrases);
        sellConfirmPopup.AssetNameTXT.text = sellConfirmPopup.AssetNameTXT.text.Replace("XXX", assetHolder.assetData.assetName[PrivateLifeManager.CurrentLanguageISOIndex()]);
        sellConfirmPopup.AssetNameTXT.text = sellConfirmPopup.AssetNameTXT.text.Replace("YYY", GUIUtilities.ConvertDecimalToString(assetHolder.assetData.sellValue));

        sellConfirmPopup.ConfirmButtonTXT.text = SettingsService.GetLocalizedText("OfCourse", LocalizationManager.Category.Words);
        sellConfirmPopup.CancelButtonTXT.text = SettingsService.GetLocalizedText("RatherNot", LocalizationManager.Category.Words);
    }
    public void LocalizeInfoPopup(PrivateLifeInfoPopup infoPopup)
    {
        PrivateAssetHolder assetHolder = PrivateMattersController.instance.privateMattersModel.currentAssetHolder;
        infoPopup.headerTXT.text = GetAssetLocalizedName(assetHolder.assetData);
        infoPopup.assetDescription.text = GetAssetLocalizedDescription(assetHolder.assetData);

        infoPopup.costTXT.text = SettingsService.GetLocalizedText("AssetCost", LocalizationManager.Category.Words);
        infoPopup.costValue.text = GUIUtilities.ConvertDecimalToString(assetHolder.assetData.cost);
        infoPopup.maintenanceCostTXT.text = SettingsService.GetLocalizedText("AssetMaintenanceCost", LocalizationManager.Category.Words);
        infoPopup.maintenanceCostValue.text = GUIUtilities.ConvertDecimalToString(assetHolder.assetData.maintenanceCost);
        infoPopup.sellValueTXT.text = SettingsService.GetLocalizedText("AssetSellValue", LocalizationManager.Category.Words);
        infoPopup.sellValue.text = GUIUtilities.ConvertDecimalToString(assetHolder.assetData.sellValue);

        infoPopup.buyButtonTXT.text = SettingsService.GetLocalizedText("InfoBuyAssetBtn", LocalizationManager.Category.Phrases);
        infoPopup.buyButtonTXT.text = infoPopup.buyButtonTXT.text.Replace("XXX", GUIUtilities.ConvertDecimalToString(assetHolder.assetData.cost));
        // The grey overlay repeats the buy text, so a greyed-out Buy still shows the price.
        infoPopup.greyOverlayText.text = infoPopup.buyButtonTXT.text;

        infoPopup.sellButtonTXT.text = SettingsService.GetLocalizedText("InfoSellAssetBtn", LocalizationManager.Category.Words);
        infoPopup.sellButtonTXT.text = infoPopup.sellButtonTXT.text.Replace("XXX", GUIUtilities.ConvertDecimalToString(assetHolder.assetData.sellValue));

        // This only activates the overlay's parent. PrivateLifeInfoPopup.Init then decides whether
        // the overlay itself is shown.
        infoPopup.greyOverlayButton.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// The assetName array needs an entry at the current language index, or the lookup throws
    /// IndexOutOfRangeException. GetAssetLocalizedDescription below relies on the same rule for
    /// assetDescription.
    /// </summary>
    public string GetAssetLocalizedName(PrivateLifeManager.AssetData assetData)
    {
        return assetData.assetName[PrivateLifeManager.CurrentLanguageISOIndex()];
    }
    public string GetAssetLocalizedDescription(PrivateLifeManager.AssetData assetData)
    {
        return assetData.assetDescription[PrivateLifeManager.CurrentLanguageISOIndex()];
    }
    /// <summary>
    /// The asset is not used in the lookup, so every asset gets the same label text.
    /// </summary>
    public string GetLocalizedOwnershipLabelText(PrivateAssetHolder assetHolder)
    {
        return SettingsService.GetLocalizedText("ownershipIndicator", LocalizationManager.Category.Words);
    }
}
