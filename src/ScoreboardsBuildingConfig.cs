/*
 * Stage config for scoreboards that carries one visitor bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ScoreboardBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/Scoreboard BuildingConfig"))]
public class ScoreboardsBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
}
