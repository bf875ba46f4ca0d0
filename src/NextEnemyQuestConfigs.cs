/*
 * Loads three lists of next-enemy quest definitions, for match result, sportiness and fairness
 * quests, each from its own JSON file. Initialize must run before the pools are read, since it is
 * the only code here that fills them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NextEnemyQuestConfigs : IQuestSubConfig
{
    public List<NextEnemyQuestConfigObject> MatchResultQuestPool;
    public List<NextEnemyQuestConfigObject> SportinessQuestPool;
    public List<NextEnemyQuestConfigObject> FairnessQuestPool;


    private string _matchResultFileName = "NextEnemyMatchResultQuestData.Json";
    private string _sportinessFileName = "NextEnemySportinessQuestData.Json";
    private string _fairnessFileName = "NextEnemyFairnessQuestData.Json";
    
    /// <summary>
    /// Each pool is replaced by whatever JsonQuestDeserializationHelper returns for its file name,
    /// so calling this again reloads all three lists.
    /// </summary>
    public void Initialize()
    {
        MatchResultQuestPool =
            JsonQuestDeserializationHelper.DeserializeData<List<NextEnemyQuestConfigObject>>(_matchResultFileName);
        SportinessQuestPool =
            JsonQuestDeserializationHelper.DeserializeData<List<NextEnemyQuestConfigObject>>(_sportinessFileName);
        FairnessQuestPool =
            JsonQuestDeserializationHelper.DeserializeData<List<NextEnemyQuestConfigObject>>(_fairnessFileName);
    }
}
