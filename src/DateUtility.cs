/*
 * Wraps DateTime to get the current UTC time as ticks and to turn such ticks into local times or
 * short date strings. Tick values passed in are always treated as UTC, so a value from
 * GetCurrentDateTimeUTCAsTicks can be turned back into a local time.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------

public static class DateUtility {
    public static long GetCurrentDateTimeUTCAsTicks() {
        DateTime _dTimeUTC = DateTime.UtcNow;
        return _dTimeUTC.Ticks;
    }    
    
    public static DateTime GetCurrentDateTimeUTC() {
        return DateTime.UtcNow;
    }    
    
    public static DateTime ConvertCurrentDateTimeToLocal(DateTime dTimeUTC) {
        return dTimeUTC.ToLocalTime();
    }

    public static DateTime ConvertCurrentDateTimeUTCTicksToLocalTime(long ticks) {
        var _dTimeUTC = new System.DateTime(ticks, System.DateTimeKind.Utc);
        
        return _dTimeUTC.ToLocalTime();
    }
    
    public static string ConvertCurrentDateTimeUTCTicksToString(long ticks) {
        var _dTimeUTC = new System.DateTime(ticks, System.DateTimeKind.Utc);
        
        return _dTimeUTC.ToLocalTime().ToShortDateString();
    }    
    
    public static string ConvertCurrentDateTimeToString() {

        // Unlike the tick converters, this formats the UTC date without converting to local time,
        // so near midnight it can differ from the local date.
        DateTime _dTimeUTC = DateTime.UtcNow;
        return _dTimeUTC.ToShortDateString();
    }
}
