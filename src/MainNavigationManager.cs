/// <summary>
/// Holds the display steps of the main navigation.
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
