/*
 * Builds calendar cells by instantiating a prefab under a parent transform and initializing its
 * CalendarWindowElement. CreateDayEntry looks up the schedule's info for a day and builds either a
 * filled or an empty entry data object, labelled with the day number and the weather sprite. It
 * then hands off to CreatDay, which initializes the element with month settings, marks the current
 * day and wires the button to the click callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CalendarElementFactory
{

    public static CalendarWindowElement CreateBlankDay(GameObject prefab, Transform parent)
    {
        // Creates a cell with no date or data, which InitBlanko prepares.
        CalendarWindowElement cewe = GameObject.Instantiate(prefab, parent).GetComponent<CalendarWindowElement>();
        cewe.InitBlanko();
        return cewe;
    }

    /// <summary>
    /// Assigns the data to a CalendarWindowElement and correspondig CalDate.
    /// Also marks the element if the caldate is <see langword="today"/>.
    /// </summary>
    /// <param name="schedule"></param>
    /// <param name="caldate"></param>
    /// <param name="currentDay"></param>
    /// <param name="prefab"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static CalendarWindowElement CreateDayEntry(ClubCalendarInfo schedule, CalDate caldate, DateTime currentDay, GameObject prefab, Transform parent, bool isCurrentDay, Sprite wheather, Action<CalendarWindowElement> clickAction)
    {
        CalendarMatchEntryData data;
        // The label is just the day number, for example "7" for the 7th.
        string format = currentDay.Day.ToString();
        if (schedule.TryGetCalendarDayInfo(currentDay, out CalendarDayInfo entry))
        {
            data = CalendarMatchEntryData.SetDayInfo(entry, format, wheather);
        }
        else
        {
            data = CalendarMatchEntryData.EmptyDay(format, wheather);
        }

        return CreatDay(caldate, data, prefab, parent, isCurrentDay, clickAction);
    }

    private static CalendarWindowElement CreatDay(CalDate day, CalendarMatchEntryData data, GameObject prefab, Transform parent, bool isCurrentDay, Action<CalendarWindowElement> clickAction)
    {
        GameObject dayObject = GameObject.Instantiate(prefab, parent);
        CalendarWindowElement element = dayObject.GetComponent<CalendarWindowElement>();

        element.Init(day, CalendarWindowElementSettings.Month(), data);
        if (isCurrentDay)
        {
            element.SetCurDay();
        }
        // The lambda captures this element, so the callback receives the exact cell that was
        // clicked.
        element.ButtonField.onClick.AddListener(() =>
        {
            clickAction.Invoke(element);
        });
        return element;
    }

}
