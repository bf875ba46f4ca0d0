/*
 * Serializable kicker trait records keyed by a KickerTraits enum ID, with texts, limit and chance
 * values and an IsGoodTrait flag. One subclass adds two more chance percentages and another adds
 * an integer strength modifier.
 */
using UnityEngine;
using Enums.Tactics;
using Enums.Training;
using static Enums.Training.TrainingEnums;

[System.Serializable]
public class KickerTrait
{
    public string Name;
    public string LocaKey;
    public string Description;
    public string FormularDescription;
    public string LimitDescription;
    public KickerTraits ID;
    public int LimitAmount;
    public float ChancePercentageA;
    public float LimitPercentage;
    public bool IsGoodTrait;
}

[System.Serializable]
public class KickerTraitPositionDependent : KickerTrait
{
    public float ChancePercentageB;
    public float ChancePercentageC;
}

[System.Serializable]
public class KickerTraitChanceAndAmount : KickerTrait
{
    public int OpponendDependentStrenghtModificator;
}
