/// <summary>
/// Immutable display options for one calendar cell. The constructor is private, so apart from
/// default (both flags false) only two presets exist: Month shows the date, and Week marks a weekly
/// schedule.
/// </summary>
public readonly struct CalendarWindowElementSettings
{
    public readonly bool isWeeklySchedule;
    public readonly bool showDate;

    CalendarWindowElementSettings(bool showDate, bool isWeeklySchedule)
    {
        this.showDate          = showDate;
        this.isWeeklySchedule = isWeeklySchedule;
    }

    public static CalendarWindowElementSettings Month() => new CalendarWindowElementSettings(showDate: true, isWeeklySchedule: false);
    public static CalendarWindowElementSettings Week() => new CalendarWindowElementSettings(showDate: false, isWeeklySchedule: true);
}
