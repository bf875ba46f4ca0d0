/// <summary>
/// A quest with a win condition, a description and an experience reward.
/// </summary>
public interface IQuest
{
    float WinCondition { get; set; }
    string DescriptionLocaKey { get; set; }
    int ExperienceReward { get; set; }
}

/// <summary>
/// A quest that consists of several grades.
/// </summary>
public interface IGradedQuest : IQuest
{
    /// <summary>
    /// Both are settable, so this interface does nothing to keep CurGrade within TotalGradesCount.
    /// </summary>
    int CurGrade { get; set; }
    int TotalGradesCount { get; set; }
    void SetNextGrade();
}

/// <summary>
/// Configuration part of a quest that needs initialization.
/// </summary>
public interface IQuestSubConfig
{
    void Initialize();
}
