/*
 * Rebuilds the calendar's static week strip of day elements and opens the friendly-match popup for
 * eligible clicked days. UpdateWeekView stores the given managers, refreshes the cached week,
 * destroys the current day elements and spawns one element per day of that week through
 * CalendarElementFactory. Start runs this once with GameManager's managers; later callers pass
 * theirs in. The cached week is replaced only on a Sunday or when none is stored, so between those
 * points the strip keeps showing the week it already holds.
 */
using static EventDefinitions;
using StateMachines.GameMenuStates.MatchDayStates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using static GUIUtilities;
using Object = UnityEngine.Object;

/// <summary>
/// Week GUI class for the static view. Handles both text and graphics updates.
/// </summary>
public class WeekGUIStatic : MonoBehaviour {

    #region Manager Variables

    private CalendarManager calendarManager;
    private CompetitionManager competitionManager;

    #endregion

    #region Optimization Variables 

    /// <summary>
    /// Null until the first SetTmpWeek call, which fills it before CreateGameObjects reads Value.
    /// </summary>
    private TimePeriod? currentWeek;

    #endregion

    #region Slot Variables

    [SerializeField]
    private GameObject _calendarWindowElement;

    [SerializeField]
    private RectTransform ContentDisplay; // the display that contains the times

    [SerializeField]
    private CalendarEventsSettings settings;

    #endregion

    public void UpdateWeekView(CalendarManager calMgr, CompetitionManager compMgr) // public method to start Updating guis
    {
        calendarManager = calMgr;
        competitionManager = compMgr;

        CalDate _curCalDate = calendarManager.GetCurrentDate();

        SetTmpWeek(_curCalDate);
        RemoveChildren();
        CreateGameObjects(_curCalDate);
    }

    /// <summary>
    /// Scales the element's RectTransform through LerpScale when both exist, then waits one frame.
    /// </summary>
    private IEnumerator AnimateDay(CalendarWindowElement calendarElement, Vector3 scaleChange, float scaleDuration) {
        if (calendarElement != null && calendarElement.GetComponent<RectTransform>() != null) {
            yield return LerpScale(calendarElement.GetComponent<RectTransform>(), scaleChange, scaleDuration);
        }

        yield return null;
    }

    /// <summary>
    /// A popup opens only for a day with no event or a friendly, outside preview mode, and strictly
    /// after today.
    /// </summary>
    private void ButtonClicked(CalendarWindowElement element) {
        // If the element that was clicked is an exhausted day, don't do anything!
        element.TriggerButtonPressed();

        if (element.CalDate.Event != EventDefinitions.Season.None && element.CalDate.Event != EventDefinitions.Season.MatchFriendly) {
            return;
        }

        // Block friendlies when Preview Mode active
        if (SettingsService.IsPreviewModeOn) {
            return;
        }

        if (!CheckValidFriendlyMatch(element.CalDate)) {
            return;
        }

        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.FriendlyMatchPopUp).GetComponent<GUIFriendlyMatch>().Init(element.CalDate);
        });
    }

    bool CheckValidFriendlyMatch(CalDate targetDate) {
        // A strict comparison, so today itself cannot host a new friendly.
        return targetDate.ToDateTime() > calendarManager.Today;
    }

    private void CreateGameObjects(CalDate _curCalDate)  // spawns
    {
        // One presenter serves every day of the cached week.
        var presenter = new ClubCalendarInfo(competitionManager, calendarManager, currentWeek.Value, settings);

        foreach (DateTime currentDay in currentWeek.Value) {
            // Exact DateTime equality with the current date decides which day is highlighted and
            // animated.
            bool isCurrentDay = currentDay == _curCalDate.ToDateTime();
            var calendarDate = GameManager.Instance.Calendar.GetCalDate(currentDay.Ticks);
            // The date's weather index selects the sprite from settings.WeatherSprites.
            var weatherSprite = settings.WeatherSprites[calendarDate.GetWeatherIndex()];

            CalendarWindowElement _CalendarElement = CalendarElementFactory.CreateDayEntry(
                                                                                           presenter,
                                                                                           calendarDate,
                                                                                           currentDay,
                                                                                           _calendarWindowElement,
                                                                                           ContentDisplay.transform,
                                                                                           isCurrentDay,
                                                                                           weatherSprite,
                                                                                           ButtonClicked);

            // The pop-in scale runs only for the current day, with preseason preparation off, the
            // match-day GUI outside its show state, a RectTransform present and the strip active
            // in the hierarchy.
            if (isCurrentDay &&
                !GUIManager.Instance.MainCanvasAnim.IsPreseasonPreparationActive &&
                SMUtils.Select<MatchDayGUIProcessor>().currentState != MDES_ShowGUI.Instance &&
                _CalendarElement.GetComponent<RectTransform>() != null &&
                ContentDisplay.gameObject.activeInHierarchy) {

                // Animate the day if moving from the next day. Scale up
                Vector3 vectorChange = Vector3.one * 1.25f;
                // The turn processor works out the duration from the configured minimum and
                // maximum week-routine waiting times.
                float scaleDuration = SMUtils.Select<TurnProcessor>().Owner.calcCurrentWaitingTime(GameDesignData.AnimationConfigs.WeekRoutineWaitingTimes.GetCurrentMin(), GameDesignData.AnimationConfigs.WeekRoutineWaitingTimes.GetCurrentMax());

                this.StartCoroutine<int>(AnimateDay(_CalendarElement, vectorChange, scaleDuration));
            }

            // Passing false keeps the element's local position, rotation and scale relative to
            // ContentDisplay.
            _CalendarElement.transform.SetParent(ContentDisplay.transform, false);
        }
    }

    private void RemoveChildren() {
        // remove all the children in the table
        foreach (Transform child in ContentDisplay.transform) {
            var childGameObject = child.gameObject;
            // Destroy takes effect only at the end of the frame, so DetachChildren empties the
            // container at once and the new elements built in the same call do not sit beside the
            // doomed ones.
            Destroy(childGameObject);
        }
        ContentDisplay.transform.DetachChildren();
    }

    /// <summary>
    /// Only a Sunday or an empty cache loads calendarManager.CurrentWeek.
    /// </summary>
    private void SetTmpWeek(CalDate _curCalDate)  // saves which week is the current one in calendar window
    {
        // if its it Sunday
        if (_curCalDate.GetDayOfWeek() == DayOfWeek.Sunday || !currentWeek.HasValue) {
            // saving which week is the current week
            currentWeek = calendarManager.CurrentWeek;
        }
    }

    private void Start()  // starts 1 time only
    {
        calendarManager = GameManager.Instance.Calendar;
        competitionManager = GameManager.Instance.CompetitionMgr;

        UpdateWeekView(calendarManager, competitionManager);
    }
}
