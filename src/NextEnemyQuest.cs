/*
 * Base for quests about the next opponent, holding the quest ID, target value, description key and
 * experience reward, and tying the outcome to the user's club and coach. Completing adds 1 to the
 * chairman's trust and transfers ExperienceReward to the current coach, and failing subtracts 1.
 * The four fields travel inside Quest's ExtraData blob.
 */
using Career;
using UnityEngine;
using UnityEngine.UI;

public class NextEnemyQuest : Quest, IQuest
{
    public Career.Quest.NextEnemyQuestIDs ID;
    public float WinCondition { get; set; }
    public string DescriptionLocaKey { get; set; }
    public int ExperienceReward { get; set; }

    public NextEnemyQuest(Career.Quest.NextEnemyQuestIDs questID, Career.Quest.QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "")
        : base(Career.Quest.QuestContentTypes.NextEnemy, questSubType, questTarget)
    {
        this.ID = questID;
        this.WinCondition = questWinConditionValue;
        this.DescriptionLocaKey = descriptionLocaKey;
        this.ExperienceReward = questEXP;
    }
    /// <summary>
    /// Used when loading; the fields stay at their defaults until LoadFromBlob runs.
    /// </summary>
    protected NextEnemyQuest()
    {
    }

    public override void CompleteQuest()
    {
        base.CompleteQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(1, "NextEnemyQuest");
        GameManager.Instance.ProgressionSys.TransferExperience(GameManager.Instance.GetCoachOfCurrentUser(), this.ExperienceReward);
    }

    public override void FailQuest()
    {
        base.FailQuest();
        GameManager.Instance.GetClubOfCurrentUser().Chairmen.AddValueToChairmenTrust(-1, "NextEnemyQuest");
    }

    protected override bool LoadFromBlob(ISaveStringReader blobReader)
    {
        // Must read in the order SaveToBlob writes (int, float, string, int), or every later field
        // is misread.
        this.ID = (Career.Quest.NextEnemyQuestIDs)blobReader.ReadInt();
        this.WinCondition = blobReader.ReadFloat();
        this.DescriptionLocaKey = blobReader.ReadString();
        this.ExperienceReward = blobReader.ReadInt();

        return true;
    }

    protected override void SaveToBlob(ISaveStringWriter blobWriter)
    {
        blobWriter.WriteInt((int)this.ID);
        blobWriter.WriteFloat(this.WinCondition);
        blobWriter.WriteString(this.DescriptionLocaKey);
        blobWriter.WriteInt(this.ExperienceReward);
    }
}
