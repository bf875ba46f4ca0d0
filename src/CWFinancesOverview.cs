/*
 * Builds the club finances screen. Once the current season's account statements are loaded, it
 * shows the balance, credit and club wealth figures, draws cumulative income and expense graphs,
 * and fills a table of booking sums grouped by type and timestamp. Start runs every step in a
 * fixed order, and Reload runs Start again to rebuild the screen. The sorted statement list feeds
 * the graph, the per-day detail dictionaries used when a graph dot is clicked, and the grouped sum
 * bookings. The table rows and the sorting helper share those sums through BookingToRowTransform.
 * Buttons open pop-ups through the pop-up manager, and some are disabled in preview mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static GraphScript;

public class CWFinancesOverview : MonoBehaviour
{
    [Header("Balance")]
    [SerializeField] private TextMeshProUGUI _balanceCurValueTxt;
    [SerializeField] private GameObject BankAccountRowPrefab;
    [SerializeField] private Transform BankAccountAnchor;
    [SerializeField] private DataTable DataTable;

    [Space(5)]
    [Header("Credits")]
    [SerializeField] private TextMeshProUGUI _currentCreditsValueTxt;
    [SerializeField] private TextMeshProUGUI _dailyCreditInterestValueTxt;
    [SerializeField] private TextMeshProUGUI _dailyDispoInterestValueTxt;
    [SerializeField] private TextMeshProUGUI _creditLimitValueTxt;

    [Space(5)]
    [Header("Club Wealth")]
    [SerializeField] private TextMeshProUGUI _clubWealthAtSeasonStartValueTxt;
    [SerializeField] private TextMeshProUGUI _curSeasonProfitValueTxt;
    [SerializeField] private TextMeshProUGUI _seasonProfitForecastValueTxt;

    [Space(5)]
    [Header("Income/Expenses Graph")]
    [SerializeField] private RectTransform _incomeExpensesGraphBG;

    [Space(5)]
    [Header("Button Targets")]
    [SerializeField] private Button _balanceSheetPopUpButton;
    [SerializeField] private Button _balancePopUpButton;
    [SerializeField] private Button _creditsPopUpButton;
    [SerializeField] private Button _incomeExpensesGraphPopUpButton;
    [SerializeField] private Button _compareGraphPopUpButton;

    [Space(5)]
    [Header("PopUps")]
    [SerializeField] private GameObject _balanceSheetPopUpPrefab;
    [SerializeField] private GameObject _balancePopUpPrefab;
    [SerializeField] private GameObject _creditsPopUpPrefab;
    [SerializeField] private GameObject _incomeExpensesGraphPopUpPrefab;
    [SerializeField] private GameObject _incomeExpensesDetailPopUpPrefab;

    [Space(5)]
    [Header("Misc")]
    [SerializeField] private GameObject _bankStatmentOverviewWindow;

    [SerializeField] private TableSortingHelperBookings tableSorter;

    /// <summary>
    /// All cached statements of the season, sorted by BookingID in Start; every graph point and
    /// table group is derived from this list.
    /// </summary>
    List<Booking> _bankStatmentList;
    /// <summary>
    /// One summed Booking per group, appended by FillBankStatementsOverviewGrouped; it is the list
    /// handed to the table sorter and the key set of BookingToRowTransform.
    /// </summary>
    List<Booking> _bankStatmentListGroupedSums;
    /// <summary>
    /// Lazy LINQ grouping over _bankStatmentList, keyed by booking type and exact timestamp; it is
    /// enumerated when the grouped table is filled.
    /// </summary>
    IEnumerable<IGrouping<(FinanceManager.BookingType type, long calDate), Booking>> _bankStatmentListGrouped;
    private List<Graph> balanceGraphs = new List<Graph>();
    /// <summary>
    /// Maps each calendar day to its non-negative bookings; OnClickIncomeExpensesGraph reads it
    /// when a revenue dot is clicked.
    /// </summary>
    private Dictionary<CalDate, List<Booking>> _dateGainDetailBookings;
    /// <summary>
    /// Maps each calendar day to its negative bookings; used for clicks on the expenses graph.
    /// </summary>
    private Dictionary<CalDate, List<Booking>> _dateCostDetailBookings;
    
    Color _red;
    Color _green;

    // row color indication
    Color _firstStatementColor;
    Color _secondStatementColor;
    PopUpManager PopUpMgr;

    private Graph incomeGraph;
    private Graph expensesGraph;
    private GraphLibrary GraphUI;

    /// <summary>
    /// Runs as a coroutine so it can wait for the database load before reading the cache. Each
    /// later step depends on _bankStatmentList being filled and sorted, and the grouped table must
    /// be filled before the sorter is given the grouped sum list.
    /// </summary>
    IEnumerator Start()
    {
        PopUpMgr = GUIManager.Instance.PopUpMgr;

        _red = GameDesignData.Colors.GuiBase.BrightRed;
        ColorUtility.TryParseHtmlString("#C53636", out _red);
        _green = GameDesignData.Colors.GuiBase.BrightGreen;
        ColorUtility.TryParseHtmlString("#49A542", out _green);
        _firstStatementColor = Color.white;
        _secondStatementColor = Color.clear;

        // Waits until the season's statements are loaded, so the cached list read next holds the
        // current season's statements.
        yield return this.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase(new List<object> { GameManager.Instance.SeasonCount })).coroutine;
        _bankStatmentList = GameManager.Instance.Finances.GetAllCachedAccountStatments();
        // Ascending BookingID sets the order in which the graph accumulates totals and the order
        // in which groups and rows appear.
        _bankStatmentList.Sort((x, y) =>
        {
            return x.BookingID.CompareTo(y.BookingID);
        });
        // The key is the raw timestamp, not the calendar day, so only bookings of the same type
        // with the same stamp merge into one row.
        _bankStatmentListGrouped = _bankStatmentList.GroupBy((booking) => (booking.Type, booking.DateTimeStamp));
        _bankStatmentListGroupedSums = new List<Booking>();

        ShowCreditsValues();
        ShowIncomeExpensesGraph();
        FillBankStatementsOverviewGrouped();
        ShowClubWealthDevelopment(); // calculate some rough estimate for profit in this season
        SetupPopUpButtons();
        
        SetUpTableSorterGrouped();

        this.StartCoroutine<int>(ShowBalanceValues());

        yield return null;
    }

    /// <summary>
    /// Listeners are removed first because Reload calls this again, and adding without removing
    /// would stack duplicate handlers on each button.
    /// </summary>
    private void SetupPopUpButtons()
    {
        _balanceSheetPopUpButton.onClick.RemoveAllListeners();
        _balancePopUpButton.onClick.RemoveAllListeners();
        _creditsPopUpButton.onClick.RemoveAllListeners();
        _incomeExpensesGraphPopUpButton.onClick.RemoveAllListeners();
        _compareGraphPopUpButton.onClick.RemoveAllListeners();

        // In preview mode the balance sheet and both graph buttons get no handler and are made
        // non-interactive; the balance and credits buttons keep working in both modes.
        if (!SettingsService.IsPreviewModeOn)
        {
            _balanceSheetPopUpButton.onClick.AddListener(() => { OnClickBalanceSheet(); });
            _incomeExpensesGraphPopUpButton.onClick.AddListener(() => { OnClickGraph(); });
            _compareGraphPopUpButton.onClick.AddListener(() => { OnClickGraph(); });
        }
        else
        {
            _balanceSheetPopUpButton.enabled = false;
            _balanceSheetPopUpButton.interactable = false;
            _incomeExpensesGraphPopUpButton.enabled = false;
            _incomeExpensesGraphPopUpButton.interactable = false;
            _compareGraphPopUpButton.enabled = false;
            _compareGraphPopUpButton.interactable = false;
        }

        _balancePopUpButton.onClick.AddListener(() => { OnClickBalance(); });
        _creditsPopUpButton.onClick.AddListener(() => { OnClickCredits(); });
    }

    private void Update()
    {
        // dev controls, quick change of account balance
        DevKeyBoardChecks.AccTakeMoneyKey();
        if (DevKeyBoardChecks.AccGiveMoneyKey())
        {
            // Each press books a random test gain: Random.Range(10, 101) yields 10 to 100, so the
            // amount is 100,000 to 1,000,000 in steps of 10,000, dated today.
            GameManager.Instance.Finances.ExecuteGain((LocalizableWordWithParameter)"Test", UnityEngine.Random.Range(10, 101) * 10000, FinanceManager.BookingType.Other, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
        }
    }


    IEnumerator ShowBalanceValues()
    {
        _balanceCurValueTxt.SetText(GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.Balance, 0));

        // Rebuilding the text's parent and grandparent layouts immediately lets the containers
        // resize to the new balance text in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_balanceCurValueTxt.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(_balanceCurValueTxt.transform.parent.parent.GetComponent<RectTransform>());

        yield return new WaitForEndOfFrame();
    }

    #region BankStatmentsDetails
    /// <summary>
    /// Binds the sorter to the raw statements; the rows must then be keyed by those same Booking
    /// objects for SortRows to find them.
    /// </summary>
    void SetUpTableSorter()
    {
        tableSorter.SetRawBookingList(_bankStatmentList);
        tableSorter.ListUpdater += SortRows;
    }

    /// <summary>
    /// Binds the sorter to the grouped sum bookings, which are the keys of BookingToRowTransform
    /// after FillBankStatementsOverviewGrouped.
    /// </summary>
    void SetUpTableSorterGrouped()
    {
        tableSorter.SetRawBookingList(_bankStatmentListGroupedSums);
        tableSorter.ListUpdater += SortRows;
    }

    /// <summary>
    /// Called through the sorter's ListUpdater. It moves each row's transform to the position of
    /// its booking in the sorted list, so the sorted list must contain every key of
    /// BookingToRowTransform.
    /// </summary>
    void SortRows()
    {
        // perform the required sorting on the bookings
        List<Booking> sortedBookingList = tableSorter.GetSortedBookingList();
        // after the sorting has been done, we reorder the transform elements according to the previous sorting
        for (int i = 0; i < BookingToRowTransform.Count; i++)
        {
            BookingToRowTransform[sortedBookingList[i]].SetSiblingIndex(i);
        }
    }

    private void ShowCreditsValues()
    {
        _currentCreditsValueTxt.SetText(GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.GetCurrentCredit(), 0));
        _dailyCreditInterestValueTxt.SetText(GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.GetDailyCreditInterest(), 0));
        _dailyDispoInterestValueTxt.SetText(GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.GetDailyDispoInterest(), 0));
        _creditLimitValueTxt.SetText(GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.GetCreditLimit(), 0));
    }

    /// <summary>
    /// Builds running totals, not daily amounts. Each day's point carries the previous day's total
    /// plus that day's values. Both axes get an entry for every date seen, so the lookup of the
    /// last date always finds a key.
    /// </summary>
    private void ShowIncomeExpensesGraph()
    {
        // we can clear the graph list here since before adding to this list we always spawn a new graph object beforehand
        balanceGraphs.Clear();

        Dictionary<CalDate, decimal> incomeAxis = new Dictionary<CalDate, decimal>();
        Dictionary<CalDate, decimal> expensesAxis = new Dictionary<CalDate, decimal>();
        CalDate lastComputedDate = null;

        // Only false once the first booking has been handled; until then there is no earlier total
        // to carry forward.
        bool IsLastComputedDateNull()
        {
            if (lastComputedDate == null)
            {
                return true;
            }
            return false;
        }

        // Starts a new date's total from the last date's total and adds value. For example, day 1
        // has +100 and -30, and day 2 has +50. Income goes to 100 on day 1 and 150 on day 2.
        // Expenses go to 30 on day 1 and stay at 30 on day 2.
        void AddDefaultEntry(Dictionary<CalDate, decimal> axis, CalDate curDate, CalDate lastDate, decimal value)
        {
            if (!IsLastComputedDateNull())
            {
                axis.Add(curDate, axis[lastDate]);
                axis[curDate] += value;
            }
            else
            {
                axis.Add(curDate, value);
            }
        }

        _dateGainDetailBookings = new Dictionary<CalDate, List<Booking>>();
        _dateCostDetailBookings = new Dictionary<CalDate, List<Booking>>();
        // compute the revenue diagramm data
        foreach (Booking booking in _bankStatmentList)
        {
            CalDate calDate = new CalDate(booking.DateTimeStamp);

            // revenue
            if (booking.Value >= 0)
            {
                if (!_dateGainDetailBookings.ContainsKey(calDate))
                {
                    _dateGainDetailBookings.Add(calDate, new List<Booking>(new Booking[] { booking }));
                }
                else
                {
                    _dateGainDetailBookings[calDate].Add(booking);
                }


                if (!incomeAxis.ContainsKey(calDate))
                {
                    AddDefaultEntry(incomeAxis, calDate, lastComputedDate, booking.Value);
                }
                else
                {
                    incomeAxis[calDate] += booking.Value;
                }

                if (!expensesAxis.ContainsKey(calDate))
                {
                    // Adds the date to the other axis with no change, so both graphs share the
                    // same dates and the next date can read this one's total.
                    AddDefaultEntry(expensesAxis, calDate, lastComputedDate, 0);
                }
            }
            // expenses
            else
            {
                if (!_dateCostDetailBookings.ContainsKey(calDate))
                {
                    _dateCostDetailBookings.Add(calDate, new List<Booking>(new Booking[] { booking }));
                }
                else
                {
                    _dateCostDetailBookings[calDate].Add(booking);
                }


                if (!expensesAxis.ContainsKey(calDate))
                {
                    // Expenses are stored as positive magnitudes so both curves rise from zero.
                    AddDefaultEntry(expensesAxis, calDate, lastComputedDate, Math.Abs(booking.Value));
                }
                else
                {
                    expensesAxis[calDate] += Math.Abs(booking.Value);
                }

                if (!incomeAxis.ContainsKey(calDate))
                {
                    AddDefaultEntry(incomeAxis, calDate, lastComputedDate, 0);
                }
            }
            // update the last computed date
            lastComputedDate = calDate;
        }

        // localized graph names
        string incomeName = SettingsService.GetLocalizedText("Revenue", LocalizationManager.Category.Words);
        string expensesName = SettingsService.GetLocalizedText("Expenses", LocalizationManager.Category.Words);

        // create the graphs
        incomeGraph = new Graph(incomeName, incomeAxis.Keys.ToList(), incomeAxis.Values.ToList(), this.OnClickIncomeExpensesGraph, _green);
        expensesGraph = new Graph(expensesName, expensesAxis.Keys.ToList(), expensesAxis.Values.ToList(), this.OnClickIncomeExpensesGraph, _red);

        // add the graphs to the list of graphs that will be displayed in this screen
        balanceGraphs.Add(incomeGraph);
        balanceGraphs.Add(expensesGraph);

        // create the graph settings
        GraphSettings graphSettings = new GraphSettings(_incomeExpensesGraphBG, SettingsService.Localization.GetLocalizedValue("Date", LocalizationManager.Category.Words), string.Format(SettingsService.GetLocalizedText("IncomeExpensesInCurrency", LocalizationManager.Category.Phrases), System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol), Color.white);

        // spawn the graph
        SpawnGraph(graphSettings);
    }

    /// <summary>
    /// Destroys the previous graph and its legend before creating a new one, so a reload leaves
    /// only one graph on screen.
    /// </summary>
    private void SpawnGraph(GraphSettings graphSettings)
    {
        if (GraphUI != null)
        {
            Destroy(GraphUI.LegendsRectTransform.gameObject);
            Destroy(GraphUI.gameObject);
        }
        GraphUI = GUIManager.Instance.GraphScript.CreateGraphGUI(balanceGraphs, graphSettings);
    }

    /// <summary>
    /// Fills a paged view with a header entry at key -1 and up to the 20 newest statements at keys
    /// 0 and up.
    /// </summary>
    private void ShowBankStatmentsOverview()
    {
        CustomPageView pageView;
        Dictionary<int, CustomPageCellSettings> CellContentLibrary = new Dictionary<int, CustomPageCellSettings>();

        if (_bankStatmentOverviewWindow == null)
        {
            Debug.LogError("Error: BankStatmentOverviewTable is not set!");
            return;
        }

        if (_bankStatmentList == null)
        {
            Debug.LogError("Error: Bank statment list is not set!");
            return;
        }

        pageView = _bankStatmentOverviewWindow.GetComponent<CustomPageView>();

        // Every column of the header and body uses this fixed cell width.
        int width = 300;

        //fillup header
        List<CustomCellContent> headerContents = new List<CustomCellContent>();
        headerContents.Add(new CustomCellContent(SettingsService.GetLocalizedText("Date", LocalizationManager.Category.Words), width, TextAlignmentOptions.MidlineLeft));
        headerContents.Add(new CustomCellContent(SettingsService.GetLocalizedText("Category", LocalizationManager.Category.Words), width, TextAlignmentOptions.MidlineLeft));
        headerContents.Add(new CustomCellContent(SettingsService.GetLocalizedText("Income", LocalizationManager.Category.Words), width, TextAlignmentOptions.MidlineLeft));
        headerContents.Add(new CustomCellContent(SettingsService.GetLocalizedText("Expenses", LocalizationManager.Category.Words), width, TextAlignmentOptions.MidlineLeft));
        if (_bankStatmentList.Count > 0)
        {
            CellContentLibrary.Add(-1, new CustomPageCellSettings(headerContents));
            int startIndex = _bankStatmentList.Count;

            int endIndex = 0;
            int maxStats = _bankStatmentList.Count - 1 >= 0 ? _bankStatmentList.Count - 1 : 0;

            // starting from the highest index so the newest entries are displayed on top
            for (int i = endIndex >= startIndex - 20 ? endIndex : startIndex - 20, rowIndex = maxStats; i <= maxStats; ++i, --rowIndex)
            {
                //fillup body
                List<CustomCellContent> bodyContents = new List<CustomCellContent>();
                CalDate date = new CalDate(_bankStatmentList[rowIndex].DateTimeStamp);
                bodyContents.Add(new CustomCellContent(date.ToString("d"), width, TextAlignmentOptions.MidlineLeft));
                bodyContents.Add(new CustomCellContent(SettingsService.GetLocalizedWord(_bankStatmentList[rowIndex].Type.GetLocalizationKey()), width, TextAlignmentOptions.MidlineLeft));
                // The sign picks the income or the expenses column, and the other column gets an
                // empty cell.
                if (_bankStatmentList[rowIndex].Value >= 0)
                {
                    bodyContents.Add(new CustomCellContent("+" + GUIUtilities.ConvertDecimalToString(_bankStatmentList[rowIndex].Value, 0), width, TextAlignmentOptions.MidlineLeft, _green));
                    bodyContents.Add(new CustomCellContent("", width, TextAlignmentOptions.MidlineLeft));
                }
                else
                {
                    bodyContents.Add(new CustomCellContent("", width, TextAlignmentOptions.MidlineLeft));
                    bodyContents.Add(new CustomCellContent(GUIUtilities.ConvertDecimalToString(_bankStatmentList[rowIndex].Value, 0), width, TextAlignmentOptions.MidlineLeft, _red));
                }

                // Row tint alternates on the statement index, not on the display position.
                if (rowIndex % 2 != 0)
                {
                    CellContentLibrary.Add(startIndex - 1 - rowIndex, new CustomPageCellSettings(bodyContents, false, true, false, true, _firstStatementColor));
                }
                else
                {
                    CellContentLibrary.Add(startIndex - 1 - rowIndex, new CustomPageCellSettings(bodyContents, false, true, false, true, _secondStatementColor));
                }
            }

            pageView.EntryLib = CellContentLibrary;

            pageView.DisplayEntries();
        }
    }

    /// <summary>
    /// Links each displayed booking to its row transform, so SortRows can reorder rows after the
    /// sorter reorders the bookings.
    /// </summary>
    Dictionary<Booking, Transform> BookingToRowTransform;

    void FillBankStatementsOverviewGrouped()
    {
        // Delete all rows
        foreach (Transform child in BankAccountAnchor.transform)
        {
            Destroy(child.gameObject);
        }

        // Destroy only takes effect at the end of the frame, so the children are also detached to
        // empty the anchor right away, before new rows are added.
        BankAccountAnchor.transform.DetachChildren();

        BookingToRowTransform = new Dictionary<Booking, Transform>();

        if (_bankStatmentList.Count > 0)
        {
            int i = 0;
            // Groups come in the order of their first booking in the BookingID-sorted list, and
            // each group has at least one booking.
            foreach (IGrouping<(FinanceManager.BookingType type, long calDate), Booking> grouping in _bankStatmentListGrouped)
            {
                decimal sum = 0;
                // This start value is always overwritten, because each group has at least one
                // booking; all bookings in a group share the same timestamp.
                long time = DateTimeOffset.Now.ToUnixTimeSeconds();

                foreach (Booking booking in grouping)
                {
                    sum += booking.Value;
                    time = booking.DateTimeStamp;
                }

                // The summed booking takes its type and manner from the group's first booking and
                // has zero IDs, so it exists only for display and sorting.
                Booking groupedSumBooking = new Booking(0, 0, 0, time, (LocalizableWordWithParameter)grouping.ElementAt(0).Type.GetLocalizationKey(), sum, grouping.ElementAt(0).Type, grouping.ElementAt(0).Manner);

                _bankStatmentListGroupedSums.Add(groupedSumBooking);

                GameObject newRow = Instantiate(BankAccountRowPrefab, BankAccountAnchor);
                BookingToRowTransform.Add(groupedSumBooking, newRow.transform);
                // assign texts to text fields
                TextMeshProUGUI[] texts = newRow.GetComponentsInChildren<TextMeshProUGUI>();

                CalDate date = new CalDate(groupedSumBooking.DateTimeStamp);
                texts[0].text = date.ToString("d");
                texts[1].text = SettingsService.GetLocalizedWord(groupedSumBooking.Type.GetLocalizationKey());
                if (groupedSumBooking.Value >= 0)
                {
                    texts[2].text = "+" + GUIUtilities.ConvertDecimalToString(groupedSumBooking.Value, 0);
                    texts[2].color = _green;
                    texts[3].text = "";
                }
                else
                {
                    texts[3].text = GUIUtilities.ConvertDecimalToString(groupedSumBooking.Value, 0);
                    texts[3].color = _red;
                    texts[2].text = "";
                }

                // Every other row, counted by group position, enables its background Image to
                // stripe the table.
                if (i % 2 == 0)
                {
                    newRow.GetComponent<Image>().enabled = true;
                }
                ++i;
            }

            // Resizes the scrollable table to fit the new rows; this happens only when there was
            // at least one statement.
            DataTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
        }
    }

    /// <summary>
    /// Shows each raw statement as its own row, at most the 100 newest, newest first. The loop
    /// bounds work the same way as in ShowBankStatmentsOverview.
    /// </summary>
    void FillBankStatementsOverview()
    {
        // DeleteAll BankAccountRow, which where added bevor
        foreach (Transform child in BankAccountAnchor.transform)
        {
            Destroy(child.gameObject);
        }

        BankAccountAnchor.transform.DetachChildren();
        BookingToRowTransform = new Dictionary<Booking, Transform>();

        if (_bankStatmentList.Count > 0)
        {
            int startIndex = _bankStatmentList.Count;

            int endIndex = 0;
            int maxStats = _bankStatmentList.Count - 1 >= 0 ? _bankStatmentList.Count - 1 : 0;

            // starting from the highest index so the newest entries are displayed on top
            for (int i = endIndex >= startIndex - 100 ? endIndex : startIndex - 100, rowIndex = maxStats; i <= maxStats; ++i, --rowIndex)
            {
                GameObject newRow = Instantiate(BankAccountRowPrefab, BankAccountAnchor);

                // Keys are the raw bookings here, which matches the sorter binding made by
                // SetUpTableSorter.
                BookingToRowTransform.Add(_bankStatmentList[rowIndex], newRow.transform);
                // assign texts to text fields
                TextMeshProUGUI[] texts = newRow.GetComponentsInChildren<TextMeshProUGUI>();

                CalDate date = new CalDate(_bankStatmentList[rowIndex].DateTimeStamp);
                texts[0].text = date.ToString("d");
                texts[1].text = SettingsService.GetLocalizedWord(_bankStatmentList[rowIndex].Type.GetLocalizationKey());
                if (_bankStatmentList[rowIndex].Value >= 0)
                {
                    texts[2].text = "+" + GUIUtilities.ConvertDecimalToString(_bankStatmentList[rowIndex].Value, 0);
                    texts[2].color = _green;
                    texts[3].text = "";
                }
                else
                {
                    texts[3].text = GUIUtilities.ConvertDecimalToString(_bankStatmentList[rowIndex].Value, 0);
                    texts[3].color = _red;
                    texts[2].text = "";
                }

                if (rowIndex % 2 == 0)
                {
                    newRow.GetComponent<Image>().enabled = true;
                }
            }

            DataTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
        }
    }
    #endregion

    /// <summary>
    /// Season profit so far is Balance minus InitialBalance: an initial 5,000,000 and a current
    /// 5,400,000 show 400,000. The forecast comes from the finance manager and is based on the same
    /// initial balance.
    /// </summary>
    private void ShowClubWealthDevelopment()
    {
        decimal forecastprofit;
        decimal initialBalance = GameManager.Instance.Finances.InitialBalance;

        forecastprofit = GameManager.Instance.Finances.CalculateCurrentSeasonForecast(initialBalance);

        _clubWealthAtSeasonStartValueTxt.SetText(GUIUtilities.ConvertDecimalToString(initialBalance, 0));
        _curSeasonProfitValueTxt.SetText(GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.Balance - initialBalance, 0));
        _seasonProfitForecastValueTxt.SetText(GUIUtilities.ConvertDecimalToString(forecastprofit, 0));
    }

    #region Button Methods
    public void OnClickBalanceSheet()
    {
        var PopUpMgr = GUIManager.Instance.PopUpMgr;
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            PopUpMgr.SpawnPopUp(_balanceSheetPopUpPrefab);
        });
    }

    public void OnClickBalance()
    {
        var PopUpMgr = GUIManager.Instance.PopUpMgr;
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            PopUpMgr.SpawnPopUp(_balancePopUpPrefab);
        });
    }

    /// <summary>
    /// Onclick Method from button.
    /// </summary>
    public void OnClickCredits()
    {
        // Uses the PopUpMgr field set in Start, unlike the other handlers. After spawning, it
        // removes all despawn listeners from the manager.
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            PopUpMgr.SpawnPopUp(_creditsPopUpPrefab);
            PopUpMgr.onDespawnPopUp.RemoveAllListeners();
        });
    }

    /// <summary>
    /// Unity's overloaded null check skips the restart on a destroyed component. Otherwise Start
    /// runs again, which reloads the statements and rebuilds every section.
    /// </summary>
    public void Reload()
    {
        if (this != null)
        {
            this.StartCoroutine<int>(Start());
        }
    }

    public void OnClickGraph()
    {
        var PopUpMgr = GUIManager.Instance.PopUpMgr;
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            PopUpMgr.SpawnPopUp(_incomeExpensesGraphPopUpPrefab);
        });
    }

    /// <summary>
    /// A graph dot's X value is its CalDate. The graph is identified by comparing its name to the
    /// localized revenue label used when it was created. Days with no bookings of that kind open no
    /// pop-up.
    /// </summary>
    private void OnClickIncomeExpensesGraph(Graph graph, GraphDot dot)
    {
        PopUpManager PopUpMgr = GUIManager.Instance.PopUpMgr;
        CalDate calDate = (CalDate)dot.XValue;
        List<Booking> bookings = null;

        if (graph.Name.Equals(SettingsService.GetLocalizedText("Revenue", LocalizationManager.Category.Words)))
        {
            if (_dateGainDetailBookings.ContainsKey(calDate))
            {
                bookings = _dateGainDetailBookings[calDate];
            }
        }
        else
        {
            if (_dateCostDetailBookings.ContainsKey(calDate))
            {
                bookings = _dateCostDetailBookings[calDate];
            }
        }

        // The day's bookings of the clicked graph open in the detail pop-up.
        if (bookings != null)
        {
            PopUpMgr.PushAndPeekPopUp(() =>
            {
                PopUpMgr.SpawnPopUp(_incomeExpensesDetailPopUpPrefab).GetComponent<IncomeExpensesDetailPopUp>().ShowBankStatmentDetails(graph.Name, bookings);
            });
        }
    }
    #endregion

    private void OnDestroy()
    {
    }
}
