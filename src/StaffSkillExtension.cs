/// <summary>
/// Add a function that returns the number for the skill, that returns the bonus that it gives based on the skill level.
/// </summary>
public static class StaffSkillExtension
{

    #region --Trainer.Trainer--
    #region --HardWorker--

    /// <summary>
    /// Skill index 0 in an occupation's skill list, used by both trainer kinds.
    /// </summary>
    public static int GetTrainFlawsID()
    {
        return 0;
    }

    /// <summary>
    /// Skill index 1, the second entry of the occupation's skill list.
    /// </summary>
    public static int GetTrainMeritsID()
    {
        return 1;
    }

    /// <summary>
    /// Returns the first bonus value of skill 0 from the list for this trainer's occupation, or 0
    /// when the trainer lacks that skill.
    /// </summary>
    public static float GetTrainFlawsBonus(this CoTrainer coTrainer)
    {
        float trainQualityModification = 0;
        int id = GetTrainFlawsID(coTrainer);
        if (coTrainer.HasSkill(id))
        {
            trainQualityModification = GameDesignData.Staff.GetStaffSkillList(coTrainer.Occupation).SkillList[id].BonusValues[0].value;
        }
        return trainQualityModification;
    }

    /// <summary>
    /// Same lookup as the flaws bonus, but for skill index 1.
    /// </summary>
    public static float GetTrainMeritsBonus(this CoTrainer coTrainer)
    {
        float trainiAdjustmentChanceModification = 0;
        int id = GetTrainMeritsID(coTrainer);
        if (coTrainer.HasSkill(id))
        {
            trainiAdjustmentChanceModification = GameDesignData.Staff.GetStaffSkillList(coTrainer.Occupation).SkillList[id].BonusValues[0].value;
        }
        return trainiAdjustmentChanceModification;
    }

    /// <summary>
    /// Ignores the trainer and returns the fixed index, so every CoTrainer reads the same slots.
    /// </summary>
    public static int GetTrainFlawsID(this CoTrainer coTrainer)
    {
        return GetTrainFlawsID();
    }

    public static int GetTrainMeritsID(this CoTrainer coTrainer)
    {
        return GetTrainMeritsID();
    }

    #endregion
    #endregion

    #region --GoalkeeperTrainer.Trainer--
    #region --MagicHands--

    /// <summary>
    /// Same lookup for goalkeeper trainers; the index comes from the shared constant, so the value
    /// depends only on the occupation's skill list.
    /// </summary>
    public static float GetTrainFlawsBonus(this GoalkeeperTrainer goalKeeperTrainer)
    {
        float trainQualityModification = 0;
        int id = GetTrainFlawsID(goalKeeperTrainer);
        if (goalKeeperTrainer.HasSkill(id))
        {
            trainQualityModification = GameDesignData.Staff.GetStaffSkillList(goalKeeperTrainer.Occupation).SkillList[id].BonusValues[0].value;
        }
        return trainQualityModification;
    }

    #endregion
    #region --BoltFromTheBlue--

    /// <summary>
    /// Skill index 1 read from the goalkeeper trainer occupation's list, 0 when the skill is
    /// absent.
    /// </summary>
    public static float GetTrainMeritsBonus(this GoalkeeperTrainer goalKeeperTrainer)
    {
        float trainiAdjustmentChanceModification = 0;
        int id = GetTrainMeritsID(goalKeeperTrainer);
        if (goalKeeperTrainer.HasSkill(id))
        {
            trainiAdjustmentChanceModification = GameDesignData.Staff.GetStaffSkillList(goalKeeperTrainer.Occupation).SkillList[id].BonusValues[0].value;
        }
        return trainiAdjustmentChanceModification;
    }

    /// <summary>
    /// As in the CoTrainer version, the argument is unused.
    /// </summary>
    public static int GetTrainFlawsID(this GoalkeeperTrainer coTrainer)
    {
        return GetTrainFlawsID();
    }

    public static int GetTrainMeritsID(this GoalkeeperTrainer coTrainer)
    {
        return GetTrainMeritsID();
    }

    #endregion
    #endregion
}
