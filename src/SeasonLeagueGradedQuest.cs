/*
 * Turns a season league quest into a series of grades. Three parallel lists hold the win
 * conditions, description keys and experience rewards, and they share one index, CurGrade; the
 * single-value properties read the entry at that index. Completing the quest pays the current
 * grade's reward and moves to the next grade. When CurGrade has reached TotalGradesCount,
 * completing it marks the quest completed instead. Saving writes the three whole lists where the
 * base class writes single values, and loading reads them back in the same order, taking
 * TotalGradesCount from the length of the win-condition list.
 */
using Career;
using Career.Quest;
using System.Collections.Generic;

public class SeasonLeagueGradedQuest : SeasonLeagueQuest, IGradedQuest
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

    public SeasonLeagueGradedQuest(SeasonLeagueQuestIDs questID,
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
        // The base constructor has already read element 0 of each list, so an empty list throws
        // before this point. The caller's lists are stored by reference, so later changes to them
        // change the quest's grades.
        ID = questID;
        CurGrade = 0;
        _winConditions = questWinConditionValues;
        _descriptionKeys = descriptionLocaKeys;
        _experienceRewards = questEXPs;
    }

    protected SeasonLeagueGradedQuest() { }

    public void SetNextGrade()
    {
        // TotalGradesCount is the last valid index, so at the final grade this is a no-op. With
        // three grades, CurGrade moves 0 to 1 to 2 and then stays at 2.
        if (CurGrade == TotalGradesCount)
            return;

        CurGrade++;
        WinCondition = _winConditions[CurGrade];
        DescriptionLocaKey = _descriptionKeys[CurGrade];
        ExperienceReward = _experienceRewards[CurGrade];
    }

    public float GetGradedWinCondition()
    {
        // Returns the current grade's entry only when the list exists and CurGrade is inside it;
        // otherwise it returns the sentinel -1. With three entries and CurGrade 3, the result is
        // -1.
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
        // The reward is taken before any grade change, so the grade just finished is the one paid.
        // With TotalGradesCount 2, completing at grade 0 pays reward[0] and moves to grade 1.
        // Completing at grade 2 pays reward[2] and sets _completed.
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
    /// This and the next two overrides replace the base single-value writes with whole lists, in
    /// the order win conditions, description keys, rewards. The load overrides below must read them
    /// in that order.
    /// </summary>
    protected override void SaveWinCondition(ISaveStringWriter blobWriter)
    {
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
        _winConditions = blobReader.ReadFloatList();
        // Derives the last grade index from the loaded list: four win conditions give 3, and a
        // null list gives 0.
        TotalGradesCount = _winConditions != null ? _winConditions.Count - 1 : 0;
        // This placeholder is not what WinCondition later reads; its getter reads the list just
        // loaded.
        return 0;
    }

    protected override string LoadDescriptionLocaKey(ISaveStringReader blobReader)
    {
        _descriptionKeys = blobReader.ReadStringList();
        return null;
    }

    protected override int LoadExperienceReward(ISaveStringReader blobReader)
    {
        // The list replaces the current rewards; the returned 0 is only a placeholder for the base
        // loader.
        _experienceRewards = blobReader.ReadIntList();
        return 0;
    }
}
