/*
 * Stage config for floodlights, with a visitor bonus and a street stage requirement.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "FloodlightsBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/Floodlights BuildingConfig"))]
public class FloodlightBuildingConfig : BuildingConfig
{
    public float VisitorBonus;

    public float RequiredStreetStage;

    /// <summary>
    /// True when the stadium's street building stage is at least RequiredStreetStage.
    /// </summary>
    public bool IsVisitorBonusConditionMet(StadiumSpace.Stadium userStadium)
    {
        if (userStadium.Buildings[StadiumSpace.Stadium.BuildingID.Street].CurrentStage >= RequiredStreetStage) return true;

        return false;
    }
}
