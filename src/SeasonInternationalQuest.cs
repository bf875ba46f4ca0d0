using Career;
using Career.Quest;

/// <summary>
/// Quest for international competitions. Completing grants the experience reward and +2 chairman
/// trust, failing costs 2 trust.
/// </summary>
public class SeasonInternationalQuest : Quest, IQuest
{
    /// <summary>
    /// 0-100, 100-0
    /// </summary>
    public float WinCondition { get; set; }
    /// <summary>
    /// All serveral languages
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

    public SeasonInternationalQuestIDs ID;
    /// <summary>
    /// The ID is kept here, and the content type is always SeasonInternational regardless of
    /// subtype.
    /// </summary>
    public SeasonInternationalQuest(SeasonInternationalQuestIDs questID, QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "") : base(QuestContentTypes.SeasonInternational, questSubType, questTarget)
    {
        ID = questID;
        WinCondition = questWinConditionValue;
        DescriptionLocaKey = descriptionLocaKey;
        ExperienceReward = questEXP;
    }

    /// <summary>
    /// Parameterless constructor for the load path, where LoadFromBlob fills the fields.
    /// </summary>
    protected SeasonInternationalQuest() { }

    /// <summary>
    /// This method is called after a quest is completed.
    /// It includes everything that must be executed 
    /// even if the quest is completed by the gameplay.
    /// </summary>
    public override void CompleteQuest()
    {
        // Base completion runs first, then trust and experience. Both act on the current user's
        // club and coach at call time.
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(2, "SeasonInternationalQuests");

        // ExperienceReward is read through the property, so a subclass override of it decides the
        // amount.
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
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-2, "SeasonInternationalQuests");
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        // Field order is the save format: ID, win condition, description key, experience,
        // QuestGroup. LoadFromBlob must read in this exact order.
        blobWriter.WriteInt((int)ID);
        SaveWinCondition(blobWriter);
        SaveDescriptionLocaKey(blobWriter);
        SaveExperienceReward(blobWriter);
        blobWriter.WriteInt(QuestGroup);
    }

    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // Reads mirror SaveToBlob. The virtual Load helpers let a subclass read different shapes,
        // such as lists, at the same positions.
        ID = (SeasonInternationalQuestIDs)blobReader.ReadInt();
        WinCondition = LoadWinCondition(blobReader);
        DescriptionLocaKey = LoadDescriptionLocaKey(blobReader);
        ExperienceReward = LoadExperienceReward(blobReader);
        QuestGroup = blobReader.ReadInt();
        // Always reports success, and nothing read here is checked.
        return true;
    }

    /// <summary>
    /// Virtual so a subclass can write a list in this slot instead of a single float. The matching
    /// Load method must change with it.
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
