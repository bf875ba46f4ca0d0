/*
 * Stage config for the dugouts that adds no fields to its BuildingConfig base.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DugoutsBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Dugouts BuildingConfig")]
public class DugoutsBuildingConfig : BuildingConfig
{
}
