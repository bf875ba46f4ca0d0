/*
 * Drives the tactic board time line: four half bars (two regular and two extra-time), a list of
 * action entries and a current-minute marker. Start builds the action list and a map from match
 * half to bar transform; both must exist before RePositionAllActions or UpdateCurrentMinute is
 * called. UpdateCurrentMinute moves the marker under the bar for the current half, hands the
 * minute and half to its TacticBoard_TimeLineActionGUI for positioning, writes the minute label
 * and clamps the marker's x position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Enums.MatchEngine;

/// <summary>
/// Contains all GUI logic for the Time Line in the TacticBoards.
/// </summary>
public class TacticBoard_TimeLineGUI : MonoBehaviour
{

    #region Attributes
    public GameObject TimeLineActionPrefab;
    public Image TimeLineFirstHalf;
    public Image TimeLineSecondHalf;

    public GameObject TimeLineActionTeamAContainerAnchorFirstHalf;
    public GameObject TimeLineActionTeamBContainerAnchorFirstHalf;

    public GameObject TimeLineActionTeamAContainerAnchorSecondHalf;
    public GameObject TimeLineActionTeamBContainerAnchorSecondHalf;

    /// <summary>
    /// Upper limit for the marker's RectTransform.position.x, which is a world-space position,
    /// applied at the end of UpdateCurrentMinute.
    /// </summary>
    private float rightBorder = 62;

    public GameObject ExtraTimeObject;

    public Image TimeLineFirstHalfExtraTime;
    public Image TimeLineSecondHalfExtraTime;

    public GameObject TimeLineActionTeamAContainerAnchorFirstHalfExtraTime;
    public GameObject TimeLineActionTeamBContainerAnchorFirstHalfExtraTime;

    public GameObject TimeLineActionTeamAContainerAnchorSecondHalfExtraTime;
    public GameObject TimeLineActionTeamBContainerAnchorSecondHalfExtraTime;


    /// <summary>
    /// Start replaces this with an empty list, so any inspector-set content is dropped.
    /// </summary>
    public List<TacticBoard_TimeLineActionGUI> AllTimeLineActions;

    public GameObject CurrentMinuteObject;
    public TacticBoard_TimeLineActionGUI CurrentMinuteTimeLineObject;
    public TextMeshProUGUI CurrentMinuteText;
    #endregion


    #region Private GUI-only helper attributes

    // .. Dictionnary to access actions faster instead of always executing switch-case-selection. ..
    private Dictionary<MatchHalf, Transform> MatchHalfToFillTransform;

    #endregion

    #region Unity basic methods

    private void Start()
    {
        AllTimeLineActions = new List<TacticBoard_TimeLineActionGUI>();
        // Only the four halves added below are keys. Any other MatchHalf makes the indexer in
        // UpdateCurrentMinute throw KeyNotFoundException.
        MatchHalfToFillTransform = new Dictionary<Enums.MatchEngine.MatchHalf, Transform>();
        MatchHalfToFillTransform.Add(MatchHalf.FirstHalf, TimeLineFirstHalf.transform);
        MatchHalfToFillTransform.Add(MatchHalf.SecondHalf, TimeLineSecondHalf.transform);
        MatchHalfToFillTransform.Add(MatchHalf.ExtraTimeFirstHalf, TimeLineFirstHalfExtraTime.transform);
        MatchHalfToFillTransform.Add(MatchHalf.ExtraTimeSecondHalf, TimeLineSecondHalfExtraTime.transform);
    }

    #endregion

    #region Public methods

    public void RePositionAllActions()
    {
        // Each action recomputes its own placement on the time line.
        foreach (var action in AllTimeLineActions)
        {
            action.PositionActionOnTimeLine();
        }
    }

    public void UpdateCurrentMinute(int currentMinute, int currentOverTime, MatchHalf currentHalf)
    {
        // activeInHierarchy is also false when a parent is inactive, but SetActive(true) only sets
        // the marker's own flag.
        if (CurrentMinuteObject.activeInHierarchy == false)
        {
            CurrentMinuteObject.SetActive(true);
        }

        // The marker is reparented only when the half's bar changes. SetParent keeps its world
        // position by default until the positioning call below moves it.
        if (CurrentMinuteObject.transform.parent != MatchHalfToFillTransform[currentHalf])
        {
            CurrentMinuteObject.transform.SetParent(MatchHalfToFillTransform[currentHalf]);
        }
        // Minute and half are set first so that the positioning call runs with the new values.
        CurrentMinuteTimeLineObject.ActionMinute = currentMinute;
        CurrentMinuteTimeLineObject.Half = currentHalf;
        CurrentMinuteTimeLineObject.PositionActionOnTimeLine();
        CurrentMinuteText.text = currentMinute.ToString() + "'";
        // For example, minute 45 with overtime 2 gives "45' +2", and overtime 0 leaves "45'".
        if (currentOverTime != 0)
        {
            CurrentMinuteText.text = CurrentMinuteText.text + " +" + currentOverTime.ToString();
        }

        // Keeps the marker from passing rightBorder; only x is clamped, and y and z are kept.
        if (CurrentMinuteTimeLineObject.GetComponent<RectTransform>().position.x > rightBorder)
        {
            CurrentMinuteTimeLineObject.GetComponent<RectTransform>().position = new Vector3(rightBorder,
                CurrentMinuteTimeLineObject.GetComponent<RectTransform>().position.y,
                CurrentMinuteTimeLineObject.GetComponent<RectTransform>().position.z);
        }
    }
    #endregion
}
