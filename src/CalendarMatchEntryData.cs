/*
 * Immutable data for one calendar day cell, built only through three factories: a plain background
 * day, a day derived from a CalendarDayInfo, and an empty day with no background or logos. Logos
 * stay null and the tooltip empty on the two variants that are not built from a CalendarDayInfo.
 */
using UnityEngine;

public readonly struct CalendarMatchEntryData 
{
    public readonly Sprite background;
    public readonly string dayText;
    public readonly Sprite logo1;
    public readonly Sprite logo2;
    public readonly string tooltip;
    public readonly Sprite wheather;

    private CalendarMatchEntryData(Sprite background, string dayText, Sprite logo1, Sprite logo2, string tooltip,
        Sprite wheather)
    {
        this.background = background;
        this.dayText = dayText;
        this.logo1 = logo1;
        this.logo2 = logo2;
        this.tooltip = tooltip;
        this.wheather = wheather;
    }

    public static CalendarMatchEntryData BackgroundOnly(string dayText, Sprite wheather, Sprite background)
        => new CalendarMatchEntryData(background: background, dayText: dayText, logo1: null, logo2: null, tooltip: "",
            wheather: wheather);

    public static CalendarMatchEntryData SetDayInfo(CalendarDayInfo dayInfo, string dayText, Sprite wheather)
    {
        // Null-conditional access means a day without a match, or a match missing a club, yields
        // null logos, which CalendarMatchEntry then hides.
        var logo1 = dayInfo.match?.HomeClub?.TeamLogo;
        var logo2 = dayInfo.match?.AwayClub?.TeamLogo;

        return new CalendarMatchEntryData(background: dayInfo.background, dayText: dayText, logo1: logo1, logo2: logo2,
            tooltip: dayInfo.tooltip, wheather: wheather);
    }

    public static CalendarMatchEntryData EmptyDay(string dayText, Sprite wheather)
        => new CalendarMatchEntryData(background: null, dayText: dayText, logo1: null, logo2: null, tooltip: "",
            wheather: wheather);
}
