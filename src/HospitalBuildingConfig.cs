/*
 * Stage config for the hospital that holds an injury duration reduction bonus and the staff
 * entries offered at this stage.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "HospitalBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Hospital BuildingConfig")]
public class HospitalBuildingConfig : BuildingConfig
{
    public float InjuryDurationReductionBonus;

    public AvailableStaff[] AvailableStaffs;
}
