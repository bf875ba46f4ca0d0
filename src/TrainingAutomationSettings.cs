/// <summary>
/// Holds the user's co-trainer automation choices: day and unit totals with design defaults, five
/// area unit values, the personal-training rule index and the on switch.
/// </summary>
public class TrainingAutomationSettings
{
    public int DayValue = GameDesignData.Training.DefaultAutomTrainingDays;
    public int UnitValue = GameDesignData.Training.DefaultAutomTrainingUnits;
    public int ConditionValue;
    public int TechniqueValue;
    public int PlayformValue;
    public int PlaystyleValue;
    public int RegenerationValue;
    public int PersonalTrainingOption;
    public bool AutomationEnabled;

}
