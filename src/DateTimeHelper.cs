/*
 * Extension and utility methods for DateTime used by the calendar: stepping to a weekday, day-name
 * text, min/max over several dates and conversion from calendar dates.
 */
using System;
using UnityEngine;

public static class DateTimeHelper
{
    public static bool IsLastDayOfMonth(this DateTime date)
    {
        return date.Day == DateTime.DaysInMonth(date.Year, date.Month);
    }

    /// <summary>
    /// Returns the date unchanged if it already falls on the wanted weekday; otherwise it steps
    /// forward at most six days, so a Wednesday asked for Saturday moves three days.
    /// </summary>
    public static DateTime FindNextDayOfWeek(this DateTime date, DayOfWeek dayOfWeek)
    {
        while (date.DayOfWeek != dayOfWeek)
            date = date.AddDays(1);

        return date;
    }

    public static DateTime FindPreviousDayOfWeek(this DateTime date, DayOfWeek dayOfWeek)
    {
        while (date.DayOfWeek != dayOfWeek)
            date = date.AddDays(-1);
        return date;
    }

    /// <summary>
    /// "dddd" yields the current culture's full weekday name, whereas the unlocalized variant
    /// returns the DayOfWeek enum name.
    /// </summary>
    public static string GetLocalizedDayName(this DateTime date)
    {
        return date.ToString("dddd");
    }
    
    public static string GetUnlocalizedDayName(this DateTime date)
    {
        return date.DayOfWeek.ToString();
    }

    /// <summary>
    /// An empty argument list throws, since values[0] is read before the loop.
    /// </summary>
    public static DateTime Max(params DateTime[] values)
    {
        var max = values[0];

        for (var i = 1; i < values.Length; i++)
        {
            if (values[i] > max)
                max = values[i];
        }

        return max;
    }

    public static DateTime Min(params DateTime[] values)
    {
        var min = values[0];

        for (var i = 1; i < values.Length; i++)
        {
            if (values[i] < min)
                min = values[i];
        }

        return min;
    }
    
    public static DateTime ToDateTime(this ICalDate date) => new DateTime(date.Timestamp);
}
