/*
 * Loads match key values from a JSON file and turns the injury severity entries into an
 * InjuryManager.SeverityProbabilities. LoadJsonData replaces any serialized holder, and
 * ReturnInjuryGroupSeverityProbabilites reads that holder, so data must be loaded or serialized
 * first.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyValuesConfig
{
    private string _jsonFileName = "MatchKeyValues.Json";
    [SerializeField] private KeyValueHolder _keyValueHolder;

    public KeyValueHolder KeyValueHolder => _keyValueHolder;

    public void LoadJsonData()
    {
        _keyValueHolder = ProbabilityConfigSerializationHelper.DeserializeData<KeyValueHolder>(_jsonFileName);
    }

    /// <summary>
    /// Maps Value through ValueEight in order onto Group1 through Group8 and builds a new object on
    /// each call.
    /// </summary>
    public InjuryManager.SeverityProbabilities ReturnInjuryGroupSeverityProbabilites()
    {
        return new InjuryManager.SeverityProbabilities()
        {
            Group1 = _keyValueHolder.InjuryGroupSeverityProbabilites.Value,
            Group2 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueTwo,
            Group3 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueThree,
            Group4 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueFour,
            Group5 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueFive,
            Group6 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueSix,
            Group7 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueSeven,
            Group8 = _keyValueHolder.InjuryGroupSeverityProbabilites.ValueEight
        };
    }
}
