/*
 * Builds the merchandise trade screen: four batch-order offers, fan shop building and automation
 * settings, a fan discount slider, an income graph and a storage table with one row per product.
 * Awake registers the component with the trade processor's state machine owner. InitializeGUI
 * fills and wires everything. After that, MerchandiseManager events, the slider and purchase
 * confirmations keep the storage rows and the order buttons' interactivity current, while the
 * offers' amounts and prices stay as first computed.
 */
using Enums.Finances.Merch;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MerchTradeGUI : MonoBehaviour
{
    /// <summary>
    /// Holds the texts and button that show one batch-order offer.
    /// </summary>
    [System.Serializable]
    public struct OrderContainer
    {
        public BatchOrderType OrderType;
        public TextMeshProUGUI OrderAmountValue;
        public TextMeshProUGUI DiscountValue;
        public TextMeshProUGUI PriceValue;
        public Button OrderButton;
    }

    [Header("Offers")]
    public OrderContainer SmallContainer;
    public OrderContainer MediumContainer;
    public OrderContainer LargeContainer;
    public OrderContainer VeryLargeContainer;

    [Header("Storage")]
    public Transform StorageTableContent;
    public GameObject StorageTableRow;


    [Header("Settings")]
    public TextMeshProUGUI BuildingDescription;
    public Color BuildingTextColor;
    public Button BuildingButton;
    public GameObject BuildingConfigPopUp;

    [Space]
    public SliderToggle AutomationToggle;
    public TMP_Dropdown AutomationDropdown;

    [Space]
    public Slider DiscountSlider;
    public TextMeshProUGUI SliderLabel;

    [Header("Statistics")]
    public BarGraph Graph;
    public Button TurnOverButton;

    [Header("PopUps")]
    public GameObject SalePopUp;
    public GameObject PurchasePopUp;
    public GameObject ConfirmationPopUp;
    public GameObject TurnOverPopUp;

    /// <summary>
    /// Rows created by InitializeGUI are kept here so UpdateAllStorageRows can refresh each of
    /// them.
    /// </summary>
    private List<MerchStorageTableRow> merchTableRows = new List<MerchStorageTableRow>();

    private MerchandiseConfigs mConfigs { get { return GameDesignData.Merchandise; } }
    private MerchandiseManager mManager { get { return MerchandiseManager.Instance; } }

    private void Awake()
    {
        // Lets the state machine processor reach this screen through its GUIRef.
        SMUtils.Select<MerchTradeGUIProcessor>().Owner.GUIRef = this;
    }

    public void InitializeGUI()
    {
        // The preseason view is detected by finding its instantiated object by name. While that
        // object exists, the fan shop building cannot be configured.
        bool isPreseason = GameObject.Find("PreseasonView(Clone)") != null;

        BuildingButton.interactable = !isPreseason;

        mManager.MerchCalculator.CalculateWeeklyDemandAllProducts();

        //Set Offer amounts
        SmallContainer.OrderAmountValue.text = GUIUtilities.ConvertIntToStringWithThousandSeparator(GetOrderAmount(BatchOrderType.Small)) + " " + SettingsService.GetLocalizedWord("Merch_Products");
        MediumContainer.OrderAmountValue.text = GUIUtilities.ConvertIntToStringWithThousandSeparator(GetOrderAmount(BatchOrderType.Medium)) + " " + SettingsService.GetLocalizedWord("Merch_Products");
        LargeContainer.OrderAmountValue.text = GUIUtilities.ConvertIntToStringWithThousandSeparator(GetOrderAmount(BatchOrderType.Large)) + " " + SettingsService.GetLocalizedWord("Merch_Products");
        VeryLargeContainer.OrderAmountValue.text = GUIUtilities.ConvertIntToStringWithThousandSeparator(GetOrderAmount(BatchOrderType.VeryLarge)) + " " + SettingsService.GetLocalizedWord("Merch_Products");

        float smallDiscount = mManager.MerchCalculator.CalculateBatchPurchaseDiscount(BatchOrderType.Small) * 100.0f;
        float mediumDiscount = mManager.MerchCalculator.CalculateBatchPurchaseDiscount(BatchOrderType.Medium) * 100.0f;
        float largeDiscount = mManager.MerchCalculator.CalculateBatchPurchaseDiscount(BatchOrderType.Large) * 100.0f;
        float veryLargeDiscount = mManager.MerchCalculator.CalculateBatchPurchaseDiscount(BatchOrderType.VeryLarge) * 100.0f;

        // N1 keeps one decimal place, so a batch discount of 0.125 is shown as "12.5 %".
        SmallContainer.DiscountValue.text = smallDiscount.ToString("N1") + " %";
        MediumContainer.DiscountValue.text = mediumDiscount.ToString("N1") + " %";
        LargeContainer.DiscountValue.text = largeDiscount.ToString("N1") + " %";
        VeryLargeContainer.DiscountValue.text = veryLargeDiscount.ToString("N1") + " %";

        SmallContainer.PriceValue.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)mManager.MerchCalculator.CalculateBatchPurchasePrice(BatchOrderType.Small));
        MediumContainer.PriceValue.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)mManager.MerchCalculator.CalculateBatchPurchasePrice(BatchOrderType.Medium));
        LargeContainer.PriceValue.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)mManager.MerchCalculator.CalculateBatchPurchasePrice(BatchOrderType.Large));
        VeryLargeContainer.PriceValue.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)mManager.MerchCalculator.CalculateBatchPurchasePrice(BatchOrderType.VeryLarge));



        SmallContainer.OrderButton.onClick.AddListener(delegate { BatchPurchase(BatchOrderType.Small); });
        MediumContainer.OrderButton.onClick.AddListener(delegate { BatchPurchase(BatchOrderType.Medium); });
        LargeContainer.OrderButton.onClick.AddListener(delegate { BatchPurchase(BatchOrderType.Large); });
        VeryLargeContainer.OrderButton.onClick.AddListener(delegate { BatchPurchase(BatchOrderType.VeryLarge); });

        // Order buttons are disabled right away if storage is already full.
        UpdateButtonInteractivity();

        //Set up Fanshop stuff
        BuildingDescription.text = SettingsService.GetLocalizedWord("Merchandise_FanShop") + ": <color=#" + ColorUtility.ToHtmlStringRGB(BuildingTextColor) + ">" + SettingsService.GetLocalizedWord(GameManager.Instance.StadiumMgr.UserStadium.GetCurrentFanshopStage().BuildingLocaKey);
        
        BuildingButton.onClick.AddListener(delegate
        {
            StadiumConfigurationGUI stadiumPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BuildingConfiguratorPopUp).GetComponent<StadiumConfigurationGUI>();
            stadiumPopUp.SetUpBuildingPopUp(GameManager.Instance.StadiumMgr.UserStadium.Buildings[StadiumSpace.Stadium.BuildingID.Fanshop]);

            // Closing the configurator re-runs the sales-manager check, so the automation toggle
            // matches the current staff.
            stadiumPopUp.closeButton.onClick.AddListener(delegate { SetAutomationInteractablility(); });
        });

        SetAutomationInteractablility();

        AutomationToggle.onValueChanged.AddListener(delegate (bool isOn) { mManager.MerchUserSettings.IsAutomationEnabled = isOn; });
        AutomationToggle.IsOn = mManager.MerchUserSettings.IsAutomationEnabled; //Let's auto trigger our callback here!

        AutomationDropdown.options.Clear();

        // One option is added per BatchOrderType value, in enum order. The dropdown index is cast
        // straight back to the enum below, so the enum values must run 0, 1, 2 and onward without
        // gaps.
        for (int i = 0; i < Enum.GetValues(typeof(BatchOrderType)).Length; i++)
        {
            AutomationDropdown.options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("Merchandise_AutomationOrderType_" + ((BatchOrderType)i).ToString())));
        }

        AutomationDropdown.onValueChanged.AddListener(delegate { mManager.MerchUserSettings.AutomatedBatchOrder = (BatchOrderType)AutomationDropdown.value; });
        // Unity's dropdown fires onValueChanged here only if this value differs from the current
        // one.
        AutomationDropdown.value = (int)mManager.MerchUserSettings.AutomatedBatchOrder;

        DiscountSlider.onValueChanged.AddListener(delegate
        {
            // Each slider step is half of ten percent. A value of 4 shows "20%" and stores a
            // FanDiscount of 0.2, after which every row recomputes its sale price.
            SliderLabel.text = (DiscountSlider.value / 2.0f * 10.0f).ToString("N0") + "%";
            mManager.MerchUserSettings.FanDiscount = DiscountSlider.value / 2.0f / 10.0f;
            UpdateAllStorageRows();
        });

        // This is the inverse of the conversion above, so a stored FanDiscount of 0.2 puts the
        // slider at 4. Unity invokes the listener only if this changes the value.
        DiscountSlider.value = mManager.MerchUserSettings.FanDiscount * 2.0f * 10.0f;

        // The turnover popup is spawned fresh on every click and then filled by its InitializeGUI.
        TurnOverButton.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.SpawnPopUp(TurnOverPopUp).GetComponent<MerchTurnOverPopUp>().InitializeGUI(); });

        //Setting up statistics
        Graph.Init(mManager.WeeklyIncomeHistory, 10, 200000);

        //Initialize Storage
        foreach (MerchandiseProduct product in mManager.ProductList)
        {
            MerchStorageTableRow usedRow = Instantiate(StorageTableRow, StorageTableContent).GetComponent<MerchStorageTableRow>();
            
            usedRow.Init(product, this);
            merchTableRows.Add(usedRow);
        }

        // Storage changes only need the rows refreshed. Purchases also change whether storage is
        // full, so they refresh the order buttons too.
        mManager.OnStorageChange.AddListener(delegate (Products product, int amount) { UpdateAllStorageRows(); });
        mManager.OnPurchase.AddListener(delegate(Products product, int amount, decimal price) { UpdateAllStorageRows(); UpdateButtonInteractivity(); });
        mManager.OnBatchPurchase.AddListener(delegate (int amount, decimal price) { UpdateAllStorageRows(); UpdateButtonInteractivity(); });
    }

    private void SetAutomationInteractablility()
    {
        // The automation toggle is usable only while a sales manager is on staff.
        bool hasEmployee = GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.SalesManager, -1);
        AutomationToggle.Interactable = hasEmployee;
    }

    public void UpdateAllStorageRows()
    {
        foreach (MerchStorageTableRow row in merchTableRows)
        {
            row.UpdateRowData();
        }
    }

    private void UpdateButtonInteractivity()
    {
        // Storage counts as full once the total over all products reaches MaxStorage, and that
        // disables all four offers at once.
        bool storageNotFull = mManager.GetStorageCountAllProducts() < mConfigs.MaxStorage;

        SmallContainer.OrderButton.interactable = storageNotFull;
        MediumContainer.OrderButton.interactable = storageNotFull;
        LargeContainer.OrderButton.interactable = storageNotFull;
        VeryLargeContainer.OrderButton.interactable = storageNotFull;
    }

    private int GetOrderAmount(BatchOrderType orderType)
    {
        // For example, a weekly demand of 1,234 over 3 weeks gives 3,702. Integer division by 100
        // gives 37, and the result is 3,700.
        int weeklyDemand = mManager.MerchCalculator.CalculateWeeklyDemandAllProducts(); 
        int amountOfBatches = mConfigs.GetBatchOrderWeekCount(orderType);
        return (int)Mathf.Ceil((weeklyDemand * amountOfBatches) / 100) * 100; // Let's round to the nearest hundred so its prettier
    }

    private void BatchPurchase(BatchOrderType orderType)
    {
        MerchConfirmationPopUp confirmPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(ConfirmationPopUp).GetComponent<MerchConfirmationPopUp>();
        // Passing no product makes the confirmation text use the generic merchandise word. The
        // amount and price are computed the same way as in the offer texts.
        confirmPopUp.Init(GetOrderAmount(orderType), null, (decimal)mManager.MerchCalculator.CalculateBatchPurchasePrice(orderType));

        confirmPopUp.OnUserSelection.AddListener(delegate (bool confirmed)
        {
            if (confirmed)
            {
                // The buttons are refreshed here as well as through the OnBatchPurchase listener
                // added in InitializeGUI.
                mManager.BatchPurchaseProducts(orderType, true, true);
                UpdateButtonInteractivity();
            }
        });;
    }
}
