using Career;
using Career.Quest;

/// <summary>
/// Squad and youth quest. Completing grants experience and +2 chairman trust, failing costs 2
/// trust.
/// </summary>
public class SquadAndYouthQuest : Quest, IQuest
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

    public SquadAndYouthQuestIDs ID;

    /// <summary>
    /// The content type is always SquadAndYouth.
    /// </summary>
    public SquadAndYouthQuest(SquadAndYouthQuestIDs questID, QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "") : base(QuestContentTypes.SquadAndYouth, questSubType, questTarget)
    {
        ID = questID;
        WinCondition = questWinConditionValue;
        DescriptionLocaKey = descriptionLocaKey;
        ExperienceReward = questEXP;
    }

    /// <summary>
    /// Parameterless constructor for loading from a save.
    /// </summary>
    protected SquadAndYouthQuest() { }

    /// <summary>
    /// This method is called after a quest is completed.
    /// It includes everything that must be executed 
    /// even if the quest is completed by the gameplay.
    /// </summary>
    public override void CompleteQuest()
    {
        // Base completion first, then trust and experience.
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(2, "SquadAndYouthQuests");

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
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-2, "SquadAndYouthQuests");
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        // There is no QuestGroup field here, so the format is ID, float, string, int. Load must
        // match.
        blobWriter.WriteInt((int)ID);
        blobWriter.WriteFloat(WinCondition);
        blobWriter.WriteString(DescriptionLocaKey);
        blobWriter.WriteInt(ExperienceReward);
    }

    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // Reads in the same order as SaveToBlob and always returns true.
        ID = (SquadAndYouthQuestIDs)blobReader.ReadInt();
        WinCondition = blobReader.ReadFloat();
        DescriptionLocaKey = blobReader.ReadString();
        ExperienceReward = blobReader.ReadInt();
        return true;
    }
}
