/*
 * Maps staff types to blocks of ten consecutive skill IDs and converts between a skill ID and its
 * position within its block. The lookup table is built once during static initialization from
 * fixed ranges. Co-trainers and goalkeeper trainers share one block, and the sales team is left
 * out. For a skill in the given type's block, IntIDToSkillID undoes ToInt. Positions past the end
 * of a block resolve to its last skill.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Maps the staff types to their skill IDs
/// </summary>
public static class StaffSkillIDs
{
    /// <summary>
    /// Holds seven entries, one per listed type. A type missing here, such as SalesTeam, falls
    /// through to the default in IntIDToSkillID.
    /// </summary>
    private static Dictionary<StaffConfigs.StaffType, SkillID[]> skills = new Dictionary<StaffConfigs.StaffType, SkillID[]>()
    {
        [StaffConfigs.StaffType.Chefscout] = FindSkillIDsForStaffType(StaffConfigs.StaffType.Chefscout).ToArray(),
        [StaffConfigs.StaffType.CoTrainer] = FindSkillIDsForStaffType(StaffConfigs.StaffType.CoTrainer).ToArray(),
        [StaffConfigs.StaffType.GoalkeeperTrainer] = FindSkillIDsForStaffType(StaffConfigs.StaffType.GoalkeeperTrainer).ToArray(),
        [StaffConfigs.StaffType.YouthTrainer] = FindSkillIDsForStaffType(StaffConfigs.StaffType.YouthTrainer).ToArray(),
        [StaffConfigs.StaffType.Doctor] = FindSkillIDsForStaffType(StaffConfigs.StaffType.Doctor).ToArray(),
        [StaffConfigs.StaffType.Psychologist] = FindSkillIDsForStaffType(StaffConfigs.StaffType.Psychologist).ToArray(),
        [StaffConfigs.StaffType.SalesManager] = FindSkillIDsForStaffType(StaffConfigs.StaffType.SalesManager).ToArray()
    };

    /// <summary>
    /// Returns the position of the skill inside its staff type block
    /// </summary>
    public static int ToInt(this SkillID id)
    {
        // Each block starts at a multiple of ten, so the remainder is the position.
        // Doctor_Specialist_Bones is 32, which gives 2.
        return (int)id % 10;
    }

    /// <summary>
    /// Converts the skill position of a staff type into its skill ID
    /// </summary>
    public static SkillID IntIDToSkillID(StaffConfigs.StaffType occupation, int skillID)
    {
        SkillID[] skillIDs;
        // For Doctor, position 3 gives Doctor_Specialist_GeneralMedicine (33). Position 12 is out
        // of range and gives the block's last skill, Doctor_GoldenHands (39).
        if (skills.TryGetValue(occupation, out skillIDs))
        {
            // A negative position passes this check and then fails on indexing, so callers must
            // pass zero or more.
            if (skillIDs.Length > skillID)
                return skillIDs[skillID];

            if (skillIDs.Length != 0)
                return skillIDs.Last();
        }
        // Reached for unmapped types or an empty block, and returns the first enum value.
        return SkillID.Scout_Discipline;
    }

    private static List<SkillID> FindSkillIDsForStaffType(StaffConfigs.StaffType id)
    {
        List<SkillID> skillIDs = new List<SkillID>();
        int first;
        int last;
        // Each case sets an inclusive range of ten IDs. The enum values must stay inside these
        // blocks for ToInt to line up.
        switch (id)
        {
            case StaffConfigs.StaffType.Chefscout:
                first = 0;
                last = 9;
                break;
            case StaffConfigs.StaffType.CoTrainer:
            // Goalkeeper trainers reuse the co-trainer block 10 to 19, so both types get the
            // Trainer skills.
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                first = 10;
                last = 19;
                break;
            case StaffConfigs.StaffType.YouthTrainer:
                first = 20;
                last = 29;
                break;
            case StaffConfigs.StaffType.Doctor:
                first = 30;
                last = 39;
                break;
            case StaffConfigs.StaffType.Psychologist:
                first = 40;
                last = 49;
                break;
            case StaffConfigs.StaffType.SalesManager:
                first = 50;
                last = 59;
                break;
            case StaffConfigs.StaffType.SalesTeam:
            // Returns null instead of an empty list. The static table calls this only for types
            // that reach a range, so ToArray never receives null.
            default:
                return null;
        }

        // The inclusive bounds yield ten IDs per block, for example 30 through 39 for Doctor.
        for (int i = first; i <= last; i++)
        {
            skillIDs.Add((SkillID)i);
        }
        return skillIDs;
    }

    /// <summary>
    /// Values are grouped in blocks of ten per staff type, matching the ranges above. Renumbering
    /// them would break ToInt and the lookup table.
    /// </summary>
    public enum SkillID
    {
        Scout_Discipline = 0,
        Scout_Adaptability = 1,
        Scout_Determination = 2,
        Scout_Modesty = 3,
        Scout_Networking = 4,
        Scout_RecognizePerformance = 5,
        Scout_RecognizePotential = 6,
        Scout_RecognizeSkill = 7,
        Scout_YouthEncouragement = 8,
        Scout_TacticalUnderstanding = 9,
        Trainer_TrainWeaknesses = 10,
        Trainer_TrainStrenghts = 11,
        Trainer_Stabilize = 12,
        Trainer_StayInShape = 13,
        Trainer_Grinding = 14,
        Trainer_StrainControl = 15,
        Trainer_Tactician = 16,
        Trainer_Analyst = 17,
        Trainer_TeamPlayer = 18,
        Trainer_FunLover = 19,
        YouthTrainer_Organisation = 20,
        YouthTrainer_SocialCompetence = 21,
        YouthTrainer_Commitment = 22,
        YouthTrainer_PositiveCommunication = 23,
        YouthTrainer_MediationCompetence = 24,
        YouthTrainer_LeadershipCompetence = 25,
        YouthTrainer_PublicImage = 26,
        YouthTrainer_Expertise = 27,
        YouthTrainer_Composure = 28,
        YouthTrainer_FootballSkills = 29,
        Doctor_Specialist_Tendons = 30,
        Doctor_Specialist_Muscles = 31,
        Doctor_Specialist_Bones = 32,
        Doctor_Specialist_GeneralMedicine = 33,
        Doctor_WonderHealer = 34,
        Doctor_Specialist_BuildUpTendons = 35,
        Doctor_Specialist_BuildUpMuscle = 36,
        Doctor_Specialist_BuildUpBones = 37,
        Doctor_Specialist_BuldUpGeneralMedicine = 38,
        Doctor_GoldenHands = 39,
        Psychologist_KeeperOfHighSpirits = 40,
        Psychologist_Selfcontrol = 41,
        Psychologist_Threehundred = 42,
        Psychologist_Modesty = 43,
        Psychologist_StrengthenPlayer = 44,
        Psychologist_EncouragePlayer = 45,
        Psychologist_WhatWinnersLookLike = 46,
        Psychologist_GoodLoser = 47,
        Psychologist_InciteTeam = 48,
        Psychologist_CheerUpTeam = 49,
        SalesManager_SupplierConnections = 50,
        SalesManager_OrganisationalTalent = 51,
        SalesManager_ProductKnowledge = 52,
        SalesManager_RiskAwareness = 53,
        SalesManager_SalesTalent_Supporter = 54,
        SalesManager_SalesTalent_Fan = 55,
        SalesManager_SalesTalent_Children = 56,
        SalesManager_SalesTalent_Leisure = 57,
        SalesManager_SalesTalent_Textiles = 58,
        SalesManager_SalesTalent_HomeAppliances = 59
    }
}
