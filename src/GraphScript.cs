using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Draws line and bar graphs. CreateGraphGUI builds a graph view from the graph prefab under the
/// anchor of its settings: one container per graph holding its dots (or bars) and connection
/// lines, the values of both axes and one legend entry per graph.
/// </summary>
public class GraphScript : MonoBehaviour
{
    /// <summary>
    /// How GraphHelper writes an x value; Default writes it as it is (a date in full).
    /// </summary>
    public enum XAxisValueDisplayFormat
    {
        Default,
        Full,
        Month,
        MonthYear,
        Year,
        Season
    }

    public enum GraphType
    {
        Line,
        Bar
    }

    public enum LegendAlignment
    {
        Right,
        Bottom
    }

    [SerializeField] private GameObject graphPrefab;
    [SerializeField] private GameObject graphContainerPrefab;
    [SerializeField] private GameObject dotPrefab;
    [SerializeField] private GameObject linePrefab;
    [SerializeField] private GameObject barPrefab;
    [SerializeField] private GameObject xAxisValuePrefab;
    [SerializeField] private GraphLegendElementLibrary legendElementPrefab;

    /// <summary>
    /// Number of y scale steps when the settings give none.
    /// </summary>
    private const int defaultYSteps = 4;

    /// <summary>
    /// What CreateGraphGUI draws and how. The y range covers the dots; with useMinMaxY it reaches
    /// at least from minY to maxY. minX and maxX widen or narrow the x range when they are of the
    /// type of the dots' x values. stepX &gt; 0 puts an x value every stepX units from the start,
    /// otherwise one under each dot; stepY is the number of y scale steps.
    /// </summary>
    public class GraphSettings
    {
        public RectTransform Anchor { get; }
        public string LabelX { get; }
        public string LabelY { get; }
        public Color BackgroundColor { get; }
        public bool DrawBackground { get; } = true;
        public bool UseMinMaxY { get; }
        public decimal MaxY { get; }
        public decimal MinY { get; }
        public IComparable MinX { get; }
        public IComparable MaxX { get; }
        public int StepX { get; }
        public int StepY { get; }
        public XAxisValueDisplayFormat DetailedXDisplay { get; }
        public XAxisValueDisplayFormat MainXDisplay { get; }
        public bool HorizontalScrolling { get; }
        public GraphType Type { get; }
        public LegendAlignment Legend { get; }
        public bool OnlyPositiveValues { get; }
        public bool RoundMinY { get; }
        public bool RoundMaxY { get; }
        public bool StartGraphOnFirstDot { get; }
        public bool HideLastData { get; }
        public bool ShowXAxisValueLines { get; } = true;
        public bool ShowYAxisValueLines { get; } = true;
        public Color BarLabelColor { get; } = Color.white;
        public bool BarTextValueIsPercentage { get; }
        public bool SnapScrollable { get; }
        public float HorizontalScrollBoost { get; }

        /// <summary>
        /// A graph of dates or numbers. detailedXDisplay places the dots (Month spaces them by
        /// season month), mainXDisplay writes the x values. intervalX, intervalY, zoomable,
        /// minValueByAxis, rndDotsOnAxis, smoothLines, drawCurrentMonthHighlight,
        /// enableDetailedGraph, clickOutside and highlightLimits are taken for the callers; this
        /// drawer has no zoom, curves, detail view or highlights.
        /// </summary>
        public GraphSettings(RectTransform graphicCanvas, string labelTextX, string labelTextY, Color graphGradientColor,
            bool drawBackground = true, decimal? intervalX = null, decimal? intervalY = null, bool useMinMaxY = false,
            decimal maxY = 0, decimal minY = 0, IComparable minX = null, IComparable maxX = null, int stepX = 0, int stepY = 0,
            XAxisValueDisplayFormat detailedXDisplay = XAxisValueDisplayFormat.Default,
            XAxisValueDisplayFormat mainXDisplay = XAxisValueDisplayFormat.Default,
            bool zoomable = false, bool horizontalscrolling = false, GraphType type = GraphType.Line,
            LegendAlignment legendAlignment = LegendAlignment.Right, bool onlyPositvValues = false, bool rndMinY = false,
            bool rndMaxY = false, bool minValueByAxis = false, bool rndDotsOnAxis = false, bool smoothLines = false,
            bool startGraphOnFirstDot = false, bool drawCurrentMonthHighlight = false, bool hideLastData = false,
            bool enableDetailedGraph = false, bool clickOutside = false, bool showXAxisValueLines = true,
            bool showYAxisValueLines = true, bool highlightLimits = false)
        {
            Anchor = graphicCanvas;
            LabelX = labelTextX;
            LabelY = labelTextY;
            BackgroundColor = graphGradientColor;
            DrawBackground = drawBackground;
            UseMinMaxY = useMinMaxY;
            MaxY = maxY;
            MinY = minY;
            MinX = minX;
            MaxX = maxX;
            StepX = stepX;
            StepY = stepY;
            DetailedXDisplay = detailedXDisplay;
            MainXDisplay = mainXDisplay;
            HorizontalScrolling = horizontalscrolling;
            Type = type;
            Legend = legendAlignment;
            OnlyPositiveValues = onlyPositvValues;
            RoundMinY = rndMinY;
            RoundMaxY = rndMaxY;
            StartGraphOnFirstDot = startGraphOnFirstDot;
            HideLastData = hideLastData;
            ShowXAxisValueLines = showXAxisValueLines;
            ShowYAxisValueLines = showYAxisValueLines;
        }

        /// <summary>
        /// A bar graph whose bars carry their value in barLabelColor, with a percent sign if
        /// barTextValueIsPercentage.
        /// </summary>
        public GraphSettings(RectTransform anchorForGraphs, string graphLabelX, string graphLabelY, Color barLabelColor,
            bool barTextValueIsPercentage)
        {
            Anchor = anchorForGraphs;
            LabelX = graphLabelX;
            LabelY = graphLabelY;
            Type = GraphType.Bar;
            BarLabelColor = barLabelColor;
            BarTextValueIsPercentage = barTextValueIsPercentage;
        }

        /// <summary>
        /// A line graph that scrolls sideways between xValLowerBoundary and xValUpperBoundary; with
        /// snapScrollable it snaps to its x values. voidDot and xValueSnapping are taken for the
        /// callers: the dots look the same and the snap step follows the x values.
        /// </summary>
        public GraphSettings(RectTransform graphicCanvas, bool voidDot = false, bool snapScrollable = false,
            float horizontalScrollBoost = 0, IComparable xValLowerBoundary = null, IComparable xValUpperBoundary = null,
            int xValueSnapping = 0, XAxisValueDisplayFormat xAxisValueDisplayFormat = XAxisValueDisplayFormat.Default)
        {
            Anchor = graphicCanvas;
            HorizontalScrolling = true;
            SnapScrollable = snapScrollable;
            HorizontalScrollBoost = horizontalScrollBoost;
            MinX = xValLowerBoundary;
            MaxX = xValUpperBoundary;
            DetailedXDisplay = xAxisValueDisplayFormat;
            MainXDisplay = xAxisValueDisplayFormat;
        }
    }

    /// <summary>
    /// Builds the graph view under settings.Anchor and returns its library. Each graph gets its
    /// container as GraphObject and each dot its object as DotObject; a click on a dot calls the
    /// dot's Action. All graphs start selected.
    /// </summary>
    public GraphLibrary CreateGraphGUI(List<Graph> graphs, GraphSettings settings)
    {
        GraphLibrary library = Instantiate(graphPrefab, settings.Anchor).GetComponent<GraphLibrary>();
        library.XAxisDescription.text = settings.LabelX;
        library.YAxisDescription.text = settings.LabelY;
        library.Background.color = settings.BackgroundColor;
        library.Background.enabled = settings.DrawBackground;
        AlignLegend(library.LegendsRectTransform, settings.Legend);

        ScrollRect scrollRect = library.GetComponentInChildren<ScrollRect>();
        scrollRect.horizontal = settings.HorizontalScrolling;
        if (settings.HorizontalScrollBoost > 0)
        {
            scrollRect.scrollSensitivity = settings.HorizontalScrollBoost;
        }

        List<GraphDot> dots = graphs.SelectMany(graph => graph.Values).ToList();
        if (dots.Count == 0)
        {
            // Without dots the graphs still get their containers and legend entries.
            for (int g = 0; g < graphs.Count; g++)
            {
                DrawGraph(library, graphs[g], g, graphs.Count, settings, x => 0f, y => 0f);
            }
            return library;
        }

        // x range
        List<IComparable> xValues = dots.Select(dot => dot.XValue).Distinct().OrderBy(x => x).ToList();
        IComparable minX = xValues[0];
        IComparable maxX = xValues[xValues.Count - 1];
        if (settings.MinX != null && settings.MinX.GetType() == minX.GetType() && !settings.StartGraphOnFirstDot)
        {
            minX = settings.MinX;
        }
        if (settings.MaxX != null && settings.MaxX.GetType() == maxX.GetType())
        {
            maxX = settings.MaxX;
        }
        float spanX = GraphHelper.GetDifference(minX, maxX, settings.DetailedXDisplay, 1);
        float pixelsPerX = spanX > 0 ? library.ContentAnchor.GetComponent<RectTransform>().rect.width / spanX : 0f;

        // y range
        decimal minY = dots.Min(dot => dot.YValue);
        decimal maxY = dots.Max(dot => dot.YValue);
        if (settings.UseMinMaxY)
        {
            minY = Math.Min(minY, settings.MinY);
            maxY = Math.Max(maxY, settings.MaxY);
        }
        if (settings.OnlyPositiveValues && minY < 0)
        {
            minY = 0;
        }
        if (maxY > minY && (settings.RoundMinY || settings.RoundMaxY))
        {
            // Rounds to the power of ten of the range, e.g. 0..873 becomes 0..900.
            decimal unit = (decimal)Math.Pow(10, Math.Floor(Math.Log10((double)(maxY - minY))));
            if (settings.RoundMinY)
            {
                minY = Math.Floor(minY / unit) * unit;
            }
            if (settings.RoundMaxY)
            {
                maxY = Math.Ceiling(maxY / unit) * unit;
            }
        }
        if (maxY == minY)
        {
            maxY = minY + 1;
        }

        Func<IComparable, float> toX = x => GraphHelper.GetDifference(minX, x, settings.DetailedXDisplay, 1) * pixelsPerX;
        Func<decimal, float> toY = y => (float)((y - minY) / (maxY - minY)) * library.GraphContainerHeight;

        for (int g = 0; g < graphs.Count; g++)
        {
            DrawGraph(library, graphs[g], g, graphs.Count, settings, toX, toY);
        }

        DrawXAxisValues(library, settings.StepX > 0 ? SteppedXValues(minX, maxX, settings.StepX) : xValues, settings, toX);
        DrawYAxisValues(library, minY, maxY, settings, toY);

        return library;
    }

    private void DrawGraph(GraphLibrary library, Graph graph, int graphIndex, int graphCount, GraphSettings settings,
        Func<IComparable, float> toX, Func<decimal, float> toY)
    {
        graph.GraphObject = Instantiate(graphContainerPrefab, library.ContentAnchor);
        graph.GraphObject.name = graph.Name;
        library.GraphContainers.Add(graph);
        library.IsGraphSelectedList.Add(true);

        // Bars of several graphs stand side by side around their x value.
        float barOffset = (graphIndex - (graphCount - 1) / 2f) * library.BarWidth;
        Vector2 previous = Vector2.zero;
        for (int i = 0; i < graph.Values.Count; i++)
        {
            GraphDot dot = graph.Values[i];
            Vector2 position = new Vector2(toX(dot.XValue), toY(dot.YValue));
            if (settings.Type == GraphType.Bar)
            {
                dot.DotObject = DrawBar(graph, dot, new Vector2(position.x + barOffset, position.y), settings);
            }
            else
            {
                dot.DotObject = DrawDot(graph, dot, position);
                if (i > 0)
                {
                    DrawLine(graph, previous, position, library.ConnectionLineHeight);
                }
            }
            previous = position;
        }

        if (settings.HideLastData && graph.Values.Count > 0)
        {
            graph.Values[graph.Values.Count - 1].DotObject.SetActive(false);
        }
        if (settings.Type == GraphType.Line)
        {
            library.MarkMaximaDots(graph);
        }

        GraphLegendElementLibrary legend = Instantiate(legendElementPrefab, library.LegendsRectTransform);
        legend.GraphName.text = graph.Name;
        legend.ToggleBackground.color = graph.GraphColor;
        legend.GraphContainer = graph.GraphObject;
        legend.GraphLibrary = library;
        legend.GraphIndex = graphIndex;
        legend.ToggleScript.isOn = true;
        legend.ToggleScript.onValueChanged.AddListener(legend.SelectGraph);
        library.LegendElements.Add(legend);
    }

    private GameObject DrawDot(Graph graph, GraphDot dot, Vector2 position)
    {
        GameObject dotObject = Instantiate(dotPrefab, graph.GraphObject.transform);
        dotObject.GetComponent<RectTransform>().anchoredPosition = position;
        GraphDotValues values = dotObject.GetComponent<GraphDotValues>();
        values.XValue = dot.XValue;
        values.YValue = dot.YValue;
        dotObject.SetActive(!graph.HideDots);
        dotObject.GetComponentInChildren<Button>().onClick.AddListener(() => dot.Action?.Invoke(graph, dot));
        return dotObject;
    }

    private void DrawLine(Graph graph, Vector2 from, Vector2 to, float defaultWidth)
    {
        GameObject line = Instantiate(linePrefab, graph.GraphObject.transform);
        // Lines lie below the dots.
        line.transform.SetAsFirstSibling();
        line.GetComponent<Image>().color = graph.GraphColor;
        Vector2 delta = to - from;
        RectTransform lineRect = line.GetComponent<RectTransform>();
        lineRect.sizeDelta = new Vector2(Vector2.Distance(from, to), graph.LineWidth > 0 ? graph.LineWidth : defaultWidth);
        lineRect.anchoredPosition = from + delta * 0.5f;
        lineRect.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg);
    }

    private GameObject DrawBar(Graph graph, GraphDot dot, Vector2 top, GraphSettings settings)
    {
        GameObject bar = Instantiate(barPrefab, graph.GraphObject.transform);
        bar.GetComponent<Image>().color = graph.GraphColor;
        RectTransform barRect = bar.GetComponent<RectTransform>();
        barRect.anchoredPosition = new Vector2(top.x, 0f);
        barRect.sizeDelta = new Vector2(barRect.sizeDelta.x, top.y);
        TextMeshProUGUI label = bar.GetComponentInChildren<TextMeshProUGUI>();
        label.text = Math.Round(dot.YValue, 1).ToString() + (settings.BarTextValueIsPercentage ? "%" : "");
        label.color = settings.BarLabelColor;
        bar.GetComponentInChildren<Button>().onClick.AddListener(() => dot.Action?.Invoke(graph, dot));
        return bar;
    }

    /// <summary>
    /// The x values put under the graph; with snapScrollable they become the snap targets.
    /// </summary>
    private void DrawXAxisValues(GraphLibrary library, List<IComparable> values, GraphSettings settings, Func<IComparable, float> toX)
    {
        List<GameObject> labels = new List<GameObject>();
        foreach (IComparable value in values)
        {
            GameObject label = Instantiate(xAxisValuePrefab, library.XAxisValueAnchor);
            label.GetComponent<RectTransform>().anchoredPosition = new Vector2(toX(value), 0f);
            label.GetComponent<TextMeshProUGUI>().text = GraphHelper.ToString(value, settings.MainXDisplay);
            label.GetComponentInChildren<Image>().enabled = settings.ShowXAxisValueLines;
            labels.Add(label);
        }
        if (settings.SnapScrollable)
        {
            library.SnapScrollScript.Setup(labels);
        }
    }

    private void DrawYAxisValues(GraphLibrary library, decimal minY, decimal maxY, GraphSettings settings, Func<decimal, float> toY)
    {
        int steps = settings.StepY > 0 ? settings.StepY : defaultYSteps;
        for (int i = 0; i <= steps; i++)
        {
            decimal value = minY + (maxY - minY) * i / steps;
            GameObject scaleValue = Instantiate(library.ScaleValueTemplate, library.YAxisValueAnchor);
            RectTransform scaleRect = scaleValue.GetComponent<RectTransform>();
            scaleRect.anchoredPosition = new Vector2(scaleRect.anchoredPosition.x, toY(value));
            scaleValue.GetComponentInChildren<TextMeshProUGUI>().text = Math.Round(value, 1).ToString();
            scaleValue.GetComponentInChildren<Image>().enabled = settings.ShowYAxisValueLines;
        }
        library.ScaleValueTemplate.SetActive(false);
    }

    private static List<IComparable> SteppedXValues(IComparable minX, IComparable maxX, int stepX)
    {
        List<IComparable> values = new List<IComparable>();
        for (IComparable x = minX; x.CompareTo(maxX) <= 0; x = GraphHelper.AddX(x, stepX))
        {
            values.Add(x);
        }
        return values;
    }

    private static void AlignLegend(RectTransform legends, LegendAlignment alignment)
    {
        if (alignment == LegendAlignment.Right)
        {
            legends.anchorMin = new Vector2(1f, 0f);
            legends.anchorMax = new Vector2(1f, 1f);
            legends.pivot = new Vector2(0f, 0.5f);
        }
        else
        {
            legends.anchorMin = new Vector2(0f, 0f);
            legends.anchorMax = new Vector2(1f, 0f);
            legends.pivot = new Vector2(0.5f, 1f);
        }
    }
}
