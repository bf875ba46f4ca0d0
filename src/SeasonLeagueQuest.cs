using Career;
using Career.Quest;

/// <summary>
/// League quest. Completing grants experience and +2 chairman trust, failing costs 2 trust.
/// </summary>
public class SeasonLeagueQuest : Quest, IQuest
{
    /// <summary>
    /// 0-100, 100-0
    /// </summary>
    public float WinCondition { get; set; }
    /// <summary>
    /// All several languages
    /// </summary>
    public string DescriptionLocaKey { get; set; }
    /// <summary>
    /// Is granted when the quest has been completed.
    /// </summary>
    public int ExperienceReward { get; set; }
    /// <summary>
    /// Used by the QuestManager for Generating Quests based on the QuestGroup Enum; 
    /// </summary>
    public int QuestGroup { get; set; }

    public SeasonLeagueQuestIDs ID;
    /// <summary>
    /// The content type is fixed to SeasonLeague.
    /// </summary>
    public SeasonLeagueQuest(SeasonLeagueQuestIDs questID,
                            QuestTypes questSubType,
                            float questWinConditionValue,
                            int questEXP,
                            string descriptionLocaKey,
                            string questTarget = "")
        : base( QuestContentTypes.SeasonLeague,
                questSubType,
                questTarget)
    {
        ID = questID;
        WinCondition = questWinConditionValue;
        DescriptionLocaKey = descriptionLocaKey;
        ExperienceReward = questEXP;
    }

    /// <summary>
    /// Parameterless constructor for loading. Fields come from LoadFromBlob.
    /// </summary>
    protected SeasonLeagueQuest() { }

    /// <summary>
    /// This method is called after a quest is completed.
    /// It includes everything that must be executed 
    /// even if the quest is completed by the gameplay.
    /// </summary>
    public override void CompleteQuest()
    {
        // Base completion first, then trust and experience for the current user's club and coach.
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(2, "SeasonLeagueQuests");

        // Uses the ExperienceReward property, so hiding it in a subclass does not affect this
        // call.
        GameManager.Instance.ProgressionSys.TransferExperience(GameManager.Instance.GetCoachOfCurrentUser(), ExperienceReward);
    }

    /// <summary>
    /// This method is called after a quest is failed.
    /// It includes everything that must be executed 
    /// even if the quest is failed by the gameplay.
    /// </summary>
    public override void FailQuest()
    {
        base.FailQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-2, "SeasonLeagueQuests");
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        // Write order defines the format. LoadFromBlob must read the same order.
        blobWriter.WriteInt((int)ID);
        SaveWinCondition(blobWriter);
        SaveDescriptionLocaKey(blobWriter);
        SaveExperienceReward(blobWriter);
        blobWriter.WriteInt(QuestGroup);
    }

    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // The virtual Load helpers let the graded subclass read lists at the same positions.
        ID = (SeasonLeagueQuestIDs)blobReader.ReadInt();
        WinCondition = LoadWinCondition(blobReader);
        DescriptionLocaKey = LoadDescriptionLocaKey(blobReader);
        ExperienceReward = LoadExperienceReward(blobReader);
        QuestGroup = blobReader.ReadInt();
        // Always returns true.
        return true;
    }

    /// <summary>
    /// The graded subclass overrides this to write a float list, so the save shape differs per
    /// type.
    /// </summary>
    protected virtual void SaveWinCondition(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteFloat(WinCondition);
    }

    protected virtual void SaveDescriptionLocaKey(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteString(DescriptionLocaKey);
    }

    protected virtual void SaveExperienceReward(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteInt(ExperienceReward);
    }

    protected virtual float LoadWinCondition(ISaveStringReader blobReader)
    {
        return blobReader.ReadFloat();
    }

    protected virtual string LoadDescriptionLocaKey(ISaveStringReader blobReader)
    {
        return blobReader.ReadString();
    }

    protected virtual int LoadExperienceReward(ISaveStringReader blobReader)
    {
        return blobReader.ReadInt();
    }
}
