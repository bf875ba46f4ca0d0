/*
 * Works out a player's daily training gains in stamina and freshness, plus the team mood and trust
 * points that go to the club, from fractional "chance" values. UpdateClubRelatedVariables,
 * UpdateCurrentDay and UpdateUserClubID must run before TrainKicker, because they cache the club,
 * the day sums for its training week, the staff skill flags, the manager talent modifier and the
 * facility flag. For each attribute TrainKicker starts from the cached day sum and adds trait,
 * talent and staff terms. It then scales the total by a status and an intensity factor and adds
 * special training and camp bonuses. ConvertChanceToPoints turns the result into whole points,
 * which are written to the player and the club and also collected in a result struct that is
 * reused on every call.
 */
using Enums.Training;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainingAttributeCalculator
{
    /// <summary>
    /// Loaded again by each UpdateClubRelatedVariables call and used only to set the four skill
    /// flags below.
    /// </summary>
    private List<Staff> clubStaffMembers = new();
    private List<Staff> clubStaminaTrainers = new();
    private Club currentClub;
    private TrainingWeek currentTrainingWeek;
    private TrainingWeek currentTrainingWeekU23;
    private TrainingCamp currentTrainingCamp;
    /// <summary>
    /// Count of stamina trainers, cached so GetStaminaTrainerCountModifier can map it to a bonus
    /// without asking the staff manager again.
    /// </summary>
    private int staminaTrainerCount;
    private TrainingInfluences trainingInfl;
    /// <summary>
    /// Set by UpdateUserClubID; when it matches currentClub.ID, the club being trained is the
    /// user's, which enables the week-start status roll and the per-player intensity lookup.
    /// </summary>
    private int UserClubID;
    private DayOfWeek currentDay;
    private GameManager gm;

    /// <summary>
    /// Flags set from the staff list in UpdateClubRelatedVariables; each adds a fixed skill bonus
    /// to the stamina or freshness chance.
    /// </summary>
    private bool hasCoTrainAndStamSkill = false;
    private bool hasGKCoTrainAndStamSkill = false;
    private bool hasCoTrainAndFreshSkill = false;
    private bool hasGKCoTrainAndFreshSkill = false;
    private float managerTalentModifier;
    private bool isTrainingFacilityAvailable;
    /// <summary>
    /// Scratch value written on every ConvertChanceToPoints call; it holds nothing meaningful
    /// between calls.
    /// </summary>
    private int chancePoints;

    /// <summary>
    /// Per-day base chances cached from the current training week's units, so every player trained
    /// that day starts from the same sums.
    /// </summary>
    private float staminaSum;
    private float freshnessSum;
    private float moodSum;
    private float teamWorkSum;

    private System.Random rand;
    /// <summary>
    /// One result instance reused across TrainKicker calls; each call for an uninjured player
    /// overwrites four of its fields before returning a copy.
    /// </summary>
    private TrainingResult cTR;

    /// <summary>
    /// Whole-point gains from one TrainKicker call; being a struct, callers get a copy that later
    /// calls do not change.
    /// </summary>
    public struct TrainingResult
    {
        public int StaminaGain;
        public int FreshnessGain;
        public int MotivationGain;
        public int TeamTrustGain;
        public int TeamMoodGain;
    }
    
    /// <summary>
    /// Seeds the random source with the millisecond part of the current time, so every
    /// probabilistic roll below draws from this one generator.
    /// </summary>
    public TrainingAttributeCalculator(GameManager gm, TrainingInfluences trainingInfluences)
    {
        this.gm = gm;
        this.trainingInfl = trainingInfluences;
        rand = new System.Random(DateTime.Now.Millisecond);
    }

    /// <summary>
    /// Applies one day's training to a player and returns the gains. Injured players gain nothing;
    /// if the day is the week start, their status is set to Injured, and the returned struct still
    /// holds the values from the last computation.
    /// </summary>
    public TrainingResult TrainKicker(Kicker k, bool isTopEleven, bool trainU23 = false)
    {
        // The week-start path runs only when currentDay is Sunday and the club in training is the
        // user's; only there is a new status rolled and stored on the player.
        bool mondayTrainingStartTime = (currentDay == DayOfWeek.Sunday);
        bool userClubIsInTraining = (UserClubID == currentClub.ID);

        // Setting BuildUp intensity before any calculation makes GetIntensityModifier read BuildUp
        // for this player, at least when it looks up the user club's per-player intensities.
        if(k.InBuildUp)
        {
            GameManager.Instance.TrainingMgr2.SetTrainingIntensityForKicker(k, TrainingEnums.TrainingIntensities.BuildUp);
        }

        if (k.Injured == false)
        {
            int staminaPoints;
            TrainingInfluences.Type tempTooltipValue;
            if (mondayTrainingStartTime && userClubIsInTraining)
            {
                // The U23 flag only picks which week feeds the special training check. The base
                // sums were computed from the main week in UpdateClubRelatedVariables.
                staminaPoints = CalculateStaminaPointsWeekStart(k, isTopEleven, trainU23 ? this.currentTrainingWeekU23 : this.currentTrainingWeek, out tempTooltipValue);
                cTR.StaminaGain = staminaPoints;
                k.Stamina += staminaPoints;
                // The rolled status is kept on the player, so later days in CalculateStaminaPoints
                // reuse it through the influence multiplier instead of rolling again.
                k.KickerStatus = tempTooltipValue;                
            }
            else
            {
                staminaPoints = CalculateStaminaPoints(k, trainU23 ? this.currentTrainingWeekU23 : this.currentTrainingWeek);
                cTR.StaminaGain = staminaPoints;
                k.Stamina += staminaPoints;
            }
            int freshnessPoints = CalculateFreshnessPoints(k, trainU23 ? this.currentTrainingWeekU23 : this.currentTrainingWeek);
            cTR.FreshnessGain = freshnessPoints;
            k.Freshness += freshnessPoints;

            // Mood and trust points are drawn separately for every uninjured player trained, so
            // the club totals grow once per player call and are not bounded here.
            int teamMoodPoints = ConvertChanceToPoints(moodSum);
            cTR.TeamMoodGain = teamMoodPoints;
            int teamWorkPoints = ConvertChanceToPoints(teamWorkSum);
            cTR.TeamTrustGain = teamWorkPoints;
            currentClub.MoodBonus += teamMoodPoints;
            currentClub.TeamTrust += teamWorkPoints;

            // Clamps both attributes to 0..100 after adding the gains, so a gain of 8 at stamina
            // 97 leaves 100 and a loss below zero stops at 0.
            k.Stamina = k.Stamina < 0 ? 0 : k.Stamina > 100 ? 100 : k.Stamina;
            k.Freshness = k.Freshness < 0 ? 0 : k.Freshness > 100 ? 100 : k.Freshness;

            return cTR;
        }
        else if(mondayTrainingStartTime)
        {
            k.KickerStatus = TrainingInfluences.Type.Injured;
        }

        return cTR;
    }

    /// <summary>
    /// Prepares the calculator for one club and day. It must run again whenever the club, week,
    /// camp or current training day changes, because the sums and flags below are cached from these
    /// inputs.
    /// </summary>
    public void UpdateClubRelatedVariables(Club club, TrainingWeek tw, TrainingWeek twU23 = null, TrainingCamp tc = null)
    {
        currentClub = club;
        this.currentTrainingWeek = tw;
        // A null U23 week keeps the previous U23 week instead of clearing it, unlike tc, which is
        // always overwritten.
        if (twU23 != null)
        {
            this.currentTrainingWeekU23 = twU23;
        }
        currentTrainingCamp = tc;

        // All four day sums come from the main week tw, read at the week's current training day.
        staminaSum = GetTrainingDayUnitStaminaSum(tw);
        freshnessSum = GetTrainingDayUnitFreshnessSum(tw);
        moodSum = GetTrainingDayUnitTeamMoodSum(tw);
        teamWorkSum = GetTrainingDayUnitTeamWorkSum(tw);

        clubStaffMembers = gm.StaffMgr.GetAllStaffMembers();
        clubStaminaTrainers = gm.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.StaminaTrainer);
        staminaTrainerCount = clubStaminaTrainers.Count;

        // The flags are cleared first so skills from a previously processed staff list do not
        // carry over.
        hasCoTrainAndStamSkill = false;
        hasGKCoTrainAndStamSkill = false;
        hasCoTrainAndFreshSkill = false;
        hasGKCoTrainAndFreshSkill = false;
        // The branches are checked in order and each staff member sets at most one flag, so a
        // co-trainer with both skills sets only the stamina flag.
        foreach (Staff staff in clubStaffMembers)
        {
            if (staff.Occupation == StaffConfigs.StaffType.CoTrainer && staff.HasSkill(StaffSkillIDs.SkillID.Trainer_Grinding))
            {
                hasCoTrainAndStamSkill = true;
            }
            else if(staff.Occupation == StaffConfigs.StaffType.CoTrainer && staff.HasSkill(StaffSkillIDs.SkillID.Trainer_StrainControl))
            {
                hasCoTrainAndFreshSkill = true;
            }
            else if (staff.Occupation == StaffConfigs.StaffType.GoalkeeperTrainer && staff.HasSkill(StaffSkillIDs.SkillID.Trainer_Grinding))
            {
                hasGKCoTrainAndStamSkill = true;
            }
            else if (staff.Occupation == StaffConfigs.StaffType.GoalkeeperTrainer && staff.HasSkill(StaffSkillIDs.SkillID.Trainer_StrainControl))
            {
                hasGKCoTrainAndFreshSkill = true;
            }
        }

        managerTalentModifier = GetManagerTalentModifier();

        // The facility counts from stage 4 up; when present it scales every staff-based modifier
        // by 1 plus TierFourTrainingBuildingAvailableMod.
        isTrainingFacilityAvailable = (gm.StadiumMgr.UserStadium.GetCurrentTrainingFacilityStageInt() >= 4);
    }

    /// <summary>
    /// Replaces only the week reference; the daily sums cached by UpdateClubRelatedVariables keep
    /// their values until that method runs again.
    /// </summary>
    public void UpdateTrainingWeek(TrainingWeek tw)
    {
        this.currentTrainingWeek = tw;
    }

    public void UpdateCurrentDay(DayOfWeek day)
    {
        currentDay = day;
    }

    public void UpdateUserClubID (Club userClub)
    {
        UserClubID = userClub.ID;
    }

    /// <summary>
    /// Same pipeline as CalculateStaminaPoints, except that a fresh status roll replaces the stored
    /// influence. Example: sum 2, trait 0.1 and other additions 0 give 2.1; a status of 0.2 makes
    /// it 2.52 before the intensity scaling.
    /// </summary>
    private int CalculateStaminaPointsWeekStart(Kicker k, bool isTopEleven, TrainingWeek tw, out TrainingInfluences.Type kickerStatus)
    {
        float chance = staminaSum;
        chance += GetTraitModifier(k);
        chance += this.managerTalentModifier;
        chance += GetStaminaTrainerCountModifier();
        chance += GetStaffSkillStaminaModifier();
        // Additive terms are summed before this, so the status factor scales the day sum and every
        // staff and talent bonus together.
        chance *= 1 + GetStatusModifier(k, isTopEleven, out kickerStatus);
        // The intensity factor is chosen from the sign of the chance at this point, so a negative
        // total picks the negative intensity set.
        chance *= 1 + GetIntensityModifier(k, chance);
        chance += SpecialTrainingModifier(k, tw);
        // Either branch adds one point of chance; at stamina 50 or more it also costs one
        // motivation.
        if(k.SpecialTraining)
        {
            if(k.Stamina < 50)
            {
                chance += 1;
            }
            else
            {
                chance += 1;
                k.Motivation -= 1;
            }
        }        
        chance += GetTrainingCampModifier();
        return ConvertChanceToPoints(chance);
    }

    private int CalculateStaminaPoints(Kicker k, TrainingWeek tw)
    {
        float chance = staminaSum;
        chance += GetTraitModifier(k);
        chance += this.managerTalentModifier;
        chance += GetStaminaTrainerCountModifier();
        chance += GetStaffSkillStaminaModifier();
        // Uses the status stored on the player at week start instead of rolling again.
        chance *= 1 + trainingInfl.GetTrainingInfluenceMultiplicator(k.KickerStatus);
        chance *= 1 + GetIntensityModifier(k, chance);
        chance += SpecialTrainingModifier(k, tw);
        chance += GetTrainingCampModifier();
        return ConvertChanceToPoints(chance);
    }

    /// <summary>
    /// Freshness uses only the day sum, freshness staff skills, intensity, special training and
    /// camp terms, with no trait, talent, trainer count or status.
    /// </summary>
    private int CalculateFreshnessPoints(Kicker k, TrainingWeek tw)
    {
        float chance = freshnessSum;
        chance += GetStaffSkillFreshnessModifier();
        chance *= 1 + GetIntensityModifier(k, chance);
        chance += SpecialTrainingModifier(k, tw);
        chance += GetTrainingCampModifier();
        return ConvertChanceToPoints(chance);
    }

    /// <summary>
    /// Turns a fractional expected gain into whole points by probabilistic rounding. The integer
    /// part is always granted, and the fraction is the chance of one more point in the direction of
    /// the sign. Example: 2.3 gives 2 points, or 3 with chance 0.3. For -1.4, the magnitude of the
    /// remainder is used, so -1.4 yields -1, or -2 with chance 0.4.
    /// </summary>
    private int ConvertChanceToPoints(float normalizedChance)
    {
        chancePoints = (int)normalizedChance;
        // Float % keeps the sign of the dividend (-1.4 % 1 is -0.4), so Abs turns it into a
        // probability and Sign decides whether the extra point is added or taken away.
        if (rand.NextDouble() < System.Math.Abs(normalizedChance % 1))
        {
            chancePoints += System.Math.Sign(normalizedChance);
        }
        return chancePoints;
    }

    /// <summary>
    /// Returns +0.1 for the good side of the hardworking/lazy trait, -0.1 for the bad side and 0
    /// when the player has neither.
    /// </summary>
    private float GetTraitModifier(Kicker k)
    {
        KickerTraitObject hardOrLazyTrait = k.GetTrait(TrainingEnums.KickerTraits.HardworkingOrLazy);
        if (hardOrLazyTrait != null)
        {
            if (hardOrLazyTrait.IsGoodTrait)
            {
                return 0.1f;
            }
            else
            {
                return -0.1f;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Rolls one die and tests the influences in a fixed order; the first that matches sets the
    /// status and returns its multiplier. Threshold cases scale with distance: threshold 50,
    /// motivation 30 and probability 1 give (50-30)*1*0.01 = 0.2, so a roll below 0.2 marks the
    /// player Unmotivated.
    /// </summary>
    private float GetStatusModifier(Kicker k, bool isTopEleven, out TrainingInfluences.Type reasonForBetterOrWorsePerf)
    {
        double rollDie = rand.NextDouble();
        bool participatedInLastOfficialMatch = k.HasKickerParticipatedInLastOfficialMatch();
        // Scales the distance-times-probability products down by 100 so they can be compared with
        // a roll in [0,1).
        float trainingModifierHelper = 0.01f;

        if (k.Motivation < this.trainingInfl.MotivationTreshold && rollDie < (trainingInfl.MotivationTreshold - k.Motivation) * trainingInfl.UnMotivatedProbability * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.Unmotivated;
            return trainingInfl.UnMotivatedMultiplicator;
        }
        else if (k.Motivation >= trainingInfl.MotivationTreshold && rollDie < (k.Motivation - trainingInfl.MotivationTreshold) * trainingInfl.MotivatedProbability * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.Motivated;
            return trainingInfl.MotivatedMultiplicator;
        }
        else if (k.Freshness < this.trainingInfl.RestTreshold && rollDie < (trainingInfl.RestTreshold - k.Freshness) * trainingInfl.TiredProbability * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.Tired;
            return trainingInfl.TiredMultiplicator;
        }
        else if (k.Freshness >= trainingInfl.RestTreshold && rollDie < (k.Freshness - trainingInfl.RestTreshold) * trainingInfl.RestedProbability * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.Rested;
            return trainingInfl.RestedMultiplicator;
        }
        else if (k.Stamina < this.trainingInfl.FitnessTreshold && rollDie < (trainingInfl.FitnessTreshold - k.Stamina) * trainingInfl.NotFitProbability * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.NotFit;
            return trainingInfl.NotFitMultiplicator;
        }
        else if (k.Stamina >= trainingInfl.FitnessTreshold && rollDie < (k.Stamina - trainingInfl.FitnessTreshold) * trainingInfl.FitProbability * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.Fit;
            return trainingInfl.FitMultiplicator;
        }
        else if (participatedInLastOfficialMatch == false && isTopEleven && rollDie < trainingInfl.WantsToPlayProbability)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.WantsToPlay;
            return trainingInfl.WantsToPlayMultiplicator;
        }
        else if (participatedInLastOfficialMatch == true && isTopEleven == false && rollDie < trainingInfl.WillPlayProbability)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.WillPlay;
            return trainingInfl.WillPlayMultiplicator;
        }
        else if (currentClub.Mood < this.trainingInfl.MoodTreshold && rollDie < Math.Abs(currentClub.Mood) * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.BadMood;
            return trainingInfl.BadMoodMultiplicator;
        }
        else if (currentClub.Mood >= trainingInfl.MoodTreshold && rollDie < currentClub.Mood * trainingModifierHelper)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.GoodMood;
            return trainingInfl.GoodMoodMultiplicator;
        }
        else if (k.Motivation < this.trainingInfl.TransferTreshold && rollDie < trainingInfl.TransferProbability)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.WantsToTransfer;
            return trainingInfl.TransferMultiplicator;
        }
        else if (rollDie < trainingInfl.PrivateProblemProbability)
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.PrivateProblems;
            return trainingInfl.PrivateProblemMultiplicator;
        }
        else
        {
            reasonForBetterOrWorsePerf = TrainingInfluences.Type.NoInfluence;
            return 0f;
        }
    }

    /// <summary>
    /// Adds the bonus of each unlocked tier-three talent, raised by a tier-five percentage when
    /// that talent is unlocked, and returns the total divided by 100. Example: bonus 10, tier-five
    /// base 5 at level 2 gives 10 + 10*(5*2/100) = 11, so 0.11.
    /// </summary>
    private float GetManagerTalentModifier()
    {
        Career.Talent trainer1_one = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Trainer, Career.ManagerTalentEnums.Tier.Three, 0);
        Career.Talent trainer1_two = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Trainer, Career.ManagerTalentEnums.Tier.Three, 1);
        Career.Talent trainer2 = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Trainer, Career.ManagerTalentEnums.Tier.Five, 0);

        Career.Talent charismatic1 = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Charismatic, Career.ManagerTalentEnums.Tier.Three, 0);
        Career.Talent charismatic2 = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Charismatic, Career.ManagerTalentEnums.Tier.Five, 0);

        float talentModifier = 0f;
        if (trainer1_one.Unlocked)
        {
            talentModifier += trainer1_one.BonusValue + (trainer2.Unlocked ? ((trainer1_one.BonusValue) * (trainer2.GetBonusValueAtLevel(0) * trainer2.CurrentLevel / 100f)) : 0);
        }
            
        if (trainer1_two.Unlocked)
        {
            talentModifier += trainer1_two.BonusValue + (trainer2.Unlocked ? ((trainer1_two.BonusValue) * (trainer2.GetBonusValueAtLevel(0) * trainer2.CurrentLevel / 100f)) : 0);
        }
            
        if (charismatic1.Unlocked)
        {
            talentModifier += charismatic1.BonusValue + (charismatic2.Unlocked ? ((charismatic1.BonusValue) * (charismatic2.GetBonusValueAtLevel(0) * charismatic2.CurrentLevel / 100f)) : 0);
        }
            
        talentModifier /= 100f;

        return talentModifier;
    }

    /// <summary>
    /// Maps the number of stamina trainers to a configured bonus; zero trainers give 0 and more
    /// than five share one value.
    /// </summary>
    private float GetStaminaTrainerCountModifier()
    {
        float staffMultiplier = 0f;
        if (staminaTrainerCount > 0)
        {
            if (staminaTrainerCount > 5)
            {
                staffMultiplier = trainingInfl.MoreThanFiveAvailable;
            }
            else
            {
                switch (staminaTrainerCount)
                {
                    case 1:
                        staffMultiplier = trainingInfl.OneTrainerAvailable;
                        break;
                    case 2:
                        staffMultiplier = trainingInfl.TwoTrainersAvailable;
                        break;
                    case 3:
                        staffMultiplier = trainingInfl.TwoTrainersAvailable;
                        break;
                    case 4:
                        staffMultiplier = trainingInfl.FourTrainersAvailable;
                        break;
                    case 5:
                        staffMultiplier = trainingInfl.FiveTrainersAvailable;
                        break;

                }
            }
        }

        // The facility bonus multiplies, so it adds nothing when there are no trainers.
        staffMultiplier = isTrainingFacilityAvailable ? staffMultiplier * (1 + trainingInfl.TierFourTrainingBuildingAvailableMod) : staffMultiplier;

        return staffMultiplier;

    }

    /// <summary>
    /// The co-trainer and goalkeeper-trainer bonuses add up when both flags are set, and the
    /// facility factor then scales the sum.
    /// </summary>
    private float GetStaffSkillStaminaModifier()
    {
        float staffMultiplier = 0f;
        if(hasCoTrainAndStamSkill)
        {
            staffMultiplier += trainingInfl.CoTrainerStaminaSkillMod;
        }

        if(hasGKCoTrainAndStamSkill)
        {
            staffMultiplier += trainingInfl.GKTrainerStaminaSkillMod;
        }

        staffMultiplier = isTrainingFacilityAvailable ? staffMultiplier * (1 + trainingInfl.TierFourTrainingBuildingAvailableMod) : staffMultiplier;

        return staffMultiplier;
    }

    private float GetStaffSkillFreshnessModifier()
    {
        float staffMultiplier = 0f;
        if (hasCoTrainAndFreshSkill)
        {
            staffMultiplier += trainingInfl.CoTrainerFreshnessSkillMod;
        }

        if (hasGKCoTrainAndFreshSkill)
        {
            staffMultiplier += trainingInfl.GKTrainerFreshnessSkillMod;
        }

        staffMultiplier = isTrainingFacilityAvailable ? staffMultiplier * (1 + trainingInfl.TierFourTrainingBuildingAvailableMod) : staffMultiplier;

        return staffMultiplier;
    }

    /// <summary>
    /// Picks the positive or negative modifier for the player's intensity from the sign of the
    /// chance built so far, then adds talent times a per-intensity factor. Clubs other than the
    /// user's are always treated as Normal intensity.
    /// </summary>
    private float GetIntensityModifier(Kicker k, float currentChance)
    {
        int sign = System.Math.Sign(currentChance);
        float returnMod = 0;
        TrainingEnums.TrainingIntensities intensity = (TrainingEnums.TrainingIntensities)((currentClub.ID == UserClubID) ? (int)GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[k.ID] : (int)TrainingEnums.TrainingIntensities.Normal);

        if (sign >= 0)
        {
            switch (intensity)
            {
                case TrainingEnums.TrainingIntensities.Easy:
                    returnMod = trainingInfl.EasyPositiveMod + (k.Talent * trainingInfl.EasyTalentMod);
                    break;
                case TrainingEnums.TrainingIntensities.Normal:
                    returnMod = trainingInfl.NormalPositiveMod + (k.Talent * trainingInfl.NormalTalentMod);
                    break;
                case TrainingEnums.TrainingIntensities.Hard:
                    returnMod = trainingInfl.HardPositiveMod + (k.Talent * trainingInfl.HardTalentMod);
                    break;
                case TrainingEnums.TrainingIntensities.BuildUp:
                    returnMod = trainingInfl.BuildUpPositiveMod + (k.Talent * trainingInfl.BuildUpTalentMod);
                    break;
            }
        }
        else
        {
            switch (intensity)
            {
                case TrainingEnums.TrainingIntensities.Easy:
                    returnMod = trainingInfl.EasyNegativeMod + (k.Talent * trainingInfl.EasyTalentMod);
                    break;
                case TrainingEnums.TrainingIntensities.Normal:
                    returnMod = trainingInfl.NormalNegativeMod + (k.Talent * trainingInfl.NormalTalentMod);
                    break;
                case TrainingEnums.TrainingIntensities.Hard:
                    returnMod = trainingInfl.HardNegativeMod + (k.Talent * trainingInfl.HardTalentMod);
                    break;
                case TrainingEnums.TrainingIntensities.BuildUp:
                    returnMod = trainingInfl.BuildUpNegativeMod + (k.Talent * trainingInfl.BuildUpTalentMod);
                    break;
            }
        }

        return returnMod;
    }

    /// <summary>
    /// Returns 0 without a camp. Otherwise the condition adds 0.1 to 0.5 and food, freedom and
    /// control each add or take 0.1. The total is clamped to 0..1, so Scandalous with three
    /// negative settings gives -0.2 and ends at 0.
    /// </summary>
    private float GetTrainingCampModifier()
    {
        float retVal = 0;

        if(currentTrainingCamp != null)
        {
            // Camp quality comes from the global camp manager, not from currentTrainingCamp, which
            // only decides whether the bonus applies.
            TrainingCampManager.AttributeRelevantData campManagerData = GameManager.Instance.TrainingCampMgr.GetAttributeTrainingRelevantData();
            switch (campManagerData.CampCondition)
            {
                case TrainingCampContainer.CampCondition.Scandalous:
                    retVal += 0.1f;
                    break;
                case TrainingCampContainer.CampCondition.Bad:
                    retVal += 0.2f;
                    break;
                case TrainingCampContainer.CampCondition.Acceptable:
                    retVal += 0.3f;
                    break;
                case TrainingCampContainer.CampCondition.Good:
                    retVal += 0.4f;
                    break;
                case TrainingCampContainer.CampCondition.Perfect:
                    retVal += 0.5f;
                    break;
                default:
                    break;
            }
            switch (campManagerData.CampFoodState)
            {
                case TrainingCampManager.CampFoodStates.FastFood:
                    retVal += -0.1f;
                    break;
                case TrainingCampManager.CampFoodStates.Healthy:
                    retVal += 0.1f;
                    break;
                default:
                    break;
            }
            switch (campManagerData.CampFreedomState)
            {
                case TrainingCampManager.CampFreedomStates.OpenEnd:
                    retVal += -0.1f;
                    break;
                case TrainingCampManager.CampFreedomStates.Sandman:
                    retVal += 0.1f;
                    break;
                default:
                    break;
            }
            switch (campManagerData.CampControlState)
            {
                case TrainingCampManager.CampControlStates.LongLeash:
                    retVal += -0.1f;
                    break;
                case TrainingCampManager.CampControlStates.Barracks:
                    retVal += 0.1f;
                    break;
                default:
                    break;
            }
        }


        return Math.Clamp(retVal, 0, 1);
    }

    /// <summary>
    /// Adds 1 point of chance, or 2 when the double-points roll succeeds, but only for the player
    /// named in the week's special training slot whose form is below 75.
    /// </summary>
    private int SpecialTrainingModifier(Kicker k, TrainingWeek tw)
    {
        int retVal = 0;
        if(k.ID == tw.KickerIDInSpecialTraining && k.Form < 75)
        {
            retVal += SpecialTrainedKickerShouldGetDoublePoints() ? 2 : 1;
        }

        return retVal;
    }

    /// <summary>
    /// The chance is the sum of the tier-one bonus and the tier-five base times its level, read as
    /// a percent. Example: bonus 10, base 5 at level 2 gives (10 + 10) * 0.01 = 0.2.
    /// </summary>
    private bool SpecialTrainedKickerShouldGetDoublePoints()
    {
        Career.Talent oneB = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Trainer, Career.ManagerTalentEnums.Tier.One, 0);
        Career.Talent fiveA = gm.ManagerTalentMgr.GetManagerTalent(Career.ManagerTalentEnums.Tree.Trainer, Career.ManagerTalentEnums.Tier.Five, 0);

        float chance = (oneB.BonusValue + fiveA.GetBonusValueAtLevel(0) * fiveA.CurrentLevel) * 0.01f;

        return rand.NextDouble() < chance;
    }

    /// <summary>
    /// Sums the stamina chance of the current day's units and returns 0 when no week is set or the
    /// day is a weekend. A unit whose category matches the camp focus counts double, so units of
    /// 0.5 and 0.3 with the first matching give 1.3.
    /// </summary>
    private float GetTrainingDayUnitStaminaSum(TrainingWeek tw)
    {
        if(tw.TrainingWeekID == TrainingIDSystem.TrainingWeeks.None || tw.GetCurrentTrainingDay().Day == DayOfWeek.Saturday || tw.GetCurrentTrainingDay().Day == DayOfWeek.Sunday)
        {
            return 0f;
        }


        float sumVal = 0;
        float chance;
        TrainingIDSystem.TrainingAspects? campFocus = null;
        if (currentTrainingCamp != null)
        {
            campFocus = currentTrainingCamp.CampFocus;
        }

        foreach (var unitData in tw.GetTrainingUnitsCurrentDay())
        {
            chance = unitData.Unit.StaminaChance;
            if (campFocus != null)
            {
                TrainingIDSystem.TrainingAspects? unitCategory = unitData.Unit.UnitCategory;
                if (campFocus == unitCategory)
                {
                    chance *= 2;
                }
            }
            sumVal += chance;
        }

        return sumVal;
    }

    /// <summary>
    /// Same as the stamina sum, but over each unit's freshness chance.
    /// </summary>
    private float GetTrainingDayUnitFreshnessSum(TrainingWeek tw)
    {
        if (tw.TrainingWeekID == TrainingIDSystem.TrainingWeeks.None || tw.GetCurrentTrainingDay().Day == DayOfWeek.Saturday || tw.GetCurrentTrainingDay().Day == DayOfWeek.Sunday)
        {
            return 0f;
        }


        float sumVal = 0;
        float chance;
        TrainingIDSystem.TrainingAspects? campFocus = null;
        if (currentTrainingCamp != null)
        {
            campFocus = currentTrainingCamp.CampFocus;
        }

        foreach (var unitData in tw.GetTrainingUnitsCurrentDay())
        {
            chance = unitData.Unit.FreshnessChance;
            if (campFocus != null)
            {
                TrainingIDSystem.TrainingAspects? unitCategory = unitData.Unit.UnitCategory;
                if (campFocus == unitCategory)
                {
                    chance *= 2;
                }
            }
            sumVal += chance;
        }

        return sumVal;
    }

    /// <summary>
    /// Takes only the first mood-and-teamwork unit of the motivation exercise kind on the current
    /// day; count stops any later matches from adding, so at most one unit contributes.
    /// </summary>
    private float GetTrainingDayUnitTeamMoodSum(TrainingWeek tw)
    {
        if (tw.TrainingWeekID == TrainingIDSystem.TrainingWeeks.None || tw.GetCurrentTrainingDay().Day == DayOfWeek.Saturday || tw.GetCurrentTrainingDay().Day == DayOfWeek.Sunday)
        {
            return 0f;
        }


        float sumVal = 0;
        int count = 0;
        float chance;
        TrainingIDSystem.TrainingAspects? campFocus = null;
        if (currentTrainingCamp != null)
        {
            campFocus = currentTrainingCamp.CampFocus;
        }

        foreach (var unitData in tw.GetTrainingUnitsCurrentDay())
        {
            if (unitData.Unit.GetType() == typeof(TrainingUnit_TeamWorkMood) && unitData.Unit.UnitType == TrainingIDSystem.TrainingUnits.MotivationExercises && count < 1)
            {
                TrainingUnit_TeamWorkMood workMood = (TrainingUnit_TeamWorkMood)unitData.Unit;
                chance = workMood.TeamMoodChance;
                if (campFocus != null)
                {
                    TrainingIDSystem.TrainingAspects? unitCategory = workMood.UnitCategory;
                    if (campFocus == unitCategory)
                    {
                        chance *= 2;
                    }
                }
                sumVal += chance;
                count++;
            }
        }

        return sumVal;
    }

    /// <summary>
    /// Like the mood sum, but takes the first social engagement unit, so at most one unit adds to
    /// the teamwork chance.
    /// </summary>
    private float GetTrainingDayUnitTeamWorkSum(TrainingWeek tw)
    {
        if (tw.TrainingWeekID == TrainingIDSystem.TrainingWeeks.None || tw.GetCurrentTrainingDay().Day == DayOfWeek.Saturday || tw.GetCurrentTrainingDay().Day == DayOfWeek.Sunday)
        {
            return 0f;
        }

        float sumVal = 0;
        int count = 0;
        float chance;
        TrainingIDSystem.TrainingAspects? campFocus = null;
        if (currentTrainingCamp != null)
        {
            campFocus = currentTrainingCamp.CampFocus;
        }

        foreach (var unitData in tw.GetTrainingUnitsCurrentDay())
        {
            if (unitData.Unit.GetType() == typeof(TrainingUnit_TeamWorkMood) && unitData.Unit.UnitType == TrainingIDSystem.TrainingUnits.SocialEngagement && count < 1)
            {
                TrainingUnit_TeamWorkMood workMood = (TrainingUnit_TeamWorkMood)unitData.Unit;
                chance = workMood.TeamMoodChance;
                if (campFocus != null)
                {
                    TrainingIDSystem.TrainingAspects? unitCategory = workMood.UnitCategory;
                    if (campFocus == unitCategory)
                    {
                        chance *= 2;
                    }
                }
                sumVal += chance;
                count++;
            }
        }

        return sumVal;
    }
}
