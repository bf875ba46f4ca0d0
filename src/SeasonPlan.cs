/*
 * Fills a CalendarManager's date array with one season's events, addressing days by index, mostly
 * as day offsets from the two league-start anchors computed in InitializeDatesAndIndices. The
 * constructor runs a fixed sequence: anchor dates and indices, the user league's data, cup dates,
 * training camps unless preview mode is on, optional international tournament dates, then league
 * stepping. ScheduleLeagueDates later adds the season end, New Year and vacation days. It depends
 * on the anchors and league data set here, and GetSeasonPlanStatus reports true only after it has
 * run.
 */
using System;
using UnityEngine;


public class SeasonPlan
{
    enum InternationalCompetition
    {
        None,
        EM,
        WM,
        EMplayOffs,
        WMPlayOffs
    }
    
    private LeagueDataObject _leagueDataObj;

    private CalDate FirstMatchDay1stHalf;
    private CalDate FirstMatchDay2ndHalf;
    private CalDate FirstOfDecember;
    private int     IndexOfFirstLeagueMatch;
    private int     IndexOfFirstLeagueMatchRound2;
    private int     IndexOfFirstOfDecember;
    private int     IndexOfLastSundayOfJune;
    private InternationalCompetition International;
    private CalDate LastSundayOfJune;
    private int     SeasonEndIndex;
    private bool    SeasonplanSet;
    private CalDate TrainingCampReturn;
    private int     TrainingCampReturnIndex;
    private CalDate TrainingCampReturnRound2;
    private int     TrainingCampReturnRound2Index;

    /// <summary>
    /// emWmint is the tournament cycle length in years used by SetEmOrWm, and emwm decides whether
    /// any international dates are placed.
    /// </summary>
    public SeasonPlan(CalendarManager cM, int emWmint, bool emwm=false)
    {
        InitializeDatesAndIndices(cM);

        IntitalizeLeagueData();

        ScheduleCups(cM);

        if (!SettingsService.IsPreviewModeOn)
        {
            ScheduleTrainingCampBegin(cM);
            ScheduleTrainingCampBlockers(cM);
        }

        ScheduleEmWm(emwm, cM, emWmint);

        ScheduleLeagueMatches(cM);

        SeasonplanSet = false;
    }

    public bool GetSeasonPlanStatus() => SeasonplanSet;

    /// <summary>
    /// The season end must be written first: ScheduleVacation reads SeasonEndIndex, and with it
    /// still 0 the closing loop would mark every free day from index 1 onward as vacation.
    /// </summary>
    public void ScheduleLeagueDates(CalendarManager cM)
    {
        ScheduleSeasonEnd(cM);
        ScheduleVacation(cM);
        SeasonplanSet = true;
    }

    void DrawEmOrWm()
    {

    }

    void InitializeDatesAndIndices(CalendarManager cM)
    {
        // The first-half and second-half league starts are the anchors for the league, cup and
        // international offsets used across the class.
        FirstMatchDay1stHalf          = cM.GetFirstDayNameOfMonth(DayOfWeek.Saturday, 8);
        IndexOfFirstLeagueMatch       = cM.ComputeIndex(FirstMatchDay1stHalf);
        FirstMatchDay2ndHalf          = cM.GetFirstDayNameOfMonth(DayOfWeek.Saturday, 2, true);
        IndexOfFirstLeagueMatchRound2 = cM.ComputeIndex(FirstMatchDay2ndHalf);

        // Return from the first training camp is fixed at 15 days after the calendar start date,
        // and some cup dates are placed relative to it.
        TrainingCampReturn      = new CalDate(cM.GetStartDate().AddDays(15), EventDefinitions.Season.None);
        TrainingCampReturnIndex = cM.ComputeIndex(cM.GetStartDate().AddDays(15));

        TrainingCampReturnRound2      = new CalDate(cM.GetStartYear() + 1, 1, 18, EventDefinitions.Season.None);
        TrainingCampReturnRound2Index = cM.ComputeIndex(TrainingCampReturnRound2);

        FirstOfDecember      = new CalDate(cM.GetStartYear(), 12, 1, EventDefinitions.Season.None);
        IndexOfFirstOfDecember = cM.ComputeIndex(FirstOfDecember);

        // Anchor for the summer tournament block in WmEmScheduler, which may move this index a
        // week earlier.
        LastSundayOfJune      = cM.GetLastDayNameOfMonth(DayOfWeek.Sunday, 6, true);
        IndexOfLastSundayOfJune = cM.ComputeIndex(LastSundayOfJune);
    }

    void IntitalizeLeagueData()
    {
        _leagueDataObj = GameDesignData.League.GetLeagueData(GameManager.Instance.GetClubOfCurrentUser()
                                                                         .CurrentLeague);
    }

    /// <summary>
    /// European cup draws, qualifiers and fixtures are placed only outside preview mode. The
    /// national cup draw, seven days before the first league match, and the national cup rounds are
    /// always placed.
    /// </summary>
    void ScheduleCups(CalendarManager cM)
    {
        if (!SettingsService.IsPreviewModeOn)
        {
            cM.SetEvent(EventDefinitions.Season.FinalDrawClCup,
                        TrainingCampReturnIndex + 3);
            cM.SetEvent(EventDefinitions.Season.FinalDrawAmCup,
                        IndexOfFirstLeagueMatch - 8);
            cM.SetEvent(EventDefinitions.Season.FinalDrawEuCup,
                        IndexOfFirstLeagueMatch + 1);
            // FinalDrawClCup gets a second day here, in addition to the one at
            // TrainingCampReturnIndex + 3.
            cM.SetEvent(EventDefinitions.Season.FinalDrawClCup,
                        IndexOfFirstLeagueMatch + 8);
            cM.SetEvent(EventDefinitions.Season.MatchClCup,
                        TrainingCampReturnIndex + 4);
            cM.SetEvent(EventDefinitions.Season.QualiEUCLDayOne,
                        IndexOfFirstLeagueMatch - 10);
            cM.SetEvent(EventDefinitions.Season.QualiEUCLDayTwo,
                        IndexOfFirstLeagueMatch - 6);

            // MatchClCup starts 39 days after the first league match and resumes 32 days after the
            // second-half start; MatchEuCup uses 40 and 33, one day later each.
            ScheduleLoop(cM, EventDefinitions.Season.MatchClCup,
                         39,
                         32);
            ScheduleLoop(cM, EventDefinitions.Season.MatchEuCup,
                         40,
                         33);
        }

        cM.SetEvent(EventDefinitions.Season.FinalDrawNatCup,
                    IndexOfFirstLeagueMatch - 7);

        ScheduleNatCup(cM);
    }

    /// <summary>
    /// Nothing is placed when shouldemWmBeScheduled is false. Playoff years and tournament years
    /// share one scheduler, and its YearType argument decides whether the June tournament block is
    /// added.
    /// </summary>
    void ScheduleEmWm(bool shouldemWmBeScheduled, CalendarManager cM, int i)
    {
        if (shouldemWmBeScheduled)
        {
            SetEmOrWm(cM, i);
            DrawEmOrWm();

            if (International == InternationalCompetition.EMplayOffs)
            {
                WmEmScheduler(cM, EventDefinitions.Season.MatchEmCup,
                              InternationalCompetition.EMplayOffs);
            }
            else if (International == InternationalCompetition.EM)
            {
                WmEmScheduler(cM, EventDefinitions.Season.MatchEmCup,
                              InternationalCompetition.EM);
            }
            else if (International == InternationalCompetition.WMPlayOffs)
            {
                WmEmScheduler(cM, EventDefinitions.Season.MatchWmCup,
                              InternationalCompetition.WMPlayOffs);
            }
            else if (International == InternationalCompetition.WM)
            {
                WmEmScheduler(cM, EventDefinitions.Season.MatchWmCup,
                              InternationalCompetition.WM);
            }
            else
            {
                throw new Exception("International Competition not set.");
            }
        }
    }

    void ScheduleLeagueMatches(CalendarManager cM) =>
        ScheduleLoop(cM, EventDefinitions.Season.MatchLeague, 0, 0);

    void ScheduleLoop(CalendarManager cM,
                      EventDefinitions.Season e,
                      int OffSetFirstHalf = 0,
                      int OffSetSecondHalf = 0)
    {
        // Cups start at the first-half anchor plus their offset, while league stepping starts on
        // the anchor itself.
        var currentindex     = IndexOfFirstLeagueMatch + OffSetFirstHalf;
        var loopLength = 0;

        // Event types other than the two cups and the league log a message and leave loopLength at
        // 0, so the loop body never runs.
        switch (e)
        {
            case EventDefinitions.Season.MatchEuCup:
                loopLength = 13;
                break;
            case EventDefinitions.Season.MatchClCup:
                loopLength = 13;
                break;
            case EventDefinitions.Season.MatchLeague:
                loopLength = 34;
                break;
            default:
                Debug.Log("SeasonEvent not defined.");
                break;
        }

        for (var j = 0; j < loopLength; j++)
        {
            var testIndex     = 0;
            if (e == EventDefinitions.Season.MatchLeague)
            {
                testIndex = 7;
                // League steps are weekly, 17 per half: at j == 17 the index jumps to the
                // second-half anchor.
                if (j == 17)
                    currentindex = IndexOfFirstLeagueMatchRound2;
            }

            if (e == EventDefinitions.Season.MatchEuCup ||
                e == EventDefinitions.Season.MatchClCup)
            {
                // Cup gaps are 14 days, except 7 after j = 4 and j = 6. At j = 6 the index jumps
                // to the second-half anchor plus its offset, which discards the step taken after j
                // = 5. With anchors F and R, MatchClCup lands on F+39, 53, 67, 81, 95, 102, then
                // R+32, 39, 53, 67, 81, 95, 109.
                if (j == 4 || j == 6)
                    testIndex = 7;
                else
                    testIndex = 14;
                if (j == 6)
                    currentindex = IndexOfFirstLeagueMatchRound2 +
                                   OffSetSecondHalf;

                if (e == EventDefinitions.Season.MatchEuCup)
                {
                    // The 12-day step after EuCup's twelfth date puts its last date at R+108, one
                    // day before the ClCup's last date at R+109.
                    if (j == 11)
                    {
                        testIndex = 12;
                    }
                }
            }

            if (e != EventDefinitions.Season.MatchLeague)
            {
                cM.SetEvent(e, currentindex);
            }

            currentindex += testIndex;
        }
    }

    void ScheduleNatCup(CalendarManager cM)
    {
        // Italy's and Spain's leagues get one extra national cup round, 60 days after the first
        // league match.
        if (GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID == (int)Country.NAME_ID.Italien ||
            GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID == (int)Country.NAME_ID.Spanien)
        {
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 4);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 32);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 60);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 88);
            // Second-half rounds follow the second-half anchor, so they shift with it
            // independently of the first-half rounds.
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatchRound2 + 25);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatchRound2 + 60);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatchRound2 + 102);
        }
        else
        {
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 4);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 32);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatch + 88);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatchRound2 + 25);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatchRound2 + 60);
            cM.SetEvent(EventDefinitions.Season.MatchNatCup,
                        IndexOfFirstLeagueMatchRound2 + 102);
        }
    }

    /// <summary>
    /// SeasonEndIndex is cached here so that ScheduleVacation can fill the days after it.
    /// </summary>
    void ScheduleSeasonEnd(CalendarManager cM)
    {
        var seasonendindex = cM.SeasonEnd;
        cM.SetEvent(EventDefinitions.Season.SeasonEnd, seasonendindex);
        SeasonEndIndex = seasonendindex;
    }

    /// <summary>
    /// Two camps start: two days after the calendar start, and on 5 January of the following year.
    /// </summary>
    void ScheduleTrainingCampBegin(CalendarManager cM)
    {
        var dat = new CalDate(cM.GetStartDate().AddDays(2), EventDefinitions.Season.None);

        var index = cM.ComputeIndex(dat);
        cM.SetEvent(EventDefinitions.Season.TrainingCamp, index);

        dat   = new CalDate(cM.GetStartYear() + 1, 1, 5, EventDefinitions.Season.None);
        index = cM.ComputeIndex(dat);
        cM.SetEvent(EventDefinitions.Season.TrainingCamp, index);
    }

    void ScheduleTrainingCampBlockers(CalendarManager cm)
    {
        var dat = new CalDate(cm.GetStartDate().AddDays(2), EventDefinitions.Season.None);
        var i   = cm.ComputeIndex(dat);

        // j runs from 1 to 13, so the 13 days after each camp start are blocked while the start
        // day keeps its TrainingCamp event; the same loop repeats for the January camp.
        for (var j = 1; j < 14; j++)
        {
            cm.SetEvent(EventDefinitions.Season.TrainingCampBlocker, i + j);
        }

        dat = new CalDate(cm.GetStartYear() + 1, 1, 5, EventDefinitions.Season.None);
        i   = cm.ComputeIndex(dat);

        for (var j = 1; j < 14; j++)
        {
            cm.SetEvent(EventDefinitions.Season.TrainingCampBlocker, i + j);
        }
    }
    
    void ScheduleVacation(CalendarManager cM)
    {
        // The first of December + 30 is 31 December, and + 31 is 1 January.
        cM.SetEvent(EventDefinitions.Season.NewYearsEve,
                    IndexOfFirstOfDecember + 30);
        cM.SetEvent(EventDefinitions.Season.NewYear,
                    IndexOfFirstOfDecember + 31);

        // Winter holidays need both month values above 0. Each pair is read as Key = day and Value
        // = month, with the start in the season's first year and the end in the next.
        if (_leagueDataObj.WinterHolidaysStartDayMonthPair.Value > 0 &&
            _leagueDataObj.WinterHolidaysEndDayMonthPair.Value > 0)
        {
            var winterHolidayStart = new CalDate(cM.GetStartYear(),
                                                 _leagueDataObj.WinterHolidaysStartDayMonthPair.Value,
                                                 _leagueDataObj.WinterHolidaysStartDayMonthPair.Key,
                                                 EventDefinitions.Season.None);

            var winterHolidayEnd        = new CalDate(cM.GetStartYear() + 1,
                                                      _leagueDataObj.WinterHolidaysEndDayMonthPair.Value,
                                                      _leagueDataObj.WinterHolidaysEndDayMonthPair.Key,
                                                      EventDefinitions.Season.None);
            var firstindex              = GameManager.Instance.Calendar.ComputeIndex(winterHolidayStart);
            var lastindex               = GameManager.Instance.Calendar.ComputeIndex(winterHolidayEnd);

            // The span is inclusive, and only days with no event become vacation, so matches and
            // draws inside the holidays keep their event.
            for (var i = firstindex; i <= lastindex; i++)
            {
                if (cM.Dates[i].Event == EventDefinitions.Season.None)
                    cM.SetEvent(EventDefinitions.Season.Vacation, i);
            }
        }

        // Every free day after the season end, up to the last stored date, becomes vacation.
        for (var k = SeasonEndIndex + 1; k < cM.Dates.Length; k++)
        {
            if (cM.Dates[k].GetEvent() != EventDefinitions.Season.None)
                continue;

            cM.SetEvent(EventDefinitions.Season.Vacation, k);
        }
    }

    void SetEmOrWm(CalendarManager cM, int i)
    {
        const int emStart     = 1930;
        float     period = i;
        // Periods are counted as a float from 1930, so fractional results pick playoff years. With
        // i = 2: 2022 gives 46, even, so WM; 2024 gives 47, EM. 2021 gives 45.5 and one year more
        // gives 46, WMPlayOffs; 2023 gives 46.5, then 47, EMplayOffs.
        var       periodsSinceEmStart = (cM.GetStartDate().GetYear() - emStart) / period;
        var       oneYearInPeriods    = 1.0f / period;

        if (periodsSinceEmStart % 2 == 0)
        {
            International = InternationalCompetition.WM;
        }
        else if (periodsSinceEmStart % 2 == 1)
        {
            International = InternationalCompetition.EM;
        }
        else if ((periodsSinceEmStart + oneYearInPeriods) % 2 == 0)
        {
            International = InternationalCompetition.WMPlayOffs;
        }
        else if ((periodsSinceEmStart + oneYearInPeriods) % 2 == 1)
        {
            International = InternationalCompetition.EMplayOffs;
        }
        else
        {
            // Any other position in the cycle throws; with i = 4, a start year of 2020 gives 22.5,
            // and 22.75 one year on, so it ends here.
            International = InternationalCompetition.None;
            throw new Exception("Undefined International Cup");
        }
    }

    void WmEmScheduler(CalendarManager cM, EventDefinitions.Season MatchType,
                              InternationalCompetition YearType)
    {
        // evenType is MatchEmCupFix or MatchWmCupFix and is written on the days between tournament
        // matches.
        var evenType = (MatchType == EventDefinitions.Season.MatchEmCup
                            ? EventDefinitions.Season.MatchEmCupFix
                            : EventDefinitions.Season.MatchWmCupFix);

        // These five dates are placed in playoff and tournament years alike, relative to both
        // league anchors.
        cM.SetEvent(MatchType, IndexOfFirstLeagueMatch + 45);
        cM.SetEvent(MatchType, IndexOfFirstLeagueMatch + 73);
        cM.SetEvent(MatchType, IndexOfFirstLeagueMatch + 108);
        cM.SetEvent(MatchType, IndexOfFirstLeagueMatchRound2 + 17);
        cM.SetEvent(MatchType, IndexOfFirstLeagueMatchRound2 + 45);

        if (YearType == InternationalCompetition.EM || YearType == InternationalCompetition.WM)
        {
            // If the last Sunday of June is the calendar's final date, the whole block moves a
            // week earlier. The field itself is changed, so the shift persists in the instance.
            if (LastSundayOfJune == cM.GetEndDate())
                IndexOfLastSundayOfJune -= 7;
            // The block covers the 14 days ending on that Sunday: MatchType at odd distances from
            // 13 to 1 and on the Sunday itself, and evenType at even distances from 12 to 2.
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 13);
            cM.SetEvent(evenType, IndexOfLastSundayOfJune - 12);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 11);
            cM.SetEvent(evenType, IndexOfLastSundayOfJune - 10);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 9);
            cM.SetEvent(evenType, IndexOfLastSundayOfJune - 8);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 7);
            cM.SetEvent(evenType, IndexOfLastSundayOfJune - 6);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 5);
            cM.SetEvent(evenType, IndexOfLastSundayOfJune - 4);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 3);
            cM.SetEvent(evenType, IndexOfLastSundayOfJune - 2);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune - 1);
            cM.SetEvent(MatchType, IndexOfLastSundayOfJune);
        }
    }
}
