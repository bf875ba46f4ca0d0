/*
 * Shows a kicker's market-worth history as a line graph with club logos on the points.
 * InitializeView stores the kicker, writes the current and highest worth, and either shows the
 * no-history object or calls ShowGraph. ShowGraph maps each contract's end date to its market
 * worth and clears the graph container. It builds the graph through the shared GraphScript and
 * then puts each contract's club logo on the matching dot. ShowDebugGraph is a coroutine that
 * draws the same kind of graph from fixed sample contracts, and it needs InitializeView to have
 * set the kicker first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class KickerDataMarketworthTab : MonoBehaviour
{
    [SerializeField] private RectTransform graphParent;
    [SerializeField] private TextMeshProUGUI currentWorth;
    [SerializeField] private TextMeshProUGUI highestWorth;
    [SerializeField] private GameObject noHistoryObj;
    /// <summary>
    /// Background color passed into the graph settings.
    /// </summary>
    [SerializeField] private Color32 graphBGColor;


    /// <summary>
    /// Set by InitializeView and read by ShowGraph and ShowDebugGraph.
    /// </summary>
    private Kicker currentKicker;
    /// <summary>
    /// The largest CurrentMarketWorth over all contracts, or 0 when there are none. It is passed
    /// into the graph settings.
    /// </summary>
    private decimal highestMarketWorth;

    /// <summary>
    /// With contract worths of 2M, 5M and 3M, the highest text shows 5M. The current text comes
    /// from the kicker's MarketWorth, which may differ from any contract value.
    /// </summary>
    public void InitializeView(Kicker kicker)
    {
        //Have to reinitialize every time
        highestMarketWorth = highestMarketWorth = kicker.GetAllContracts().Count > 0 ? kicker.GetAllContracts().Max(x => x.CurrentMarketWorth) : 0;
        currentWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(kicker.MarketWorth);
        highestWorth.text = GUIUtilities.ConvertDecimalToStringNoCents(highestMarketWorth);
        currentKicker = kicker;

        // With no contracts, the previous graph objects are left under graphParent and only the
        // no-history object is shown.
        if (kicker.GetAllContracts().Count > 0)
        {
            noHistoryObj.SetActive(false);
            ShowGraph();
        }
        else
            noHistoryObj.SetActive(true);
    }

    //sets up club logos on the dots represeting each club the kicker has player for
    void UpdateGraphDotVisualization(Graph graph, List<KickerContract> contractList)
    {
        // Dot i gets the logo of contract i, so graph values and contracts must be in the same
        // order. The loop stops at the shorter of the two lists.
        for (int i = 0; i < contractList.Count && i < graph.Values.Count; i++)
        {
            // The logo image is the first child of each dot.
            var image = graph.Values[i].DotObject.transform.GetChild(0).GetComponent<Image>();
            image.sprite = contractList[i].CurrentClub.TeamLogo;
            image.color = Color.white;
            // Offsets of +25 and -25 push each edge 25 units past the anchors, making the logo 50
            // units wider and taller than its anchor rect.
            image.rectTransform.offsetMax = new Vector2(25, 25);
            image.rectTransform.offsetMin = new Vector2(-25, -25);
        }
    }

    void ShowGraph()
    {
        var kickerContractList = currentKicker.GetAllContracts();
        Dictionary<CalDate, decimal> clubIDList = new Dictionary<CalDate, decimal>();
        // Keyed by end date. When two contracts end on the same date, the later one's worth
        // overwrites the earlier, giving the graph fewer points than there are contracts.
        kickerContractList.ForEach(con => { clubIDList[con.GetEndDate()] = con.CurrentMarketWorth; });
        var graph = new Graph(
            "Market Worth Graph",
            clubIDList.Keys.ToList(),
            clubIDList.Values.ToList(),
            null,
            Color.grey
        );

        var graphs = new List<Graph> { graph };

        //clear all game objects that might be parented to the graph container
        foreach (Transform child in graphParent.transform)
        {
            // Removes the previous graph's objects before a new one is created under the same
            // parent.
            Pool.Destroy(child.gameObject);
        }

        // These settings are positional. They include the container, the localized axis title, the
        // background color, highestMarketWorth and a month-year x-axis on a line graph with the
        // legend on the right.
        var graphSettings = new GraphScript.GraphSettings(
            graphParent,
            "",
            SettingsService.GetLocalizedText("MarketWorth", LocalizationManager.Category.Words),
            graphBGColor,
            false,
            null,
            null,
            true,
            highestMarketWorth,
            0,
            0,
            1000,
            1,
            0,
            GraphScript.XAxisValueDisplayFormat.MonthYear,
            GraphScript.XAxisValueDisplayFormat.Default,
            false,
            false,
            GraphScript.GraphType.Line,
            GraphScript.LegendAlignment.Right,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false
        );
        GUIManager.Instance.GraphScript.CreateGraphGUI(graphs, graphSettings);

        // Runs after CreateGraphGUI, because the dot objects only exist once the graph is built.
        UpdateGraphDotVisualization(graph, kickerContractList);

    }

    private Club GetRandomClub()
    {
        var clubs = GameManager.Instance.GetCurrentUser().currentClub.CurrentLeague.Group;
        // The int overload of Random.Range excludes its upper bound, so the pick is from indices 0
        // to Count-2. A group of one gives Range(0, 0), which returns index 0.
        return clubs[Random.Range(0, clubs.Count - 1)];
    }

    /// <summary>
    /// Draws eight sample contracts keyed by start date with random values. The dates are all
    /// distinct, so Add does not meet a duplicate key.
    /// </summary>
    public IEnumerator ShowDebugGraph()
    {
        noHistoryObj.SetActive(false);
        var contractList = new List<KickerContract>();
        highestMarketWorth = 10095500;
        contractList.Add(KickerContract.MakeKickerContract(GetRandomClub(),
            100, 10065500, new CalDate(2017, 08, 02)));
        contractList.Add(KickerContract.MakeKickerContract(currentKicker.CurrentClub,
            100, 10045500, new CalDate(2018, 09, 03)));
        contractList.Add(KickerContract.MakeKickerContract(currentKicker.CurrentClub,
            100, 20085500, new CalDate(2018, 10, 04)));
        contractList.Add(KickerContract.MakeKickerContract(currentKicker.CurrentClub,
            100, 30095500, new CalDate(2018, 11, 5)));
        contractList.Add(KickerContract.MakeKickerContract(GetRandomClub(),
            100, 20095500, new CalDate(2019, 11, 5)));
        contractList.Add(KickerContract.MakeKickerContract(currentKicker.CurrentClub,
            100, 15095500, new CalDate(2020, 11, 5)));
        contractList.Add(KickerContract.MakeKickerContract(currentKicker.CurrentClub,
            100, 19095500, new CalDate(2021, 11, 5)));
        contractList.Add(KickerContract.MakeKickerContract(currentKicker.CurrentClub,
            100, 10095500, new CalDate(2022, 11, 5)));
        Dictionary<CalDate, decimal> clubIDList = new Dictionary<CalDate, decimal>();
        // Unlike ShowGraph, points here are keyed by start date and get random values instead of
        // the contract worths.
        contractList.ForEach(con => { clubIDList.Add(con.StartDate, Random.Range(10000000, 3000000)); });
        var graph = new Graph(
            "Market Worth Graph",
            clubIDList.Keys.ToList(),
            clubIDList.Values.ToList(),
            null,
            Color.grey
        );

        var graphs = new List<Graph> { graph };
        
        //clear all game objects that might be parented to the graph container
        foreach (Transform child in graphParent.transform)
        {
            Pool.Destroy(child.gameObject);
        }

        var graphSettings = new GraphScript.GraphSettings(
            graphParent,
            "",
            SettingsService.GetLocalizedText("MarketWorth", LocalizationManager.Category.Words),
            graphBGColor,
            true,
            null,
            null,
            true,
            highestMarketWorth,
            0,
            0,
            1000,
            1,
            0,
            GraphScript.XAxisValueDisplayFormat.MonthYear,
            GraphScript.XAxisValueDisplayFormat.Default,
            false,
            false,
            GraphScript.GraphType.Line,
            GraphScript.LegendAlignment.Right,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false,
            false
        );
        var completedGraph = GUIManager.Instance.GraphScript.CreateGraphGUI(graphs, graphSettings);

        // Insets the finished graph 50 units from the left edge of its parent.
        completedGraph.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(50, 0);
        completedGraph.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        UpdateGraphDotVisualization(graph, contractList);

        // Waits one frame, then the coroutine ends.
        yield return null;

    }
}
