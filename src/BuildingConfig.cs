/*
 * Editable data for one building: name, cost, construction days and a localization key, which
 * SettingsService resolves on each LocalizedName read. GetBuildingData returns this object and is
 * virtual so subclasses can override it. The nested serializable structs pair staff and buildings
 * with an unlock stage or tier.
 */
using System;
using UnityEngine;

public class BuildingConfig : ScriptableObject
{
    public string BuildingName;
    public int ConstructionCost;
    public int ConstructionDurationInDays;
    public string BuildingLocaKey;

    public string LocalizedName { 
        get 
        {
            return SettingsService.GetLocalizedWord(BuildingLocaKey);
        } }

    public virtual BuildingConfig GetBuildingData()
    {
        return this;
    }

    [Serializable]
    public struct AvailableStaff
    {
        public string name;
        public int StaffCount;
        public StaffConfigs.StaffType StaffType;
        public int unlocksInStage;
    }

    [Serializable]
    public struct AvailableBuilding
    {
        public string name;
        public int Tier;
        public BuildingConfig unlockedBuilding;
    }
}
