/*
 * Stage config for the youth academy, with training and youth generation bonuses, staff entries,
 * and a flag for whether a youth training camp is offered.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "TrainingBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/YouthAcademyBuildingConfig"))]
public class YouthAcademyBuildingConfig : BuildingConfig
{
    public float TrainingBonus;
    public AvailableStaff[] AvailableStaffs;

    public float YouthKickerGenerationBonus;
    public bool YouthTraingscampAvailable;
}
