namespace Enums
{
    /// <summary>
    /// Index into the per-season statistic lists of a kicker, which keep the newest season first.
    /// </summary>
    public enum BackupAndSeason
    {
        Current
    }
}
