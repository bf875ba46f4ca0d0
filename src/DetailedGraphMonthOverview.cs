/*
 * Draws a month-by-month line chart that compares up to two seasons of bookings, either for one
 * booking type or for all types together. Awake starts InitializeGUI, which waits for the finance
 * data to load, fills the category dropdown and the two season dropdowns, wires their change
 * handlers and draws the first chart. Every dropdown change leads to UpdateCompareGraphs. It
 * clears the chart area, calls CreateGraph once for each season dropdown not set to "-", and hands
 * the resulting graphs to the shared graph renderer. CreateGraph also records each season's
 * bookings per month in _graphDetailedExpensesPerMonth, which is rebuilt from empty on each
 * redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class DetailedGraphMonthOverview : MonoBehaviour
{
    [Header("Graph")]
    public RectTransform monthOverviewGraph;
    [Space(5)]
    [Header("DropDowns")]
    public TMP_Dropdown categoryDropDown;
    public TMP_Dropdown graph1DropDown;
    public TMP_Dropdown graph2DropDown;
    [Header("Labels")]
    public TextMeshProUGUI graph1Label;
    public TextMeshProUGUI graph2Label;
    /// <summary>
    /// Cached bookings grouped by type, taken from the finance manager once loading has finished;
    /// CreateGraph reads this but doesn't change it.
    /// </summary>
    public Dictionary<FinanceManager.BookingType, List<Booking>> accountStatments;
    /// <summary>
    /// Bookings behind each plotted point: the outer key is the graph slot (0 for graph 1, 1 for
    /// graph 2), the inner key is the month number of the booking date.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<Booking>>> _graphDetailedExpensesPerMonth;
    /// <summary>
    /// Season labels in season order, so an option's index is the season ID that CreateGraph
    /// compares with each booking's SeasonID; InitializeGUI appends "-" as the last entry.
    /// </summary>
    public List<string> seasonsPullDownOptions;
    /// <summary>
    /// Guards InitializeGUI so the dropdowns and listeners are built only once.
    /// </summary>
    private bool _isInitialized;
    /// <summary>
    /// Start of season 0, built from design data; CreateGraph places season n exactly n years
    /// later.
    /// </summary>
    private CalDate gameStartDate;

    void Awake()
    {
        // Awake can't wait for a load itself, so the setup runs as a coroutine.
        StartCoroutine(InitializeGUI());
    }

    public IEnumerator InitializeGUI()
    {
        if (!_isInitialized)
        {
            // Waiting here means the cache read on the next line holds the loaded bookings.
            Coroutine<int> loadRoutine = this.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase());
            yield return loadRoutine.coroutine;
            accountStatments = GameManager.Instance.Finances.GetCachedAccountStatements();
            List<string> categories = new List<string>();


            int numCategories = Enum.GetValues(typeof(FinanceManager.BookingType)).Length;
            
            // Index 0 is skipped and index numCategories becomes Total, so option k maps to
            // booking type k + 1 and the last option is Total. With five booking types (0 to 4),
            // the options are types 1 to 4 followed by Total, five in all; CreateGraph relies on
            // this mapping.
            for (int i = 0; i <= numCategories; i++)
            {
                if (i != 0)
                {
                    FinanceManager.BookingType curBookingType = (FinanceManager.BookingType)i;
                    if (i == numCategories)
                    {
                        categories.Add(SettingsService.GetLocalizedText("Total", LocalizationManager.Category.Words));
                    }
                    else
                    {
                        categories.Add(SettingsService.GetLocalizedText(curBookingType.GetLocalizationKey(), LocalizationManager.Category.Words));
                    }
                }
            }

            categoryDropDown.ClearOptions();
            categoryDropDown.AddOptions(categories);
            categoryDropDown.SetValueWithoutNotify(numCategories);

            string season = SettingsService.GetLocalizedText("Season", LocalizationManager.Category.Words);
            seasonsPullDownOptions = new List<string>();
            gameStartDate = new CalDate(GameDesignData.SeasonData.StartYear, GameDesignData.SeasonData.StartMonth, GameDesignData.SeasonData.StartDay);
            CalDate startDate = GameManager.Instance.Calendar.GetStartDate();

            CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();

            // Counts the seasons that have begun. With a start year of 2023 and a start month of
            // 7, a current date in August 2024 gives 1 + 1 = 2 seasons, while March 2024 gives 1.
            int years = currentDate.GetYear() - gameStartDate.GetYear();
            if (currentDate.GetMonth() >= startDate.GetMonth())
            {
                years++;
            }
            // Cursor that steps forward one year per season to build the labels.
            CalDate debugYear = new CalDate(gameStartDate.GetTimeStamp());
            string anniversaryName = "";
            for (int y = 0; y < years; y++)
            {
                anniversaryName = "";

                anniversaryName += season + "(";
                // Labels use two-digit years: a season from 2023 to 2024 becomes the season word
                // followed by "(23/24)".
                anniversaryName += debugYear.GetYear().ToString().Substring(2) + "/";
                debugYear = new CalDate(debugYear.AddYears(1));

                anniversaryName += debugYear.GetYear().ToString().Substring(2)  + ")";
                seasonsPullDownOptions.Add(anniversaryName);
            }

            //Add Option for the last active season.
            seasonsPullDownOptions.Add("-");

            graph1DropDown.ClearOptions();
            graph2DropDown.ClearOptions();
            graph1DropDown.AddOptions(seasonsPullDownOptions);
            graph2DropDown.AddOptions(seasonsPullDownOptions);

            // Graph 1 starts on the first season and graph 2 on the second option. With a single
            // season that second option is "-"; with no seasons both dropdowns sit on "-" and
            // nothing is drawn.
            graph1DropDown.SetValueWithoutNotify(0);
            if (seasonsPullDownOptions.Count > 1)
            {
                graph2DropDown.SetValueWithoutNotify(1);
            }
            else
            {
                graph2DropDown.SetValueWithoutNotify(seasonsPullDownOptions.Count - 1);
            }

            // The localized "Graph" text serves as a format string, with the graph number as its
            // argument.
            graph1Label.SetText(string.Format(SettingsService.GetLocalizedText("Graph", LocalizationManager.Category.Words), "1"));
            graph2Label.SetText(string.Format(SettingsService.GetLocalizedText("Graph", LocalizationManager.Category.Words), "2"));

            // Clearing first keeps a handler from being registered twice on the same dropdown.
            categoryDropDown.onValueChanged.RemoveAllListeners();
            categoryDropDown.onValueChanged.AddListener(i => 
            {
                OnCategoryDropDownChanged();
            });

            graph1DropDown.onValueChanged.RemoveAllListeners();
            graph1DropDown.onValueChanged.AddListener(i =>
            {
                OnGraph1DropDownChanged(i);
            });
            graph2DropDown.onValueChanged.RemoveAllListeners();
            graph2DropDown.onValueChanged.AddListener(i =>
            {
                OnGraph2DropDownChanged(i);
            });
            _isInitialized = true;

            UpdateCompareGraphs();
        }
        yield return null;
    }

    /// <summary>
    /// Rebuilds the whole chart from the current dropdown values; every dropdown handler ends here.
    /// </summary>
    public void UpdateCompareGraphs()
    {
        List<Graph> graphs = new List<Graph>();

        // The x axis covers the calendar's start date and the eleven months after it.
        CalDate start = GameManager.Instance.Calendar.GetStartDate();
        CalDate end = new CalDate(start.AddMonth(11));
        // Reset before CreateGraph runs, because CreateGraph adds graph slots 0 and 1 with Add,
        // which throws on a key that already exists.
        _graphDetailedExpensesPerMonth = new Dictionary<int, Dictionary<int, List<Booking>>>();

        // A season dropdown set to "-" contributes no graph, so the chart may hold zero, one or
        // two lines.
        if (!graph1DropDown.options[graph1DropDown.value].text.Equals("-"))
        {
            Graph g1 = CreateGraph(graphID: 0, graphSeasonID: graph1DropDown.value, graphDesc: graph1DropDown.options[graph1DropDown.value].text, graphColor: Color.green);
            if (g1 != null)
            {
                graphs.Add(g1);
            }
        }
        if (!graph2DropDown.options[graph2DropDown.value].text.Equals("-"))
        {
            // Graph 2 uses the same profit setting as graph 1, so both seasons are compared on the
            // same basis.
            Graph g2 = CreateGraph(graphID: 1, graphSeasonID: graph2DropDown.value, graphDesc: graph2DropDown.options[graph2DropDown.value].text, graphColor: Color.red);
            if (g2 != null)
            {
                graphs.Add(g2);
            }
        }


        // Old chart objects are removed before the renderer draws into the same RectTransform.
        foreach (Transform t in monthOverviewGraph.transform)
        {
            GameObject.Destroy(t.gameObject);
        }

        GraphScript.GraphSettings settings = new GraphScript.GraphSettings(graphicCanvas: monthOverviewGraph,
            labelTextX: null,
            labelTextY: null, 
            graphGradientColor: UnityEngine.Color.white, 
            drawBackground: true,
            minX: start,
            maxX: end,
            stepX: 31,
            stepY: 0,
            detailedXDisplay: GraphScript.XAxisValueDisplayFormat.Month,
            mainXDisplay: GraphScript.XAxisValueDisplayFormat.MonthYear,
            zoomable: false,
            horizontalscrolling: false,
            type: GraphScript.GraphType.Line,
            legendAlignment: GraphScript.LegendAlignment.Right,
            onlyPositvValues: false,
            rndMinY: false,
            rndMaxY: false,
            minValueByAxis: false,
            rndDotsOnAxis: false,
            smoothLines: false,
            startGraphOnFirstDot: false,
            drawCurrentMonthHighlight: false,
            hideLastData: false,
            enableDetailedGraph: true,
            clickOutside: true
            );
        GUIManager.Instance.GraphScript.CreateGraphGUI(graphs, settings);
    }

    /// <summary>
    /// Builds one line for a season: a zero point for each month of the season, plus the sum of
    /// matching bookings in each month. With profit true only positive bookings count; with false
    /// only negative ones count.
    /// </summary>
    private Graph CreateGraph(int graphID, int graphSeasonID, string graphDesc, UnityEngine.Color graphColor = default(UnityEngine.Color), bool profit = true)
    {
        Dictionary<CalDate, decimal> values = new Dictionary<CalDate, decimal>();
        Dictionary<int, List<Booking>> seasonDetails = new Dictionary<int, List<Booking>>();
        List<Booking> finanaceStatements = new List<Booking>();
        CalendarManager calendar = GameManager.Instance.Calendar;

        // A past season runs one year less a day from its start; for example, a start of 1 July
        // 2023 gives an end of 30 June 2024. The current season (ID equal to SeasonCount) keeps
        // the calendar's end date.
        CalDate start = new CalDate(gameStartDate.AddYears(graphSeasonID));
        CalDate end = calendar.GetEndDate();
        

        if (graphSeasonID != GameManager.Instance.SeasonCount)
        {
            end = new CalDate(start.AddYears(1));
            end = new CalDate(end.AddDays(-1));
        }

        // The last option is Total, which merges the lists of every booking type present in the
        // cache.
        if (categoryDropDown.value == categoryDropDown.options.Count-1)
        {
            //Load all categories.
            for (int catIndex = 0; catIndex < System.Enum.GetValues(typeof(FinanceManager.BookingType)).Length; catIndex++)
            {
                if(accountStatments.ContainsKey((FinanceManager.BookingType)catIndex))
                {
                    for (int i = 0; i < accountStatments[(FinanceManager.BookingType)catIndex].Count; i++)
                    {
                        finanaceStatements.Add(accountStatments[(FinanceManager.BookingType)catIndex][i]);
                    }
                }
            }
        }
        else
        {
            // Shifts the option index by one because the dropdown skips enum value 0: option 0 is
            // booking type 1.
            FinanceManager.BookingType bookingType = (FinanceManager.BookingType)categoryDropDown.value + 1;
            if (accountStatments.ContainsKey(bookingType))
            {
                // This takes the cached list itself, which is only read below.
                finanaceStatements = accountStatments[bookingType];
            }
        }

        int amounts;
        // The current season is plotted only up to the current date. The count is one more than
        // the months between the two dates, so both the first and the last month get a point.
        if (graphSeasonID != GameManager.Instance.SeasonCount)
        {
            amounts = calendar.GetPassedMonths(start, end) + 1;
        }
        else
        {
            amounts = calendar.GetPassedMonths(start, calendar.GetCurrentDate()) + 1;
        }

        // Prefilling with zeros keeps months without bookings on the line as 0.
        CalDate date = new CalDate(start.GetTimeStamp());
        for (int i = 0; i < amounts; i++)
        {
            values.Add(date, 0);
            date = new CalDate(date.AddMonth(1));
        }

        foreach (Booking financeItem in finanaceStatements)
        {
            CalDate curDate = new CalDate(financeItem.DateTimeStamp);
            if ((profit && financeItem.Value > 0) || (!profit && financeItem.Value < 0))
            {
                // Only bookings tagged with this season count, whatever their date.
                if (financeItem.SeasonID == graphSeasonID)
                {
                    // Bookings are summed under the first day of their month; a month that wasn't
                    // prefilled gets its own point.
                    CalDate monthDate = new CalDate(curDate.GetYear(), curDate.GetMonth(), 1);
                    if (!values.ContainsKey(monthDate))
                        values.Add(monthDate, financeItem.Value);
                    else
                        values[monthDate] += financeItem.Value;

                    //Add to graph Details list
                    if (!seasonDetails.ContainsKey(monthDate.GetMonth()))
                    {
                        seasonDetails.Add(monthDate.GetMonth(), new List<Booking>() { financeItem });
                    }
                    else
                    {
                        seasonDetails[monthDate.GetMonth()].Add(financeItem);
                    }
                }
            }
        }

        // Dots get an empty click handler.
        Graph g = new Graph(graphDesc, values.Keys.ToList(), values.Values.ToList(), delegate (Graph graph, GraphDot dot) { }, graphColor);
        if (g != null)
        {
            // Stores the detail lists under the graph slot (0 or 1), not under the season ID.
            _graphDetailedExpensesPerMonth.Add(graphID,seasonDetails);
            Debug.Log("Graph created: " + graphDesc + " ID: " + graphSeasonID);
            return g;
        }
        else
        {
            Debug.Log("Error: Can't create graph: " + graphDesc);
            return null;
        }
    }

    private void OnCategoryDropDownChanged()
    {
        UpdateCompareGraphs();
    }

    /// <summary>
    /// Keeps the two graphs apart and keeps at least one visible. If both would be "-", graph 2
    /// jumps to the first season; if graph 1 picks graph 2's season, graph 2 falls back to "-".
    /// SetValueWithoutNotify stops graph 2's handler from firing, so the chart redraws only once.
    /// </summary>
    private void OnGraph1DropDownChanged(int i)
    {
        if (graph1DropDown.options[i].text.Equals("-") && graph2DropDown.options[graph2DropDown.value].text.Equals("-"))
        {
            graph2DropDown.SetValueWithoutNotify(0);
        }
        if (i == graph2DropDown.value)
        {
            graph2DropDown.SetValueWithoutNotify(seasonsPullDownOptions.Count - 1);
        }
        UpdateCompareGraphs();
    }

    /// <summary>
    /// Mirror of OnGraph1DropDownChanged with the roles of the two dropdowns swapped.
    /// </summary>
    private void OnGraph2DropDownChanged(int i)
    {
        if (graph2DropDown.options[i].text.Equals("-") && graph1DropDown.options[graph1DropDown.value].text.Equals("-"))
        {
            graph1DropDown.SetValueWithoutNotify(0);
        }
        if (i == graph1DropDown.value)
        {
            graph1DropDown.SetValueWithoutNotify(seasonsPullDownOptions.Count -1);
        }
        UpdateCompareGraphs();
    }
}
