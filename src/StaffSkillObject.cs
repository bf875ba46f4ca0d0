/*
 * Serializable description of one staff skill: an int ID with its staff type, a localization key,
 * and named bonus values. SkillID and LocalizedName are computed on every access and left out of
 * JSON.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
public class StaffSkillObject
{
    [Serializable]
    public struct BonusValue
    {
        public string name;
        public string description;
        public float value;
    }

    public int skillID;
    public StaffConfigs.StaffType skillType;

    [JsonIgnore]
    public StaffSkillIDs.SkillID SkillID { get => StaffSkillIDs.IntIDToSkillID(skillType, skillID); }

    public string SkillLocaKey;
    [JsonIgnore]
    public string LocalizedName { get => SettingsService.GetLocalizedWord(SkillLocaKey); }

    /// <summary>
    /// Starts with one bonus entry.
    /// </summary>
    public BonusValue[] BonusValues = new BonusValue[1];
}
