/// <summary>
/// Holds the scales that the main navigation displays values on.
/// </summary>
public static class MainNavigationManager
{
    /// <summary>
    /// How many fans turn up, from the most to the fewest, as the merchandise calculation reads it.
    /// </summary>
    public enum FanEmergencePercentVisual
    {
        Hordes,
        VeryHigh,
        High,
        Average,
        Humble,
        Poor,
        WhatFans
    }
}
