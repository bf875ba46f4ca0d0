using UnityEngine;

/// <summary>
/// Display information of a calendar day.
/// </summary>
public struct CalendarDayInfo
{
    /// <summary>
    /// Not marked Serializable, so Unity does not show it in the inspector.
    /// </summary>
    public LeaguesV2.IMatch match;
    public string tooltip;
    public Sprite background;
}
