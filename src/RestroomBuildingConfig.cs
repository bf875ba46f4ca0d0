/*
 * Stage config for restrooms that carries one visitor bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "RestroomBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Restroom BuildingConfig")]
public class RestroomBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
}
