using System;
using System.Collections.Generic;

/// <summary>
/// A calendar date with day, month, year and timestamp.
/// </summary>
public interface ICalDate : IEquatable<ICalDate>, IComparable<ICalDate>
{
    int Day
    {
        get;
    }
    int Month
    {
        get;
    }
    long Timestamp
    {
        get;
    }
    int Year
    {
        get;
    }
}

/// <summary>
/// Provides the current date and the current season.
/// </summary>
public interface ICalendar
{
    /// <summary>
    /// Today is a DateTime, while dates elsewhere are ICalDate or CalDate.
    /// </summary>
    DateTime Today
    {
        get;
    }
    TimePeriod CurrentSeason
    {
        get;
    }
}

/// <summary>
/// Calendar with index based access to its dates.
/// </summary>
public interface ICalendarUgly : ICalendar
{
    int EndIndex
    {
        get;
    }
    int IndexOfFirstLeagueMatch
    {
        get;
    }
    int IndexOfFirstLeagueMatchRound2
    {
        get;
    }
    int ComputeIndex(ICalDate date);
    /// <summary>
    /// Read-only lists, so callers cannot add or remove dates through them.
    /// </summary>
    IReadOnlyList<CalDate> GetDates();
    IReadOnlyList<CalDate> GetNatCupDates();
    CalDate GetNextDayNameOfMonth(DayOfWeek NameOfDay, CalDate date);
    int GetStartYear();
}

public interface ICalendarAnimation
{
    bool AllowAnimation();
}

public interface ICalendarEventInit
{
    void Init(CalDate caldate, CompetitionManager competitonManager);
}

public interface ICalendarEventLinker
{
    void LinkToWindow();
}

public interface ICalendarWindowElementInit
{
    void Init(CalDate date);
}
