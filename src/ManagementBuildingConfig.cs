/*
 * Stage config for the management building, with sponsor and credit limit bonuses and staff
 * entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ManagementBuildingConfig", menuName = "Anstoss/Stadium/BuildingConfig/Management BuildingConfig")]
public class ManagementBuildingConfig : BuildingConfig
{
    public float SponsorBonus;
    public float CrreditLimitBonus;

    public AvailableStaff[] AvailableStaffs;
}
