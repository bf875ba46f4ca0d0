/*
 * Static helpers for negotiation numbers: a modifier product scaled by a random factor between 0.9
 * and 1.1, and two percentage conversions cut to int.
 */
using UnityEngine;

public static class NegotiationCalculator {

    public static float CalculateValueModifier(float ageMod, float difficultyMod) {
        return ageMod * difficultyMod * Random.Range(0.9f, 1.1f);
    }


    public static int CalculatePercentage(float currentValue, float maxValue) {
        return (int)(currentValue / maxValue * 100f);
    }

    /// <summary>
    /// Example: current 30, max 100, minStep 10 gives (1 - 20/100) * 100 = 80.
    /// </summary>
    public static int CalculateLowerIsBetterPercentage(float currentValue, float maxValue, int minStep = 0) {
        return (int)((1f - (currentValue - minStep) / maxValue) * 100f);
    }

}
