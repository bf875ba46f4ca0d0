/*
 * Holds the settings for one bus station building stage and turns them into money values.
 * GetFanShuttleIncome pays a flat amount per visitor. GetTouringCoachRentFee draws a random fee
 * from a two-value range. GetPublicBusIncome scales the stage's ConstructionCost by a factor and
 * adds a random spread. IsVisitorBonusConditionMet reports whether the stadium's street building
 * has reached RequiredStreetStage.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "BusstationBuildingData", menuName = "Anstoss/Stadium/BuildingConfig/Busstation BuildingConfig")]
public class BusstationBuildingConfig : BuildingConfig
{
    /// <summary>
    /// Index 0 is the lower bound and index 1 the upper bound of the fee draw. The int overload of
    /// Random.Range excludes the upper bound, so [100, 200] yields 100 to 199.
    /// </summary>
    public int[] TouringCoachRentFeeRange = new int[2];
    public float VisitorBonus;
    public float FanShuttleFactor;
    public float PublicBusIncomeFactor;
    public float PublicBusIncomeVariance;

    public float RequiredStreetStage;

    public override BuildingConfig GetBuildingData()
    {
        return this;
    }

    public bool IsVisitorBonusConditionMet(StadiumSpace.Stadium userStadium)
    {
        if (userStadium.Buildings[StadiumSpace.Stadium.BuildingID.Street].CurrentStage >= RequiredStreetStage) return true;

        return false;
    }

    public decimal GetFanShuttleIncome(int visitorCount)
    {
        // Example: 1,000 visitors with FanShuttleFactor 0.5 give 500.
        return visitorCount * Convert.ToDecimal(FanShuttleFactor);
    }

    public decimal GetTouringCoachRentFee()
    {
        // Returns -1 as an error marker for a missing or too short range, instead of throwing.
        if (TouringCoachRentFeeRange == null)
        {
            Debug.LogError("Error: Can't get random touring coach rent fee! Random range setting is empty!");
            return -1;
        }

        if (TouringCoachRentFeeRange.Length < 2)
        {
            Debug.LogError("Error: Can't get random touring coach rent fee! Random range is not valid!");
            return -1;
        }

        return UnityEngine.Random.Range(TouringCoachRentFeeRange[0], TouringCoachRentFeeRange[1]);
    }

    public decimal GetPublicBusIncome()
    {
        decimal constructionCost = ConstructionCost;
        decimal income = constructionCost * Convert.ToDecimal(PublicBusIncomeFactor);

        // The variance is drawn between -PublicBusIncomeVariance and +PublicBusIncomeVariance,
        // both ends included. Example: cost 10,000, factor 0.2 and variance 0.1 give 2,000 shifted
        // by up to 200 either way.
        decimal variance = Convert.ToDecimal(UnityEngine.Random.Range(PublicBusIncomeVariance * -1, PublicBusIncomeVariance));
        return income + (income * variance);
    }
}
