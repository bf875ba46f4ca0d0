/*
 * Stage config for the train station, with visitor and international visitor bonuses and
 * merchandise and training camp cost reductions.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "TrainStationBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/TrainStation BuildingConfig"))]
public class TrainstationBuildingConfig : BuildingConfig
{
    public float VisitorBonus;
    public float InternationalVisitorBonus;
    public float MerchandiseCostReduction;
    public float TrainingCampCostReduction;
}
