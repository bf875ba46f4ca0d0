/// <summary>
/// Views of the statistics of a kicker.
/// </summary>
public static class Statistics
{
    /// <summary>
    /// Which season entry of KickerStatistics.KickerStatsPerLeague is read: Total is the entry of
    /// the running season (index 0), which adds up all its matches per league type.
    /// </summary>
    public enum StatisticMode
    {
        Total
    }
}
