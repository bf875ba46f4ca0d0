/*
 * Stage config for the restaurant, with a sales bonus and settings for income on away games.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "RestaurantBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Restaurant BuildingConfig")]
public class RestaurantBuildingConfig : BuildingConfig
{
    public float SalesBonus;
    public bool AwayGamesProduceIncome;
    public int FanShuttleAwayCateringPerVisitor;

    /// <summary>
    /// Checks no condition and returns true for every call.
    /// </summary>
    public bool IsFanShuttleCateringBonusConditionMet()
    {
        return true;
    }


}
