/*
 * Turns a season national-cup quest into a series of grades. Three parallel lists hold the win
 * conditions, description keys and experience rewards, indexed together by CurGrade, and the
 * single-value properties read the entry at that index. The constructor checks that all three
 * lists are present and of equal length, and it sets TotalGradesCount to the last index.
 * Completing the quest pays the current grade's reward, then either advances the grade or, at the
 * last index, marks the quest completed. The blob holds the base fields with the three lists in
 * place of single values, followed by CurGrade and TotalGradesCount, so a loaded quest resumes at
 * the grade it had reached.
 */
using System;
using Career;
using Career.Quest;
using System.Collections.Generic;

public class SeasonNationalGradedQuest : SeasonNationalQuest, IGradedQuest
{
    /// <summary>
    /// Current Index, also used for other lists!
    /// </summary>
    public int CurGrade { get; set; }
    /// <summary>
    /// Max Index, also used for other lists!
    /// </summary>
    public int TotalGradesCount { get; set; }
    /// <summary>
    /// 0-100, 100-0
    /// </summary>
    public float WinCondition
    {
        get { return GetGradedWinCondition(); }
        set { _winConditions[CurGrade] = GetGradedWinCondition(); }
    }
    /// <summary>
    /// All serveral languages
    /// </summary>
    public string DescriptionLocaKey
    {
        get { return GetGradedDescriptionKey(); }
        set { _descriptionKeys[CurGrade] = GetGradedDescriptionKey(); }
    }
    /// <summary>
    /// Is granted when the quest has been completed.
    /// </summary>
    public int ExperienceReward
    {
        get { return GetGradedExperienceReward(); }
        set { _experienceRewards[CurGrade] = GetGradedExperienceReward(); }
    }

    private List<float> _winConditions;
    public List<float> AllWinConditions { get { return _winConditions; } set { _winConditions = value; } }

    private List<string> _descriptionKeys;
    public List<string> AllDescriptionLocaKeys { get { return _descriptionKeys; } set { _descriptionKeys = value; } }

    private List<int> _experienceRewards;
    public List<int> AllExperienceRewards { get { return _experienceRewards; } set { _experienceRewards = value; } }

    public SeasonNationalGradedQuest(SeasonNationalCupQuestIDs questID,
                                    QuestTypes questSubType,
                                    List<float> questWinConditionValues,
                                    List<int> questEXPs,
                                    List<string> descriptionLocaKeys,
                                    string questTarget = "")
        : base( questID,
                questSubType,
                questWinConditionValues[0],
                questEXPs[0],
                descriptionLocaKeys[0],
                questTarget)
    {
        ID = questID;
        CurGrade = 0;
        // The last valid index, not the count: three grades give 2, which is where SetNextGrade
        // and CompleteQuest stop advancing.
        TotalGradesCount = questWinConditionValues.Count - 1;

        // All three lists are required; a missing one throws NullReferenceException with a
        // descriptive message.
        if (questWinConditionValues == null || descriptionLocaKeys == null || questEXPs == null)
            throw new NullReferenceException("Fatal Error: Tried to create a quest without winning conditions and/or description keys and/or experience points!");
        // The lists are indexed together, so their sizes must match. For example, three win
        // conditions with only two rewards throws FormatException.
        if (questWinConditionValues.Count != descriptionLocaKeys.Count || questWinConditionValues.Count != questEXPs.Count)
            throw new FormatException("Fatal Error: Tried to create a quest with not matching winning conditions and/or description key and/or experience points sizes! All lists must be of the same size!");

        // The caller's lists are kept by reference, not copied.
        _winConditions = questWinConditionValues;
        _descriptionKeys = descriptionLocaKeys;
        _experienceRewards = questEXPs;
    }

    protected SeasonNationalGradedQuest()
    {
    }

    public void SetNextGrade()
    {
        // At the last index this returns without change; otherwise CurGrade moves up by one. With
        // three grades the sequence is 0, 1, 2, then it stays at 2.
        if (CurGrade == TotalGradesCount)
            return;

        CurGrade++;
        WinCondition = _winConditions[CurGrade];
        DescriptionLocaKey = _descriptionKeys[CurGrade];
        ExperienceReward = _experienceRewards[CurGrade];
    }

    public float GetGradedWinCondition()
    {
        // Returns the current grade's entry when the list exists and CurGrade is within its
        // bounds; otherwise it returns -1. With three entries and CurGrade 3, the result is -1.
        if (_winConditions != null &&
            _winConditions.Count > 0 &&
            CurGrade >= 0 &&
            CurGrade < _winConditions.Count)
            return _winConditions[CurGrade];

        return -1;
    }

    public string GetGradedDescriptionKey()
    {
        // Same bounds rule as the win condition, with null as the out-of-range result.
        if (_descriptionKeys != null &&
            _descriptionKeys.Count > 0 &&
            CurGrade >= 0 &&
            CurGrade < _descriptionKeys.Count)
            return _descriptionKeys[CurGrade];

        return null;
    }

    public int GetGradedExperienceReward()
    {
        // Same bounds rule, with -1 as the out-of-range result.
        if (_experienceRewards != null &&
            _experienceRewards.Count > 0 &&
            CurGrade >= 0 &&
            CurGrade < _experienceRewards.Count)
            return _experienceRewards[CurGrade];

        return -1;
    }

    public override void CompleteQuest()
    {
        // The reward for the grade just finished is paid before the grade changes. With
        // TotalGradesCount 2, completion at grade 1 pays reward[1] and moves to grade 2. The next
        // completion pays reward[2] and sets _completed.
        GameManager.Instance.ProgressionSys.TransferExperience(GameManager.Instance.GetCoachOfCurrentUser(), ExperienceReward);
        if (CurGrade == TotalGradesCount)
        {
            _completed = true;
            return;
        }
        else
            SetNextGrade();
    }

    /// <summary>
    /// Method to store all informations we need to save and load the data.
    /// </summary>
    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        // The base writes ID, the three lists and QuestGroup. The grade position follows, so
        // LoadFromBlob must read the base part first and then these two ints in this order.
        base.SaveToBlob(blobWriter);
        blobWriter.WriteInt(CurGrade);
        blobWriter.WriteInt(TotalGradesCount);
    }

    /// <summary>
    /// Method to load back all informations from saved strings.
    /// </summary>
    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // The grade position is read only if the base part loaded. It is read after the lists,
        // matching the write order.
        var result = base.LoadFromBlob(blobReader);
        if (result)
        {
            CurGrade = blobReader.ReadInt();
            TotalGradesCount = blobReader.ReadInt();
        }
        return result;
    }

    protected override void SaveWinCondition(ISaveStringWriter blobWriter)
    {
        // Writes the whole list where the base writes one value. The description keys and rewards
        // follow in that order.
        blobWriter.WriteFloatList(_winConditions);
    }

    protected override void SaveDescriptionLocaKey(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteStringList(_descriptionKeys);
    }

    protected override void SaveExperienceReward(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteIntList(_experienceRewards);
    }

    protected override float LoadWinCondition(ISaveStringReader blobReader)
    {
        // The loaded list replaces the current one; the returned 0 is only a placeholder passed
        // back to the base loader.
        _winConditions = blobReader.ReadFloatList();
        return 0;
    }

    protected override string LoadDescriptionLocaKey(ISaveStringReader blobReader)
    {
        // The list replaces the current keys; the returned null is a placeholder.
        _descriptionKeys = blobReader.ReadStringList();
        return null;
    }

    protected override int LoadExperienceReward(ISaveStringReader blobReader)
    {
        // The list replaces the current rewards; the returned 0 is a placeholder.
        _experienceRewards = blobReader.ReadIntList();
        return 0;
    }
}
