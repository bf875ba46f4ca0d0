using Career;
using Career.Quest;

/// <summary>
/// Stadium and infrastructure quest. Completing grants experience and +2 trust, failing costs 2
/// trust.
/// </summary>
public class StadiumAndInfrastructureQuest : Quest, IQuest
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

    public StadiumAndInfrastructureQuestIDs ID;
    /// <summary>
    /// The content type is fixed to StadiumAndInfrastructure.
    /// </summary>
    public StadiumAndInfrastructureQuest(StadiumAndInfrastructureQuestIDs questID, QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "") : base(QuestContentTypes.StadiumAndInfrastructure, questSubType, questTarget)
    {
        ID = questID;
        WinCondition = questWinConditionValue;
        DescriptionLocaKey = descriptionLocaKey;
        ExperienceReward = questEXP;
    }

    /// <summary>
    /// Parameterless constructor used when loading.
    /// </summary>
    protected StadiumAndInfrastructureQuest() { }

    /// <summary>
    /// This method is called after a quest is completed.
    /// It includes everything that must be executed 
    /// even if the quest is completed by the gameplay.
    /// </summary>
    public override void CompleteQuest()
    {
        // Base completion first, then trust under the "StadiumQuests" key and experience.
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(2, "StadiumQuests");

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
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-2, "StadiumQuests");
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        // Write order ID, float, string, int must match LoadFromBlob.
        blobWriter.WriteInt((int)ID);
        blobWriter.WriteFloat(WinCondition);
        blobWriter.WriteString(DescriptionLocaKey);
        blobWriter.WriteInt(ExperienceReward);
    }

    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // Mirrors SaveToBlob and always reports success.
        ID = (StadiumAndInfrastructureQuestIDs)blobReader.ReadInt();
        WinCondition = blobReader.ReadFloat();
        DescriptionLocaKey = blobReader.ReadString();
        ExperienceReward = blobReader.ReadInt();
        return true;
    }
}
