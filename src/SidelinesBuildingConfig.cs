/*
 * Stage config for sidelines, with a visitor bonus and a sponsor bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "SidelinesBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Sidelines BuildingConfig")]
public class SidelinesBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
    public float SponsorBonus;
}
