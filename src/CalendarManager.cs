/*
 * Keeps a season calendar as a fixed array of 366 consecutive days, filled by OnSeasonStart or
 * OnSeasonLoad. Each clears the array, builds the days from a start date moved back to a Sunday,
 * marks the end-of-calendar day, lets a SeasonPlan place events, then sorts the array. ElapsedDays
 * is the index of today in that array and is the state most queries read; SetNextDay moves it and
 * re-marks relegation matches. Match-day lookups rely on helper dictionaries that the
 * Initialize...HelperDictionary methods rebuild from the events then stored on the days, so they
 * must run after events are placed. Scans for the next match read the user club's cup and league
 * progress through GameManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using UnityEngine;

/// <summary>
/// Registered as MoonSharp user data so Lua scripts run through MoonSharp can call its public
/// members.
/// </summary>
[MoonSharp.Interpreter.MoonSharpUserData]
public class CalendarManager : MonoBehaviour, ICalendarUgly, ICalendar
{
    /// <summary>
    /// InitializeDates moves the season start back to this weekday, so as built the first day is a
    /// Sunday and CurrentWeek's seven-day blocks run Sunday to Saturday.
    /// </summary>
    public const DayOfWeek FIRST_DAY_OF_WEEK = DayOfWeek.Sunday;
    /// <summary>
    /// Indexed by days since the season start; allocated with SeasonLength entries in Awake and
    /// refilled each season. Entries are null after ClearDates until a season is set or loaded.
    /// </summary>
    public CalDate[] Dates;

    public SeasonPlan SeasonPlan;

    /// <summary>
    /// 366 days covers a leap year; SetEndDate picks 364 or 365 as the last used index, and the
    /// forward match scans stop before this bound.
    /// </summary>
    private const int SeasonLength = 366;

    private const int WeekLength = 7;

    private Dictionary<int, CalDate> AMCupMatchDayToCalDate = new Dictionary<int, CalDate>();

    private Dictionary<CalDate, int> CalDateToAMCupMatchDay = new Dictionary<CalDate, int>();

    /// <summary>
    /// Numbers both MatchLeague and MatchRelegation days, counted from 1 in array order.
    /// </summary>
    private Dictionary<CalDate, int> CalDateToLeagueMatchDay = new Dictionary<CalDate, int>();

    /// <summary>
    /// Filled only by InitializeNatCupHelperDictionary, separately from the league and AmCup maps.
    /// </summary>
    private Dictionary<CalDate, int> CalDateToNatCupMatchDay = new Dictionary<CalDate, int>();

    /// <summary>
    /// Cached reference to Dates[ElapsedDays], set by SetCurrentDate; it must be re-read whenever
    /// ElapsedDays changes or the array is reordered.
    /// </summary>
    private CalDate CurrentDate;

    private CalDate EndDate;

    private Dictionary<int, CalDate> LeagueMatchDayToCalDate = new Dictionary<int, CalDate>();

    private Dictionary<int, CalDate> NatCupMatchDayToCalDate = new Dictionary<int, CalDate>();

    /// <summary>
    /// The snapped first day built in InitializeDates, a separate object from Dates[0]; it is the
    /// origin for GetFromTo and TryGetEventOnDay.
    /// </summary>
    private CalDate StartDate;
    /// <summary>
    /// Year of the requested start before snapping: a start requested on 2 January 2021, a
    /// Saturday, begins the array on 27 December 2020 while StartYear stays 2021. The month helpers
    /// build their dates in this year.
    /// </summary>
    private int StartYear;

    public TimePeriod CurrentSeason
    {
        // Spans the first and last array entries, so it covers all 366 slots, including any after
        // EndIndex.
        get { return new TimePeriod(Dates.First().ToDateTime(), Dates.Last().ToDateTime()); }
    }

    public TimePeriod CurrentWeek
    {
        get
        {
            // Rounds elapsed days down to a multiple of seven: ElapsedDays 10 gives 7, so the week
            // covers season days 7 to 13.
            int fromSeasonBeginningToStartOfCurrentWeek = ElapsedDays - ElapsedDays % 7;
            DateTime start = CurrentSeason.start.AddDays(fromSeasonBeginningToStartOfCurrentWeek);
            DateTime end = start.AddDays(6);
            return new TimePeriod(start, end);
        }
    }

    /// <summary>
    /// Index of today in Dates; set to 0 by SetSeason, to the saved value by LoadSeason, and
    /// directly by SetNextDay.
    /// </summary>
    public int ElapsedDays { get; private set; }

    /// <summary>
    /// 364 or 365, chosen in SetEndDate; the day at this index carries EndOfCalendar.
    /// </summary>
    public int EndIndex { get; private set; }

    public int IndexOfFirstLeagueMatch { get; private set; }

    public int IndexOfFirstLeagueMatchRound2 { get; private set; }

    /// <summary>
    /// Set to Dates.Length - 3 in SetEndDate, which is 363 for the 366-slot array.
    /// </summary>
    public int SeasonEnd { get; private set; }

    /// <summary>
    /// Get the current virtual date.
    /// </summary>
    public DateTime Today
    {
        get { return GetCurrentDate().ToDateTime(); }
    }

    public void ClearDates()
    {
        // Nulls every entry without reallocating; any query that reads Dates before a season is
        // set again meets nulls.
        Array.Clear(Dates, 0, Dates.Length);
    }

    public bool CurrentDayIsQuarterYear()
    {
        // True on the first day of every month number divisible by three: month 6, day 1 passes,
        // while month 4, day 1 fails the modulo test.
        if ((CurrentDate.GetMonth() % 3 == 0) && (CurrentDate.GetDay() == 1))
        {
            return true;
        }

        return false;
    }

    public List<CalDate> GetAllDaysWithOutEvents()
    {
        var calendarDatesWithoutEvents = new List<CalDate>();
        for (int i = 0; i < Dates.Length; i++)
        {
            if (Dates[i].GetEvent() == EventDefinitions.Season.None)
            {
                calendarDatesWithoutEvents.Add(Dates[i]);
            }
        }

        return calendarDatesWithoutEvents;
    }

    public CalDate GetCalDate(int index)
    {
        return Dates[index];
    }

    public CalDate GetCalDate(CalDate date)
    {
        // The date is mapped to an index by its distance in days from Dates[0]; a date outside the
        // season throws IndexOutOfRangeException.
        return Dates[ComputeIndex(date)];
    }

    public CalDate GetCalDate(long TimeStamp)
    {
        // TimeStamp is read as DateTime ticks, the same unit as CalDate.GetTimeStamp.
        return Dates[ComputeIndex(TimeStamp)];
    }

    public CalDate GetCalDateOfMatchDayIndex(int MatchDayIndex, EventDefinitions.Season calendarEvent)
    {
        // League and relegation share one numbering, so both look up the league map, which stays
        // empty until InitializeCompetitionHelperDictionaries runs.
        if ((calendarEvent == EventDefinitions.Season.MatchLeague) ||
            (calendarEvent == EventDefinitions.Season.MatchRelegation))
        {
            CalDate calDate;
            if (LeagueMatchDayToCalDate.TryGetValue(MatchDayIndex, out calDate))
            {
                return calDate;
            }

            Debug.LogWarning(string.Format(
                "CalDate for {0} event at MatchDayIndex {1} not found! Returned null!", calendarEvent.ToString(),
                MatchDayIndex));
            return null;
        }

        // AmCup days are not looked up; this branch only logs, then falls through to the final
        // warning and null.
        if (calendarEvent == EventDefinitions.Season.MatchAmCup)
        {
            Debug.LogWarning("TODO Dana: Cups have to be reworked. MatchAmpCup");
        }

        // Nat cup numbers come from the separate map built by InitializeNatCupHelperDictionary.
        if (calendarEvent == EventDefinitions.Season.MatchNatCup)
        {
            CalDate calDate;
            if (NatCupMatchDayToCalDate.TryGetValue(MatchDayIndex, out calDate))
            {
                return calDate;
            }

            Debug.LogWarning(string.Format(
                "CalDate for {0} event at MatchDayIndex {1} not found! Returned null!", calendarEvent,
                MatchDayIndex));
            return null;
        }

        Debug.LogWarning(string.Format(
            "CalDate for {0} event at MatchDayIndex {1} not found! Returned null!", calendarEvent,
            MatchDayIndex));
        return null;
    }

    public CalDate GetCurrentDate()
    {
        // Throws if ElapsedDays is outside 0..365, and returns null after ClearDates until a
        // season is set.
        return Dates[ElapsedDays];
    }

    public DateTime GetCurrentDateAsDateTime()
    {
        return Dates[ElapsedDays].GetDateTime();
    }

    public int GetCurrentDay()
    {
        return GetCurrentDate().GetDay();
    }

    public int GetCurrentMonth()
    {
        return GetCurrentDate().GetMonth();
    }

    public int GetCurrentYear()
    {
        return GetCurrentDate().GetYear();
    }

    public IReadOnlyList<CalDate> GetDates()
    {
        return Dates;
    }

    public List<CalDate> GetDatesForEvents(EventDefinitions.Season EventType)
    {
        var returnDates = new List<CalDate>();
        foreach (CalDate t in Dates)
        {
            if (t.Event == EventType)
            {
                returnDates.Add(t);
            }
        }

        return returnDates;
    }

    public int GetDaysLeftUntilSeasonEnd()
    {
        // Counts to the EndOfCalendar day, not to the array end: EndIndex 364 with ElapsedDays 300
        // leaves 64.
        return EndIndex - ElapsedDays;
    }

    public CalDate GetEndDate()
    {
        return EndDate;
    }

    public int GetEndIndex()
    {
        return EndIndex;
    }

    public CalDate GetFirstDayNameOfMonth(DayOfWeek NameOfDay, int Month, bool nextYear = false)
    {
        // Starts at day 1 and steps with ModifyDate(1, 0, 0) until the unlocalized day name equals
        // the DayOfWeek name, so a matching day 1 is returned as is. nextYear selects StartYear +
        // 1, as the February round-two start uses.
        var startDate = new CalDate(nextYear ? StartYear + 1 : StartYear, Month, 1, EventDefinitions.Season.None);
        while (startDate.GetDayName("unlocalized") != NameOfDay.ToString())
        {
            startDate.ModifyDate(1, 0, 0);
        }

        return startDate;
    }

    public List<CalDate> GetFromTo(CalDate Current, CalDate End)
    {
        // Both ends are clamped to the season: a range starting before StartDate begins at the
        // first day, and one ending after EndDate stops at the EndOfCalendar day. The result
        // includes both ends.
        if (Current < StartDate)
        {
            Debug.Log("StartDate before Start of Season, Start adjusted to First Day of Calendar.");
            Current = StartDate;
        }

        if (End > EndDate)
        {
            Debug.Log("EndDate after Season End. End adjusted to Last Day of Calendar.");
            End = EndDate;
        }

        var listDates = new List<CalDate>();
        // Indexes are measured in ticks from the StartDate field, which matches array positions
        // while Dates[0] is that same day.
        int startIndex = ComputeIndex(StartDate, Current);
        int endIndex = ComputeIndex(StartDate, End);
        for (int i = startIndex; i <= endIndex; i++)
        {
            listDates.Add(Dates[i]);
        }

        return listDates;
    }

    public CalDate GetLastDayNameOfMonth(DayOfWeek NameOfDay, int Month, bool nextYear = false)
    {
        int year = nextYear ? StartYear + 1 : StartYear;
        // Starts on the month's last day, 29 for February in a leap year, and steps backward until
        // the weekday matches.
        var lastDate = new CalDate(year, Month, DateTime.DaysInMonth(year, Month), EventDefinitions.Season.None);
        while (lastDate.GetDayName("unlocalized") != NameOfDay.ToString())
        {
            lastDate.ModifyDate(-1, 0, 0);
        }

        return lastDate;
    }

    public int GetLeagueMatchDayIndexOf(CalDate date)
    {
        int index;
        // Returns -1 for any date not numbered as a league or relegation match day;
        // GetMatchDayIndexOf throws in that case instead.
        if (CalDateToLeagueMatchDay.TryGetValue(date, out index))
        {
            return index;
        }

        return -1;
    }

    public int GetMatchDayIndexOf(CalDate date)
    {
        int index;
        // Picks the map from the date's own event; a league, relegation or nat cup date missing
        // from its map throws, while any other event yields -1.
        if ((date.Event == EventDefinitions.Season.MatchLeague) || (date.Event == EventDefinitions.Season.MatchRelegation))
        {
            if (!CalDateToLeagueMatchDay.TryGetValue(date, out index))
            {
                throw new Exception("MatchDay indexed Date not Found.");
            }

            return index;
        }

        if (date.Event == EventDefinitions.Season.MatchNatCup)
        {
            if (!CalDateToNatCupMatchDay.TryGetValue(date, out index))
            {
                throw new Exception("MatchDay indexed Date not Found.");
            }

            return index;
        }

        return -1;
    }

    public IReadOnlyList<CalDate> GetNatCupDates()
    {
        // Copies the map's values into a new array, in the dictionary's enumeration order.
        return NatCupMatchDayToCalDate.Values.ToArray();
    }

    public CalDate GetNextDate()
    {
        // At the last array entry there is no next day, so today is returned instead.
        if (ElapsedDays < Dates.Length - 1)
        {
            return Dates[ElapsedDays + 1];
        }

        return GetCurrentDate();
    }

    public CalDate GetNextDayNameOfMonth(DayOfWeek NameOfDay, CalDate date)
    {
        // Unlike the month helpers, this advances the passed object itself, so the caller's date,
        // or a calendar entry if one is passed, is changed.
        while (date.GetDayName("unlocalized") != NameOfDay.ToString())
        {
            date.ModifyDate(1, 0, 0);
        }

        return date;
    }

    public CalDate GetNextLeagueMatch(Club club)
    {
        // Scans from the day after CurrentDate for the first MatchLeague day; relegation days do
        // not count, and CurrentDate is returned when none remains.
        for (int index = ComputeIndex(CurrentDate) + 1; index < SeasonLength; index++)
        {
            CalDate c = Dates[index];
            if (c.GetEvent() == EventDefinitions.Season.MatchLeague)
            {
                return c;
            }
        }

        return CurrentDate;
    }

    public CalDate GetNextMatch(Club club, bool isNotProcessedOnTurnStart = true)
    {
        // With isNotProcessedOnTurnStart true the scan starts tomorrow; with false it includes
        // today.
        for (int index = isNotProcessedOnTurnStart ? ComputeIndex(CurrentDate) + 1 : ComputeIndex(CurrentDate);
            index < SeasonLength; index++)
        {
            CalDate c = Dates[index];
            switch (c.GetEvent())
            {
                case EventDefinitions.Season.MatchNatCup:
                    // A nat cup day counts only when the club is in a nat cup and its reached
                    // round is at least the cup's current match-day count.
                    if (club.CurrentNatCup != null &&
                        club.CurrentNatCup.ClubReachedRound[club] >= club.CurrentNatCup.GetCurrentMatchDayCount())
                    {
                        //Hack: the given date is currently not properly evaluated.
                        return c;
                    }

                    break;
                case EventDefinitions.Season.MatchFriendly:
                    return c;
                case EventDefinitions.Season.MatchLeague:
                    return c;
                case EventDefinitions.Season.MatchRelegation:
                    // A relegation day counts only while the user club's last league match lies on
                    // or before it; the check reads the user's club from GameManager, not the club
                    // argument.
                    if (IsUserClubStillInRelegationPhase(c))
                    {
                        return c;
                    }

                    break;
            }
        }

        // Null, not CurrentDate, when no qualifying day remains in the season.
        return null;
    }

    public CalDate GetNextMatchStartingFrom(CalDate date, Club club)
    {
        // Starts at the given date itself, so a match on that day is returned.
        for (int index = ComputeIndex(date); index < SeasonLength; index++)
        {
            CalDate c = Dates[index];
            switch (c.GetEvent())
            {
                // DCup, EuCup and ClCup days are skipped.
                case EventDefinitions.Season.MatchDCup:
                    break;
                case EventDefinitions.Season.MatchEuCup:
                    break;
                case EventDefinitions.Season.MatchClCup:
                    break;
                case EventDefinitions.Season.MatchAmCup:
                    if (club.CurrentAMCup != null &&
                        club.CurrentAMCup.ClubReachedRound[club] >= club.CurrentAMCup.GetCurrentMatchDayCount())
                    {
                        //Hack: the given date is currently not properly evaluated.
                        return c;
                    }

                    break;
                case EventDefinitions.Season.MatchNatCup:
                    if (club.CurrentNatCup != null &&
                        club.CurrentNatCup.ClubReachedRound[club] >= club.CurrentNatCup.GetCurrentMatchDayCount())
                    {
                        //Hack: the given date is currently not properly evaluated.
                        return c;
                    }

                    break;
                case EventDefinitions.Season.MatchFriendly:
                    return c;
                case EventDefinitions.Season.MatchLeague:
                    return c;
                case EventDefinitions.Season.MatchRelegation:
                    if (IsUserClubStillInRelegationPhase(c))
                    {
                        return c;
                    }

                    break;
            }
        }

        // Falls back to CurrentDate rather than null when nothing qualifies.
        return CurrentDate;
    }

    public int GetPassedMonths(CalDate start, CalDate end)
    {
        // Whole-month distance that ignores days: August 2020 to February 2021 gives
        // (2020-2021)*12 + (8-2) = -6, reported as 6.
        return Math.Abs((start.GetDateTime().Year - end.GetDateTime().Year) * 12 +
                        (start.GetDateTime().Month - end.GetDateTime().Month));
    }
    
    public CalDate GetStartDate()
    {
        return Dates[0];
    }

    public int GetStartYear()
    {
        return StartYear;
    }

    public int GetWeekNumberOfSeason()
    {
        if ((Dates == null) || !Dates.Any())
        {
            return 0;
        }

        // Integer division of days since the first entry, counted from 0: day 20 gives week 2.
        return Mathf.FloorToInt((Today - CurrentSeason.start).Days / 7);
    }

    public void InitializeCompetitionHelperDictionaries()
    {
        // Relegation days are numbered together with league days, and AmCup days get their own
        // numbering. Run this after events are placed, since the maps are rebuilt from the stored
        // events.
        SetupCompetitionHelperDictionary(ref CalDateToLeagueMatchDay, ref LeagueMatchDayToCalDate,
            EventDefinitions.Season.MatchLeague);
        SetupCompetitionHelperDictionary(ref CalDateToAMCupMatchDay, ref AMCupMatchDayToCalDate,
            EventDefinitions.Season.MatchAmCup);
    }

    public void InitializeNatCupHelperDictionary()
    {
        SetupCompetitionHelperDictionary(ref CalDateToNatCupMatchDay, ref NatCupMatchDayToCalDate,
            EventDefinitions.Season.MatchNatCup);
    }

    public bool IsUserClubStillInRelegationPhase(CalDate date)
    {
        Club club = GameManager.Instance.CompetitionMgr.UserClub;

        // True once the date is on or after the user club's final league match; Last throws if the
        // club has no matches in its league.
        return club.CurrentLeague.GetMatchesOfClub(club).Last().Date <= date.ToDateTime();
    }

    public void MarkUserLeagueDates(ILeague league)
    {
        int userLeagueMatchIndexIterator = 0;
        // Positions in this array are used directly as calendar indexes. The iterator counts the
        // club's match days in order so IsRelegationIndex can be asked by match number.
        bool[] indexes = league.GetMatchDayIndexesForClub(GameManager.Instance.GetClubOfCurrentUser());
        for (int i = 0; i < indexes.Length; i++)
        {
            if (indexes[i])
            {
                // Relegation match days are left unmarked here; UpdateRelegationDates marks them
                // once the next match is a relegation.
                if (!league.IsRelegationIndex(userLeagueMatchIndexIterator))
                {
                    SetEvent(EventDefinitions.Season.MatchLeague, i);
                }

                userLeagueMatchIndexIterator++;
            }
        }
    }

    public void OnSeasonLoad(CalDate savedDate, int elapsedDays, int gmEMWMInterval, bool gmOptions)
    {
        // Both entry points clear the array first, so no day from the previous season survives.
        ClearDates();
        LoadSeason(savedDate, elapsedDays, gmEMWMInterval, gmOptions);
    }

    public void OnSeasonStart(int gmYear, int gmMonth, int gmDay, int gmEMWMInterval, bool gmOptions)
    {
        ClearDates();
        SetSeason(gmYear, gmMonth, gmDay, gmEMWMInterval, gmOptions);
    }

    public void SetEvent(EventDefinitions.Season e, int Index)
    {
        // Index 0 and indexes past the array are ignored without error, so the first season day
        // cannot receive an event through this method.
        if ((Index > 0) && (Index < SeasonLength))
        {
            Dates[Index].SetEvent(e);
        }
    }

    /// <summary>
    /// Set the current calendar date.
    /// </summary>
    public void SetNextDay(int seasonalTurnCount)
    {
        // The argument is the day index itself, not a step: passing 5 makes Dates[5] today.
        ElapsedDays = seasonalTurnCount;

        SetCurrentDate();
        UpdateRelegationDates();
    }


    public bool TryGetEventOnDay(DateTime day, out EventDefinitions.Season e)
    {
        // Days between the StartDate field and the given day, with any time of day truncated away;
        // a day outside the season throws IndexOutOfRangeException.
        int index = (day - StartDate.ToDateTime()).Days;
        e = Dates[index].Event;
        return e != EventDefinitions.Season.None;
    }

    public void UpdateRelegationDates()
    {
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();
        ILeague currentLeague = userClub.CurrentLeague;
        // Only when the user club's next league match is a relegation match are its relegation
        // matches from today to the last day placed on the calendar.
        if (currentLeague.IsNextMatchRelegation())
        {
            IMatch[] relegationMatches =
                currentLeague.GetRelegationMatchesOfClub(userClub, new TimePeriod(Today, Dates.Last().ToDateTime()))
                    .ToArray();
            foreach (IMatch match in relegationMatches)
            {
                TimeSpan dateDiff = match.Date - Dates.First().ToDateTime();
                // A day that already has an event keeps it; only empty days become
                // MatchRelegation.
                if (Dates[dateDiff.Days].Event == EventDefinitions.Season.None)
                {
                    SetEvent(EventDefinitions.Season.MatchRelegation, dateDiff.Days);
                }
            }
        }
    }

    private void Awake()
    {
        // Allocated once here; later seasons reuse this array.
        Dates = new CalDate[SeasonLength];
    }

    public int ComputeIndex(ICalDate date)
    {
        DateTime startDateTime = GetStartDate().ToDateTime();
        // Offset from Dates[0] in whole days, truncated toward zero: a date 2.5 days after the
        // start gives 2.
        return (int) (date.ToDateTime() - startDateTime).TotalDays;
    }

    public int ComputeIndex(CalDate start, CalDate date)
    {
        // Both timestamps are read as ticks in UTC, so only their difference matters.
        var startDateTime = new DateTime(start.GetTimeStamp(), DateTimeKind.Utc);
        return (int) (new DateTime(date.GetTimeStamp(), DateTimeKind.Utc) - startDateTime).TotalDays;
    }

    /// <summary>
    /// Returns the index of the date in the calendar.
    /// </summary>
    public int ComputeIndex(long TimeStamp)
    {
        var startDateTime = new DateTime(GetStartDate().GetTimeStamp(), DateTimeKind.Utc);
        return (int) (new DateTime(TimeStamp, DateTimeKind.Utc) - startDateTime).TotalDays;
    }

    private void InitializeDates(int y, int m, int d)
    {
        var date = new DateTime(y, m, d);
        // A start that is not a Sunday is moved to the Sunday found by FindPreviousDayOfWeek,
        // which can fall in the previous month or year.
        if (date.DayOfWeek != FIRST_DAY_OF_WEEK)
        {
            date = DateTimeHelper.FindPreviousDayOfWeek(date, FIRST_DAY_OF_WEEK);
        }

        StartDate = new CalDate(date.Year, date.Month, date.Day, EventDefinitions.Season.None);

        var firstDay = new DateTime(StartDate.GetTimeStamp(), DateTimeKind.Utc);

        for (int i = 0; i < SeasonLength; i++)
        {
            // Each day is built from the first day's ticks plus i days, so the array holds 366
            // consecutive dates before sorting.
            var current = new CalDate(firstDay.AddDays(i).Ticks, EventDefinitions.Season.None);

            // Unity's integer Random.Range excludes the maximum, so the weather index is 0, 1 or
            // 2.
            int weatherIndex = UnityEngine.Random.Range(0, 3);
            current.SetWeatherIndex(weatherIndex);
            Dates[i] = current;
        }

        // Reads the freshly built days, so it must run after the loop.
        SetEndDate();
    }

    private void LoadSeason(CalDate savedDate, int elapsedDays, int EmWminterval = 2, bool GameOptions = false)
    {
        StartYear = savedDate.GetYear();

        //All entries in EventType are initialized as EventType:none in this loop
        InitializeDates(savedDate.GetYear(), savedDate.GetMonth(), savedDate.GetDay());

        // Restores today from the saved count after the days are rebuilt.
        ElapsedDays = elapsedDays;
        SetCurrentDate();

        // First Saturday of August in StartYear and of February the next year, computed as indexes
        // before the sort.
        IndexOfFirstLeagueMatch = ComputeIndex(GetFirstDayNameOfMonth(DayOfWeek.Saturday, 8));
        IndexOfFirstLeagueMatchRound2 = ComputeIndex(GetFirstDayNameOfMonth(DayOfWeek.Saturday, 2, true));

        // SeasonPlan is given this manager after the dates and first-match indexes exist, and
        // GetSeasonPlanStatus is called right after construction.
        SeasonPlan = new SeasonPlan(this, EmWminterval, GameOptions);
        SeasonPlan.GetSeasonPlanStatus();

        // Sorted with CalDate's own comparison once the plan has placed its events.
        Array.Sort(Dates);
    }

    private void SetCurrentDate()
    {
        CurrentDate = Dates[ElapsedDays];
    }

    private void SetEndDate()
    {
        SeasonEnd = Dates.Length - 3;
        var currentSeasonEnd = new CalDate(StartDate.AddYears(1), EventDefinitions.Season.None);
        // 365 when the year one year after the start is a leap year, otherwise 364: a start of 30
        // July 2023 looks at 2024 and uses 365.
        EndIndex = DateTime.IsLeapYear(currentSeasonEnd.GetYear()) ? 365 : 364;
        EndDate = Dates[EndIndex];
        // The end day is marked directly, bypassing SetEvent's range check.
        Dates[EndIndex].Event = EventDefinitions.Season.EndOfCalendar;
    }

    private void SetSeason(int Year, int Month, int Day, int EmWminterval = 2, bool GameOptions = false)
    {
        StartYear = Year;
        // Dates exists only after Awake has run.
        if (Dates == null)
        {
            throw new ArgumentNullException("Array Dates does not exist");
        }

        ElapsedDays = 0;
        InitializeDates(Year, Month, Day);
        SetCurrentDate();

        IndexOfFirstLeagueMatch = ComputeIndex(GetFirstDayNameOfMonth(DayOfWeek.Saturday, 8));
        IndexOfFirstLeagueMatchRound2 = ComputeIndex(GetFirstDayNameOfMonth(DayOfWeek.Saturday, 2, true));

        SeasonPlan = new SeasonPlan(this, EmWminterval, GameOptions);
        SeasonPlan.GetSeasonPlanStatus();

        Array.Sort(Dates);
        // Re-read after sorting so CurrentDate is the entry now at ElapsedDays.
        SetCurrentDate();
    }

    /// <summary>
    /// Condition for EventType==CalendarEvents.Season.MatchLeague includes MatchRelegation cause Relegation Matches count toward league match days.
    /// </summary>
    private void SetupCompetitionHelperDictionary(ref Dictionary<CalDate, int> CalDateToIndex,
        ref Dictionary<int, CalDate> IndexToCalDate, EventDefinitions.Season calendarEvent)
    {
        // Both maps are rebuilt from scratch, so calling again after events change renumbers every
        // match day.
        CalDateToIndex.Clear();
        IndexToCalDate.Clear();
        // Numbering starts at 1 and follows array order: league days at indexes 14 and 21 plus a
        // relegation day at 28 get 1, 2 and 3.
        int iterator = 1;
        for (int i = 0; i < Dates.Length; i++)
        {
            if ((Dates[i].Event == calendarEvent) || 
                ((calendarEvent == EventDefinitions.Season.MatchLeague) && (Dates[i].Event == EventDefinitions.Season.MatchRelegation)))
            {
                CalDateToIndex.Add(Dates[i], iterator);
                IndexToCalDate.Add(iterator, Dates[i]);
                iterator++;
            }
        }
    }
}
