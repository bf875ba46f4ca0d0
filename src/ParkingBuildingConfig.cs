/*
 * Stage config for parking. It holds a visitor bonus gated by the street stage, a flat fee per
 * visitor, and permanent parking income derived from ConstructionCost with random variance.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParkingBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/Parking BuildingConfig"))]
public class ParkingBuildingConfig : BuildingConfig
{
    [System.Serializable]
    public struct PermanentParking
    {
        public float Factor;
        public float Variance;
    }

    public float VisitorBonus;
    public int VisitorParkingFeePerVisitor;
    public float BusTier1Bonus;
    public PermanentParking PermanentParkingBonus;

    public float RequiredStreetStage;

    public bool IsVisitorBonusConditionMet(StadiumSpace.Stadium userStadium)
    {
        // True once the street building's CurrentStage is at least RequiredStreetStage.
        if (userStadium.Buildings[StadiumSpace.Stadium.BuildingID.Street].CurrentStage >= RequiredStreetStage) return true;

        return false;
    }

    public decimal GetVisitorParkingFee(int visitorCount)
    {
        // The product is formed in int and then converted to decimal. Example: 800 visitors at a
        // fee of 3 give 2,400.
        return visitorCount * VisitorParkingFeePerVisitor;
    }

    public decimal GetPermanentParkingIncome()
    {
        decimal constructionCost = ConstructionCost;
        decimal income = constructionCost * System.Convert.ToDecimal(PermanentParkingBonus.Factor);

        // The float range includes both ends. Example: cost 50,000, Factor 0.1 and Variance 0.2
        // give 5,000 scaled to between 4,000 and 6,000.
        float variance = UnityEngine.Random.Range(PermanentParkingBonus.Variance * -1, PermanentParkingBonus.Variance);
        return income + (income * System.Convert.ToDecimal(variance));
    }
}
