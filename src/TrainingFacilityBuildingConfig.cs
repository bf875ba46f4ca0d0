/*
 * Stage config for the training facility, with a training injury reduction, staff entries and a
 * training staff bonus.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "TrainingBuildingConfig", menuName = ("Anstoss/Stadium/BuildingConfig/TrainingFacilityBuildingConfig"))]
public class TrainingFacilityBuildingConfig : BuildingConfig
{
    public float TrainingInjuryReduction;

    public AvailableStaff[] AvailableStaffs;

    public float TrainingStaffBonus;
}
