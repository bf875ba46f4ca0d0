/*
 * Wraps one calendar day as a tick count (TimeStamp), together with a Season event tag and a
 * weather index. Because the class opts in JSON members, TimeStamp is the only field Json.NET
 * writes. Constructors, SetTimeStamp, ModifyDate and the deserialization hook all rebuild the
 * dateTime mirror from the ticks and clear the lazily filled day, month and year cache.
 * Comparison, equality and hashing look only at the ticks, so two instances with the same ticks
 * but different events are equal. Event names are turned into text through SettingsService
 * localization.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using UnityEngine;
using static EventDefinitions;

/// <summary>
/// Represents a Day with Timestamp and a Event on that day
/// Gregorion Calendar
/// </summary>
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class CalDate : IComparable<ICalDate>, IComparable, ICalDate, IEquatable<ICalDate>
{
    /// <summary>
    /// This is the single JSON member, and every other date value is rebuilt from it after loading.
    /// </summary>
    [JsonProperty]
    private long TimeStamp;

    /// <summary>
    /// Unity serializes this field through SerializeField, but it has no JsonProperty, so a JSON
    /// round trip does not restore it.
    /// </summary>
    [SerializeField]
    public Season Event;
    /// <summary>
    /// DateTime view of TimeStamp that every date query reads; it has to be rebuilt whenever
    /// TimeStamp changes.
    /// </summary>
    private DateTime dateTime;

    /// <summary>
    /// Cached date parts where 0 means "not computed yet". This works as a marker because DateTime
    /// never yields 0 for day, month or year.
    /// </summary>
    private int CurrentDay;
    private int CurrentMonth;
    private int CurrentYear;
    /// <summary>
    /// Stored only for callers; nothing else in this class reads it.
    /// </summary>
    private int Weatherindex;

    public long Timestamp => TimeStamp;

    public int Day => GetDay();

    public int Month => GetMonth();

    public int Year => GetYear();

    /// <summary>
    /// Leaves TimeStamp at 0 ticks, so dateTime is 1 Jan 0001 until a timestamp is set or
    /// deserialization rebuilds it.
    /// </summary>
    public CalDate()
    {
        ResetDayMonthYearCache();
    }

    /// <summary>
    /// The ticks are interpreted with UTC kind.
    /// </summary>
    public CalDate(long d, Season e = Season.None)
    {
        TimeStamp = d;
        dateTime = new DateTime(TimeStamp, DateTimeKind.Utc);
        Event = e;
        ResetDayMonthYearCache();
    }

    /// <summary>
    /// Builds midnight of the given date. An impossible date such as 2023, 2, 30 makes DateTime
    /// throw; the values are logged as y.m.d and the exception is rethrown.
    /// </summary>
    public CalDate(int y, int m, int d, Season e = Season.None)
    {
        try
        {
            DateTime date = new DateTime(y, m, d);
            date = DateTime.SpecifyKind(date, DateTimeKind.Utc);
            TimeStamp = date.Ticks;
            dateTime = date;
            Event = e;
            ResetDayMonthYearCache();
        }
        catch
        {
            Debug.LogError($"{y}.{m}.{d}");
            throw;
        }
    }

    /// <summary>
    /// A copy, only for GameScheduleView in NationalTeamView
    /// </summary>
    /// <param name="copy"></param>
    public CalDate(CalDate copy)
    {
        // Only the source's year, month and day are kept, so any time of day in its ticks is
        // dropped; the weather index is not copied.
        DateTime date = new DateTime(copy.GetYear(), copy.GetMonth(), copy.GetDay());
        date = DateTime.SpecifyKind(date, DateTimeKind.Utc);
        TimeStamp = date.Ticks;
        dateTime = date;
        ResetDayMonthYearCache();
        Event = copy.GetEvent();
    }

    /// <summary>
    /// Replaces the ticks, then rebuilds dateTime and clears the cached parts so the getters
    /// reflect the new value.
    /// </summary>
    public void SetTimeStamp(long newTimeStamp)
    {
        TimeStamp = newTimeStamp;
        dateTime = new DateTime(TimeStamp);
        ResetDayMonthYearCache();
    }

    public void SetWeatherIndex(int weatherIndex)
    {
        Weatherindex = weatherIndex;
    }
    public int GetWeatherIndex()
    {
        return Weatherindex;
    }
    #region Datumslogik

    /// <summary>
    /// Gregorion: jump day number
    /// </summary>
    public void ModifyDate(int days = 0, int months = 0, int years = 0)
    {
        // Days, months and years are applied in that order, each to the previous result. For
        // example, 30 Jan 2023 with days=1, months=1 gives 31 Jan and then 28 Feb (AddMonths
        // clamps), whereas months first would end on 1 Mar.
        if (days != 0)
        {
            TimeStamp = dateTime.AddDays(days).Ticks;
        }

        if (months != 0)
        {
            // Reads from TimeStamp rather than dateTime because dateTime is not updated until the
            // end of the method.
            TimeStamp = new DateTime(TimeStamp).AddMonths(months).Ticks;
        }

        if (years != 0)
        {
            TimeStamp = new DateTime(TimeStamp).AddYears(years).Ticks;
        }

        // The cache is cleared and dateTime rebuilt only once all three steps are done.
        ResetDayMonthYearCache();
        dateTime = new DateTime(TimeStamp);
    }

    public DayOfWeek GetDayOfWeek()
    {
        return dateTime.DayOfWeek;
    }

    public DateTime GetDateTime()
    {
        // Returns the date at midnight, dropping any time of day.
        return dateTime.Date;
    }

    public long GetTimeStamp()
    {
        return TimeStamp;
    }

    public int GetDaysInMonth()
    {
        return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
    }

    public int GetDaysInYear()
    {
        // The day-of-year of 31 December gives the year length, for example 366 for 2024.
        return new DateTime(dateTime.Year, 12, 31).DayOfYear;
    }

    public int GetDay()
    {
        // Filled from dateTime on the first call after a reset and reused until the next reset.
        if (CurrentDay == 0)
        {
            CurrentDay = dateTime.Day;
        }
        return CurrentDay;
    }

    public int GetMonth()
    {
        if (CurrentMonth == 0)
        {
            CurrentMonth = dateTime.Month;
        }
        return CurrentMonth;
    }

    public int GetYear()
    {
        if (CurrentYear == 0)
        {
            CurrentYear = dateTime.Year;
        }
        return CurrentYear;
    }

    /// <summary>
    /// The format string goes straight to DateTime.ToString; "d" is the current culture's short
    /// date pattern.
    /// </summary>
    public string ToString(string S = "d")
    {
        return dateTime.ToString(S);
    }

    public string GetDayName(string S = "localized")
    {
        // Only the exact string "unlocalized" returns the enum name such as "Monday"; any other
        // value gives the culture-formatted full day name.
        if (S == "unlocalized")
        {
            return dateTime.DayOfWeek.ToString();
        }

        return dateTime.ToString("dddd");
    }

    public string GetMonthName()
    {
        // Full month name in the current culture.
        return dateTime.ToString("MMMM");
    }

    public string GetYearName()
    {
        return dateTime.Year.ToString();
    }
    #endregion

    public string GetLocalizedEvent()
    {
        return CalcualteLocaEvent();
    }

    private string CalcualteLocaEvent()
    {
        // Maps each Season to a localization key. Some keys differ from the enum name (MatchLeague
        // becomes "LeagueMatch", SeasonEnd becomes "EndOfSeason"). None and any unlisted value
        // return an empty string.
        string s = "";

        switch (Event)
        {
            case Season.TrainingCamp:
                s = GetStringFromEvent("TrainingCamp");
                break;
            case Season.Vacation:
                s = GetStringFromEvent("Vacation");
                break;
            case Season.EmJunction:
                s = GetStringFromEvent("EmJunction");
                break;
            case Season.WmJunction:
                s = GetStringFromEvent("WmJunction");
                break;
            case Season.MatchFriendly:
                s = GetStringFromEvent("FriendlyMatch");
                break;
            case Season.MatchLeague:
                s = GetStringFromEvent("LeagueMatch");
                break;
            case Season.MatchAmCup:
                s = GetStringFromEvent("AmCupMatch");
                break;
            case Season.MatchDCup:
                s = GetStringFromEvent("DCupMatch");
                break;
            case Season.MatchEuCup:
                s = GetStringFromEvent("EuCupMatch");
                break;
            case Season.MatchClCup:
                s = GetStringFromEvent("ClCupMatch");
                break;
            case Season.MatchNatCup:
                s = GetStringFromEvent("NatCupMatch");
                break;
            case Season.MatchWmCup:
                s = GetStringFromEvent("WmCupMatch");
                break;
            case Season.MatchEmCup:
                s = GetStringFromEvent("EmCupMatch");
                break;
            case Season.TournamentSetup:
                s = GetStringFromEvent("TournamentSetup");
                break;
            case Season.TournamentExecute:
                s = GetStringFromEvent("TournamentExecute");
                break;
            case Season.QualiEUCLDayOne:
                s = GetStringFromEvent("QualiEUCLDayOne");
                break;
            case Season.QualiEUCLDayTwo:
                s = GetStringFromEvent("QualiEUCLDayTwo");
                break;
            case Season.QualiEmCup:
                s = GetStringFromEvent("QualiEmCup");
                break;
            case Season.QualiWmCup:
                s = GetStringFromEvent("QualiWmCup");
                break;
            case Season.FinalDrawAmCup:
                s = GetStringFromEvent("FinalDrawAmCup");
                break;
            case Season.FinalDrawNatCup:
                s = GetStringFromEvent("FinalDrawNatCup");
                break;
            case Season.FinalDrawEuCup:
                s = GetStringFromEvent("FinalDrawEuCup");
                break;
            case Season.FinalDrawClCup:
                s = GetStringFromEvent("FinalDrawClCup");
                break;
            case Season.FinalDrawEmCup:
                s = GetStringFromEvent("FinalDrawEmCup");
                break;
            case Season.FinalDrawWmCup:
                s = GetStringFromEvent("FinalDrawWmCup");
                break;
            case Season.MatchRelegation:
                s = GetStringFromEvent("Relegation");
                break;
            case Season.NewYearsEve:
                s = GetStringFromEvent("NewYearsEve");
                break;
            case Season.NewYear:
                s = GetStringFromEvent("NewYear");
                break;
            case Season.EndOfCalendar:
                s = GetStringFromEvent("End");
                break;
            case Season.SeasonEnd:
                s = GetStringFromEvent("EndOfSeason");
                break;
            case Season.None:
            default:
                break;
        }

        return s;
    }

    private string GetStringFromEvent(string v)
    {
        // Looks the key up in the Words category.
        return SettingsService.GetLocalizedText(v, LocalizationManager.Category.Words);
    }

    #region Event
    public Season GetEvent()
    {
        return Event;
    }

    /// <summary>
    /// Only Set Event, if not already set, if trying to set a already set day, Error get throwen
    /// </summary>
    /// <param name="e"></param>
    /// <exception cref="Exception"></exception>
    public void SetEvent(Season e)
    {
        // An event can be assigned only while the day has none; a second assignment throws with
        // the date, day name and existing event in the message. To replace an event, call
        // ClearEvent first.
        if (Event == Season.None)
        {
            this.Event = e;
            return;
        }
        throw new Exception($"Trying to set event: {e} CalDate {ToString("d")} DayName: {GetDayName()} has already a scheduled Event: {GetEvent()}");
    }

    /// <summary>
    /// Clears event. (e.g. training camp)
    /// </summary>
    public void ClearEvent()
    {
        Event = Season.None;
    }
    #endregion

    #region Arithmetic

    /// <summary>
    /// Add a number of years to the current Year.
    /// </summary>
    /// <param name="y"></param>
    /// <returns></returns>
    public long AddYears(int y)
    {
        // Returns the shifted ticks without changing this instance; use ModifyDate to move the
        // date itself.
        return dateTime.AddYears(y).Ticks;
    }

    /// <summary>
    /// Add a number of months to the current Month.
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public long AddMonth(int m)
    {
        return dateTime.AddMonths(m).Ticks;
    }

    /// <summary>
    /// Add a number of days to the current date
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public long AddDays(int d)
    {
        // Also returns ticks only; a negative value moves backwards.
        return dateTime.AddDays(d).Ticks;
    }
    #endregion

    private void ResetDayMonthYearCache()
    {
        // The next GetDay, GetMonth or GetYear call re-reads dateTime.
        CurrentDay = 0;
        CurrentMonth = 0;
        CurrentYear = 0;
    }

    /// <summary>
    /// Runs after Json.NET has filled TimeStamp, because dateTime itself is never serialized.
    /// </summary>
    [OnDeserialized]
    private void OnDeserializedRebuildDate(StreamingContext context)
    {
        dateTime = new DateTime(TimeStamp, DateTimeKind.Utc);
        ResetDayMonthYearCache();
    }

    #region IComparer overrides
    public int CompareTo(ICalDate obj)
    {
        // A null argument counts as earlier than any date, so this instance compares greater.
        if (obj == null)
        {
            return 1;
        }
        return Timestamp.CompareTo(obj.Timestamp);
    }

    /// <summary>
    /// Objects that are not ICalDate become null and compare unequal.
    /// </summary>
    public override bool Equals(object obj) => Equals(obj as ICalDate);

    public static bool operator ==(CalDate One, CalDate Two)
    {
        // Gives false when exactly one side is null. Two nulls or the same reference give true;
        // otherwise Equals compares the ticks.
        if (((object)One == null) ^ ((object)Two == null))
        {
            return false;
        }
        return ReferenceEquals(One, Two) || One.Equals(Two);
    }

    public static bool operator !=(CalDate One, CalDate Two)
    {
        return !(One == Two);
    }

    public static bool operator >(CalDate One, CalDate Two)
    {
        // The ordering operators compare raw ticks, so time of day affects the result.
        return One.TimeStamp > Two.TimeStamp;
    }

    public static bool operator <(CalDate One, CalDate Two)
    {
        return One.TimeStamp < Two.TimeStamp;
    }

    public static bool operator >=(CalDate One, CalDate Two)
    {
        return One.TimeStamp >= Two.TimeStamp;
    }

    public static bool operator <=(CalDate One, CalDate Two)
    {
        return One.TimeStamp <= Two.TimeStamp;
    }

    public static int GetDayDifference(CalDate One, CalDate Two)
    {
        // Whole days from One to Two, positive when Two is later. Only the date parts are used, so
        // 1 Mar to 3 Mar gives 2.
        return (Two.GetDateTime() - One.GetDateTime()).Days;
    }

    public static CalDate Parse(string s)
    {
        // Parses with the current culture, and the event is None.
        return new CalDate(DateTime.Parse(s).Ticks, Season.None);
    }

    public static bool TryParse(string s, out CalDate date)
    {
        // date is assigned even when parsing fails (from DateTime's default of 0001-01-01), so
        // callers must check the returned bool.
        bool v = DateTime.TryParse(s, out DateTime d);
        date = new CalDate(d.Ticks, Season.None);
        return v;
    }

    public static int DaysInMonth(int year, int month)
    {
        return DateTime.DaysInMonth(year, month);
    }

    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }
        // A non-null argument is cast to CalDate, so other types throw InvalidCastException.
        return CompareTo((CalDate)obj);
    }

    public override string ToString()
    {
        // Produces text such as "7.3.2024 (ticks) (None)".
        return $"{GetDay()}.{GetMonth()}.{GetYear()} ({TimeStamp}) ({Event})";
    }

    public bool Equals(ICalDate other)
    {
        return Timestamp == (other?.Timestamp);
    }

    public override int GetHashCode()
    {
        // Hashes only the ticks, matching Equals.
        return HashCode.Combine(Timestamp);
    }
    #endregion

}
