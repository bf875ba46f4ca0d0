/*
 * Computes merchandise demand, income, purchase costs and discounts for the current user's club.
 * CalculateWeeklyDemand is the core: sell factor times league placement, fan emergence and
 * optional fan and residual discount modifiers, times the maximum visitor count, times 2 / 52. The
 * batch, cap and income methods build on it, mostly summed over MerchandiseManager's product list.
 * Nothing is cached: each call reads MerchandiseManager.Instance, its user settings, GameManager
 * and GameDesignData.Merchandise afresh.
 */
using System.Linq;
using UnityEngine;
using Enums.Finances.Merch;
using static RulesStore;

public class MerchandiseCalculator
{
    /// <summary>
    /// Both properties read the singleton on every access, so calculations follow a replaced
    /// manager or changed settings without rebuilding the calculator.
    /// </summary>
    private MerchandiseManager merchManager => MerchandiseManager.Instance;
    private MerchandiseUserSettings merchUserSettings => merchManager.MerchUserSettings;

    /// <summary>
    /// Merchandise Calculator requires the Merchandise Manager to be initialized.
    /// Use MerchandiseManager.Instance.MerchCalc instead of creating a new MerchCalc.
    /// </summary>
    public MerchandiseCalculator()
    {
        if (merchManager == null)
        {
            throw new System.NullReferenceException("A new MerchandiseCalculator was initialized, "
                                                    + "but MerchandiseManager is NULL! MerchandiseCalculator requires a MerchandiseManager! "
                                                    + "Use MerchandiseManager.Instance.MerchCalculator instead of creating a new MerchCalc!");
        }
    }

    /// <summary>
    /// Calculates the weekly demand for the given <see cref="MerchandiseProduct"/>.
    /// fan discount modifier can be turned off.
    /// </summary>
    public int CalculateWeeklyDemand(MerchandiseProduct product, bool includeFanDiscount = false, bool includeResidualDiscount = true)
    {
        float leaguePositionMod = CalculateLeaguePlacementModifier();
        float fanEmergenceMod = CalculateFanEmergenceModifier();
        // Disabled modifiers count as 1 so they drop out of the product; the fan discount factor
        // is at least 1, so including it can only raise demand.
        float fanDiscountMod = includeFanDiscount ? CalculateFanDiscountModifier() : 1f;
        float resDiscountMod = includeResidualDiscount ? CalculateResidualDiscountModifier(product) : 1f;

        // With SellFactor 1, all modifiers 1 and 26000 visitors the result is 26000 * 2 / 52 =
        // 1000.
        float calculatedDemand = product.SellFactor * leaguePositionMod * fanEmergenceMod * fanDiscountMod * resDiscountMod * GetAverageViewerCount() * 2 / 52;
        return Mathf.RoundToInt(calculatedDemand);
    }

    /// <summary>
    /// Returns the sum of the weekly demand of all products in MerchManager.
    /// </summary>
    public int CalculateWeeklyDemandAllProducts(bool includeFanDiscount = false, bool includeResidualDiscount = false)
    {
        int value = 0;
        foreach (var p in merchManager.ProductList)
        {
            // Unlike CalculateWeeklyDemand, this method leaves the residual discount modifier off
            // by default.
            value += CalculateWeeklyDemand(p, includeFanDiscount, includeResidualDiscount);
        }
        return value;
    }

    /// <summary>
    /// This method fairens the demand if the actual demand is over the system cap.
    /// The actual demand should mathematically barely go over the cap.
    /// If it is significantly over the cap, the policies are at fault and should be redesigned.
    /// </summary>
    /// <returns>A capped demand value, if value exceeds the system limit.</returns>
    public int SoftCapDemand(int value, bool includeFanDiscount)
    {
        // The cap is three times the total weekly demand of all products without residual
        // discount; above it, a quarter is removed. With a total of 1000, 3500 becomes 2625, while
        // 3000 stays unchanged because the test is strictly greater.
        if (value > CalculateWeeklyDemandAllProducts(includeFanDiscount) * 3)
        {
            return Mathf.RoundToInt(value - value * 0.25f);
        }
        return value;
    }

    /// <summary>
    /// Applies random fluctuations to the incoming value.
    /// This goal of this procedure is to simulate natural fluctuations.
    /// </summary>
    public int RandomizeDemand(int value)
    {
        // Scales by a random factor between 0.9 and 1.1, so 1000 becomes a value from 900 to 1100.
        return Mathf.RoundToInt(value * Random.Range(0.9f, 1.1f));
    }

    /// <summary>
    /// Returns the product of weeks of a batch order type and the amount of products that are actively sold.
    /// </summary>
    public int CalculateBatchPurchasePrice(BatchOrderType orderType)
    {
        var weeksCount = GameDesignData.Merchandise.GetBatchOrderWeekCount(orderType);
        var value = 0;
        foreach (var p in merchManager.ProductList)
        {
            // Demand here ignores both discount modifiers and is multiplied by the weeks of the
            // order size.
            var cWD = CalculateWeeklyDemand(p, false, false) * weeksCount;
            // discount holds the unit price after the batch discount; with PurchaseValue 10 and a
            // discount of 0.135, RoundToInt(1.35) is 1 and the unit price is 9, so 100 units per
            // week over 10 weeks add 9000.
            var discount = p.PurchaseValue - Mathf.RoundToInt(p.PurchaseValue * CalculateBatchPurchaseDiscount(orderType));
            value += discount * cWD;
        }
        return value;
    }

    /// <summary>
    /// The demand call passes only includeFanDiscount, so the residual discount demand modifier is
    /// always applied; includeResidualDiscount only controls the price reduction, and sales are
    /// clamped between 0 and StorageCount.
    /// </summary>
    public decimal CalculateWeeklyIncomeForProduct(MerchandiseProduct p, bool includeFanDiscount, bool includeResidualDiscount, out int calculatedDemand, out int maxPossibleSales, bool capAndRandomizeDemand = false)
    {
        // calc the actual demand
        calculatedDemand = CalculateWeeklyDemand(p, includeFanDiscount);

        // apply demand caps, because we don't want our game to crash when too many fans are coming
        if (capAndRandomizeDemand)
        {
            // Random fluctuation is applied before the soft cap, so the cap sees the already
            // varied value.
            calculatedDemand = SoftCapDemand(RandomizeDemand(calculatedDemand), includeFanDiscount);
        }

        // sales are limited by the stored amount
        maxPossibleSales = Mathf.Clamp(calculatedDemand, 0, p.StorageCount);

        // base income
        decimal income = p.SaleValue * maxPossibleSales;

        // then apply various discounts
        if (includeFanDiscount) income -= income * (decimal)merchUserSettings.FanDiscount;
        // Applied after the fan discount, so the two compound: 100 units at 20 give 2000, a fan
        // discount of 0.1 leaves 1800, and a residual discount of 0.5 then leaves 900.
        if (includeResidualDiscount) income -= income * (decimal)p.ResidualDiscount;

        return income;
    }

    public decimal CalculateWeeklyBatchPurchasePricePerProduct(bool includeFanDiscountDemandModifier = false, bool includeResidualDiscountDemandModifier = true)
    {
        decimal cost = 0;
        foreach (var p in merchManager.ProductList)
        {
            // Sums weekly demand times PurchaseValue over every product in the list; an empty list
            // gives 0.
            cost += CalculateWeeklyDemand(p, includeFanDiscountDemandModifier, includeResidualDiscountDemandModifier) * p.PurchaseValue;
        }
        return cost;
    }

    public decimal CalculateWeeklyBatchSalePricePerProduct(bool includeFanDiscountDemandModifier = false, bool includeResidualDiscountDemandModifier = true)
    {
        decimal income = 0;
        foreach (var p in merchManager.ProductList)
        {
            income += CalculateWeeklyDemand(p, includeFanDiscountDemandModifier, includeResidualDiscountDemandModifier) * p.SaleValue;
        }
        return income;
    }

    public decimal GetAveragePurchasePrice(MerchandiseProduct product)
    {
        if (product.PurchasePriceHistory.Count > 0)
        {
            // decimal.Round rounds the mean to a whole number with banker's rounding, so 12.5
            // becomes 12; with no recorded prices the current PurchaseValue is returned.
            return decimal.Round(product.PurchasePriceHistory.Average());
        }
        return product.PurchaseValue;
    }

    #region private methods

    private int GetAverageViewerCount()
    {        
        // Seat totals are refreshed before each read, so every demand calculation triggers this
        // update and uses the current capacity.
        GameManager.Instance.TicketMgr.UpdateTotalNumberOfSeats();
        return GameManager.Instance.TicketMgr.VisitorCalculator.GetMaxVisitorAmount(GameManager.Instance.GetClubOfCurrentUser());
    }

    private float CalculateLeaguePlacementModifier()
    {
        // Maps league placement onto 0.7 to 1.3 with t = 1 - placement / 19: placement 0 gives
        // 1.3, placement 19 gives 0.7, placement 1 about 1.268; Mathf.Lerp clamps t, so placements
        // above 19 stay at 0.7.
        float mod = (Mathf.Lerp(70, 130, 1 - (GameManager.Instance.GetClubOfCurrentUser().Squads[Club.SquadType.Professional].CurrentPlacementInLeague / 19f))) / 100;

        // Cup competitions add a fixed bonus on top; every listed league leaves the modifier
        // unchanged.
        switch (GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID())
        {
            case LeagueID.NationalCup:
                mod += 0.1f;
                break;
            case LeagueID.ChampionsLeague:
                mod += 0.5f;
                break;
            case LeagueID.EuropaLeague:
                mod += 0.25f;
                break;
            case LeagueID.FirstLeague:
                break;
            case LeagueID.SecondLeague:
                break;
            case LeagueID.ThirdLeague:
                break;
            case LeagueID.FourthLeague:
                break;
            case LeagueID.FifthLeague:
                break;
            case LeagueID.SixthLeague:
                break;
            case LeagueID.SeventhLeague:
                break;
            case LeagueID.EighthLeague:
                break;
            case LeagueID.AmateurCup:
                break;
        }

        return mod;
    }

    /// <summary>
    /// Picks the configured factor for a fan emergence level, falling back to the Average value for
    /// any level not listed.
    /// </summary>
    private float CalculateFanEmergenceModifier()
    {
        float mod = 0;
        var conf = GameDesignData.Merchandise;
        var fanEmergenceLevel = MainNavigationManager.FanEmergencePercentVisual.Average;
        switch (fanEmergenceLevel)
        {
            case MainNavigationManager.FanEmergencePercentVisual.Hordes:
                mod = conf.FanEmergence_Hordes;
                break;
            case MainNavigationManager.FanEmergencePercentVisual.VeryHigh:
                mod = conf.FanEmergence_VeryHigh;
                break;
            case MainNavigationManager.FanEmergencePercentVisual.High:
                mod = conf.FanEmergence_High;
                break;
            case MainNavigationManager.FanEmergencePercentVisual.Average:
                mod = conf.FanEmergence_Average;
                break;
            case MainNavigationManager.FanEmergencePercentVisual.Humble:
                mod = conf.FanEmergence_Humble;
                break;
            case MainNavigationManager.FanEmergencePercentVisual.Poor:
                mod = conf.FanEmergence_Poor;
                break;
            case MainNavigationManager.FanEmergencePercentVisual.WhatFans:
                mod = conf.FanEmergence_WhatFans;
                break;
            default:
                mod = conf.FanEmergence_Average;
                break;
        }

        return mod;
    }

    private float CalculateFanDiscountModifier()
    {
        float cFactor = 0;
        float fanDiscount = merchUserSettings.FanDiscount;
        // Higher fan discounts raise demand in steps, each band including its upper bound: 0.3
        // gives 2, 0.31 gives 2.4, and 0.05 or less gives 1. Above 0.5 the factor jumps to 11 plus
        // a quarter of the discount, 11.225 at the setter's limit of 0.9.
        if (fanDiscount > 0.5f)
        {
            cFactor = 11 + fanDiscount * 0.25f;
        }
        else if (fanDiscount > 0.45f && fanDiscount <= 0.5f)
        {
            cFactor = 6;
        }
        else if (fanDiscount > 0.4f && fanDiscount <= 0.45f)
        {
            cFactor = 4;
        }
        else if (fanDiscount > 0.35f && fanDiscount <= 0.4f)
        {
            cFactor = 3;
        }
        else if (fanDiscount > 0.3f && fanDiscount <= 0.35f)
        {
            cFactor = 2.4f;
        }
        else if (fanDiscount > 0.25f && fanDiscount <= 0.3f)
        {
            cFactor = 2;
        }
        else if (fanDiscount > 0.2f && fanDiscount <= 0.25f)
        {
            cFactor = 1.7f;
        }
        else if (fanDiscount > 0.15f && fanDiscount <= 0.2f)
        {
            cFactor = 1.45f;
        }
        else if (fanDiscount > 0.1f && fanDiscount <= 0.15f)
        {
            cFactor = 1.25f;
        }
        else if (fanDiscount > 0.05f && fanDiscount <= 0.1f)
        {
            cFactor = 1.1f;
        }
        else
        {
            cFactor = 1;
        }

        return cFactor;
    }

    private float CalculateResidualDiscountModifier(MerchandiseProduct product)
    {
        // Computes (1 + r) ^ (2.2 + r) for residual discount r: r = 0 gives 1 and r = 0.5 gives
        // about 2.99, so a larger residual discount raises demand.
        return Mathf.Pow(1 + product.ResidualDiscount, 1.2f + (1 + product.ResidualDiscount));
    }
    #endregion

    public float CalculateBatchPurchaseDiscount(BatchOrderType boType)
    {
        float d = 0f;
        // Base discount comes from the user settings for the order size; an unknown size returns 0
        // at once, skipping the staff bonus.
        switch (boType)
        {
            case BatchOrderType.Small:
                d = merchUserSettings.SmallAmountDiscount;
                break;
            case BatchOrderType.Medium:
                d = merchUserSettings.MediumAmountDiscount;
                break;
            case BatchOrderType.Large:
                d = merchUserSettings.LargeAmountDiscount;
                break;
            case BatchOrderType.VeryLarge:
                d = merchUserSettings.VeryLargeAmountDiscount;
                break;
            default:
                return 0f;
        }

        // stack sales manager discount
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.SalesManager, -1))
        {
            foreach (var s in GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.SalesManager))
            {
                // Every sales manager with the skill adds the first value of its modifiers, so two
                // such managers stack.
                if (s.HasSkill(StaffSkillIDs.SkillID.SalesManager_SupplierConnections))
                    d += s.GetSkillModifiers(StaffSkillIDs.SkillID.SalesManager_SupplierConnections)[0];
            }
        }

        return d;
    }

    public float CalculatePurchaseDiscount(int amount, bool automatedPurchase = false)
    {
        float d = 0f;
        var conf = GameDesignData.Merchandise;

        // stack sales manager discount
        float skillmod = 0f;
        // Here skillmod is overwritten rather than summed, so only the last sales manager in list
        // order that has the skill counts; automated purchases check a different skill than manual
        // ones.
        foreach(var s in GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.SalesManager))
        {
            if(s.HasSkill(automatedPurchase?StaffSkillIDs.SkillID.SalesManager_OrganisationalTalent:StaffSkillIDs.SkillID.SalesManager_ProductKnowledge)){
                skillmod = s.GetSkillModifiers(automatedPurchase?StaffSkillIDs.SkillID.SalesManager_OrganisationalTalent:StaffSkillIDs.SkillID.SalesManager_ProductKnowledge)[0];
            }
        }
        
        // With the default config values 5000 units get 0.1, 100000 or more get 0.3, and fewer
        // than 100 get a negative discount of -0.1.
        if(amount >= 100000){
            d = conf.Discount_Single_VeryLarge;
        }else if(amount >= 10000 && amount < 100000){
            d = conf.Discount_Single_Large;
        }else if(amount >= 1000 && amount < 10000){
            d = conf.Discount_Single_Medium;
        }else if(amount >= 100 && amount < 1000){
            d = conf.Discount_Single_Small;
        }else{
            d = conf.Discount_Single_VerySmall;
        }


        return d + skillmod;
    }
}
