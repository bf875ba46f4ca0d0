using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// The following class creates and tests the monthly overview graph
public class DetailedGraphMonthOverviewTest
{
    /// <summary>
    /// Throws rather than continuing, because every test method below dereferences the month
    /// overview without further checks.
    /// </summary>
    public DetailedGraphMonthOverviewTest(DetailedGraphMonthOverview monthOverview)
    {
        _monthOverview = monthOverview;
        if (_monthOverview == null)
        {
            Debug.LogError("Fatal Error: Detailed month overview script reference is empty!");
            throw new NullReferenceException();
        }
    }
    #region Month Overview test code

    /// <summary>
    /// Builds one season of random expenses, one booking per month for twelve months, and draws it
    /// as a single line graph.
    /// </summary>
    public void TestCreateMonthGraph()
    {
        List<Graph> graphList = new List<Graph>();
        Dictionary<CalDate, decimal> detailedExpensesAll = new Dictionary<CalDate, decimal>();
        Dictionary<int, List<Booking>> graphDetailedExpenses_Value = new Dictionary<int, List<Booking>>();
        List<Booking> bookingList = new List<Booking>();



        CalendarManager calendarManager = GameManager.Instance.Calendar;

        //The range for the x-axis values
        CalDate startDate = calendarManager.GetStartDate();
        // Eleven months after the start date, so the x-axis spans twelve monthly entries.
        CalDate endDate = new CalDate(calendarManager.GetStartDate().AddMonth(11));

        //Reset the dictionary entries for the tests
        _monthOverview._graphDetailedExpensesPerMonth = new Dictionary<int, Dictionary<int, List<Booking>>>();
        // SetValueWithoutNotify changes the selection without raising the dropdown's change event,
        // so no graph update runs mid-setup. The last category option is treated as the default.
        _monthOverview.categoryDropDown.SetValueWithoutNotify(_monthOverview.categoryDropDown.options.Count - 1);//Reset the drop down menus to default
        _monthOverview.graph1DropDown.SetValueWithoutNotify(0);
        // The last graph 2 option is the "-" entry that TestGetSeasonOptions appends, so only
        // graph 1 is selected.
        _monthOverview.graph2DropDown.SetValueWithoutNotify(_monthOverview.graph2DropDown.options.Count - 1);

        //Create data
        CalDate bookingDate = calendarManager.GetStartDate();// var for random data
        int numberOfExpenses = Enum.GetNames(typeof(FinanceManager.BookingType)).Length;
        for (int i = 0; i < 12; i++)
        {
            Booking expense = new Booking();
            expense.BookingID = i;
            expense.ClubID = 420;
            // Random.Range with ints excludes the upper bound, so the day is 1 to 28, which exists
            // in every month.
            expense.DateTimeStamp = new CalDate(bookingDate.GetYear(), bookingDate.GetMonth(), UnityEngine.Random.Range(1, 29)).GetTimeStamp();
            expense.SeasonID = 0;
            expense.Title = new LocalizableWordWithParameter("");
            // The int upper bound is exclusive, so this yields values 1 through the number of
            // booking types inclusive.
            expense.Type = (FinanceManager.BookingType)UnityEngine.Random.Range(1, numberOfExpenses + 1);//For some reason we need +1
            // Gives -100000 to -999999. The value must be negative to pass the expense filter
            // below.
            expense.Value = UnityEngine.Random.Range(100000, 1000000) * -1;
            bookingList.Add(expense);

            //Var for random data
            bookingDate = new CalDate(bookingDate.AddMonth(1));
        }

        foreach (Booking expense in bookingList)
        {
            //Convert the booking timestamp to a calendar date
            CalDate dateTime = new CalDate(expense.DateTimeStamp);

            //Arrange the graph according to the valid expenses
            if (expense.Value < 0 && expense.SeasonID == 0)
            {

                //Add or update the expenses of the graph at a specified date
                if (!detailedExpensesAll.ContainsKey(dateTime))
                {
                    // Stored as a positive amount so the graph plots expenses above zero. Bookings
                    // on the same date are summed.
                    detailedExpensesAll.Add(dateTime, Math.Abs(expense.Value));//Add all expenses to this dictionary
                }
                else
                {
                    detailedExpensesAll[dateTime] += Math.Abs(expense.Value);//Add all expenses to this dictionary
                }

                //Add the expense to its graph bar
                if (!graphDetailedExpenses_Value.ContainsKey(dateTime.GetMonth()))
                    graphDetailedExpenses_Value.Add(dateTime.GetMonth(), new List<Booking>() { expense });
                else
                {
                    graphDetailedExpenses_Value[dateTime.GetMonth()].Add(expense);
                }
            }
        }

        //Create the first graph
        Graph graph1 = new Graph("Test Graph", detailedExpensesAll.Keys.ToList(), detailedExpensesAll.Values.ToList(), null, Color.green, -1);//Monthly overview, fast access to certain month
        if (graph1 != null)//Add only valid graphs to this dictionary
        {
            //Add the current expenses per month by type to the monthly overview 
            _monthOverview._graphDetailedExpensesPerMonth.Add(0, graphDetailedExpenses_Value);
        }
        else
        {
            Debug.Log("Error: Can't create graph: Test Graph");//Check if everything performed normally
        }

        //Remove previous graph content
        foreach (Transform child in _monthOverview.monthOverviewGraph.transform)
        {
            // Destroy is deferred to the end of the frame, so old children still exist while the
            // new graph is built.
            UnityEngine.Object.Destroy(child.gameObject);
        }

        graphList.Add(graph1);

        GraphScript.GraphSettings settings = new GraphScript.GraphSettings(
            _monthOverview.monthOverviewGraph,//The root object of the graph
            SettingsService.Localization.GetLocalizedValue("Month", LocalizationManager.Category.Words),
            string.Format(SettingsService.GetLocalizedText("ExpensesInCurrency", LocalizationManager.Category.Phrases), System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol),
            Color.white,//Color of the graph
            true,//Auto fits the values on the x-Axis
            null,//Intervall for the x-Axis
            null,//Intervall for the y-Axis
            true,   //Auto fits the values on the y-Axis
            1000,//Max value to display on the y-Axis
            0,//Min value to display on the y-Axis
            startDate,//Start date for the x-Axis
            endDate,//End date for the x-Axis
            31,//Steps between the entries of the x-Axis
            0,//Start of x-axis values
            GraphScript.XAxisValueDisplayFormat.Month,//Display format for the x-Axis
            GraphScript.XAxisValueDisplayFormat.MonthYear,//Display format for the y-Axis
            false,//Should be set to false if the values should be omitted if no graph data is available
            false,//Should be set to false if you don't want the curve to be between the values, set it to true if you want the root curve to interpolate
            GraphScript.GraphType.Line,//Graph type
            GraphScript.LegendAlignment.Right,//Position of the legend
            false,
            false,
            false,//Separate Y Axis values for the Graph, so that Multi Graphs can be displayed without one "killing" the other.
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            true,//Show the x Axis Value lines
            true,//Show the y Axis Value lines
            false
        );

        // The settings use 31 as the x step, roughly one entry per month between startDate and
        // endDate.
        GUIManager.Instance.GraphScript.CreateGraphGUI(graphList, settings);

    }

    /// <summary>
    /// This funciton tests the code created for a two seasons comparison based on the single monthly bar
    /// </summary>
    public void TestCreateCompareGraphs()
    {
        // Same as TestCreateMonthGraph, but with two seasons. Season 0 and season 1 bookings are
        // kept apart and drawn as two graphs.
        List<Graph> graphList = new List<Graph>();

        //Create more test data for the tests
        Dictionary<CalDate, decimal> graph1_ExpensesAll = new Dictionary<CalDate, decimal>();
        Dictionary<int, List<Booking>> graph1_DetailedExpenses_Value = new Dictionary<int, List<Booking>>();

        Dictionary<CalDate, decimal> graph2_ExpensesAll = new Dictionary<CalDate, decimal>();
        Dictionary<int, List<Booking>> graph2_DetailedExpenses_Value = new Dictionary<int, List<Booking>>();

        CalendarManager calendarManager = GameManager.Instance.Calendar;

        //The range for the x-axis values
        CalDate startDate = calendarManager.GetStartDate();
        CalDate endDate = new CalDate(calendarManager.GetStartDate().AddMonth(11));

        _monthOverview._graphDetailedExpensesPerMonth = new Dictionary<int, Dictionary<int, List<Booking>>>();
        _monthOverview.categoryDropDown.SetValueWithoutNotify(_monthOverview.categoryDropDown.options.Count - 1);//Reset the drop down menus to default
        _monthOverview.graph1DropDown.SetValueWithoutNotify(0);
        // Both dropdowns start on the first option here, unlike the single-graph test, which
        // points graph 2 at "-".
        _monthOverview.graph2DropDown.SetValueWithoutNotify(0);

        CalDate bookingDate = calendarManager.GetStartDate();// var for random data
        int numberOfExpenses = Enum.GetNames(typeof(FinanceManager.BookingType)).Length;
        List<Booking> bookingList = new List<Booking>();

        for (int i = 0; i < 12; i++)
        {
            Booking expense1 = new Booking();
            expense1.BookingID = i;
            expense1.ClubID = 420;
            expense1.DateTimeStamp = new CalDate(bookingDate.GetYear(), bookingDate.GetMonth(), UnityEngine.Random.Range(1, 29)).GetTimeStamp();
            expense1.SeasonID = 0;
            expense1.Title = new LocalizableWordWithParameter("");
            expense1.Type = (FinanceManager.BookingType)UnityEngine.Random.Range(1, numberOfExpenses + 1);//For some reason we need +1
            expense1.Value = UnityEngine.Random.Range(100000, 1000000) * -1;
            bookingList.Add(expense1);

            Booking expense2 = new Booking();
            expense2.BookingID = i;
            expense2.ClubID = 420;
            // One year after the season 1 booking of the same month, with its own random day, type
            // and value.
            expense2.DateTimeStamp = new CalDate(bookingDate.GetYear() + 1, bookingDate.GetMonth(), UnityEngine.Random.Range(1, 29)).GetTimeStamp();
            expense2.SeasonID = 1;
            expense2.Title = new LocalizableWordWithParameter("");
            expense2.Type = (FinanceManager.BookingType)UnityEngine.Random.Range(1, numberOfExpenses + 1);//For some reason we need +1
            expense2.Value = UnityEngine.Random.Range(100000, 1000000) * -1;
            bookingList.Add(expense2);

            //Turn over
            bookingDate = new CalDate(bookingDate.AddMonth(1));
        }

        //Save the information that is relevant to create a detailed monthly overview
        foreach (Booking expense in bookingList)
        {
            //Convert the booking timestamp to a calendar date
            CalDate dateTime = new CalDate(expense.DateTimeStamp);

            //Arrange the graph according to the valid expenses
            if (expense.Value < 0)
            {

                // Season 0 bookings feed graph 1 and season 1 bookings feed graph 2. Any other
                // SeasonID is ignored.
                if (expense.SeasonID == 0)//For the first season display only
                {
                    //Add or update the expenses of the graph at a specified date
                    if (!graph1_ExpensesAll.ContainsKey(dateTime))
                    {
                        graph1_ExpensesAll.Add(dateTime, Math.Abs(expense.Value));//Add all expenses to this dictionary
                    }
                    else
                    {
                        graph1_ExpensesAll[dateTime] += Math.Abs(expense.Value);//Add all expenses to this dictionary
                    }

                    //Add the expense to its graph bar
                    if (!graph1_DetailedExpenses_Value.ContainsKey(dateTime.GetMonth()))
                        graph1_DetailedExpenses_Value.Add(dateTime.GetMonth(), new List<Booking>() { expense });
                    else
                    {
                        graph1_DetailedExpenses_Value[dateTime.GetMonth()].Add(expense);
                    }
                }
                else if (expense.SeasonID == 1)//For the second season display only
                {
                    //Add or update the expenses of the graph at a specified date
                    if (!graph2_ExpensesAll.ContainsKey(dateTime))
                    {
                        graph2_ExpensesAll.Add(dateTime, Math.Abs(expense.Value));//Add all expenses to this dictionary
                    }
                    else
                    {
                        graph2_ExpensesAll[dateTime] += Math.Abs(expense.Value);//Add all expenses to this dictionary
                    }

                    //Add the expense to its graph bar
                    if (!graph2_DetailedExpenses_Value.ContainsKey(dateTime.GetMonth()))
                        graph2_DetailedExpenses_Value.Add(dateTime.GetMonth(), new List<Booking>() { expense });
                    else
                    {
                        graph2_DetailedExpenses_Value[dateTime.GetMonth()].Add(expense);
                    }
                }
            }
        }

        //Create the graphs for the test
        Graph graph1 = new Graph("Season 1", graph1_ExpensesAll.Keys.ToList(), graph1_ExpensesAll.Values.ToList(), null, Color.green, -1);//Monthly overview, fast access to certain month
        Graph graph2 = new Graph("Season 2", graph2_ExpensesAll.Keys.ToList(), graph2_ExpensesAll.Values.ToList(), null, Color.red, -1);//Monthly overview, fast access to certain month
        if (graph1 != null)//Add only valid graphs to this dictionary
        {
            //Add the current expenses per month by type to the monthly overview 
            _monthOverview._graphDetailedExpensesPerMonth.Add(0, graph1_DetailedExpenses_Value);
        }
        else
        {
            Debug.Log("Error: Can't create graph: Test Graph, for season 1!");//Check if everything performed normally
        }

        if (graph2 != null)//Add only valid graphs to this dictionary, for season 2
        {
            //Add the current expenses per month by type to the monthly overview 
            _monthOverview._graphDetailedExpensesPerMonth.Add(1, graph2_DetailedExpenses_Value);
        }
        else
        {
            Debug.Log("Error: Can't create graph: Test Graph, for season 2!");//Check if everything performed normally
        }

        //Remove previous graph content
        foreach (Transform child in _monthOverview.monthOverviewGraph.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }

        graphList.Add(graph1);
        graphList.Add(graph2);

        GraphScript.GraphSettings settings = new GraphScript.GraphSettings(
            _monthOverview.monthOverviewGraph,//The root object of the graph
            null,//X-Axis title
            null,//Y-Axis title
            Color.white,//Color of the graph
            true,//Auto fits the values on the x-Axis
            null,//Intervall for the x-Axis
            null,//Intervall for the y-Axis
            true,   //Auto fits the values on the y-Axis
            1000,//Max value to display on the y-Axis
            0,//Min value to display on the y-Axis
            startDate,//Start date for the x-Axis
            endDate,//End date for the x-Axis
            31,//Steps between the entries of the x-Axis
            0,//Start of x-axis values
            GraphScript.XAxisValueDisplayFormat.Month,//Display format for the x-Axis
            GraphScript.XAxisValueDisplayFormat.MonthYear,//Display format for the y-Axis
            false,//Should be set to false if the values should be omitted if no graph data is available
            false,//Should be set to false if you don't want the curve to be between the values, set it to true if you want the root curve to interpolate
            GraphScript.GraphType.Line,//Graph type
            GraphScript.LegendAlignment.Right,//Position of the legend
            false,
            false,
            false,//Separate Y Axis values for the Graph, so that Multi Graphs can be displayed without one "killing" the other.
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            true,//Show the x Axis Value lines
            true,//Show the y Axis Value lines
            false
        );

        // Both graphs share the same settings, so their y values are drawn on one common axis.
        GUIManager.Instance.GraphScript.CreateGraphGUI(graphList, settings);

    }

    #region Test Functions


    /// <summary>
    /// This function checks if the monthly overview graph resets properly
    /// </summary>
    public void TestResetGraph()
    {
        // Restores the default selection, graph 1 on the first season and graph 2 on the trailing
        // "-" entry, before rebuilding.
        _monthOverview.graph1DropDown.SetValueWithoutNotify(0);
        _monthOverview.graph2DropDown.SetValueWithoutNotify(_monthOverview.graph2DropDown.options.Count - 1);
        //Remove previous graph content
        foreach (Transform child in _monthOverview.monthOverviewGraph.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }

        //Recreate Graph
        _monthOverview.UpdateCompareGraphs();
    }

    /// <summary>
    /// This function tests if two seasons are added as drop down entries in the DetailedMonthOverview drop down menus
    /// </summary>
    public void TestAddTwoSeasons()
    {
        // Gives "Season(18/19)", "Season(19/20)" and "-", three options in all.
        _monthOverview.seasonsPullDownOptions = TestGetSeasonOptions(2, 2018);

        //Update drop down options
        _monthOverview.graph1DropDown.ClearOptions();
        _monthOverview.graph2DropDown.ClearOptions();
        _monthOverview.graph1DropDown.AddOptions(_monthOverview.seasonsPullDownOptions);
        _monthOverview.graph2DropDown.AddOptions(_monthOverview.seasonsPullDownOptions);

        //Set the values of the drop down options
        _monthOverview.graph1DropDown.SetValueWithoutNotify(0);
        // Index 1 selects the second season, so the compare graph shows both seasons.
        _monthOverview.graph2DropDown.SetValueWithoutNotify(1);

        //Update accounting statements
        _monthOverview.accountStatments = GameManager.Instance.Finances.GetCachedAccountStatements();

        //Update graph
        _monthOverview.UpdateCompareGraphs();
    }

    /// <summary>
    /// This function tests if the drop down options get updated as they are supposed to.
    /// </summary>
    public void TestResetSeasonData()
    {

        // The first season of the game comes from the design data, not from the calendar.
        CalDate gameStartDate = new CalDate(GameDesignData.SeasonData.StartYear, GameDesignData.SeasonData.StartMonth, GameDesignData.SeasonData.StartDay);
        CalDate seasonStartDate = GameManager.Instance.Calendar.GetStartDate();
        CalDate curDate = GameManager.Instance.Calendar.GetCurrentDate();
        // Counts whole years since game start and adds one once the current month reaches the
        // season start month. Example: start 2018, season month 7, current date 2019 month 8 gives
        // 1 + 1 = 2.
        int pastSeasonsCount = curDate.GetYear() - gameStartDate.GetYear();
        if (curDate.GetMonth() >= seasonStartDate.GetMonth())
        {
            pastSeasonsCount++;
        }

        _monthOverview.seasonsPullDownOptions = TestGetSeasonOptions(pastSeasonsCount, gameStartDate.GetYear());

        //Update drop down options
        _monthOverview.graph1DropDown.ClearOptions();
        _monthOverview.graph2DropDown.ClearOptions();
        _monthOverview.graph1DropDown.AddOptions(_monthOverview.seasonsPullDownOptions);
        _monthOverview.graph2DropDown.AddOptions(_monthOverview.seasonsPullDownOptions);

        _monthOverview.graph1DropDown.SetValueWithoutNotify(0);
        // The list always ends with "-", so Count is pastSeasonsCount + 1. With no past seasons,
        // index 0 is the "-" entry.
        if (_monthOverview.seasonsPullDownOptions.Count > 1)
        {
            _monthOverview.graph2DropDown.SetValueWithoutNotify(1);
        }
        else
        {
            _monthOverview.graph2DropDown.SetValueWithoutNotify(_monthOverview.seasonsPullDownOptions.Count - 1);
        }
        //Update accounting statements
        _monthOverview.accountStatments = GameManager.Instance.Finances.GetCachedAccountStatements();

        //Update graph
        _monthOverview.UpdateCompareGraphs();
    }

    /// <summary>
    /// Returns one label per season starting at curYear, plus a final "-" option, so the result
    /// always has pastSeasonsCount + 1 entries.
    /// </summary>
    private List<string> TestGetSeasonOptions(int pastSeasonsCount, int curYear)
    {
        //Create a new list
        List<string> newOptions = new List<string>();

        //Save the localization value locally, so that it is faster to access
        string seasonLoc = SettingsService.GetLocalizedText("Season", LocalizationManager.Category.Words);

        //Add the options for all past seasons in a for loop
        string curSeasonLocKey;
        CalDate curSeasonStartDate = new CalDate(curYear, GameDesignData.SeasonData.StartMonth, 1);
        for (int i = 0; i < pastSeasonsCount; i++)
        {
            //Format the loc keys of the old season. Example: Season (19/20)
            curSeasonLocKey = "";
            // No space is added between the localized word and the bracket.
            curSeasonLocKey += seasonLoc + "(";

            //Add the starting year of the old season to the season name
            curSeasonLocKey += curSeasonStartDate.GetYear().ToString().Substring(2) + "/";

            //Go to the next season date
            curSeasonStartDate = new CalDate(curSeasonStartDate.AddYears(1));

            //Add the ending year of the old season to the season name
            curSeasonLocKey += curSeasonStartDate.GetYear().ToString().Substring(2) + ")";

            //Add the old season name to the drop down menus
            newOptions.Add(curSeasonLocKey);
        }
        // The trailing "-" option lets a dropdown show no season.
        newOptions.Add("-");
        return newOptions;
    }
    #endregion

    #endregion
    /// <summary>
    /// Reference to the detailed month overview script
    /// </summary>
    DetailedGraphMonthOverview _monthOverview;
}


/// <summary>
/// This class creates and tests the season overview graph
/// </summary>
public class DetailedGraphViewTest
{
    private DetailedGraphMonthOverview _monthOverview;
    private SeasonOverviewTable _seasonOverviewTable;
    private CWDetailedGraphView _detailedGraphView;
    /// <summary>
    /// All three references are required. Any missing one throws, after logging which one it was.
    /// </summary>
    public DetailedGraphViewTest(CWDetailedGraphView detailedGraphView)
    {
        _monthOverview = detailedGraphView.monthOverview;
        _seasonOverviewTable = detailedGraphView.seasonOverviewTable;
        _detailedGraphView = detailedGraphView;
        if (_monthOverview == null)
        {
            Debug.LogError("Fatal Error: Detailed month overview script reference is empty!");
            throw new NullReferenceException();
        }

        if (_seasonOverviewTable == null)
        {
            Debug.LogError("Fatal Error: Season overview table script reference is empty!");
            throw new NullReferenceException();
        }

        if (_detailedGraphView == null)
        {
            Debug.LogError("Fatal Error: Detailed Graph View script reference is empty!");
            throw new NullReferenceException();
        }

        _isTestDataAddedToDatabase = false;

    }

    #region Season Overview table and month overview compare graph code
    /// <summary>
    /// Coroutine. On the first call it inserts two seasons of test bookings and refreshes the
    /// views. When test data is already flagged, it deletes that data and runs again from scratch.
    /// </summary>
    public IEnumerator TestAddSeasonDataToDatabase()
    {
        if (!_isTestDataAddedToDatabase)
        {
            CalendarManager calendarManager = GameManager.Instance.Calendar;
            List<IDBSaveable> bookingList = new List<IDBSaveable>();

            DetailedGraphMonthOverviewTest monthOverviewTest = new DetailedGraphMonthOverviewTest(_monthOverview);

            //The range for the x-axis values
            CalDate startDate = new CalDate(GameDesignData.SeasonData.StartYear, GameDesignData.SeasonData.StartMonth, GameDesignData.SeasonData.StartDay);

            //Create more test data for the tests
            GameManager.Instance.StartDBCollectQueries();

            int typeCounts = Enum.GetNames(typeof(FinanceManager.BookingType)).Length;//Count all available book types
            // Season 1 starts in July 2018. With 11 iterations, bookings run from July through
            // May.
            CalDate bookingDate = new CalDate(2018, 7, 1); // var for random data

            //Insert season 1 data
            for (int i = 0; i < 11; i++)
            {
                Booking expense1 = new Booking();
                // IDs come from the shared counter, so the inserted rows do not collide with
                // existing booking IDs.
                expense1.BookingID = GameManager.Instance.Data.Counts.GetNextAvailableBankStatementID();
                expense1.ClubID = 420;
                expense1.DateTimeStamp = new CalDate(bookingDate.GetYear(), bookingDate.GetMonth(), UnityEngine.Random.Range(1, 29)).GetTimeStamp();
                expense1.SeasonID = 0;
                // The "Test" title is the marker that TestResetSeasonData uses to delete these
                // rows later.
                expense1.Title = new LocalizableWordWithParameter("Test");
                expense1.Type = (FinanceManager.BookingType)UnityEngine.Random.Range(1, typeCounts + 1);//For some reason we need +1
                expense1.Value = UnityEngine.Random.Range(100000, 1000000) * -1;
                bookingList.Add(expense1);

                //Turn over
                bookingDate = new CalDate(bookingDate.AddMonth(1));
            }

            bookingDate = new CalDate(2019, 7, 1); // reset date for season 2

            //Insert season 2 data
            for (int i = 0; i < 11; i++)
            {
                Booking expense2 = new Booking();
                expense2.BookingID = GameManager.Instance.Data.Counts.GetNextAvailableBankStatementID();
                expense2.ClubID = 420;
                expense2.DateTimeStamp = new CalDate(bookingDate.GetYear(), bookingDate.GetMonth(), UnityEngine.Random.Range(1, 29)).GetTimeStamp();
                expense2.SeasonID = 1;
                expense2.Title = new LocalizableWordWithParameter("Test");
                expense2.Type = (FinanceManager.BookingType)UnityEngine.Random.Range(1, typeCounts + 1);//For some reason we need +1
                expense2.Value = UnityEngine.Random.Range(100000, 1000000) * -1;
                bookingList.Add(expense2);

                //Turn over
                bookingDate = new CalDate(bookingDate.AddMonth(1));
            }

            // The rows are only queued here. Nothing reaches the database until ExecuteQueries has
            // been yielded.
            GameManager.Instance.Database.AddInsertRowsQuery("Booking", bookingList);
            yield return GameManager.Instance.Database.ExecuteQueries();

            //Update the cached data for the season overview
            Coroutine<int> C = _detailedGraphView.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase());
            // Waits for the cached account statements to reload, so the views read the new rows.
            yield return C.coroutine;

            if (_monthOverview != null && _monthOverview.gameObject.activeInHierarchy)
            {
                //Update monthly overview if showing
                monthOverviewTest.TestAddTwoSeasons();//Tests and initializes monthly graph too
                // The flag is only set when the month overview was the visible view.
                _isTestDataAddedToDatabase = true;
            }
            else if (_seasonOverviewTable != null && _seasonOverviewTable.gameObject.activeInHierarchy)
            {
                _detailedGraphView.UpdateSeasonGraph();
            }
        }
        else
        {
            //Reset season data completly and start over
            yield return TestResetSeasonData();
            // Clearing the flag first makes the recursive call take the insert branch instead of
            // looping back into the reset.
            _isTestDataAddedToDatabase = false;
            yield return TestAddSeasonDataToDatabase();
        }

    }

    public IEnumerator TestResetSeasonData()
    {
        // Remove all previous data
        //BankStatment test data
        GameManager.Instance.StartDBCollectQueries();
        // Deletes every booking whose title key is 'Test'. The quotes are part of the value passed
        // as the SQL literal.
        GameManager.Instance.Database.AddDeleteRowsQuery("Booking", "Title_BaseLocaKey", new List<object> { "'Test'" });
        yield return GameManager.Instance.Database.ExecuteQueries();

        //Update the cached data for the season overview
        Coroutine<int> C = _detailedGraphView.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase());
        // Reloads the cache after the deletion, so the views no longer show the removed rows.
        yield return C.coroutine;


        if (_monthOverview != null && _monthOverview.gameObject.activeInHierarchy)
        {
            //Update monthly overview if showing
            DetailedGraphMonthOverviewTest monthOverviewTest = new DetailedGraphMonthOverviewTest(_monthOverview);
            monthOverviewTest.TestResetSeasonData();
        }
        else if (_seasonOverviewTable != null && _seasonOverviewTable.gameObject.activeInHierarchy)
        {
            _detailedGraphView.UpdateSeasonGraph();
        }

        _isTestDataAddedToDatabase = false;
    }
    #endregion



    private bool _isTestDataAddedToDatabase;
}
