/*
 * Stage config for the street, with a visitor bonus and the buildings available at this stage.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "StreetBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Street BuildingConfig")]
public class StreetBuildingConfig : BuildingConfig
{
    public float VisitorBonus;

    public AvailableBuilding[] AvailableBuildings;
}
