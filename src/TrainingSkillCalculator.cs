/*
 * Works out how fast kickers progress toward training a chosen skill and when merits lose
 * progress. SetBonusModifers reads the training facility stage, trainer staff bonuses and design
 * data into fields. Both public update methods call it first, and GetSkillToTrainDuration and
 * RandomlyLossMerit then read those fields. UpdateKickerSkillTrainingProgress adds one step of
 * progress per call to each uninjured kicker's chosen skill, and UpdateKickerSkillLoss rolls for
 * each kicker whether a merit loses part of its progress. Both act on the given club, or on the
 * current user's club when none is passed.
 */
using System.Collections.Generic;
using StadiumSpace;
using UnityEngine;

public class TrainingSkillCalculator
{
    /// <summary>
    /// Duration multipliers indexed by talent level, shifted one entry higher for legendary
    /// kickers.
    /// </summary>
    List<float> _kickerTalentModifiers;
    /// <summary>
    /// Trainer bonuses as fractions of a skill's base duration, already raised by the facility tier
    /// bonus; each stays 0 until SetBonusModifers runs.
    /// </summary>
    float _coTrainerTrainFlawsBonus = 0f;
    float _coTrainerTrainMeritsBonus = 0f;
    float _goalKeeperTrainerTrainFlawsBonus = 0f;
    float _goalKeeperTrainerTrainMeritsBonus = 0f;
    /// <summary>
    /// Extra duration cut applied to every flaw, whatever staff is hired.
    /// </summary>
    float _skillTrainFlawReductionModifier = 0f;
    float _trainingFacilityTierBonus = 0f;
    /// <summary>
    /// Loss chances keyed by exact merit count; element 0 also sets the lowest count at which a
    /// loss roll happens at all.
    /// </summary>
    private KickerAttributesConfig.MeritLoss[] _kickerMeritLossLevels = null;
    /// <summary>
    /// Factor a lost merit's training progress is multiplied by.
    /// </summary>
    private float _meritLossTrainingProgressReduction;

    /// <summary>
    /// Must run before any duration or merit-loss calculation, because those read only the fields
    /// set here. Each staff bonus is scaled by one plus the tier bonus, so a base bonus of 0.2 with
    /// a tier bonus of 0.5 becomes 0.2 + 0.5 × 0.2 = 0.3.
    /// </summary>
    void SetBonusModifers()
    {
        Building _trainingFacility = GameManager.Instance.StadiumMgr.UserStadium
                                                .Buildings[Stadium.BuildingID.TrainingFacility];
        TrainingFacilityBuildingConfig config = _trainingFacility.ConfigContainer.GetBuildingConfig<TrainingFacilityBuildingConfig>(_trainingFacility.CurrentStage);
        _trainingFacilityTierBonus =  config.TrainingStaffBonus;

        _kickerTalentModifiers = GameDesignData.Training.KickerSkillTrainingDurationModifier.Probabilities;

        _coTrainerTrainFlawsBonus = GetTrainFlawsBonus(StaffConfigs.StaffType.CoTrainer);
        _coTrainerTrainFlawsBonus += _trainingFacilityTierBonus * _coTrainerTrainFlawsBonus;

        _coTrainerTrainMeritsBonus = GetTrainMeritsBonus(StaffConfigs.StaffType.CoTrainer);
        _coTrainerTrainMeritsBonus += _trainingFacilityTierBonus * _coTrainerTrainMeritsBonus;

        _goalKeeperTrainerTrainFlawsBonus = GetTrainFlawsBonus(StaffConfigs.StaffType.GoalkeeperTrainer);
        _goalKeeperTrainerTrainFlawsBonus += _trainingFacilityTierBonus * _goalKeeperTrainerTrainFlawsBonus;

        _goalKeeperTrainerTrainMeritsBonus = GetTrainMeritsBonus(StaffConfigs.StaffType.GoalkeeperTrainer);
        _goalKeeperTrainerTrainMeritsBonus += _trainingFacilityTierBonus * _goalKeeperTrainerTrainMeritsBonus;

        _skillTrainFlawReductionModifier = GameDesignData.KickerAttributes.Config.SkillTrainFlawReductionModifier;

        _kickerMeritLossLevels = GameDesignData.KickerAttributes.Config.MeritLossLevels;
        _meritLossTrainingProgressReduction = GameDesignData.KickerAttributes.Config.MeritLossTrainingProgressReduction;
    }

    /// <summary>
    /// Each call adds 1/duration to the progress of the skill in training, so a 10-day duration
    /// adds 0.1. Progress reaching 1 means trained; a negative value counts up toward 0 instead.
    /// </summary>
    public void UpdateKickerSkillTrainingProgress(Club club = null)
    {
        List<Kicker> kickers;
        if (club != null)
        {
            kickers = club.Kickers;
        }
        else
        {
            kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        }

        // Refreshed on every call, so staff or facility changes since the last call take effect.
        SetBonusModifers();

        foreach (Kicker kicker in kickers)
        {
            if (!kicker.Injured)
            {
                KickerSkillObject targetSkill = kicker.Skills.GetSkillToTrain();
                if (targetSkill != null)
                {
                    float skillTrainingProgress = kicker.Skills.GetSkillTrainingProgress(targetSkill.skillID);
                    // The sign is taken before adding, so the target of 0 or 1 depends on where
                    // the skill started.
                    bool skillIsNegative = false;
                    if (skillTrainingProgress < 0f)
                        skillIsNegative = true;

                    float skillToTrainDuration = GetSkillToTrainDuration(kicker, targetSkill);
                    // GetSkillToTrainDuration raises results below 1 to 1; on this branch the
                    // unchanged progress is still written back.
                    if (skillToTrainDuration != 0)
                    {
                        skillTrainingProgress += (1 / skillToTrainDuration);
                    }
                    else
                    {
                        Debug.LogError("Fatal Error: Can't calculate training gain! Division by zero!");
                    }
                    if (skillIsNegative)
                    {
                        // Example: -0.05 plus 0.1 gives 0.05, which is stored as exactly 0, and
                        // the skill to train is set to -1.
                        if (skillTrainingProgress >= 0)
                        {
                            kicker.Skills.SetSkillTrainingProgress(targetSkill.skillID, 0);
                            kicker.Skills.SetSkillToTrain(-1);
                        }
                        else
                        {
                            kicker.Skills.SetSkillTrainingProgress(targetSkill.skillID, skillTrainingProgress);
                        }
                    }
                    else
                    {
                        // Overshoot is clamped, so 0.95 plus 0.1 is stored as 1, not 1.05.
                        if (skillTrainingProgress >= 1f)
                        {
                            kicker.Skills.SetSkillTrainingProgress(targetSkill.skillID, 1f);
                            kicker.Skills.SetSkillToTrain(-1);

                            //Lose merits or not?
                            List<int> merits = kicker.Skills.GetAllMerits();

                            KickerAttributesConfig attributeConfig = GameDesignData.KickerAttributes.Config;
                            // Only when finishing a skill leaves the merit count above element 1
                            // of the boundaries does one random merit lose progress.
                            if (merits.Count > attributeConfig.MeritMaxCountBoundaries[1])
                            {
                                RandomlyLossMerit(kicker,merits);
                            }
                        }
                        else
                        {
                            kicker.Skills.SetSkillTrainingProgress(targetSkill.skillID, skillTrainingProgress);
                        }
                    }
                }
            }
        }
    }

   
    /// <summary>
    /// One random roll per kicker is compared with the chance of the level whose MeritCount equals
    /// the kicker's merit count exactly; a count that matches no level never loses. With a level of
    /// 5 merits at 0.1, a kicker with 5 merits and a roll of 0.08 loses one. Injured kickers are
    /// included here.
    /// </summary>
    public void UpdateKickerSkillLoss(Club club = null)
    {
        List<Kicker> kickers;
        if (club != null)
        {
            kickers = club.Kickers;
        }
        else
        {
            kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        }

        // Needed for the loss levels and the progress reduction factor.
        SetBonusModifers();

        foreach (Kicker kicker in kickers)
        {
            List<int> merits = kicker.Skills.GetAllMerits();
            int meritCount = merits.Count;
            bool looseMerit = false;

            if (_kickerMeritLossLevels != null && merits != null && meritCount >= _kickerMeritLossLevels[0].MeritCount)
            {
                float randomLooseRanking = UnityEngine.Random.value;
                for (int i = 0; i < _kickerMeritLossLevels.Length; i++)
                {
                    if (_kickerMeritLossLevels[i].MeritCount == meritCount)
                    {
                        float likelihood = _kickerMeritLossLevels[i].MeritLossLiklihood;
                        if (randomLooseRanking <= likelihood)
                        {
                            looseMerit = true;
                        }
                    }
                }

                if (looseMerit)
                {
                    RandomlyLossMerit(kicker, merits);
                }
            }
        }
    }

    /// <summary>
    /// Returns the training time in days, at least 1, from fields that SetBonusModifers must
    /// already have set. Goalkeepers use goalkeeper trainer bonuses and everyone else co-trainer
    /// bonuses, and flaws also take the general flaw cut. Every cut is a fraction of the base time,
    /// not of the reduced value: 20 days with a flaw cut of 0.25 and a trainer bonus of 0.3 gives
    /// 20 − 5 − 6 = 9, and a talent modifier of 0.8 makes that 7.2.
    /// </summary>
    public float GetSkillToTrainDuration(Kicker kicker, KickerSkillObject skill)
    {
        float result = skill.TrainingSkillDuration.Days;
        float originalTrainingTime = result;

        if (kicker.Position != Kicker.Positions.Goalkeeper) //Coach train
        {
            if (kicker.HasFlaw(skill.skillID)) //Flaw
            {
                result -= (_skillTrainFlawReductionModifier * originalTrainingTime);
                result -= _coTrainerTrainFlawsBonus * originalTrainingTime;
            }
            else //Merit
            {
                result -= _coTrainerTrainMeritsBonus * originalTrainingTime;
            }
        }
        else //Goalkeeper training
        {
            if (kicker.HasFlaw(skill.skillID))
            {
                result -= (_skillTrainFlawReductionModifier * originalTrainingTime);
                result -= _goalKeeperTrainerTrainFlawsBonus * originalTrainingTime;
            }
            else
            {
                result -= _goalKeeperTrainerTrainMeritsBonus * originalTrainingTime;
            }
        }


        //Kicker talent
        int talentIndex = kicker.Talent != 0 ? kicker.Talent - 1 : 0;
        // Talent 0 and talent 1 both map to index 0; a legendary kicker with talent 3 reads index
        // 3.
        if (kicker.IsLegendary)
        {
            talentIndex += 1;
        }

        result *= _kickerTalentModifiers[talentIndex];
        // The one-day floor keeps each gain in the caller at most 1 and its divisor away from
        // zero.
        if (result < 1f)
        {
            result = 1f;
        }

        return result;
    }

    /// <summary>
    /// Returns the raw merit bonus of the first hired member of the given trainer type, or 0 if
    /// there is none; other types log an error and return 0. SetBonusModifers applies the facility
    /// scaling.
    /// </summary>
    public float GetTrainMeritsBonus(StaffConfigs.StaffType staffType)
    {
        StaffManager staffManager = GameManager.Instance.StaffMgr;
        float result;
        switch (staffType)
        {
            case StaffConfigs.StaffType.CoTrainer:
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                List<Staff> staffMemberList = staffManager.GetStaffMembers(staffType);
                if (staffMemberList != null && staffMemberList.Count > 0)
                {
                    Staff staffMember = staffMemberList[0];
                    // The cast follows the member's own Occupation; any other occupation yields 0.
                    if (staffMember.Occupation == StaffConfigs.StaffType.CoTrainer)
                    {
                        result = ((CoTrainer)staffMember).GetTrainMeritsBonus();
                    }
                    else if (staffMember.Occupation == StaffConfigs.StaffType.GoalkeeperTrainer)
                    {
                        result = ((GoalkeeperTrainer)staffMember).GetTrainMeritsBonus();
                    }
                    else
                    {
                        result = 0f;
                    }
                }
                else
                {
                    result = 0f;
                }
                break;
            default:
                result = 0;
                Debug.LogError("Error: Can't get trainer merit bonus for staff type: " + staffType.ToString() + "! This staff type is not defined for trainer merit skill!");
                break;
        }
        return result;
    }

    /// <summary>
    /// Same lookup as GetTrainMeritsBonus but for the flaw bonus, and again only the first member
    /// counts.
    /// </summary>
    public float GetTrainFlawsBonus(StaffConfigs.StaffType staffType)
    {
        StaffManager staffManager = GameManager.Instance.StaffMgr;
        float result;
        switch (staffType)
        {
            case StaffConfigs.StaffType.CoTrainer:
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                List<Staff> staffMemberList = staffManager.GetStaffMembers(staffType);
                if (staffMemberList != null && staffMemberList.Count > 0)
                {
                    Staff staffMember = staffMemberList[0];
                    if (staffMember.Occupation == StaffConfigs.StaffType.CoTrainer)
                    {
                        result = ((CoTrainer)staffMember).GetTrainFlawsBonus();
                    }
                    else if (staffMember.Occupation == StaffConfigs.StaffType.GoalkeeperTrainer)
                    {
                        result = ((GoalkeeperTrainer)staffMember).GetTrainFlawsBonus();
                    }
                    else
                    {
                        result = 0f;
                    }
                }
                else
                {
                    result = 0f;
                }
                break;
            default:
                result = 0;
                Debug.LogError("Error: Can't get trainer flaw bonus for staff type: " + staffType.ToString() + "! This staff type is not defined for trainer merit skill!");
                break;
        }
        return result;
    }

    /// <summary>
    /// Picks one merit at random and multiplies its progress by the loss factor, so progress 1 with
    /// a factor of 0.6 becomes 0.6. The list holds skill IDs and must not be empty; both callers
    /// first check the merit count against a threshold.
    /// </summary>
    void RandomlyLossMerit(Kicker kicker, List<int> merits)
    {
        int merit = merits[UnityEngine.Random.Range(0, merits.Count)];
        float trainingProgress = kicker.Skills.GetSkillTrainingProgress(merit);
        trainingProgress *= _meritLossTrainingProgressReduction;
        kicker.Skills.SetSkillTrainingProgress(merit, trainingProgress);
    }

    /// <summary>
    /// Divides days by ten, so 30 days become 3.
    /// </summary>
    float TestTrainingDurationOverride(int days)
    {
        return (float)days / 10;
    }

    /// <summary>
    /// Multiplies a chance by five, so 0.1 becomes 0.5.
    /// </summary>
    float TestSkillLossLiklihood(float likelihood)
    {
        return likelihood * 5;
    }
}
