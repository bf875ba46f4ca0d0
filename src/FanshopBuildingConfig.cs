/*
 * Stage config for the fan shop. It holds a sales bonus, staff entries, grouped settings for
 * marketing campaigns and autograph sessions, and a mobile shop merchandise bonus. It also has the
 * same street stage check that the other building configs use.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "FanshopBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Fanshop BuildingConfig")]
public class FanshopBuildingConfig : BuildingConfig
{
    [Serializable]
    public struct MarketingCampaign
    {
        public float VisitorBonus;
        public float AdditionalSalesBonus;
        public float BonusReductionPerMonth;
        public int CampaignsPerSeason;
    }

    [Serializable]
    public struct AutographSession
    {
        public float VisitorBonus;
        public int[] SessionsPerMonth;
        public int SessionsPerHalfSeason;
    }

    public float SalesBonus;
    public AvailableStaff[] AvailableStaffs;

    public MarketingCampaign MarketingCampaignBonus;
    public AutographSession AutographSessionBonus;

    public float MobileFanshopMerchandiseIncomeBonus;

    public float RequiredStreetStage;

    /// <summary>
    /// True once the street building's CurrentStage is at least RequiredStreetStage. For example,
    /// street stage 2 against a requirement of 2.0 is met.
    /// </summary>
    public bool IsVisitorBonusConditionMet(StadiumSpace.Stadium userStadium)
    {
        if (userStadium.Buildings[StadiumSpace.Stadium.BuildingID.Street].CurrentStage >= RequiredStreetStage) return true;

        return false;
    }
}
