/*
 * Plain record of one week's training setup with condition and freshness snapshots; only the
 * kicker's ID goes into JSON, because the Kicker object is marked JsonIgnore.
 */
using UnityEngine;
using Newtonsoft.Json;

public class TrainingPlanData
{
    public int WeekID;
    public int TrainingWeekID;
    public int IndividualTrainingKickerID;
    [JsonIgnore]
    public Kicker IndividualTrainingKicker;
    public int ThisWeeksMatches;
    public int ConditionSnapshot;
    public int FreshnessSnapshot;
    public bool IsFinished;

    public TrainingPlanData(int weekID)
    {
        WeekID = weekID;
        TrainingWeekID = -1;
    }

    /// <summary>
    /// Leaves every field at its default, including the kicker object, which JSON never fills.
    /// </summary>
    public TrainingPlanData() { }

    public TrainingPlanData(int weekID, int trainingWeekID, Kicker kicker, int thisWeeksMatches, int conditionSnapshot, int freshnessSnapshot)
    {
        WeekID = weekID;
        TrainingWeekID = trainingWeekID;
        // kicker must not be null, since its ID is read here.
        IndividualTrainingKickerID = kicker.ID;
        IndividualTrainingKicker = kicker;
        ThisWeeksMatches = thisWeeksMatches;
        ConditionSnapshot = conditionSnapshot;
        FreshnessSnapshot = freshnessSnapshot;
    }
}
