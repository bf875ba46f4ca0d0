/*
 * Stage config for speakers that carries one visitor bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "SpeakerBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/Speaker BuildingConfig"))]
public class SpeakerBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
}
