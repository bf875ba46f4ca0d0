/*
 * Stage config for the train building that carries one visitor bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "TrainBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Train BuildingConfig")]
public class TrainBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
}
