/*
 * Shows one month as a fixed grid of 6 rows by 7 columns of cell objects, lets the player page
 * between months within limits taken from the game calendar, and reports a clicked day through
 * onDatePicked. Init must run first: it fetches the calendar manager, grid layout and events,
 * builds the 42 cells and hides the view. ShowCalendar and the page buttons set the month through
 * SetCalendarDate and then rebuild through UpdateCalendar. The rebuild reuses the existing cells
 * by index and, unless allDaysActive is set, disables match days, past days and weekends. Choosing
 * a day fires the event and hides the view.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DatePicker : MonoBehaviour
{
    /// <summary>
    /// Six weeks of seven days: a 31-day month whose 1st sits in the last column needs 6 + 31 = 37
    /// cells, so every month fits.
    /// </summary>
    private const int CALENDAR_ELEMENT_PER_PAGE = 6 * 7;
    private const int CALENDAR_ELEMENT_PER_ROW = 7;

    /// <summary>
    /// Cell i of the grid is element i of this list: the first build adds cells in loop order, and
    /// later builds look them up by the same index.
    /// </summary>
    private List<CalendarWindowElement> _calendarElements = new List<CalendarWindowElement>();
    [SerializeField] private TextMeshProUGUI _headline = null;
    [SerializeField] private Transform _parentObj = null;
    [SerializeField] private GameObject _prefab = null;
    [SerializeField] private Button _nextButton = null, _prevButton = null, _closeButton = null;

    private int _curSelectedDay;
    private int _curSelectedMonth;
    private int _curSelectedYear;
    private GridLayoutGroup calendarWindowLayout;
    /// <summary>
    /// False until InitCalendar finishes its first pass. While it is false, InitCalendar
    /// instantiates new cells and the two element helpers scale fonts and add the cells to the
    /// list. CleanBoard sets it back to false.
    /// </summary>
    private bool isCalendarInitialized = false;
    
    /// <summary>
    /// Cell size read from the grid layout in Init; cellSizeFactor is measured against it.
    /// </summary>
    private Vector2 orginalCellSize;
    private float cellSizeFactor;
    /// <summary>
    /// When true, UpdateCalendar leaves every cell as InitCalendar set it and skips the match,
    /// past-day and weekend passes.
    /// </summary>
    public bool allDaysActive;

    private Vector2 curCalendarPos;

    private CalDate curSelectedDate;
    private string curMonthName;
    private string curYearName;

    /// <summary>
    /// Both events are created in Init and are null before it runs.
    /// </summary>
    public DatePickerSendEvent onDatePicked { get; set; }
    public DatePickerEvent onDatePickerClosed { get; set; }

    private bool show = false;

    private enum EWeek
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    };

    public class DatePickerSendEvent : UnityEvent<CalDate> { };
    public class DatePickerEvent : UnityEvent { };

    /// <summary>
    /// Selects which forward limit GoForward applies.
    /// </summary>
    private bool isBalanceDatePicker;

    private CalendarManager calendarManager;

    public void UpdateCalendar()
    {
        // A board that is not yet built is cleared first, so InitCalendar starts from an empty
        // list and instantiates all 42 cells.
        if (!isCalendarInitialized)
        {
            CleanBoard();
        }
        InitCalendar();

        if (!allDaysActive)
        {
            // Order matters: the match pass can set cells interactable again, so the past-day pass
            // has to come after it to keep past days and weekends disabled.
            SetMatchDaysAsInactive(new CalDate(_curSelectedYear,_curSelectedMonth,_curSelectedDay, EventDefinitions.Season.None));// match dates are inactive
            SetPastDaysAsInactive(calendarManager.GetCurrentDate());//inactive for times

        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Optional; when set, the close button clears its Transfer option before raising
    /// onDatePickerClosed.
    /// </summary>
    public Kicker kicker;

    public void Init(Vector2 initCalendarPosition, bool isFinanceDatePicker = false)
    {
        isBalanceDatePicker = isFinanceDatePicker;
        this.calendarManager = GameManager.Instance.Calendar;

        _nextButton.onClick.AddListener(() => {NextButtonPressed(); });
        _prevButton.onClick.AddListener(() => {PrevButtonPressed(); });

        calendarWindowLayout = _parentObj.GetComponent<GridLayoutGroup>();
        orginalCellSize = new Vector2(calendarWindowLayout.cellSize.x, calendarWindowLayout.cellSize.y);
        cellSizeFactor = 1f;

        // Starts on the game's current date, so the first build shows the current month.
        SetCalendarDate(calendarManager.GetCurrentDate());

        onDatePicked = new DatePickerSendEvent();
        onDatePickerClosed = new DatePickerEvent();

        if (_closeButton != null)
        {
            _closeButton.onClick.AddListener( () => { 
                    if (kicker != null)
                    {
                        kicker.Transfer = Kicker.TransferOption.None;
                    }
                    onDatePickerClosed.Invoke(); }
                    );
        } 

        CleanBoard();
        InitCalendar();

        SetCalendarPosition(initCalendarPosition);
        // HideCalendar also sets the anchored position and curCalendarPos to zero.
        HideCalendar();
    }

    private void InitCalendar()
    {
        // The weekday of the 4th as a System.DayOfWeek number (Sunday 0 to Saturday 6) minus one
        // gives a Monday-first index, with Sunday at -1.
        int days = (int)new CalDate(_curSelectedYear, _curSelectedMonth, 4).GetDayOfWeek() - 1;

        // Mod turns that index into the column of the 1st. Example: if the 4th is a Sunday, days
        // is -1 and Mod gives 3, so the 1st is a Thursday in column 3; if the 4th is a Thursday,
        // days is 3 and the 1st lands in column 0.
        int colorCounter = Mod(days, CALENDAR_ELEMENT_PER_ROW);
        int maxColor = CalDate.DaysInMonth(_curSelectedYear, _curSelectedMonth);


        //adjsut cell size to fit calendar window (...lol)
        UpdateCalendarCellSize();
        
        // Three ranges over the 42 cells: blanks before the 1st, dated cells for days 1 to
        // maxColor, and blanks after the last day. Example: colorCounter 3 and 30 days give blanks
        // at 0-2, days 1-30 at cells 3-32 and blanks at 33-41.
        for (int i = 0; i < CALENDAR_ELEMENT_PER_PAGE; ++i)
        {
            //i = calendar day

            if (i < colorCounter)
            {
                if (!isCalendarInitialized)
                {
                    CalendarWindowElement element = Instantiate(_prefab, _parentObj).GetComponent<CalendarWindowElement>();
                    InitElementBlanko(element);
                } else {
                    InitElementBlanko(_calendarElements[i]);
                }
            }// Deactivated elements

            if (i >= colorCounter && i < colorCounter + maxColor)
            {
                //have to create a date here to avoid day-shifting
                CalDate tmpDate = new CalDate(_curSelectedYear, _curSelectedMonth, i - colorCounter + 1);
                if (!isCalendarInitialized)
                {
                    CalendarWindowElement element = Instantiate(_prefab, _parentObj).GetComponent<CalendarWindowElement>();
                    InitElement(element, tmpDate);
                } else {
                    InitElement(_calendarElements[i], tmpDate);
                }
            }// Init Elements

            if (i >= (colorCounter + maxColor))
            {
                if (!isCalendarInitialized)
                {
                    CalendarWindowElement element = Instantiate(_prefab, _parentObj).GetComponent<CalendarWindowElement>();

                    InitElementBlanko(element);
                } else {
                InitElementBlanko(_calendarElements[i]);
                }
            }// Deactivated elements
        }

        _headline.text = curMonthName + " " + curYearName;
        // Set only after all cells exist, so the first-build branches in InitElement and
        // InitElementBlanko run for each of the 42 cells.
        isCalendarInitialized = true;
    }


    /// <summary>
    /// Sets the month to show, rebuilds the cells, and makes the grid and the headline's parent
    /// visible.
    /// </summary>
    public void ShowCalendar(CalDate curDate)
    {
        SetCalendarDate(curDate);
        UpdateCalendar();
        _parentObj.gameObject.SetActive(true);
        _headline.transform.parent.gameObject.SetActive(true);
        show = true;

    }

    public void HideCalendar()
    {
        _parentObj.gameObject.SetActive(false);
        _headline.transform.parent.gameObject.SetActive(false);
        SetCalendarPosition(Vector2.zero);
        show = false;
    }

    public void SetCalendarPosition(Vector2 newCalendarPosition)
    {
        RectTransform calendarPosition = gameObject.GetComponent<RectTransform>();
        // Keeps a copy so GetCurrentCalendarPosition can return it without reading the
        // RectTransform.
        curCalendarPos = new Vector2(newCalendarPosition.x, newCalendarPosition.y);
        calendarPosition.anchoredPosition = curCalendarPos;
    }

    public Vector2 GetCurrentCalendarPosition()
    {
        return curCalendarPos;
    }

    public void SetCalendarDate(CalDate newCalendarDate)
    {
        curSelectedDate = newCalendarDate;
        // The month name and year text are cached here and only written to the headline by
        // InitCalendar.
        curMonthName = curSelectedDate.ToString("MMMM");
        curYearName = curSelectedDate.GetYear().ToString();
        _curSelectedMonth = curSelectedDate.GetMonth();
        _curSelectedYear = curSelectedDate.GetYear();
        _curSelectedDay = curSelectedDate.GetDay();
    }

    /// <summary>
    /// Disables cells dated on or before currentDay, so today is disabled too, along with Saturday
    /// and Sunday cells and cells without a date. Each disabled cell keeps its image RGB but takes
    /// the alpha of blankoAlpha.
    /// </summary>
    public void SetPastDaysAsInactive(CalDate currentDay)
    {
        for(int i = 0; i < _calendarElements.Count; i++)
        {
            if (_calendarElements[i].CalDate != null)
            {
                if (_calendarElements[i].CalDate.GetTimeStamp() <= currentDay.GetTimeStamp()
                  || (_calendarElements[i].CalDate.GetDayOfWeek() == System.DayOfWeek.Saturday || _calendarElements[i].CalDate.GetDayOfWeek() == System.DayOfWeek.Sunday))
                {
                    _calendarElements[i].ButtonField.interactable = false;
                    

                    //change color manually for inactive dates
                    var c = _calendarElements[i].GetMainImageColor();
                    var newColor = new Color(c[0], c[1], c[2],_calendarElements[i].blankoAlpha.a);
                    _calendarElements[i].SetMainImageColor(newColor);
                }
            } else {
                _calendarElements[i].ButtonField.interactable = false;

                //change color manually for inactive dates
                var c = _calendarElements[i].GetMainImageColor();
                var newColor = new Color(c[0], c[1], c[2],_calendarElements[i].blankoAlpha.a);
                _calendarElements[i].SetMainImageColor(newColor);
            }
        }
    }

    public void SetMatchDaysAsInactive(CalDate currentDay)
    {
        // All league match dates from the game calendar.
        List<CalDate> calDates = GameManager.Instance.Calendar.GetDatesForEvents(EventDefinitions.Season.MatchLeague);

        // Keeps dates whose month number equals currentDay's; iterating backwards keeps indices
        // valid while RemoveAt shifts later items. The exact timestamp test below decides which
        // cell matches.
        for(int i = calDates.Count - 1; i >= 0; i--)
        {
            if(calDates[i].GetMonth() != currentDay.GetMonth())
            {
                calDates.RemoveAt(i);
            }
        }

        // Date text is hidden on every cell first and shown again only on match days.
        foreach(CalendarWindowElement el in _calendarElements)
        {
            el.SetDateTextVisible(false);
        }

        for (int ix = 0; ix < _calendarElements.Count; ix++)
        {
            if (_calendarElements[ix].CalDate != null)
            {
                // Each mismatch re-enables the cell, while the matching date disables it and stops
                // the loop. A cell therefore ends disabled only if some match date equals its
                // date. When the month has no match dates, this loop does not run and interactable
                // is left as it was.
                for (int match = 0; match < calDates.Count; match++)
                {
                    if (_calendarElements[ix].CalDate.GetTimeStamp() == calDates[match].GetTimeStamp())
                    {
                        _calendarElements[ix].ButtonField.interactable = false;
                        _calendarElements[ix].SetDateTextVisible(true);
                        break;
                    } else
                    {
                        _calendarElements[ix].ButtonField.interactable = true;
                        _calendarElements[ix].SetDateTextVisible(false);
                    }
                }
            }
        }
    }

    private void InitElement(CalendarWindowElement element, CalDate date)
    {
        // The cell gets its own CalDate with Season.None, built from the date's parts.
        element.InitDeactivated(new CalDate(date.GetYear(), date.GetMonth(), date.GetDay(), EventDefinitions.Season.None));
        if (date == calendarManager.GetCurrentDate())
        {
            element.SetCurDay(true);
        } else
        {
            element.SetCurDay(false);
        }

        // Fonts are scaled only on the first build; a rebuild that reuses cells would otherwise
        // multiply the size again each time.
        if (!isCalendarInitialized)
        {
            element.GetDateText().fontSize *= cellSizeFactor;
            element.GetWeekText().fontSize *= cellSizeFactor;
        }

        // Clearing first keeps one click listener per cell, even though cells are reused across
        // months.
        element.ButtonField.onClick.RemoveAllListeners();
        element.ButtonField.onClick.AddListener(() => { 
            CalendarWindowElementPressed(element); });

        if (!isCalendarInitialized)
        {
            _calendarElements.Add(element);
        }
    }

    private void InitElementBlanko(CalendarWindowElement element)
    {
        element.InitBlanko();
        element.ForceDeactivateWeekColor();
        element.SetCurDay(false);

        if (!isCalendarInitialized)
        {
            element.GetDateText().fontSize *= cellSizeFactor;
            element.GetWeekText().fontSize *= cellSizeFactor;
        }
        // Blank cells get no click listener, including one left from a month in which this cell
        // held a date.
        element.ButtonField.onClick.RemoveAllListeners();

        if (!isCalendarInitialized)
        {
            _calendarElements.Add(element);
        }
    }


    void PrevButtonPressed()
    {
        if( GoBack())
        {
            UpdateCalendar();
        }
    }

    void NextButtonPressed()
    {
        if (GoForward())
        {
            UpdateCalendar();
        }
    }

    private void CalendarWindowElementPressed(CalendarWindowElement element)
    {
        onDatePicked.Invoke(element.CalDate);
        HideCalendar();
    }

    /// <summary>
    /// this works, but if width or hight is wrong (like ex 12 instead of 11) -->> wrong calculation of cell size
    /// </summary>
    public void UpdateCalendarCellSize()
    {

        RectTransform parent = _parentObj.GetComponent<RectTransform>();

        Vector2 cellSize = new Vector2();
        // Splits the grid's rect into 7 columns and 6 rows minus spacing, then trims 1.2%.
        // Example: width 700 and spacing.x 10 give 100 - 10 = 90, then 90 - 1.08 = 88.92.
        cellSize.x = parent.rect.width / 7f - calendarWindowLayout.spacing.x;
        cellSize.y = parent.rect.height / 6f - calendarWindowLayout.spacing.y;

        cellSize.x -= cellSize.x * 0.012f;
        cellSize.y -= cellSize.y * 0.012f;

        calendarWindowLayout.cellSize = cellSize;
        // Ratio to the size read in Init, e.g. 88.92 / 80 = 1.1115; fonts are multiplied by it on
        // the first build only.
        cellSizeFactor = cellSize.x / orginalCellSize.x;
    }


    private bool GoBack()
    {
        // Outside the start year, any earlier month is allowed.
        if(curSelectedDate.GetYear() != calendarManager.GetStartYear()) // not in start year, all dates fine
        {
            curSelectedDate = new CalDate(curSelectedDate.AddMonth(-1));
            SetCalendarDate(curSelectedDate);
            return true;
        }

        CalDate newDate = new CalDate(curSelectedDate.AddMonth(-1));//if next date would be before startYear actual
        int tmpMonth = calendarManager.GetStartDate().GetMonth();

        // In the start year, stepping before the start date's month or into the previous year is
        // refused. Example: with start month 3 and March shown, the previous month is February, 2
        // < 3, so the view stays.
        if (newDate.GetYear() < calendarManager.GetStartYear() || newDate.GetMonth() < tmpMonth)
        {
            return false;
        }
        SetCalendarDate(newDate);
        return true;
    }

    public bool GoForward()
    {
        CalDate newDate = new CalDate(curSelectedDate.AddMonth(+1));

        int tmpYear = curSelectedDate.GetYear();
        int tmpMonth = calendarManager.GetCurrentMonth();           //behind the current date you can't jump my by forward
        int actualYear = calendarManager.GetCurrentYear();
        int newDateMonth = newDate.GetMonth();
        


        // Finance mode allows months up to the game's current month while the shown year is the
        // current year; the other mode allows one month past it. Example: with current month 5,
        // normal mode showing May moves to June (6 is not above 6), but showing June refuses July.
        // Both modes refuse a step into a year after the current one.
        if (isBalanceDatePicker)
        {
            if (newDateMonth > tmpMonth && tmpYear == actualYear) { return false; }
            if ((newDate.GetYear() > actualYear)) { return false; }
        } else
        {
            if (newDateMonth > (tmpMonth + 1) && newDate.GetYear() == actualYear)
            {
                return false;
            }
            if ((newDate.GetYear() > actualYear)) { return false; }
        }

        SetCalendarDate(newDate);
        return true;
    }

    private void CleanBoard()
    {
        // Destroys every cell and resets the flag, so the next InitCalendar instantiates and
        // scales a fresh set. Unity removes the destroyed objects at the end of the frame, while
        // the list is replaced at once.
        for (int i = _calendarElements.Count - 1; i >= 0; i--)
        {
            Destroy(_calendarElements[i].gameObject);
        }
        _calendarElements = new List<CalendarWindowElement>();
        isCalendarInitialized = false;
    }

    public bool IsDisplayed()
    {
        return show;
    }

    //helper
    private int Mod(int x, int m)
    {
        // Adding 4 moves the 4th's Monday-first index back three days to the 1st's column, and the
        // extra + m then % m keeps the result in 0 to m-1, e.g. -1 gives (3 % 7 + 7) % 7 = 3.
        return ((x + 4) % m + m) % m;
    }
}
