/*
 * Gathers the user club's league, relegation and both cup match tables for one period, plus its
 * league winter break, and then answers per-day questions for the calendar grid.
 * TryGetCalendarDayInfo checks a day against these sources in a fixed priority. It returns the
 * first hit as a background sprite, a tooltip key and, for match days, the match. Lookups use
 * exact DateTime keys, so a day carrying a time of day only matches keys with the same time.
 */
using System;
using System.Collections.Generic;
using LeaguesV2;
using UnityEngine;

public class ClubCalendarInfo
{
    private readonly IReadOnlyDictionary<DateTime, IMatch> amCupMatches;
    private readonly CalendarManager                       calendarManager;
    private readonly IReadOnlyDictionary<DateTime, IMatch> leagueMatches;
    private readonly IReadOnlyDictionary<DateTime, IMatch> leagueRelegationMatches;
    private readonly IReadOnlyDictionary<DateTime, IMatch> natCupMatches;
    private readonly CalendarEventsSettings                settings;
    private readonly TimePeriod                            winterBreak;
    
    /// <summary>
    /// The match tables are requested for the given period only, while the winter break is
    /// requested for the club without a period.
    /// </summary>
    public ClubCalendarInfo(CompetitionManager competitionManager, CalendarManager calendarManager, TimePeriod period, CalendarEventsSettings settings)
    {
        this.calendarManager = calendarManager;
        var club = competitionManager.UserClub;
        leagueMatches            = competitionManager.GetLeagueMatches(club,              period);
        leagueRelegationMatches = competitionManager.GetLeagueRelegationMatches(club,    period);
        amCupMatches             = competitionManager.GetAmCupMatches(club,              period);
        natCupMatches            = competitionManager.GetNatCupMatches(club,             period);
        winterBreak              = competitionManager.GetLeagueWinterBreakDays(club);
        this.settings            = settings;
    }

    /// <summary>
    /// The order decides conflicts: a league match on 31 December returns the league background,
    /// not the New Year's Eve one, and a winter-break day with a cup draw shows as winter break.
    /// </summary>
    public bool TryGetCalendarDayInfo(DateTime day, out CalendarDayInfo dayInfo)
    {
        if (leagueMatches.TryGetValue(day, out dayInfo.match))
        {
            dayInfo.background = settings.LeagueBg;
            dayInfo.tooltip    = "LeagueMatch";
            return true;
        }

        if (leagueRelegationMatches.TryGetValue(day, out dayInfo.match))
        {
            dayInfo.background = settings.RelegationBg;
            dayInfo.tooltip    = "Relegation";
            return true;
        }

        if (amCupMatches.TryGetValue(day, out dayInfo.match))
        {
            dayInfo.background = settings.AmCupBg;
            dayInfo.tooltip    = "AmCupMatch";
            return true;
        }

        if (natCupMatches.TryGetValue(day, out dayInfo.match))
        {
            dayInfo.background = settings.NatCupBg;
            dayInfo.tooltip    = "NatCupMatch";
            return true;
        }
        if (IsSylvester(day))
        {
            dayInfo.background = settings.Sylvester;
            dayInfo.tooltip    = "NewYearsEve";
            return true;
        }

        if (IsNewYears(day))
        {
            dayInfo.background = settings.NewYear;
            dayInfo.tooltip    = "NewYear";
            return true;
        }

        if (IsWinterBreak(day))
        {
            dayInfo.background = settings.WinterBreakBg;
            dayInfo.tooltip    = null;
            return true;
        }

        // Any event on the day yields true, but only the national cup final draw gets a sprite and
        // tooltip; every other event returns true with both left null.
        if (calendarManager.TryGetEventOnDay(day, out var season))
        {
            dayInfo.background = season == EventDefinitions.Season.FinalDrawNatCup ? settings.CupDrawBg : null;
            dayInfo.tooltip    = season == EventDefinitions.Season.FinalDrawNatCup ? "FinalDrawNatCup" : null;
            return true;
        }
        
        // The out parameter must be assigned on every path; returning default gives callers empty
        // fields when no source matched.
        dayInfo = default;
        return false;
    }

    private bool IsNewYears(DateTime date) => date.Month == 1 && date.Day == 1;

    private bool IsSylvester(DateTime date) =>date.Month == 12 && date.Day == 31;

    private bool IsWinterBreak(DateTime date)
    {
        return winterBreak.IsInsidePeriod(date);
    }
}
