/*
 * Club-and-finances quest that holds its ID, target value, description key and experience reward,
 * and ties its outcome to the user's club and coach. Completing adds 2 to the chairman's trust and
 * transfers ExperienceReward to the current user's coach, and failing subtracts 2 trust. The four
 * fields travel inside the base Quest's ExtraData blob, written and read in the same order.
 */
using Career;

public class ClubAndFinancesQuest : Quest, IQuest
{
    public Career.Quest.ClubAndFinancesQuestIDs ID;
    public float WinCondition { get; set; }
    public string DescriptionLocaKey { get; set; }
    public int ExperienceReward { get; set; }

    public ClubAndFinancesQuest(Career.Quest.ClubAndFinancesQuestIDs questID, Career.Quest.QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "")
        : base(Career.Quest.QuestContentTypes.ClubAndFinances, questSubType, questTarget)
    {
        this.ID = questID;
        this.WinCondition = questWinConditionValue;
        this.DescriptionLocaKey = descriptionLocaKey;
        this.ExperienceReward = questEXP;
    }
    /// <summary>
    /// Parameterless constructor for loading; the fields stay at their defaults until LoadFromBlob
    /// fills them.
    /// </summary>
    protected ClubAndFinancesQuest()
    {
    }

    public override void CompleteQuest()
    {
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(2, "ClubAndFinancesQuests");
        GameManager.Instance.ProgressionSys.TransferExperience(GameManager.Instance.GetCoachOfCurrentUser(), this.ExperienceReward);
    }

    public override void FailQuest()
    {
        base.FailQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-2, "ClubAndFinancesQuests");
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteInt((int)this.ID);
        blobWriter.WriteFloat(this.WinCondition);
        blobWriter.WriteString(this.DescriptionLocaKey);
        blobWriter.WriteInt(this.ExperienceReward);
    }
    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // Reads back in exactly the order SaveToBlob writes (int ID, float, string, int); changing
        // either method alone misreads every later field.
        this.ID = (Career.Quest.ClubAndFinancesQuestIDs)blobReader.ReadInt();
        this.WinCondition = blobReader.ReadFloat();
        this.DescriptionLocaKey = blobReader.ReadString();
        this.ExperienceReward = blobReader.ReadInt();

        return true;
    }
}
