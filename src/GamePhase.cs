/*
 * A serializable named window of match time from MinSecond to MaxSecond, carrying one probability
 * value for that window.
 */
using System;
using UnityEngine;

[Serializable]
public struct GamePhase
{
    public string Name;
    public int MinSecond;
    public int MaxSecond;
    public float ProbabilityValue;

    public GamePhase(string name, int min, int max, float probability)
    {
        Name = name;
        MinSecond = min;
        MaxSecond = max;
        ProbabilityValue = probability;
    }
}
