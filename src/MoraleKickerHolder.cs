/*
 * Serializable morale trait records keyed by TrainingEnums.KickerTraits, each with LocaKey, texts,
 * IsGoodTrait and ValueA. Subclasses add a chance, a ValueB, or ValueC plus three BadValue fields.
 */
using Enums.Training;
using System;
using UnityEngine;

[Serializable]
public class MoraleKickerTrait
{
    public string Name;
    public TrainingEnums.KickerTraits ID;
    public string LocaKey;
    public string Description;
    public bool IsGoodTrait;
    public int ValueA;
}

[Serializable]
public class MoraleKickerTraitWithChance : MoraleKickerTrait
{
    public float ChancePercentage;
}

[Serializable]
public class MoraleKickerTraitTwoWay : MoraleKickerTrait
{
    public int ValueB;
}

[Serializable]
public class MoraleKickerTraitMultiValue : MoraleKickerTraitTwoWay
{
    public int ValueC;
    public int BadValueA;
    public int BadValueB;
    public int BadValueC;
}
