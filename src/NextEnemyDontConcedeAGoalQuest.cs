/*
 * Next-enemy quest variant that adds no behaviour: both constructors pass everything to
 * NextEnemyQuest, which handles rewards, penalties and saving.
 */
using Career;
using UnityEngine;
using UnityEngine.UI;

public class NextEnemyDontConcedeAGoalQuest : NextEnemyQuest
{
    public NextEnemyDontConcedeAGoalQuest(Career.Quest.NextEnemyQuestIDs questID, Career.Quest.QuestTypes questSubType, float questWinConditionValue, int questEXP, string descriptionLocaKey, string questTarget = "")
        : base(questID, questSubType, questWinConditionValue, questEXP, descriptionLocaKey, questTarget)
    {
    }
    protected NextEnemyDontConcedeAGoalQuest()
    {
    }
}
