using CoreSystem;

/// <summary>
/// Responsible for additional training boosts and a boost to match report quality by making, for example, substitutions before a motivation drop.
/// </summary>
public class CoTrainer : Staff
{

    /// <summary>
    /// Sort order that the co-trainer applies to the lineup; None turns the sorting off.
    /// </summary>
    public enum LineUpSetting
    {
        // Each parameter is a different setting. The lineup is 'sorted' by the setting that is selected
        // this means that the parameter at the top of the list is your lineup/sub list and the value is 
        // used to let the user know how the list is being sorted. The setting "none" disables this function.
        None,
        HighestTalent,
        LowestTalent,
        OldestKickers,
        YoungestKickers,
        MostMatches,
        LeastMatches,
        HighestFreshness,
        LowestFreshness,
        HighestStamina,
        LowestStamina,
        HighestMorale,
        LowestMorale,
        HighestTraining,
        LowestTraining,
        LongestContractDuration,
        ShortestContractDuration,
        HighestMarketworth,
        LowestMarketworth
    }

    public LineUpSetting Setting;
    
    /// <summary>
    /// FreshnessGate and StaminaGate are set only through the constructors.
    /// </summary>
    public int FreshnessGate;

    public int StaminaGate;

    public CoTrainer(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int freshnessGate, int staminaGate, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.CoTrainer, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
        this.FreshnessGate = freshnessGate;
        this.StaminaGate = staminaGate;
    }

    /// <summary>
    /// The creation-data path has no fields for the gates, so they are passed in separately.
    /// </summary>
    public CoTrainer(StaffCreationData cData, int freshnessGate, int staminaGate) : base(cData)
    {
        this.FreshnessGate = freshnessGate;
        this.StaminaGate = staminaGate;
    }
}
