/*
 * Serializable skill list with lookups by skill ID through a dictionary that is built on first
 * use. The dictionary is filled from SkillList only while it is empty, then reused. Entries added
 * to SkillList after the first lookup are therefore not seen. The named getters each read a fixed
 * ID from 0 to 9.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StaffSkillsList
{
    [Header("List of all existing staff skills")]
    public List<StaffSkillObject> SkillList;

    
    /// <summary>
    /// Initialized empty rather than null, so the Count check can treat an empty dictionary as the
    /// signal to build it.
    /// </summary>
    private Dictionary<int, StaffSkillObject> StaffSkills = new Dictionary<int, StaffSkillObject>();

    private void FillStaffSkillDictionary()
    {
        // If SkillList is empty, the dictionary stays empty and this runs again on every call. A
        // duplicate skillID makes Add throw.
        if (StaffSkills.Count == 0)
        {
            for (int i = 0; i < SkillList.Count; i++)
            {
                StaffSkills.Add(SkillList[i].skillID, SkillList[i]);
            }
        }
    }

    public StaffSkillObject GetChefScoutSkillConfigByID(int skillID)
    {
        FillStaffSkillDictionary();
        StaffSkillObject skill = null;
        // TryGetValue leaves skill null for an unknown ID, so this getter returns null instead of
        // throwing.
        StaffSkills.TryGetValue(skillID, out skill);
        return skill;
    } 
    public StaffSkillObject GetChefScoutDisciplineConfig()
    {
        FillStaffSkillDictionary();
        // The fixed-ID getters use the indexer and throw KeyNotFoundException when that ID is
        // absent, unlike the lookup above.
        return StaffSkills[0];
    }
    public StaffSkillObject GetChefScoutAdaptabilityConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[1];
    }
    public StaffSkillObject GetChefScoutDeterminationConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[2];
    }
    public StaffSkillObject GetChefScoutModestyConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[3];
    }
    public StaffSkillObject GetChefScoutNetworkingConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[4];
    }
    public StaffSkillObject GetChefScoutDetectPerformanceConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[5];
    }
    public StaffSkillObject GetChefScoutDetectPotentialConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[6];
    }
    public StaffSkillObject GetChefScoutDetectSkillsConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[7];
    }
    public StaffSkillObject GetChefScoutYouthPromotionConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[8];
    }
    public StaffSkillObject GetChefScoutTacticalUnderstandingConfig()
    {
        FillStaffSkillDictionary();
        return StaffSkills[9];
    }

}
