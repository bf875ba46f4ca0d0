/*
 * Runs the club's merchandise shop: it holds the product list, buys stock singly or in batches,
 * sells a week's demand every Sunday and keeps seasonal income and expense totals. On Awake it
 * reads saved settings, totals and products from the current user, or builds a default catalogue
 * when none are saved. OnSeasonStart and OnTurnStart drive the cycle: each Sunday the batch
 * discounts are re-rolled, stock is sold, the income is recorded and, with automation on, a sales
 * manager restocks low items. Purchases made by the player can go through a finance pop-up, with
 * the storage and expense changes deferred into its success callback. All storage changes go
 * through the Add/Remove methods, so OnStorageChange fires for each one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MerchandiseManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first instance; a later instance logs an exception and leaves this
    /// reference unchanged, though it still runs the rest of its own Awake.
    /// </summary>
    public static MerchandiseManager Instance;
    public MerchandiseCalculator MerchCalculator;

    /// <summary>
    /// Seeded from MerchUserSettings in Awake, grown by purchases and the Sunday restock, and set
    /// back to zero by OnTurnStart on the season-end date.
    /// </summary>
    public decimal SeasonalPurchaseExpenses;
    public decimal SeasonalIncome;

    /// <summary>
    /// The events are created in Awake, so listeners must subscribe after this component has woken;
    /// the int is an item count and the decimal a price or income.
    /// </summary>
    [HideInInspector]
    public UnityEvent<Enums.Finances.Merch.Products, int> OnStorageChange;
    [HideInInspector]
    public UnityEvent<Enums.Finances.Merch.Products, int, decimal> OnPurchase;
    [HideInInspector]
    public UnityEvent<Enums.Finances.Merch.Products, int, decimal> OnSale;
    [HideInInspector]
    public UnityEvent<int, decimal> OnBatchPurchase;
    [HideInInspector]
    public UnityEvent<int, decimal> OnBatchSale;

    /// <summary>
    /// Either twelve default products built in Awake or the user's saved ProductListHolder list
    /// itself, so changes made here act on that list.
    /// </summary>
    public List<MerchandiseProduct> ProductList = new List<MerchandiseProduct>();
    public MerchandiseUserSettings MerchUserSettings = new MerchandiseUserSettings();
    /// <summary>
    /// Assigned from MerchUserSettings.WeeklyIncomeHistory, so both names refer to one list and the
    /// Add, RemoveAt and Clear calls below change the settings' list too.
    /// </summary>
    public List<decimal> WeeklyIncomeHistory = new List<decimal>();


    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Debug.LogException(new Exception("An instance of MerchandiseManager already exists."
                + " There should only be ONE instance of InjuryManager created by GameManager!"));
        }
        else
        {
            Instance = this;
        }

        // Needs GameManager and its current user to exist before this Awake runs.
        MerchUserSettings = GameManager.Instance.GetCurrentUser().merchUserSettings;
        SeasonalPurchaseExpenses = MerchUserSettings.SeasonalPurchaseExpenses;
        SeasonalIncome = MerchUserSettings.SeasonalIncome;
        WeeklyIncomeHistory = MerchUserSettings.WeeklyIncomeHistory;

        MerchCalculator = new MerchandiseCalculator();

        Debug.LogWarning($"{this}: Using FAKE AvgViewerCount to calculate weekly demand. Real Avg Viewers calc not implemented.");

        OnStorageChange = new UnityEvent<Enums.Finances.Merch.Products, int>();
        OnPurchase = new UnityEvent<Enums.Finances.Merch.Products, int, decimal>();
        OnSale = new UnityEvent<Enums.Finances.Merch.Products, int, decimal>();
        OnBatchPurchase = new UnityEvent<int, decimal>();
        OnBatchSale = new UnityEvent<int, decimal>();

        // A user with no saved products gets the default catalogue; each entry is (purchase value,
        // sale value, sell factor), e.g. jerseys cost 50 and sell for 90.
        if (GameManager.Instance.GetCurrentUser().ProductListHolder.Count == 0)
        {
            ProductList.Add(CreateProduct("Merch_Jerseys", Enums.Finances.Merch.Products.Jerseys, 50, 90, 0.71f));
            ProductList.Add(CreateProduct("Merch_Flags", Enums.Finances.Merch.Products.Flags, 12, 20, 0.69f));
            ProductList.Add(CreateProduct("Merch_Shawls", Enums.Finances.Merch.Products.Shawls, 12, 20, 0.37f));
            ProductList.Add(CreateProduct("Merch_BedSheets", Enums.Finances.Merch.Products.Bedsheets, 22, 50, 0.08f));
            ProductList.Add(CreateProduct("Merch_ToiletPaper", Enums.Finances.Merch.Products.ToiletPaper, 2, 8, 0.08f));
            ProductList.Add(CreateProduct("Merch_Umbrellas", Enums.Finances.Merch.Products.Umbrellas, 13, 30, 0.15f));
            ProductList.Add(CreateProduct("Merch_Pennants", Enums.Finances.Merch.Products.Pennants, 10, 15, 0.06f));
            ProductList.Add(CreateProduct("Merch_Plushies", Enums.Finances.Merch.Products.Plushies, 12, 20, 0.20f));
            ProductList.Add(CreateProduct("Merch_BeachTowels", Enums.Finances.Merch.Products.BeachTowels, 15, 25, 0.19f));
            ProductList.Add(CreateProduct("Merch_Socks", Enums.Finances.Merch.Products.Socks, 9, 13, 0.16f));
            ProductList.Add(CreateProduct("Merch_Pacifier", Enums.Finances.Merch.Products.Pacifiers, 3, 9, 0.08f));
            ProductList.Add(CreateProduct("Merch_Cups", Enums.Finances.Merch.Products.Cups, 9, 13, 0.23f));
        }
        else
        {
            ProductList = GameManager.Instance.GetCurrentUser().ProductListHolder;
        }
    }

    public void OnSeasonStart()
    {
        SetRandomBatchPurchaseDiscounts();
    }

    public void OnTurnStart()
    {
        //Weekly Sale of all products, update income. On Sundays only.
        if (GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
        {
            SetRandomBatchPurchaseDiscounts();

            // Gains are booked at once (immediatelyExecuteGain true), and the sale event fires
            // only if something sold.
            decimal income = BatchSellProducts(out int tempSoldProCount, false, true);
            UpdateWeeklyIncomeHistory(income);

            // Restocking is skipped when total stored items across all products have already
            // reached the storage cap.
            if (MerchUserSettings.IsAutomationEnabled && GetStorageCountAllProducts() < GameDesignData.Merchandise.MaxStorage)
            {
                SeasonalPurchaseExpenses += PerformSalesManagerPurchase();
            }
        }

        //Reset seasonal income and expenses on every new season
        if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.SeasonEnd)
        {
            WeeklyIncomeHistory.Clear();
            SeasonalIncome = 0;
            SeasonalPurchaseExpenses = 0;
        }
    }

    /// <summary>
    /// Leaving customName empty and customIcon null makes the product's Name and Icon getters fall
    /// back to the localisation key and the design-data icon.
    /// </summary>
    public MerchandiseProduct CreateProduct(string locaKey, Enums.Finances.Merch.Products productID, int purchaseValue, int saleValue, float sellFactor, int storageCount = 0, string customName = "", Sprite customIcon = null)
    {
        return new MerchandiseProduct
        {
            Name = customName,
            NameLocaKey = locaKey,
            ProductID = productID,
            PurchaseValue = purchaseValue,
            SaleValue = saleValue,
            SellFactor = sellFactor,
            StorageCount = storageCount,
            //Use getter for default icon when no custom icon is given
            Icon = customIcon
        };
    }

    /// <summary>
    /// List.Find returns the first product with this ID, or null when none matches; callers that
    /// read members of the result need the product to exist.
    /// </summary>
    public MerchandiseProduct GetProduct(Enums.Finances.Merch.Products product)
    {
        if (product == Enums.Finances.Merch.Products.Other)
        {
            Debug.LogWarning("There may be multiple products of type 'Products.Other'. Returned first found.");
        }

        return this.ProductList.Find(x => x.ProductID == product);
    }

    /// <summary>
    /// Each discount is its design-data minimum plus a random number of 0.5% steps; Random.Range
    /// with ints excludes the upper bound, so Small adds 0 to 6 steps (0% to 3%) and VeryLarge 0 to
    /// 12 steps (0% to 6%).
    /// </summary>
    private void SetRandomBatchPurchaseDiscounts()
    {
        //Start at lowest possible value
        MerchUserSettings.SmallAmountDiscount = GameDesignData.Merchandise.Discount_Small_Min;
        MerchUserSettings.MediumAmountDiscount = GameDesignData.Merchandise.Discount_Medium_Min;
        MerchUserSettings.LargeAmountDiscount = GameDesignData.Merchandise.Discount_Large_Min;
        MerchUserSettings.VeryLargeAmountDiscount = GameDesignData.Merchandise.Discount_VeryLarge_Min;

        int randSmall = UnityEngine.Random.Range(0, 7); //'7' Results in ~3% Discount on average (Technically larger than 3, but remember amount calcs)
        int randMedium = UnityEngine.Random.Range(0, 9); //'9' Results in ~4% Discount on average
        int randLarge = UnityEngine.Random.Range(0, 11); //'11' Results in ~5% Discount on average
        int randVeryLarge = UnityEngine.Random.Range(0, 13); //13' Results in ~6% Discount on average

        MerchUserSettings.SmallAmountDiscount += randSmall * 0.005f;
        MerchUserSettings.MediumAmountDiscount += randMedium * 0.005f;
        MerchUserSettings.LargeAmountDiscount += randLarge * 0.005f;
        MerchUserSettings.VeryLargeAmountDiscount += randVeryLarge * 0.005f;
    }

    /// <summary>
    /// Empties all stock of the product and returns a localised loss message whose key is built
    /// from the product ID; a product missing from the list makes the call fail.
    /// </summary>
    public string DestroyProductInventory(Enums.Finances.Merch.Products product)
    {
        MerchandiseProduct pro = GetProduct(product);
        RemoveProductAmountFromStorage(pro, pro.StorageCount);

        string phrase = SettingsService.GetLocalizedText($"Merch_{pro.ProductID.ToString()}LossEvent", LocalizationManager.Category.Phrases);

        return phrase;
    }

    public string DestroyRandomProductInventory()
    {
        // Random.Range(0, Count) picks an index from 0 to Count - 1, so the list must not be
        // empty.
        MerchandiseProduct product = ProductList[UnityEngine.Random.Range(0, ProductList.Count)];

        return DestroyProductInventory(product.ProductID);
    }

    /// <summary>
    /// Clears every product's stock, then returns one of two loss messages picked at random, suffix
    /// 0 or 1.
    /// </summary>
    public string DestroyEntireInventory()
    {
        foreach (MerchandiseProduct product in ProductList)
        {
            RemoveProductAmountFromStorage(product, product.StorageCount);
        }

        return SettingsService.GetLocalizedText($"Merch_Everything_LossEvent_{UnityEngine.Random.Range(0, 2).ToString()}", LocalizationManager.Category.Phrases);
    }

    /// <summary>
    /// Looks only at the first sales manager returned: the loop returns on its first pass, so the
    /// result is that manager's skill check, or false when there is none.
    /// </summary>
    public bool CheckStaffForLossPreventionSkill()
    {
        foreach (Staff staff in GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.SalesManager))
        {
            return staff.HasSkill(StaffSkillIDs.SkillID.SalesManager_RiskAwareness);
        }

        return false;
    }

    /// <summary>
    /// Returns -1 when no product has this ID, so callers can tell a missing product from an empty
    /// one (0).
    /// </summary>
    public int GetProductStorageCount(Enums.Finances.Merch.Products product)
    {
        if (GetProduct(product) == null)
        {
            return -1;
        }
        else
        {
            return GetProduct(product).StorageCount;
        }
    }

    public int GetProductStorageCount(MerchandiseProduct product)
    {
        return GetProductStorageCount(product.ProductID);
    }

    /// <summary>
    /// Compares against the Name property, which yields the localised word for products without a
    /// custom name, so the search string must match the displayed name; -1 when nothing matches.
    /// </summary>
    public int GetProductStorageCount(string productName)
    {
        MerchandiseProduct pro = ProductList.Find(x => x.Name == productName);

        if (pro == null)
        {
            return -1;
        }
        else
        {
            return pro.StorageCount;
        }
    }

    public int GetStorageCountAllProducts()
    {
        int count = 0;
        foreach (MerchandiseProduct product in ProductList)
        {
            count += product.StorageCount;
        }

        return count;
    }

    public void AddProductAmountToStorage(MerchandiseProduct product, int amount)
    {
        // The StorageCount setter clamps to zero and above, so adding a negative amount cannot
        // push stock below 0.
        product.StorageCount += amount;

        // Listeners receive the requested amount, not the change actually applied after clamping.
        OnStorageChange.Invoke(product.ProductID, amount);
    }

    public void AddProductAmountToStorage(Enums.Finances.Merch.Products product, int amount)
    {
        if(product == Enums.Finances.Merch.Products.Other)
        {
            // Only logs; the call still continues with the first 'Other' product found by
            // GetProduct.
            Debug.LogException(new InvalidOperationException($"Products of type 'Other' must use the string overload of this function!"));
        }

        AddProductAmountToStorage(GetProduct(product), amount);
    }

    /// <summary>
    /// Removing more than is stored leaves 0 through the setter's clamp; the event still reports
    /// the full requested amount.
    /// </summary>
    public void RemoveProductAmountFromStorage(MerchandiseProduct product, int amount)
    {
        product.StorageCount -= amount;

        OnStorageChange.Invoke(product.ProductID, amount);
    }

    public void RemoveProductAmountFromStorage(Enums.Finances.Merch.Products product, int amount)
    {
        if (product == Enums.Finances.Merch.Products.Other)
        {
            Debug.LogException(new InvalidOperationException($"Products of type 'Other' must use the string overload of this function!"));
        }

        RemoveProductAmountFromStorage(GetProduct(product), amount);
    }

    /// <summary>
    /// Example: purchase value 12 with a 10% discount gives 10.8, rounded to 11 per item, so 5
    /// items cost 55. Without a credit check the storage, price history, expenses and event are
    /// updated at once and the cost is booked only if immediatelyExecuteCost is set. With a credit
    /// check those updates run only in the pop-up's success callback, and the returned price is
    /// computed before the check either way.
    /// </summary>
    public decimal PurchaseProduct(MerchandiseProduct product, int amount, bool creditCheck = true, bool automatedPurchase = false, bool immediatelyExecuteCost = true)
    {
        //Rounded per item, discount calced per batch not individual item
        decimal ratedPrice = decimal.Round((decimal)(product.PurchaseValue - (product.PurchaseValue * MerchCalculator.CalculatePurchaseDiscount(amount, automatedPurchase))));
        //Decimal rounded on return below as last calc step for player
        decimal buyPrice = decimal.Round(ratedPrice * amount);

        if (!creditCheck)
        {
            if (immediatelyExecuteCost)
            {
                GameManager.Instance.Finances.ExecuteCost("Merchandise", buyPrice, FinanceManager.BookingType.Merchandising, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
            }

            AddProductAmountToStorage(product, amount);
            product.AddPriceToPriceHistory(ratedPrice);
            SeasonalPurchaseExpenses += buyPrice;
            OnPurchase.Invoke(product.ProductID, amount, buyPrice);
        }
        else
        {
            PerformPurchaseCheck(buyPrice, () => {
                AddProductAmountToStorage(product, amount);
                product.AddPriceToPriceHistory(ratedPrice);
                SeasonalPurchaseExpenses += buyPrice;
                OnPurchase.Invoke(product.ProductID, amount, buyPrice);});
        }

        return buyPrice;
    }

    public decimal BatchPurchaseProducts(Enums.Finances.Merch.BatchOrderType orderType, bool creditCheck = true, bool immediatelyExecuteCost = true)
    {
        // Held as an int because every rated price below is an int; it is the total of rated price
        // times amount over all products.
        int finalPrice = 0;
        //product to <amount, rated purchase price of item>
        Dictionary<MerchandiseProduct, (int, decimal)> proDict = new Dictionary<MerchandiseProduct, (int, decimal)>();
        int countOfAllItems = 0;
        //Multiply by weeks in order so weekly demand in batch aligns with weeks in order
        int weekFactor = GameDesignData.Merchandise.GetBatchOrderWeekCount(orderType);

        //Add amount to storage
        //Accumulate costs from purchases
        foreach (MerchandiseProduct product in ProductList)
        {
            // Each product's amount is one week's demand times the week count, e.g. demand 8 over
            // 5 weeks gives 40.
            int amount = MerchCalculator.CalculateWeeklyDemand(product, false, false) * weekFactor;
            //Rounded per item, discount calced per batch not individual item
            int ratedPrice = product.PurchaseValue - Mathf.RoundToInt((product.PurchaseValue * MerchCalculator.CalculateBatchPurchaseDiscount(orderType)));

            finalPrice += ratedPrice * amount;

            proDict.Add(product, (amount, ratedPrice));
            countOfAllItems += amount;
        }

        if (creditCheck)
        {
            // The cost itself is not booked here; on success the storage, price history, expenses
            // and event update together inside the callback.
            PerformPurchaseCheck(finalPrice, () => 
            { 
                //Update Storage every product in package for every product type to match calced amounts 
                foreach (KeyValuePair<MerchandiseProduct, (int amount, decimal ratedPrice)> entry in proDict)
                {
                    AddProductAmountToStorage(entry.Key, entry.Value.amount);
                    entry.Key.AddPriceToPriceHistory(entry.Value.ratedPrice);
                }

                SeasonalPurchaseExpenses += finalPrice;
                OnBatchPurchase.Invoke(countOfAllItems, finalPrice);
            });
        }
        else
        {
            //Update Storage every product in package for every product type to match calced amounts 
            foreach (KeyValuePair<MerchandiseProduct, (int amount, decimal ratedPrice)> entry in proDict)
            {
                AddProductAmountToStorage(entry.Key, entry.Value.amount);
                entry.Key.AddPriceToPriceHistory(entry.Value.ratedPrice);
            }

            // Only this path books the cost directly, and only when immediatelyExecuteCost is set.
            if (immediatelyExecuteCost)
            {
                GameManager.Instance.Finances.ExecuteCost("Merchandise", finalPrice, FinanceManager.BookingType.Merchandising, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
            }
            SeasonalPurchaseExpenses += finalPrice;
            OnBatchPurchase.Invoke(countOfAllItems, finalPrice);
        }

        return finalPrice;
    }

    [Obsolete("Implemented just in case, but unneeded at the time of writing this." +
        " If this function is used, remember to implement discounts." +
        " (Singular sales were never intended, there are no calcs for single sale discounts)")]
    public decimal SellProduct(MerchandiseProduct product, int amount, bool immediatelyExecuteGain = false)
    {
        // Sells at most what is stored; a negative request sells 0.
        int sold = Mathf.Clamp(amount, 0, product.StorageCount);
        decimal income = decimal.Round((decimal)(product.SaleValue * sold));

        RemoveProductAmountFromStorage(product, sold);

        if(immediatelyExecuteGain)
        {
            GameManager.Instance.Finances.ExecuteGain("Merchandise", income, FinanceManager.BookingType.Merchandising, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
        }

        OnSale.Invoke(product.ProductID, amount, income);

        return income;
    }

    /// <summary>
    /// Sells each stocked product's weekly amount as computed by the calculator, removes it from
    /// storage and stores the week's sales and income on the product. The total is rounded once
    /// after summing, and the gain is booked and the event raised only when at least one item sold;
    /// forceInvokeBatchSaleEvent raises the event even for zero sales. soldProducts returns the
    /// total items sold across all products.
    /// </summary>
    public decimal BatchSellProducts(out int soldProducts, bool forceInvokeBatchSaleEvent = false, bool immediatelyExecuteGain = false)
    {
        decimal income = 0;
        soldProducts = 0;

        foreach (MerchandiseProduct product in ProductList)
        {
            if (product.StorageCount > 0)
            {
                decimal proIncome = MerchCalculator.CalculateWeeklyIncomeForProduct(product, true, true, out int tempAvai, out int sold, true);

                income += proIncome;
                RemoveProductAmountFromStorage(product, sold);
                //Set producs's WeeklySales and Income, for later use in simulation screen. Simulations can optionally leave storage unchanged due to the inverseMode parameter.
                product.WeeklySales = sold;
                product.WeeklyIncome = proIncome;

                soldProducts += sold;
            }
        }

        // Rounding the sum rather than each product keeps per-product fractions from adding up
        // differently, e.g. 10.4 + 10.4 gives 21, not 20.
        income = decimal.Round(income);

        if (soldProducts > 0)
        {
            if(immediatelyExecuteGain)
            {
                GameManager.Instance.Finances.ExecuteGain("Merchandise", income, FinanceManager.BookingType.Merchandising, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
            }

            OnBatchSale.Invoke(soldProducts, income);
        }
        else if (forceInvokeBatchSaleEvent)
        {
            OnBatchSale.Invoke(soldProducts, income);
        }

        return income;
    }

    /// <summary>
    /// Keeps only the latest ten weeks: the eleventh entry pushes out the oldest. SeasonalIncome
    /// still grows by every week's income.
    /// </summary>
    private void UpdateWeeklyIncomeHistory(decimal income)
    {
        WeeklyIncomeHistory.Add(income);
        SeasonalIncome += income;

        if (WeeklyIncomeHistory.Count > 10)
        {
            WeeklyIncomeHistory.RemoveAt(0);
        }
    }

    /// <summary>
    /// Returns 0 without buying when no sales manager is found. For each product stocked at or
    /// below a quarter of its weekly demand, e.g. 5 or fewer items for demand 20, it orders the
    /// weekly demand times the week count of the user's automated batch setting: 2, 5, 10 or 20
    /// weeks, or one week for any other value. With demand 20 and Medium that is 100 items. A
    /// product with zero demand and zero stock qualifies but orders 0 items.
    /// </summary>
    private decimal PerformSalesManagerPurchase()
    {
        decimal buyPrice = 0;

        if (!GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.SalesManager, -1))
        {
            return buyPrice;
        }

        foreach (MerchandiseProduct product in ProductList)
        {
            int weeklyDemand = MerchCalculator.CalculateWeeklyDemand(product, true, true);

            //If storage is at or below 25% of weekly demand for this item, order new stuff
            if (product.StorageCount <= weeklyDemand * 0.25f)
            {
                //Batch order the saleseManager's order setting (as a first approach)
                int orderAmount;

                switch (MerchUserSettings.AutomatedBatchOrder)
                {
                    case Enums.Finances.Merch.BatchOrderType.Small:
                        orderAmount = weeklyDemand * 2;
                        break;
                    case Enums.Finances.Merch.BatchOrderType.Medium:
                        orderAmount = weeklyDemand * 5;
                        break;
                    case Enums.Finances.Merch.BatchOrderType.Large:
                        orderAmount = weeklyDemand * 10;
                        break;
                    case Enums.Finances.Merch.BatchOrderType.VeryLarge:
                        orderAmount = weeklyDemand * 20;
                        break;
                    default:
                        orderAmount = weeklyDemand;
                        break;
                }

                // Purchases skip the credit check and defer the cost, so all orders are booked
                // below as one total.
                buyPrice += PurchaseProduct(product, orderAmount, false, true, false);
            }
        }

        // No cost entry is written when nothing was bought.
        if (buyPrice > 0)
        {
            GameManager.Instance.Finances.ExecuteCost("Merchandise", buyPrice, FinanceManager.BookingType.Merchandising, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
        }

        return buyPrice;
    }

    /// <summary>
    /// Wraps the caller's success action so database query collection is stopped after it runs, and
    /// a failure only stops the collection. Collection starts just before the pop-up, so each
    /// outcome registered here stops it again. The Possible outcome has no failure action, and the
    /// price is rounded to whole units for both the check data and the pop-up.
    /// </summary>
    private void PerformPurchaseCheck(decimal price, Action successAction)
    {
        Action clubOwnerSuccessAction = () =>
        {
            successAction();

            GameManager.Instance.StopDBCollectAndExecuteQueries();
        };

        Action clubOwnerFailureAction = () =>
        {
            GameManager.Instance.StopDBCollectAndExecuteQueries();
        };

        FinancesPurchaseCheckData checkData = new FinancesPurchaseCheckData(
            "Merchandise",
            decimal.Round(price),
            FinanceManager.BookingType.Merchandising);

        checkData.AddData(FinanceManager.Purchase.Possible, clubOwnerSuccessAction, null);
        checkData.AddData(FinanceManager.Purchase.WithCredit, clubOwnerSuccessAction, clubOwnerFailureAction);
        checkData.AddData(FinanceManager.Purchase.WithOverdraft, clubOwnerSuccessAction, clubOwnerFailureAction);
        checkData.AddData(FinanceManager.Purchase.ViolateOverdraft, clubOwnerSuccessAction, clubOwnerFailureAction);

        GameManager.Instance.StartDBCollectQueries();
        GameManager.Instance.Finances.CheckPurchaseWithPopUp(decimal.Round(price), checkData);
    }
}
