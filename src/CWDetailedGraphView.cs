/*
 * Builds a popup that graphs booking totals per season and lets the player pick a season from it.
 * Once the season overview table has finished initializing, UpdateSeasonGraph sums every cached
 * booking into one dot per season year, rebuilds the graph inside the selection panel and turns
 * each x-axis label into a button. A marker three seasons wide, split into previous, selected and
 * next areas, is laid over the graph. Clicking a label moves the marker and, when the season
 * changes, tells the overview table to show that season. widthPerSeason and curSelectedSeasonID
 * are set during graph building and read by the click handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PopUp to show the graph from the detailed statement of the finance manager
/// </summary>
public class CWDetailedGraphView : MonoBehaviour, IPopUp
{
    [HideInInspector]
    public PopUpManager Manager { get; set; }

    [Header("General"), Space(5f), SerializeField]
    private Button _popUpCloseButton;

    [SerializeField]
    private RectTransform _seasonSelectionGraphPanel;

    [Header("Sub Menus"), Space(5f)]
    public SeasonOverviewTable seasonOverviewTable;
    public DetailedGraphMonthOverview monthOverview;

    [Header("Season Marker"), Space(5f), SerializeField]
    private RectTransform selectedSeasonMarker;
    [SerializeField]
    private RectTransform previousSeasonArea;

    [SerializeField]
    private RectTransform selectedSeasonArea;
    [SerializeField]
    private RectTransform nextSeasonArea;

    private GraphLibrary seasonGraphLibrary;
    /// <summary>
    /// Season index last sent to the overview table. It is reset to 0 on init, so clicking the
    /// season already shown skips a table refresh.
    /// </summary>
    private int curSelectedSeasonID;
    /// <summary>
    /// Horizontal distance between two neighbouring dots. It is set in UpdateSeasonGraph and reused
    /// on click to offset the marker by one season.
    /// </summary>
    private float widthPerSeason;




    public void InitializeGUI()
    {
        Manager = GUIManager.Instance.PopUpMgr;

        _popUpCloseButton.gameObject.SetActive(true);
        _popUpCloseButton.onClick.RemoveAllListeners();
        _popUpCloseButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
        // Runs as a coroutine so the table's own initialization coroutine can finish before the
        // graph is built.
        StartCoroutine(InitDetailedGraphView());


    }
    private IEnumerator InitDetailedGraphView()
    {
        // If the table is missing or inactive, no graph is built and widthPerSeason stays 0.
        if (seasonOverviewTable != null && seasonOverviewTable.gameObject.activeInHierarchy)
        {
            curSelectedSeasonID = 0;
            yield return StartCoroutine(seasonOverviewTable.InitializeGUI());
            UpdateSeasonGraph();
        }
    }

    public void UpdateSeasonGraph()
    {
        List<Graph> allGraphs = new List<Graph>();
        Dictionary<CalDate, decimal> dotValues = new Dictionary<CalDate, decimal>();

        CalDate lowestXAxisValue = new CalDate(GameDesignData.SeasonData.StartYear, GameDesignData.SeasonData.StartMonth, GameDesignData.SeasonData.StartDay, EventDefinitions.Season.None);
        CalDate highestXAxisValue = new CalDate(GameDesignData.SeasonData.StartYear + 1, GameDesignData.SeasonData.StartMonth - 1, 30, EventDefinitions.Season.None);

        // Seeds one zero-valued key per season, from 0 up to and including SeasonCount, each one
        // year apart. This gives seasons without bookings a dot too. Afterwards highestXAxisValue
        // lies one year past the last seeded key.
        for (int i = 0; i <= GameManager.Instance.SeasonCount; i++)
        {
            dotValues.Add(highestXAxisValue, 0);
            highestXAxisValue = new CalDate(highestXAxisValue.AddYears(1), EventDefinitions.Season.None);
        }

        List<Booking> bookings = GameManager.Instance.Finances.GetAllCachedAccountStatments();
        CalDate xAxisUpperBoundary = GameManager.Instance.Calendar.GetEndDate();
        foreach (Booking booking in bookings)
        {
            // Places each booking in year StartYear + 1 + SeasonID, using only the month and day
            // of highestXAxisValue. Season 0 therefore lands on the first seeded key and its value
            // is added to that key.
            CalDate normalizedDate = new CalDate(GameDesignData.SeasonData.StartYear + 1 + booking.SeasonID, highestXAxisValue.GetMonth(), highestXAxisValue.GetDay(), EventDefinitions.Season.None);

            // Widens the graph's right edge when a booking's season lies beyond the calendar end
            // date.
            if(normalizedDate.CompareTo(xAxisUpperBoundary) > 0)
            {
                xAxisUpperBoundary = new CalDate(normalizedDate.GetTimeStamp(), EventDefinitions.Season.None);
            }

            if(! dotValues.ContainsKey(normalizedDate))
            {
                dotValues.Add(normalizedDate, booking.Value);
            }
            else
            {
                dotValues[normalizedDate] += booking.Value;
            }
        }

        string graphLabel = "Season Graph";
        // A dictionary's Keys and Values enumerate in matching order, so each x value stays paired
        // with its y value.
        List<CalDate> dotXAxisValue = dotValues.Keys.ToList();
        List<decimal> dotYAxisValue = dotValues.Values.ToList();
        Graph.DotDelegate dotDelegate = (graph, curDot) => { return; };

        Graph graph1 = new Graph(graphLabel, dotXAxisValue, dotYAxisValue, dotDelegate);
        allGraphs.Add(graph1);
        // Moves the marker out of the panel before the panel's children are destroyed, so it
        // survives the rebuild and can be reattached to the new content anchor.
        selectedSeasonMarker.SetParent(transform);
        foreach (Transform child in _seasonSelectionGraphPanel.transform)
        {
            Destroy(child.gameObject);
        }

        // The snapping step of 365 matches the one-year spacing between the season dots.
        GraphScript.GraphSettings seasonGraphSettings = new GraphScript.GraphSettings(_seasonSelectionGraphPanel, voidDot: false, snapScrollable: true, horizontalScrollBoost: 1000, xValLowerBoundary: lowestXAxisValue, xValUpperBoundary: xAxisUpperBoundary, xValueSnapping: 365, xAxisValueDisplayFormat:GraphScript.XAxisValueDisplayFormat.Season);

        seasonGraphLibrary = GUIManager.Instance.GraphScript.CreateGraphGUI(allGraphs, seasonGraphSettings);
        selectedSeasonMarker.SetParent(seasonGraphLibrary.ContentAnchor);


        for (int i = 0; i < seasonGraphLibrary.SnapScrollScript.SnapableObjects.Count; i++)
        {
            GameObject XAxisObj = seasonGraphLibrary.SnapScrollScript.SnapableObjects[i];
            // Assumes the i-th snapable axis object belongs to the i-th dot. The date is captured
            // per iteration so each click handler gets its own season.
            CalDate selectedSeasonDate = (CalDate)graph1.Values[i].DotObject.GetComponent<GraphDotValues>().XValue;
            TextMeshProUGUI label = XAxisObj.GetComponent<TextMeshProUGUI>();
            XAxisObj.AddComponent<Button>().onClick.AddListener(() => OnClickXAxisSeasonYear(XAxisObj, selectedSeasonDate));
        }

        if (graph1.Values != null && graph1.Values.Count > 0)
        {
            RectTransform firstDot = graph1.Values[0].DotObject.GetComponent<RectTransform>();
            if(graph1.Values.Count > 1)
            {
                RectTransform secondDot = graph1.Values[1].DotObject.GetComponent<RectTransform>();
                // For example, dots at x 100 and 300 give 200 per season.
                widthPerSeason = (secondDot.anchoredPosition.x - firstDot.anchoredPosition.x);
            }
            else
            {
                widthPerSeason = 200f;
            }



            selectedSeasonMarker.sizeDelta = new Vector2(widthPerSeason * 3, selectedSeasonMarker.sizeDelta.y);
            // Places the marker one season left of the first dot, so its middle third
            // (selectedSeasonArea) covers the first season. With the first dot at 100 and a width
            // of 200, the marker spans -100 to 500 and the middle area starts at 100.
            selectedSeasonMarker.anchoredPosition = new Vector2(firstDot.anchoredPosition.x - widthPerSeason, 0);


            previousSeasonArea.sizeDelta = new Vector2(widthPerSeason, selectedSeasonMarker.sizeDelta.y);
            previousSeasonArea.anchoredPosition = new Vector2(0, 0);

            selectedSeasonArea.sizeDelta = new Vector2(widthPerSeason, selectedSeasonMarker.sizeDelta.y);
            selectedSeasonArea.anchoredPosition = new Vector2(widthPerSeason, 0);

            nextSeasonArea.sizeDelta = new Vector2(widthPerSeason, selectedSeasonMarker.sizeDelta.y);
            nextSeasonArea.anchoredPosition = new Vector2(widthPerSeason * 2, 0);


        }
    }

    /// <summary>
    /// On clicking on an X Axis value, this method will set the Marker and update the season overview table accordingly
    /// </summary>
    /// <param name="selectedXAxisObject"></param>
    /// <param name="selectedSeasonDate"></param>
    private void OnClickXAxisSeasonYear(GameObject selectedXAxisObject, CalDate selectedSeasonDate)
    {
        RectTransform XAxisRect = selectedXAxisObject.GetComponent<RectTransform>();
        // Uses the same one-season left offset, measured from the clicked label's x position.
        selectedSeasonMarker.anchoredPosition = new Vector2(XAxisRect.anchoredPosition.x - widthPerSeason, selectedSeasonMarker.anchoredPosition.y);
        if (seasonOverviewTable != null)
        {
            // Reverses the normalization above: year StartYear + 1 + id gives back id.
            int selectedSeasonID = selectedSeasonDate.GetYear() - GameDesignData.SeasonData.StartYear - 1;
            if (selectedSeasonID != curSelectedSeasonID)
            {
                curSelectedSeasonID = selectedSeasonID;
                seasonOverviewTable.UpdateSeasonOverviewTable(curSelectedSeasonID);
            }
        }
    }
}
