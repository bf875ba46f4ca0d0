/*
 * Passes all its arguments unchanged to NextEnemyQuest and adds nothing; the protected constructor
 * serves loading before LoadFromBlob fills the fields.
 */
using Career;

public class NextEnemyMatchResultQuest : NextEnemyQuest
{
    public NextEnemyMatchResultQuest(Career.Quest.NextEnemyQuestIDs questID, Career.Quest.QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "")
        : base(questID, questSubType, questWinConditionValue, questEXP, descriptionLocaKey, questTarget)
    {
    }
    protected NextEnemyMatchResultQuest()
    {
    }
}
