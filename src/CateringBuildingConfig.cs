/*
 * Stage config for a catering building that carries one visitor bonus.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CateringBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Catering BuildingConfig")]
public class CateringBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
}
