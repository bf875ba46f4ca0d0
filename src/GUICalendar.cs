/*
 * Unity component that draws a six-week month grid for the game calendar and lets the player page
 * between months and start friendly-match setup. Start fetches the calendar and competition
 * managers. Init then builds a date lookup and wires the paging buttons, and SetMonth opens the
 * page for today's month before the first ShowCalendar. Every page change or final popup despawn
 * runs UpdateCalendar, which destroys the current cells and rebuilds them; the despawn listener is
 * removed again in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUICalendar : MonoBehaviour
{
    private readonly List<CalendarWindowElement> dayGOs = new List<CalendarWindowElement>();

    [SerializeField] private TextMeshProUGUI _headline;

    [SerializeField] private Button _nextButton;

    [SerializeField] Transform _parentObj;
    [SerializeField] GameObject _prefab;

    [SerializeField] Button _prevButton;

    private CalendarManager calendarManager;
    private int calendarPageIndex;
    private CompetitionManager competitionManager;
    private Dictionary<DateTime, CalDate> calDates = new Dictionary<DateTime, CalDate>();
    private DateTime currentMonth;

    [SerializeField]
    private CalendarEventsSettings settings;

    public void UpdateCalendar()
    {
        CleanBoard();
        ShowCalendar();
    }

    /// <summary>
    /// The element is notified first on every click. Only days without an event or with a friendly
    /// match go on, and preview mode or a day not after Today stops before the popup opens.
    /// </summary>
    private void ButtonClicked(CalendarWindowElement element2)
    {
        element2.TriggerButtonPressed(this);

        if (element2.CalDate.Event != EventDefinitions.Season.None &&
            element2.CalDate.Event != EventDefinitions.Season.MatchFriendly)
            return;

        if (SettingsService.IsPreviewModeOn)
            return;

        if (CheckValidFriendlyMatch(element2.CalDate))
        {
            GUIManager.Instance.PopUpMgr
                .PushAndPeekPopUp(
                    () =>
                    {
                        GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.FriendlyMatchPopUp)
                            .GetComponent<GUIFriendlyMatch>().Init(element2.CalDate);
                    });
        }
    }

    /// <summary>
    /// Strictly later than Today, so today itself cannot host a new friendly.
    /// </summary>
    private bool CheckValidFriendlyMatch(CalDate targetDate) => targetDate.ToDateTime() > calendarManager.Today;

    private void CleanBoard()
    {
        for (var i = dayGOs.Count - 1; 0 <= i; --i)
        {
            Destroy(dayGOs[i].gameObject);
        }

        dayGOs.Clear();
    }

    /// <summary>
    /// calendarPageIndex counts months from the calendar's start month; moving back from page 0
    /// restores the index and leaves currentMonth untouched.
    /// </summary>
    private void GoBack()
    {
        --calendarPageIndex;

        if (calendarPageIndex < 0)
        {
            calendarPageIndex = 0;
            return;
        }

        currentMonth = currentMonth.AddMonths(-1);
    }

    /// <summary>
    /// Pages are capped at index 11, giving twelve months counted from the start month.
    /// </summary>
    private void GoForward()
    {
        ++calendarPageIndex;

        if (calendarPageIndex > 11)
        {
            calendarPageIndex = 11;
            return;
        }

        currentMonth = currentMonth.AddMonths(1);
    }

    private void Init(CalendarManager calendarManager, CompetitionManager competitonManager)
    {
        competitionManager    = competitonManager;
        this.calendarManager = calendarManager;
        
        // ToDictionary throws if two dates map to the same DateTime key.
        calDates = calendarManager.Dates.ToDictionary(c => c.ToDateTime(), c => c);

        _nextButton.onClick.AddListener(() => NextButtonPressed());
        _prevButton.onClick.AddListener(() => PrevButtonPressed());

        SetMonth();
        ShowCalendar();
    }

    private void NextButtonPressed()
    {
        GoForward();
        UpdateCalendar();
    }

    private void OnDestroy()
    {
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(UpdateCalendar);
    }

    private void PrevButtonPressed()
    {
        GoBack();
        UpdateCalendar();
    }

    /// <summary>
    /// The page index is the month distance from the start date to Today: a start in July 2023 and
    /// today in March 2024 give 3 + 12 - 7 = 8.
    /// </summary>
    private void SetMonth()
    {
        var firstDate = calendarManager.GetStartDate().ToDateTime();

        var month = calendarManager.Today.Month;

        for (var year = firstDate.Year; year < calendarManager.Today.Year; year++)
        {
            month += 12;
        }

        calendarPageIndex = month - firstDate.Month;

        var today = calendarManager.Today;
        currentMonth = new DateTime(today.Year, today.Month, 1);
    }

    private void ShowCalendar()
    {
        // first + 35 is always a Sunday and the next Saturday is six days on, so the grid always
        // spans 42 days; for March 2024 it runs from 25 February to 6 April.
        var first   = currentMonth.FindPreviousDayOfWeek(DayOfWeek.Sunday);
        var last    = first.AddDays(35).FindNextDayOfWeek(DayOfWeek.Saturday);
        var today   = calendarManager.Today;
        var calcula = new ClubCalendarInfo(competitionManager, calendarManager, new TimePeriod(first, last), settings);

        for (var dt = first; dt <= last; dt = dt.AddDays(1))
        {
            CalendarWindowElement calDay;
            
            if (calDates.GetValueOrDefault(dt) is { } date)
            {
                var weather = settings.WeatherSprites[date.GetWeatherIndex()];
                // today.Equals(dt) compares full DateTime values and dt is always at midnight, so
                // the highlight only appears if Today carries no time of day.
                calDay = CalendarElementFactory.CreateDayEntry(calcula, date, dt, _prefab, _parentObj,
                                                                      today.Equals(dt), weather, ButtonClicked);
            }
            else
            {
                calDay = CalendarElementFactory.CreateBlankDay(_prefab, _parentObj);
            }

            dayGOs.Add(calDay);
        }

        _headline.text = $"{currentMonth:MMMM} {currentMonth.Year}";
    }

    private void Start()
    {
        Init(GameManager.Instance.Calendar, GameManager.Instance.CompetitionMgr);
        GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(UpdateCalendar);
    }
}
