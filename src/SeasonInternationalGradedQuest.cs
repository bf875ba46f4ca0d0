/*
 * Season international quest with several grades, each with its own win condition, description key
 * and experience reward held in parallel lists. CurGrade indexes those lists, and the IGradedQuest
 * properties read the entry for the current grade. Each completion pays the current grade's
 * experience and moves to the next grade, until completing the last grade marks the quest
 * completed. Saving and loading write and read the whole lists in place of the base class's single
 * values.
 */
using Career;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SeasonInternationalGradedQuest : SeasonInternationalQuest, IGradedQuest
{
    #region Quest-Graded-Interface
    public int CurGrade { get; set; }
    public int TotalGradesCount { get; set; }

    public float WinCondition
    {
        // Reads the entry at CurGrade through GetGradedWinCondition, so advancing CurGrade by
        // itself changes what callers see.
        get { return GetGradedWinCondition(); }
        set { _winConditions[this.CurGrade] = GetGradedWinCondition(); }
    }

    public string DescriptionLocaKey
    {
        get { return GetGradedDescriptionKey(); }
        set { _descriptionKeys[this.CurGrade] = GetGradedDescriptionKey(); }
    }

    public int ExperienceReward
    {
        get { return GetGradedExperienceReward(); }
        set { _experienceRewards[this.CurGrade] = GetGradedExperienceReward(); }
    }
    #endregion

    #region Quest-Data for all grades
    private List<float> _winConditions;
    public List<float> AllWinConditions
    {
        get { return _winConditions; }
        set { _winConditions = value; }
    }

    private List<string> _descriptionKeys;
    public List<string> AllDescriptionLocaKeys
    {
        get { return _descriptionKeys; }
        set { _descriptionKeys = value; }
    }

    private List<int> _experienceRewards;
    public List<int> AllExperienceRewards
    {
        get { return _experienceRewards; }
        set { _experienceRewards = value; }
    }
    #endregion


    public SeasonInternationalGradedQuest(Career.Quest.SeasonInternationalQuestIDs questID, Career.Quest.QuestTypes questSubType, List<float> questWinConditionValues, List<int> questEXPs, List<string> descriptionLocaKeys, string questTarget = "")
        : base(questID, questSubType, questWinConditionValues[0], questEXPs[0], descriptionLocaKeys[0], questTarget)
    {
        this.ID = questID;
        this.CurGrade = 0;
        // There is one grade per win condition; the checks below require all three lists to have
        // the same length, or throw FormatException.
        this.TotalGradesCount = questWinConditionValues.Count;

        // Check parameters for nulls or mismatches
        if (questWinConditionValues == null || descriptionLocaKeys == null || questEXPs == null)
        {
            throw new NullReferenceException("Fatal Error: Tried to create a quest without winning conditions and/or description keys and/or experience points!");
        }
        if (questWinConditionValues.Count != descriptionLocaKeys.Count || questWinConditionValues.Count != questEXPs.Count)
        {
            throw new FormatException("Fatal Error: Tried to create a quest with not matching winning conditions and/or description key and/or experience points sizes! All lists must be of the same size!");
        }

        // The caller's lists are stored as they are, so later changes to those lists change the
        // quest.
        this._winConditions = questWinConditionValues;
        this._descriptionKeys = descriptionLocaKeys;
        this._experienceRewards = questEXPs;
    }
    protected SeasonInternationalGradedQuest()
    {
    }



    public void SetNextGrade()
    {
        // At the last grade nothing changes; e.g. with 3 grades, CurGrade stops at 2.
        if (this.CurGrade >= this.TotalGradesCount - 1)
        {
            return;
        }
        this.CurGrade++;
        this.WinCondition = this._winConditions[this.CurGrade];
        this.DescriptionLocaKey = this._descriptionKeys[this.CurGrade];
        this.ExperienceReward = this._experienceRewards[this.CurGrade];
    }

    public float GetGradedWinCondition()
    {
        // A missing list or an out-of-range CurGrade gives -1 instead of throwing; the description
        // and experience getters below do the same with null and -1.
        if (this._winConditions != null && this._winConditions.Count > 0 && this.CurGrade >= 0 && this.CurGrade < this._winConditions.Count)
        {
            return this._winConditions[this.CurGrade];
        }
        return -1;
    }

    public string GetGradedDescriptionKey()
    {
        if (this._descriptionKeys != null && this._descriptionKeys.Count > 0 && this.CurGrade >= 0 && this.CurGrade < this._descriptionKeys.Count)
        {
            return this._descriptionKeys[this.CurGrade];
        }
        return null;
    }

    public int GetGradedExperienceReward()
    {
        if (this._experienceRewards != null && this._experienceRewards.Count > 0 && this.CurGrade >= 0 && this.CurGrade < this._experienceRewards.Count)
        {
            return this._experienceRewards[this.CurGrade];
        }
        return -1;
    }

    public override void CompleteQuest()
    {
        // Base CompleteQuest is not called, so completing pays experience and sets no flag until
        // the last grade. With 3 grades, the first two completions pay grades 0 and 1 and advance;
        // the third pays grade 2 and sets _completed.
        GameManager.Instance.ProgressionSys.TransferExperience(GameManager.Instance.GetCoachOfCurrentUser(), this.ExperienceReward);
        if (this.CurGrade >= this.TotalGradesCount - 1)
        {
            this._completed = true;
        }
        else this.SetNextGrade();
    }


    #region Saving Loading
    #region Content Saving
    protected override void SaveWinCondition(ISaveStringWriter blobWriter)
    {
        // Overrides the base's per-field save steps to write the full list in place of the single
        // current value, so every grade survives a save.
        blobWriter.WriteFloatList(this._winConditions);
    }

    protected override void SaveDescriptionLocaKey(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteStringList(this._descriptionKeys);
    }

    protected override void SaveExperienceReward(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteIntList(this._experienceRewards);
    }
    #endregion

    #region Content Loading
    protected override float LoadWinCondition(ISaveStringReader blobReader)
    {
        this._winConditions = blobReader.ReadFloatList();
        // Restores the list and sets TotalGradesCount from its length, or to 0 when the list is
        // null.
        this.TotalGradesCount = this._winConditions != null ? this._winConditions.Count - 1 : 0;
        return 0;
    }

    protected override string LoadDescriptionLocaKey(ISaveStringReader blobReader)
    {
        this._descriptionKeys = blobReader.ReadStringList();
        return null;
    }

    protected override int LoadExperienceReward(ISaveStringReader blobReader)
    {
        // As with the other list loaders, the value used afterwards comes from the restored list
        // at CurGrade.
        this._experienceRewards = blobReader.ReadIntList();
        return 0;
    }
    #endregion
    #endregion
}
