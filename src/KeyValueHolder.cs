/*
 * Serializable containers of named numeric settings. KeyValue pairs a Name and Description with
 * one float Value, and InjuryKeyValues extends it to eight floats, Value through ValueEight.
 * KeyValueHolder exposes one instance per setting as a public field, so Unity shows and serializes
 * them in the Inspector under headers drawn between the groups.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyValue
{
    public string Name;
    public float Value;
    public string Description;
}

[Serializable]
public class InjuryKeyValues : KeyValue
{
    public float ValueTwo;
    public float ValueThree;
    public float ValueFour;
    public float ValueFive;
    public float ValueSix;
    public float ValueSeven;
    public float ValueEight;
}

[Serializable]
public class KeyValueHolder
{
    /// <summary>
    /// Negative Space heights pull each underscore Header and the type Header below it closer
    /// together: -20 above the line, -10 between the line and the label.
    /// </summary>
    private const int _spacing = -10;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KeyValue")]
    public KeyValue AverageGoalChances;
    public KeyValue AverageGoals;
    public KeyValue AverageFouls;
    public KeyValue AverageFoulInjuries;
    public KeyValue AverageStandaloneInjuries;
    public KeyValue AverageYellowCards;
    public KeyValue AverageYellowRedCards;
    public KeyValue AverageRedCards;
    public KeyValue AverageBallPossession;
    public KeyValue AverageDuelQuota;
    public KeyValue AveragePassQuota;
    public KeyValue AverageRunningPerformance;
    public KeyValue BaseGoalLimit;
    public KeyValue ExtraTimeGoalLimit;
    public KeyValue FieldkickerStartRating;
    public KeyValue GoalkeeperStartRating;
    public KeyValue StaminaLossBaseValue;
    public KeyValue PlayedMinutesRatingThreshold;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KeyValue")]
    public InjuryKeyValues InjuryGroupSeverityProbabilites;
}
