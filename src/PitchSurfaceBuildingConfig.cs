/*
 * Stage config for the pitch surface that holds a single injury reduction bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PitchSurfaceBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/PitchSurface BuildingConfig"))]
public class PitchSurfaceBuildingConfig : BuildingConfig
{
    public float InjuryReductionBonus;
}
