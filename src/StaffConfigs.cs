/*
 * Loads staff tuning data from two JSON files in StreamingAssets into a StaffConfigsData object
 * and answers staff queries from it: salary factors, skill and age boundaries per talent level,
 * skill lists per staff type and per-building staff ranges. Awake replaces Data with a fresh
 * object before loading, so Inspector values are dropped and Data holds either the file contents
 * or the class defaults. The per-building range lookup only works after
 * InitStaffPerBuildingRandomRange has run; until then it yields zero ranges. Static helpers cover
 * the leading-staff rule, candidate pool refreshing, additional staff counts and opening the staff
 * popup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using static StadiumSpace.Stadium;
using UnityEngine;
using StadiumSpace;

[Serializable]
public class StaffConfigsData
{
    [Header("Staff Settings")]
    [Space]
    public int[] TalentBoundaries;
    public int AdditionalStaffSalaryFixSum;

    //Added for talent level distribution between the 5 different talent levels
    public float[] TalentDistribution = new float[5];

    /// <summary>
    /// Holds two entries, and SetRandomCandidateList reads only index 1, as the size each candidate
    /// pool is topped up to.
    /// </summary>
    public int[] LeadingStaffCandidateCountBoundaries = new int[2];
    public StaffConfigs.BuildingStaffEntry[] StaffPerBuildingRandomRange;
    public StaffConfigs.SalaryPerTalentLevel[] SalaryBasePerTalentLevel;
    public StaffConfigs.SalaryModifierByType[] SalaryModifierByType;
    public float SalaryIncreasePerAge;

    [Space]
    [Header("Staff Skills")]
    public StaffConfigs.SkillTypeEntry[] StaffTypesSkillList;
    public StaffConfigs.BoundaryPerTalentLevel[] SkillMaxPerTalentLevel;
    [Space]
    [Header("Staff Candidaets")]
    public float RemoveCandidateLikelihood;
    public StaffConfigs.BoundaryPerTalentLevel[] AgeDistributionTalentLevel = new StaffConfigs.BoundaryPerTalentLevel[5];
    public StaffConfigs.LikelihoodPerCountry[] CountryDistribution;

    [Space]
    [Header("Staff Growth")]
    public float LevelUpLikelihood;
    public int LevelUpAmount;
}


public class StaffConfigs : MonoBehaviour
{
   
    public void Awake()
    {
        ClearJsonData();
        LoadJsonData();
    }
    public enum StaffType
    {
        Chefscout,
        Scout,
        CoTrainer,
        StaminaTrainer,
        GoalkeeperTrainer,
        YouthTrainer,
        Doctor,
        PhysioTherapist,
        Psychologist,
        SalesManager,
        SalesTeam
    }

    [Serializable]
    public struct StaffBuildingRandomRange
    {
        public string name;
        public int BuildingStage;
        public StaffType StaffType;
        /// <summary>
        /// GetStaffBuildingRandomRange copies only elements 0 and 1, so this array needs at least
        /// two entries.
        /// </summary>
        public int[] Range;
    }

    [Serializable]
    public struct BuildingStaffEntry
    {
        public string name;
        public BuildingID BuildingType;
        public StaffBuildingRandomRange[] staffEntry;
    }

    public enum CountryDistributionType
    {
        SameCountry,
        EuropeanCountry,
        NonEuropeanCountry
    }


    [Serializable]
    public struct LikelihoodPerCountry
    {
        public string name;
        public CountryDistributionType Type;
        public float Likelihood;
    }
  
    [Serializable]
    public struct SalaryPerTalentLevel
    {
        public string name;
        public int Talent;
        public int Salary;
    }


    [Serializable]
    public struct SalaryModifierByType
    {
        public StaffType Type;
        public float SalaryFactor;
    }

    [Serializable]
    public struct BoundaryPerTalentLevel
    {
        public string name;
        public int Talent;
        public int[] Boundaries;
    }

    [Serializable]
    public struct SkillTypeEntry
    {
        public string name;
        public StaffType Type;
        public StaffSkillsList StaffSkillList;
    }

    public StaffConfigsData Data = new StaffConfigsData();

    /// <summary>
    /// Built by InitStaffPerBuildingRandomRange and left null until that method runs with a
    /// non-empty array.
    /// </summary>
    Dictionary<BuildingID, BuildingStaffEntry> _staffPerBuildingRandomRange;

    /// <summary>
    /// Linear search that returns the first matching factor. A type with no entry falls back to
    /// 0.1. SalaryModifierByType must not be null, or the foreach throws.
    /// </summary>
    public float GetSalaryModifierForType(StaffType type)
    {
        foreach (var entry in Data.SalaryModifierByType)
        {
            if (entry.Type == type)
            {
                return entry.SalaryFactor;
            }
        }
        return 0.1f; // random default value
    }

    public void ClearJsonData()
    {
        Data = new StaffConfigsData();
    }

    /// <summary>
    /// The skill file is read second and overwrites StaffTypesSkillList, so it replaces any skill
    /// list the main file held. A missing file leaves the current Data as it is. Both files are
    /// read as UTF-8.
    /// </summary>
    public void LoadJsonData()
    {
        string _jsonFilePath = Application.streamingAssetsPath + "/StaffConfigs/StaffConfigData.json";
        if (File.Exists(_jsonFilePath))
        {
            StaffConfigsData stadiumData = JsonConvert.DeserializeObject<StaffConfigsData>(File.ReadAllText(_jsonFilePath, Encoding.GetEncoding("utf-8")));
            Data = stadiumData;
        }

        _jsonFilePath = Application.streamingAssetsPath + "/StaffConfigs/StaffSkillData.json";
        if (File.Exists(_jsonFilePath))
        {
            var stadiumDataStaffSkills = JsonConvert.DeserializeObject<SkillTypeEntry[]>(File.ReadAllText(_jsonFilePath, Encoding.GetEncoding("utf-8")));
            Data.StaffTypesSkillList = stadiumDataStaffSkills;
        }
    }

    /// <summary>
    /// Talent is 1-based: talent 3 reads SkillMaxPerTalentLevel[2]. Talent 0, or a talent above the
    /// array length, throws IndexOutOfRangeException.
    /// </summary>
    public int[] GetSkillBoundariesForTalentLevel(int talent)
    {
        int talentIndex = talent - 1;
        return Data.SkillMaxPerTalentLevel[talentIndex].Boundaries;
    }

    /// <summary>
    /// Uses the same 1-based indexing into AgeDistributionTalentLevel.
    /// </summary>
    public int[] GetLaborMarketAgeDistribution(int talent)
    {
        int talentIndex = talent - 1;
        return Data.AgeDistributionTalentLevel[talentIndex].Boundaries;
    }

    /// <summary>
    /// Returns true if the given StaffType should be displayed as a leading staff
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsLeadingStaff(StaffType type)
    {
        // Seven types count as leading and four do not. A value outside the enum, such as a cast
        // int, reaches the warning below and is treated as non-leading.
        switch (type)
        {
            case StaffType.Chefscout:
            case StaffType.CoTrainer:
            case StaffType.GoalkeeperTrainer:
            case StaffType.YouthTrainer:
            case StaffType.Doctor:
            case StaffType.Psychologist:
            case StaffType.SalesManager:
                return true;
            case StaffType.Scout:
            case StaffType.StaminaTrainer:
            case StaffType.PhysioTherapist:
            case StaffType.SalesTeam:
                return false;
        }

        Debug.LogWarning("Warning: Tried to check if staff type: " + type + " is leading type, but type is not defined!");
        return false;
    }

    /// <summary>
    /// Creates empty lists for types not yet in the dictionary. Existing lists first lose each
    /// candidate with probability RemoveCandidateLikelihood, then each list is topped up with
    /// generated staff to LeadingStaffCandidateCountBoundaries[1]. Example: with a target of 6 and
    /// 4 candidates, removing 1 leaves 3, so 3 are generated. Lists already at or above the target
    /// are not trimmed.
    /// </summary>
    public static void SetRandomCandidateList(CoreData data, Array staffTypes, Dictionary<StaffType, List<Staff>> StaffCandidates)
    {
        StaffConfigs config = GameDesignData.Staff;

        float RemoveCandidateLikelihood = config.Data.RemoveCandidateLikelihood;

        foreach (StaffType staffType in staffTypes)
        {
            if (!StaffCandidates.ContainsKey(staffType))
            {
                StaffCandidates.Add(staffType, new List<Staff>());
            }
            else
            {
                // Walks backwards so RemoveAt never shifts an unvisited item into an index already
                // passed.
                for (int i = StaffCandidates[staffType].Count - 1; i >= 0; i--)
                {
                    float randomRoll = UnityEngine.Random.value;
                    if (randomRoll <= RemoveCandidateLikelihood)
                    {
                        StaffCandidates[staffType].RemoveAt(i);
                    }
                }
            }
            if (StaffCandidates[staffType].Count < config.Data.LeadingStaffCandidateCountBoundaries[1])
            {
                int addToPoolCount = config.Data.LeadingStaffCandidateCountBoundaries[1] - StaffCandidates[staffType].Count;

                for (int i = 0; i < addToPoolCount; i++)
                {
                    StaffCandidates[staffType].Add(StaffGeneratorHelper.GenerateStaff(data, staffType));
                }
            }
        }
    }

    /// <summary>
    /// Additional staff count for buildings
    /// </summary>
    /// <param name="building"></param>
    /// <returns></returns>
    public static int GetAdditionalStaffCount(Building building)
    {
        // Gives five extra staff per stage: stage 3 gives 15. A stage above MaxStage logs an error
        // and returns -1, which callers must treat as invalid.
        int additionalStaffCount = 0;
        int baseStaffAmount = 5;
        if (building.CurrentStage <= building.MaxStage)
        {
            additionalStaffCount = baseStaffAmount * building.CurrentStage;
        }
        else
        {
            Debug.LogError("Error: building stage: " + building.CurrentStage + " is out of bound!");
            return -1;
        }
        return additionalStaffCount;
    }

    /// <summary>
    /// Returns the first skill list whose type matches, or null when no skill data is loaded or no
    /// entry exists for the type.
    /// </summary>
    public StaffSkillsList GetStaffSkillList(StaffType staffType)
    {
        if (Data.StaffTypesSkillList == null)
        {
            return null;
        }
        for (int i = 0; i < Data.StaffTypesSkillList.Length; i++)
        {
            if (Data.StaffTypesSkillList[i].Type == staffType)
            {
                return Data.StaffTypesSkillList[i].StaffSkillList;
            }
        }
        return null;
    }

    /// <summary>
    /// The lambda passed to PushAndPeekPopUp spawns and fills the popup. Without a staffList, the
    /// popup gets every staff member from StaffMgr. CloseAction must not be null, because the close
    /// button invokes it directly.
    /// </summary>
    public void ShowStaffDisplayPopUp(Staff staff, Action CloseAction, List<Staff> staffList = null)
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            StaffDisplayPopUpGUI popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.StaffDisplayPopUp).GetComponent<StaffDisplayPopUpGUI>();

            if (staffList == null)
            {
                popUp.ShowStaff(staff, GameManager.Instance.StaffMgr.GetAllStaffMembers());
            }
            else
            {
                popUp.ShowStaff(staff, staffList);
            }

            // Clearing first stops listeners from an earlier use of the same button from piling
            // up. UnityEvent then runs CloseAction before the despawn, in the order the listeners
            // were added.
            popUp.CloseButton.onClick.RemoveAllListeners();
            popUp.CloseButton.onClick.AddListener(() =>
            {
                CloseAction();
            });
            popUp.CloseButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
            });
        });
    }

    /// <summary>
    /// Returns early on null or empty data, which keeps the lookup null. Each call rebuilds the
    /// dictionary from scratch, and for a repeated building type the later array entry overwrites
    /// the earlier one.
    /// </summary>
    public void InitStaffPerBuildingRandomRange()
    {
        if (Data.StaffPerBuildingRandomRange == null)
        {
            return;
        }

        if (Data.StaffPerBuildingRandomRange.Length < 1)
        {
            return;
        }

        _staffPerBuildingRandomRange = new Dictionary<BuildingID, BuildingStaffEntry>();
        for (int i = 0; i < Data.StaffPerBuildingRandomRange.Length; i++)
        {
            if(!_staffPerBuildingRandomRange.ContainsKey(Data.StaffPerBuildingRandomRange[i].BuildingType))
            {
                _staffPerBuildingRandomRange.Add(Data.StaffPerBuildingRandomRange[i].BuildingType, Data.StaffPerBuildingRandomRange[i]);
            }

            _staffPerBuildingRandomRange[Data.StaffPerBuildingRandomRange[i].BuildingType] = Data.StaffPerBuildingRandomRange[i];
        }
    }

    /// <summary>
    /// Returns a new two-element array, which is [0, 0] when the lookup is unbuilt, the building is
    /// null or its type has no entry. All entries matching both the staff type and the building's
    /// current stage are scanned, and the last match wins.
    /// </summary>
    public int[] GetStaffBuildingRandomRange(Building building, StaffType staffType)
    {
        int[] defaultRange = new int[2];
        defaultRange[0] = 0;
        defaultRange[1] = 0;
        if (_staffPerBuildingRandomRange == null || building == null)
        {
            return defaultRange;
        }

        if (!_staffPerBuildingRandomRange.ContainsKey(building.BuildingID))
        {
            return defaultRange;
        }

        for (int i = 0; i < _staffPerBuildingRandomRange[building.BuildingID].staffEntry.Length; i++)
        {
            if (_staffPerBuildingRandomRange[building.BuildingID].staffEntry[i].StaffType == staffType && _staffPerBuildingRandomRange[building.BuildingID].staffEntry[i].BuildingStage == building.CurrentStage)
            {
                defaultRange[0] = _staffPerBuildingRandomRange[building.BuildingID].staffEntry[i].Range[0];
                defaultRange[1] = _staffPerBuildingRandomRange[building.BuildingID].staffEntry[i].Range[1];
            }
        }
        return defaultRange;
    }
}
