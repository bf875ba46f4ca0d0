namespace Enums.Users.Settings
{
    /// <summary>
    /// The match day screens a user can switch off in the game settings. The settings view casts
    /// 0..Count-1 to this enum, so the values must stay without gaps.
    /// </summary>
    public enum MatchDayWindows
    {
        MatchAnnouncement,
        MatchReport,
        MatchEvaluation,
        Training,
        Match
    }

    /// <summary>
    /// How a week starts: in the manager office, and whether the office is visited automatically.
    /// </summary>
    public enum WeekRoutine
    {
        StartWeekInManagerOffice,
        AutoVisitOffice
    }

    /// <summary>
    /// Which transfer news is shown: the daily transfers and the offers of other clubs.
    /// </summary>
    public enum TransferDisplaySettings
    {
        DisplayDaily,
        DisplayClubOfferings
    }

    /// <summary>
    /// The cup draws that open a popup.
    /// </summary>
    public enum DrawPopups
    {
        AmCup,
        NatCup,
        WMCup
    }

    /// <summary>
    /// Options of the tactics board during a match.
    /// </summary>
    public enum TacticsBoard
    {
        DisplayReplays
    }

    /// <summary>
    /// The replay size slider of the live feed is cast to this enum: 0 shows no replay, 1 an inset
    /// view, 2 the full screen.
    /// </summary>
    public enum ReplayCameraSetting
    {
        NoDisplay,
        IntegratedDisplay,
        FullscreenDisplay
    }
}
