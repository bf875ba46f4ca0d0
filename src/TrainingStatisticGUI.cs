using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
/// <summary>
/// GUI behaviour for the statistic GUI of the training.
/// Completes the graphs.
/// </summary>
public class TrainingStatisticGUI : MonoBehaviour
{
    #region Inspector Stuff

    //Do not delete, used in inspector
    [SerializeField]
    private GameObject performanceRowPrefab;
    [SerializeField]
    private GameObject trainingUnitRowPrefab;
    [SerializeField]
    private Transform injuriesGraphAnchor;
    [SerializeField]
    private Transform valuesGraphAnchor;
    [SerializeField]
    private Transform positivePerformanceContentAnchor;
    [SerializeField]
    private Transform negativePerformanceContentAnchor;
    [SerializeField]
    private Transform trainingUnitContentAnchor;
    [SerializeField]
    private DataTable positivePerformanceDataTable;
    [SerializeField]
    private DataTable negativePerformanceDataTable;
    [SerializeField]
    private DataTable trainingUnitsDataTable;
    [SerializeField]
    private Button trainingSuccessButton;

    #endregion

    #region informations

    CalendarManager calendar;
    TrainingStatisticData statisticData;
    TrainingManager2 trainingManager2;

    #endregion
    [SerializeField]
    private GameObject poitivePerformanceTable;  
    [SerializeField]
    private GameObject negativePerformanceTable;  
    public TMPro.TMP_FontAsset fontAssetUnitTitles;
    #region Methods
    /// <summary>
    /// Method to setup the graph values for the two graphs that display average stamina and freshness throughout
    /// the season.
    /// </summary>
    /// <returns>The list of graphs for these average values.</returns>
    private List<Graph> SetupValueGraphData()
    {
        #region variables
        List<Graph> result = new List<Graph>();
        List<CalDate> x = new List<CalDate>();
        List<decimal> y = new List<decimal>();
        #endregion
        #region create value graphs
        //This part gets the values for the graph of the freshness and stamina average for the current season.

        #region average freshness
        //Which calendar date is associated wich which 'day' in the graph.
        for (CalDate date = calendar.GetStartDate(); date < calendar.GetCurrentDate(); date = new CalDate(date.AddDays(1)))
        {
            // The end date is exclusive, so the current day gets no x entry; x and y must line up
            // one to one with the daily lists in the statistic data.
            x.Add(date);
        }
        //This gets the averages per day.
        y = statisticData.DailyAverageTeamFreshnessCurrentSeason.ConvertAll(x => (decimal)x);
        //Colors for the graph.
        Color freshnessColor = Color.white;
        // If parsing fails the out colour is overwritten with default(Color), not kept as white,
        // so the initial white only reads as a default.
        ColorUtility.TryParseHtmlString("#3C8594", out freshnessColor);
        Color staminaColor = Color.white;
        ColorUtility.TryParseHtmlString("#C5845A", out staminaColor);
        //This creates the freshness graph
        Graph newGraph = new Graph(SettingsService.GetLocalizedWord("Freshness"), x, y, (Graph graph, GraphDot dot) =>
        {
            // Clicking a dot does nothing on this screen; the callback is required by the Graph
            // constructor.
            return;
        }, freshnessColor);
        
        //Adding it to the list of graphs.
        result.Add(newGraph);
        #endregion
        #region average stamina
        //Getting the y data again.
        y = statisticData.DailyAverageTeamStaminaCurrentSeason.ConvertAll(x => (decimal)x);
        //Creating the stamina graph and adding it to the result.
        newGraph = new Graph(SettingsService.GetLocalizedWord("Stamina"), x, y, (Graph graph, GraphDot dot) =>
        {
            return;
        }, staminaColor);
        // Both graphs share the same x list instance, so it must not be changed after this point.
        result.Add(newGraph);
        #endregion
        #endregion
        return result;
    }

    /// <summary>
    /// Method to create the graph data for the count of injured kickers each.
    /// </summary>
    /// <returns>The lists of graphs for the injured kickers.</returns>
    private List<Graph> SetupInjuryGraphData()
    {
        #region variables
        List<Graph> result = new List<Graph>();
        List<CalDate> x = new List<CalDate>();
        List<decimal> y = new List<decimal>();
        #endregion
        #region values
        //Again getting which calendar date belongs to which day
        for (CalDate date = calendar.GetStartDate(); date < calendar.GetCurrentDate(); date = new CalDate(date.AddDays(1)))
        {
            // Same day range as the value graphs, so the injury bars line up with the freshness
            // and stamina days.
            x.Add(date);
        }
        //The averages per day.
        y = statisticData.DailyAverageInjuredKickerCountCurrentSeason.ConvertAll(x => (decimal)x);
        //Creating the graph
        Graph newGraph = new Graph(SettingsService.GetLocalizedWord("Injuries"), x, y, (Graph graph, GraphDot dot) =>
        {
            return;
        });
        //And adding it to the result list.
        result.Add(newGraph);
        #endregion
        return result;
    }

    /// <summary>
    /// Fills the table of all executed training units, including the count from the last week and the throughout the whole season.
    /// </summary>
    private void FillTrainingUnitTable()
    { 
        // Both dictionaries are indexed by UnitType for every listed unit below; a unit type
        // missing from either throws KeyNotFoundException.
        var unitCounts = trainingManager2.GetCountOfCompletedUnitsOfSeason();
        var unitCountsLastWeek = trainingManager2.GetCountOfCompletedUnitsOfLastWeek();
        // Called before reading AllTrainingUnits, so any state it prepares is in place; the return
        // value is unused here.
        TrainingIDSystem.GetUnitsByAspects(); 
        List<TrainingUnit> allUnits = GameDesignData.Training.AllTrainingUnits;
        int counter = 0;
        List<TrainingUnit> units = allUnits.Where(x => x.UnitCategory == TrainingIDSystem.TrainingAspects.Condition).ToList();
        // Each section starts with a bold header row with empty counts, followed by one row per
        // unit of that aspect.
        TrainingUnitCountRow row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
        //CONDITION
        row.Name.text = SettingsService.GetLocalizedWord(TrainingIDSystem.TrainingAspects.Condition.GetLocalizationKey());
        row.TotalCount.text = "";
        row.WeekCount.text = "";
        // Adds 6 to the prefab's size rather than setting it, so the header stays 6 points larger
        // than normal rows.
        row.Name.fontSize += 6;
        row.Name.fontStyle = FontStyles.Bold;
        row.Name.font = fontAssetUnitTitles;



        // counter runs across all sections including headers, so the alternating background stays
        // continuous through the whole table; with counter at 0 the first row is shaded.
        if (counter%2==0)
        row.GetComponent<Image>().enabled=true;
        counter++;
        foreach (TrainingUnit unit in units)
        {
            row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
            row.Name.text = SettingsService.GetLocalizedWord(unit.UnitNameLocaKey);

            row.TotalCount.text = unitCounts[unit.UnitType].ToString();
            row.WeekCount.text = unitCountsLastWeek[unit.UnitType].ToString();
            if (counter%2==0)
            row.GetComponent<Image>().enabled=true;
            counter ++;            
        }
        //PLATFORM & TECHNIQUE
        units = allUnits.Where(x => x.UnitCategory == TrainingIDSystem.TrainingAspects.Playform).ToList();
        // Playform units come first, then Technique, under one combined header.
        units.AddRange(allUnits.Where(x => x.UnitCategory == TrainingIDSystem.TrainingAspects.Technique).ToList());
        row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
         row.Name.text = SettingsService.GetLocalizedWord("PlayForm")+" & "+SettingsService.GetLocalizedWord(TrainingIDSystem.TrainingAspects.Technique.GetLocalizationKey());
        row.TotalCount.text = "";
        row.WeekCount.text = "";
       row.Name.fontSize += 6;
        row.Name.fontStyle = FontStyles.Bold;
        row.Name.font = fontAssetUnitTitles;

        if (counter%2==0)
        row.GetComponent<Image>().enabled=true;
        counter++;
        foreach (TrainingUnit unit in units)
        {
            row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
            row.Name.text = SettingsService.GetLocalizedWord(unit.UnitNameLocaKey);
            row.TotalCount.text = unitCounts[unit.UnitType].ToString();
            row.WeekCount.text = unitCountsLastWeek[unit.UnitType].ToString();
            if (counter%2==0)
            row.GetComponent<Image>().enabled=true;
            counter ++;            
        }
        //REGENERATION
        units = allUnits.Where(x => x.UnitCategory == TrainingIDSystem.TrainingAspects.Regeneration).ToList();
        row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
       // The header reads Regeneration & Team but only Regeneration units are listed under it.
       row.Name.text = SettingsService.GetLocalizedWord(TrainingIDSystem.TrainingAspects.Regeneration.GetLocalizationKey())+" & "+SettingsService.GetLocalizedWord("Team");
        row.TotalCount.text = "";
        row.WeekCount.text = "";
        row.Name.fontSize += 6;
        row.Name.fontStyle = FontStyles.Bold;
        row.Name.font = fontAssetUnitTitles;


        if (counter%2==0)
        row.GetComponent<Image>().enabled=true;
        counter++;
        foreach (TrainingUnit unit in units)
        {
            row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
          row.Name.text = SettingsService.GetLocalizedWord(unit.UnitNameLocaKey);

            row.TotalCount.text = unitCounts[unit.UnitType].ToString();
            row.WeekCount.text = unitCountsLastWeek[unit.UnitType].ToString();
            if (counter%2==0)
            row.GetComponent<Image>().enabled=true;
            counter ++;            
        }
        //PLAYSTYLES
        units = allUnits.Where(x => x.UnitCategory == TrainingIDSystem.TrainingAspects.Playstyles).ToList();
        row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
        row.Name.text = SettingsService.GetLocalizedWord("Playstyles");
        row.TotalCount.text = "";
        row.WeekCount.text = "";
        row.Name.fontSize += 6;
        row.Name.fontStyle = FontStyles.Bold;
        row.Name.font = fontAssetUnitTitles;


        if (counter%2==0)
        row.GetComponent<Image>().enabled=true;
        counter++;
        // Holds the IndividualStyle unit so its row can be placed after all other playstyle rows.
        TrainingUnit individualStyleUnit = null;
        foreach (TrainingUnit unit in units)
        {
                  
            // SelectedTacticStyle gets no row in this table.
            if (unit.UnitType == TrainingIDSystem.TrainingUnits.SelectedTacticStyle)
            {
                continue;
            }
            else if (unit.UnitType == TrainingIDSystem.TrainingUnits.IndividualStyle)
            {
                individualStyleUnit = unit; //This needs to be added last.
                continue;
            }
            row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
            row.Name.text = SettingsService.GetLocalizedWord(unit.UnitNameLocaKey);

            row.TotalCount.text = unitCounts[unit.UnitType].ToString();
            row.WeekCount.text = unitCountsLastWeek[unit.UnitType].ToString();
            if (counter%2==0)
            row.GetComponent<Image>().enabled=true;
            counter ++;  
        }
        // Null when no IndividualStyle unit exists in the Playstyles category; then no extra row
        // is made.
        if (individualStyleUnit != null)
        {
            row = GameObject.Instantiate(trainingUnitRowPrefab, trainingUnitContentAnchor).GetComponent<TrainingUnitCountRow>();
            row.Name.text = SettingsService.GetLocalizedWord(individualStyleUnit.UnitNameLocaKey);
            row.TotalCount.text = unitCounts[individualStyleUnit.UnitType].ToString();
            row.WeekCount.text = unitCountsLastWeek[individualStyleUnit.UnitType].ToString();
            if (counter%2==0)
            row.GetComponent<Image>().enabled=true;
            counter ++;  
        }
        // Rescale only after all rows exist so the scroll area fits the final content.
        trainingUnitsDataTable.ScaleScrollTable();
    }

    /// <summary>
    /// Method to fill the performance table of this training block, so the kickers with combination effects and their used ones.
    /// </summary>
    private void FillPerformanceDataTable()
    { 
        // Kickers with a positive multiplicator go to the positive table, negative ones to the
        // negative table; a multiplicator of exactly 0 gets no row.
        Dictionary<Kicker, TrainingPerformanceRow> SortedKickers = new Dictionary<Kicker, TrainingPerformanceRow>();
        Dictionary<Kicker, TrainingPerformanceRow> UnsortedKickers = new Dictionary<Kicker, TrainingPerformanceRow>();
        foreach (var item in trainingManager2.StatisticData.CurrentWeekTrainingInfluencePerKicker)
        {
            float InfluenceMultiplicator = GameDesignData.TrainingInfluences.GetTrainingInfluenceMultiplicator(item.Value);
            if(InfluenceMultiplicator != 0)
            {
                // Parent is picked by sign here and must agree with the dictionary chosen below,
                // or a row could open the wrong kicker list.
                TrainingPerformanceRow row = GameObject.Instantiate(performanceRowPrefab, InfluenceMultiplicator > 0 ? positivePerformanceContentAnchor : negativePerformanceContentAnchor).GetComponent<TrainingPerformanceRow>();

                row.Name.text = item.Key.GetFullFormattedName();
                row.Position.text = item.Key.newPosition.GetLocalizationKey().GetLocalizedToken();

                row.Strength.text = item.Key.GetDisplayValue();
                row.Influence.text = item.Value.ToString().GetLocalizedWord();

                // Sibling index is taken right after instantiation, so striping alternates per
                // table, not per loop step.
                if (row.transform.GetSiblingIndex() % 2 == 0)
                {
                    row.GetComponent<Image>().color = Color.white;
                }

                if (InfluenceMultiplicator > 0)
                {
                    // Dictionary.Add throws if the same kicker appears twice; the keys come from
                    // another dictionary, so each kicker appears once.
                    SortedKickers.Add(item.Key, row);
                }
                else
                {
                    UnsortedKickers.Add(item.Key, row);
                }
            }           
        }
        // Key order is the order the rows were added here, so list indices match row order for the
        // spec sheet paging.
        List<Kicker> Klist = SortedKickers.Keys.ToList();
        List<Kicker> Ulist = UnsortedKickers.Keys.ToList();
        // A table is hidden when it has no rows.
        poitivePerformanceTable.SetActive(Klist.Count > 0);
        negativePerformanceTable.SetActive(Ulist.Count > 0);
        foreach (var item in Klist)
        {
            // IndexOf scans the list on each pass, so this loop is quadratic in the kicker count.
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(Klist,Klist.IndexOf(item),SortedKickers[item].GetComponent<Button>());
        }
        foreach (var item in Ulist)
        {
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(Ulist,Ulist.IndexOf(item),UnsortedKickers[item].GetComponent<Button>());
        }
        positivePerformanceDataTable.ScaleScrollTable();
        negativePerformanceDataTable.ScaleScrollTable();
    }

    /// <summary>
    /// Method for merging the legend of the first and second graph of this GUI. <br/>
    /// It writes all legend elements of the second graph into the first graph and hides the original first graphs legends. <br/>
    /// The first and second graph are interchangable, since all settings where set to always show the legend.
    /// </summary>
    /// <param name="upperGraph">The first graph.</param>
    /// <param name="lowerGraph">The second graph.</param>
    private void MergeGraphLegends(GraphLibrary upperGraph, GraphLibrary lowerGraph)
    {
        // Relies on both graphs having at least one legend element; an empty list throws here.
        upperGraph.LegendElements[0].transform.parent.gameObject.SetActive(false);
        foreach (GraphLegendElementLibrary graph in upperGraph.LegendElements)
        {
            // Moves the upper graph's legend entries into the lower graph's legend container, so
            // one legend shows all three series.
            graph.transform.SetParent(lowerGraph.LegendElements[0].transform.parent);
        }
        HorizontalLayoutGroup lowerLayout = lowerGraph.LegendElements[0].transform.parent.GetComponent<HorizontalLayoutGroup>();
        lowerLayout.childControlWidth = true;
        lowerLayout.reverseArrangement = true;       
        // Negative spacing overlaps entries so the merged legend fits; with reverseArrangement the
        // moved entries are laid out in reverse order.
        lowerLayout.spacing = -132;
        lowerLayout.transform.parent.GetComponent<RectTransform>().localPosition = new Vector3(0, -78.7f);
    }
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        #region initialize
        // Managers are read in Start, so they must exist before this screen is created.
        trainingManager2 = GameManager.Instance.TrainingMgr2;
        statisticData = trainingManager2.StatisticData;
        calendar = GameManager.Instance.Calendar;
        #endregion
        #region graph setup        
        // Graph data must be built after the managers are read, since both setup methods use
        // calendar and statisticData.
        List<Graph> graphs = SetupValueGraphData();
        List<Graph> injuryGraphs = SetupInjuryGraphData();


        GraphScript.GraphSettings graphSettings = new GraphScript.GraphSettings(valuesGraphAnchor.GetComponent<RectTransform>(),
                                                                         SettingsService.GetLocalizedWord("Days"), //x-axis label
                                                                         SettingsService.GetLocalizedWord("Value"), // y-axis label
                                                                         Color.white, // graph background
                                                                         true, // show graph legend
                                                                         null, // minX set to auto
                                                                         null, // manX set to auto
                                                                         false, // constant distance between max and minX
                                                                         100,
                                                                         0, //value undershot after phase over
                                                                         null, // minY set to auto
                                                                         null, // maxY set to auto
                                                                         0,
                                                                         0,
                                                                         GraphScript.XAxisValueDisplayFormat.Default,
                                                                         GraphScript.XAxisValueDisplayFormat.Default,
                                                                         true,
                                                                         false,
                                                                         GraphScript.GraphType.Line,
                                                                         GraphScript.LegendAlignment.Bottom,
                                                                         true, true, true, true, false, false, true, false, false, false, true, false, true, true);

        GraphLibrary values = GUIManager.Instance.GraphScript.CreateGraphGUI(graphs, graphSettings);

        #endregion
        //Second graph (Injuries)

        graphSettings = new GraphScript.GraphSettings(injuriesGraphAnchor.GetComponent<RectTransform>(),
                                                        SettingsService.GetLocalizedWord("Days"), //x-axis label
                                                        SettingsService.GetLocalizedWord("Injuries"), // y-axis label
                                                        Color.white, // graph background color
                                                        true,  // show the graph legend
                                                        null, // minX set to auto
                                                        null, // maxX set to auto
                                                        false, // constant distance between max and minX
                                                        4, // only four kickers exist, so this is the max.
                                                        0, //value overshoot after phase over
                                                        null, // minY set to auto
                                                        null, // maxY set to auto
                                                        0, // x-axis value display format (default -> no evaluation)
                                                        0, // y-axix value display format (default -> no evaluation)
                                                        GraphScript.XAxisValueDisplayFormat.Default, // the presentation of the x axis values (default -> just as in the list)
                                                        GraphScript.XAxisValueDisplayFormat.Default, // the presentation of the y axis values (default -> just as in the list)
                                                        true,   // display value for all bars
                                                        false,  // plot line for the average value of all bars
                                                        GraphScript.GraphType.Bar,  // graph type to draw
                                                        GraphScript.LegendAlignment.Bottom,
                                                        true, true, true, true, true, true, true, true, false, false, false, false, true, true);

        GraphLibrary injuries = GUIManager.Instance.GraphScript.CreateGraphGUI(injuryGraphs, graphSettings);

        #region set up tables        
        // Tables are filled only once; calling Start again would add duplicate rows.
        FillTrainingUnitTable();
        FillPerformanceDataTable();
        trainingSuccessButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingProgressPopup);
            });
        });
        // Runs after both graphs are created, since it needs their legend elements.
        MergeGraphLegends(values, injuries);
        #endregion
    }

    // Update is called once per frame
    void Update()
    {

    }
}
