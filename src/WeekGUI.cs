using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static GUIUtilities;

/// <summary>
/// Week GUI class handling movement of objects.
/// </summary>
public class WeekGUI : MonoBehaviour
{
    private Vector3 WeekViewTargetPosition = Vector3.zero;

    [SerializeField]
    private DorlaRen.Utility.ObjectPool Pool;

    [SerializeField]
    private DataTable Table;

    [SerializeField]
    private RectTransform ContentDisplay;

    [SerializeField]
    private CalendarWindowElement _prefab;

    public GameObject footerLabel;

    CalendarManager _calendarMgr;
    CompetitionManager _compMgr;

    CalDate _curCalDate;
    CalDate _firstScheduledDay;
    Coroutine<int> NextDayMovement;


    int dayDifference;

    float moveDistance;


    /// <summary>
    /// OnStart basic set up and creating of Gameobjects.
    /// </summary>
    void Start()
    {
        // Get Instances here.

        _calendarMgr = GameManager.Instance.Calendar;
        _compMgr = GameManager.Instance.CompetitionMgr;

        // Panels are rebuilt every time the last popup closes, for example after a friendly has
        // been booked.
        GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(UpdatePanels);

        SetUp();

        UpdatePanels();
    }

    /// <summary>
    /// Setup some data fields.
    /// </summary>
    void SetUp()
    {
        _curCalDate = _calendarMgr.GetCurrentDate();
        // The pool covers Dates from the current day onward; dayDifference is the count of days
        // before it.
        _firstScheduledDay = _calendarMgr.Dates[0];

        dayDifference = CalDate.GetDayDifference(_firstScheduledDay, _curCalDate);
    }

    /// <summary>
    /// Updates the week view, which technically does nothing.
    ///
    /// This was supposed to be a way to update buttons, but does not work for c# buttons and onclicks.
    /// </summary>
    /// <param name="Days"></param>
    private void UpdateWeekView(Dictionary<int, GameObject> Days)
    {
    }

    /// <summary>
    /// Determines what to do with a clicked day element.
    /// </summary>
    /// <param name="element"></param>
    void ButtonClicked(CalendarWindowElement element)
    {
        // If the element that was clicked is an exhausted day, don't do anything!
        element.TriggerButtonPressed();

        // Only days with no event or with a friendly can open the friendly popup.
        if (element.CalDate.Event != EventDefinitions.Season.None && element.CalDate.Event != EventDefinitions.Season.MatchFriendly)
        {
            return;
        }

        // Block friendlies when Preview Mode active
        if (SettingsService.IsPreviewModeOn)
        {
            return;
        }

        if (!CheckValidFriendlyMatch(element.CalDate))
        {
            return;
        }

        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.FriendlyMatchPopUp).GetComponent<GUIFriendlyMatch>().Init(element.CalDate);
        });
    }

    /// <summary>
    /// Only a date strictly after the current date is valid. The same day is rejected.
    /// </summary>
    bool CheckValidFriendlyMatch(CalDate targetDate)
    {
        // friendly match couldn't take place in the past

        if (targetDate.GetYear() < _curCalDate.GetYear())
        {
            return false;
        }
        else if (targetDate.GetYear() > _curCalDate.GetYear())
        {
            return true;
        }

        if (targetDate.GetMonth() < _curCalDate.GetMonth())
        {
            return false;
        }
        else if (targetDate.GetMonth() > _curCalDate.GetMonth())
        {
            return true;
        }

        if (targetDate.GetDay() <= _curCalDate.GetDay())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Updates the week GUI.
    /// </summary>
    /// <param name="animationLerpStyle">How the week view will transition. Default is linear. </param>
    public void UpdateWeekGUI(LerpStyle animationLerpStyle = LerpStyle.linear)
    {
        Pool.CheckPooling();
        UpdateWeekView(Pool.GetPoolObjectsForDisplay());

        // LerpStyle.none refreshes the pool without moving the view.
        if (animationLerpStyle != LerpStyle.none)
            StartCoroutine(UpdateWeekGUIEnumerator(animationLerpStyle));
    }

    /// <summary>
    /// Coroutine to operate the shifting of the week view object periodically.
    /// </summary>
    /// <param name="animationLerpStyle"></param>
    /// <returns></returns>
    public IEnumerator UpdateWeekGUIEnumerator(LerpStyle animationLerpStyle = LerpStyle.linear)
    {
        // Snap to the previous target if a day movement is still running
        if (NextDayMovement != null && NextDayMovement.Running)
            ContentDisplay.localPosition = WeekViewTargetPosition;

        WeekViewTargetPosition = ContentDisplay.localPosition + new Vector3(-(moveDistance), 0, 0);

        NextDayMovement = this.StartCoroutine<int>(LerpObject(ContentDisplay.gameObject,
                                                    GameDesignData.AnimationConfigs.WeekRoutineWaitingTimes.GetCurrentMin(),
                                                    WeekViewTargetPosition,
                                                    animationLerpStyle));

        // The pool is rechecked every frame so cells scrolling into view get filled during the
        // move.
        while (NextDayMovement.Running)
        {
            Pool.CheckPooling();
            UpdateWeekView(Pool.GetPoolObjectsForDisplay());
            yield return null;
        }
    }

    /// <summary>
    /// Updates the panels after exiting popup.
    /// </summary>
    void UpdatePanels()
    {
        Debug.Log("WeekGUI: Updating Panels");

        // Resetting is necessary after passing a match day. Since otherwise
        // the match day button will still be inactive.
        Pool.ResetObjectPool();

        SetUp();

        // Pool size is the count of days from today to the end of the calendar.
        Pool.SetUpPooling(_calendarMgr.Dates.Length - dayDifference, _prefab.gameObject, ContentDisplay, Table);

        // Update the displayed dates.

        UpdateWeekView(Pool.GetPoolObjectsForDisplay());
    }

    /// <summary>
    /// Removes the listener so the popup manager does not call back into a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(UpdatePanels);
    }
}
