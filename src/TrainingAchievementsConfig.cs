/*
 * Holds a TrainingAchievementProbabilityHolder that LoadJsonData replaces with one read from
 * StreamingAssets/MatchEngineConfigs/TrainingAchievementValues.Json through
 * ProbabilityConfigSerializationHelper. Until that call, the property returns what the Inspector
 * serialized.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainingAchievementsConfig
{
    [SerializeField] TrainingAchievementProbabilityHolder _trainingAchievementProbabilityHolder;
    public TrainingAchievementProbabilityHolder TrainingAchievementProbabilityHolder { get => _trainingAchievementProbabilityHolder; }

    private string _jsonFileName = "TrainingAchievementValues.Json";

    public void LoadJsonData()
    {
        _trainingAchievementProbabilityHolder = ProbabilityConfigSerializationHelper.DeserializeData<TrainingAchievementProbabilityHolder>(_jsonFileName);
    }
}
