using Career;
using Career.Quest;

public class SeasonNationalQuest : Quest, IQuest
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

    public SeasonNationalCupQuestIDs ID;
    public SeasonNationalQuest(SeasonNationalCupQuestIDs questID,
                                QuestTypes questSubType,
                                float questWinConditionValue,
                                int questEXP,
                                string descriptionLocaKey,
                                string questTarget = "")
        : base( QuestContentTypes.SeasonNational,
                questSubType,
                questTarget)
    {
        ID = questID;
        WinCondition = questWinConditionValue;
        DescriptionLocaKey = descriptionLocaKey;
        ExperienceReward = questEXP;
    }

    protected SeasonNationalQuest() { }

    /// <summary>
    /// This method is called after a quest is completed.
    /// It includes everything that must be executed 
    /// even if the quest is completed by the gameplay.
    /// </summary>
    public override void CompleteQuest()
    {
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(2, "SeasonNationalQUests");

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
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-2, "SeasonNationalQUests");
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteInt((int)ID);
        SaveWinCondition(blobWriter);
        SaveDescriptionLocaKey(blobWriter);
        SaveExperienceReward(blobWriter);
        blobWriter.WriteInt(QuestGroup);
    }

    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        ID = (SeasonNationalCupQuestIDs)blobReader.ReadInt();
        WinCondition = LoadWinCondition(blobReader);
        DescriptionLocaKey = LoadDescriptionLocaKey(blobReader);
        ExperienceReward = LoadExperienceReward(blobReader);
        QuestGroup = blobReader.ReadInt();
        return true;
    }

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
