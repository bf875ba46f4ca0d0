/*
 * Manages a graph panel's display state. It keeps parallel lists of graphs, legend entries and
 * per-graph selection flags, and fades graphs by selection. It also colours a graph's highest and
 * lowest dots and sizes the Y-axis label area from the parent's width at Awake. Selection methods
 * first rewrite the flags, then call HighlightGraph or ResetAllGraphAlpha to apply them. These
 * index IsGraphSelectedList by GraphContainers' indices, so both lists must be kept the same
 * length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GraphLibrary : MonoBehaviour
{
    public TextMeshProUGUI YAxisDescription;
    public TextMeshProUGUI XAxisDescription;
    public Transform ContentAnchor;
    public SnapScroll SnapScrollScript;

    public Transform XAxisValueAnchor;
    public Transform YAxisValueAnchor;

    public float ConnectionLineHeight;
    public float ScaleValueLineHeight;
    public float BarWidth;

    public GameObject ScaleValueTemplate;
    [SerializeField] private GameObject MaximaMarkerHigh;
    [SerializeField] private GameObject MaximaMarkerLow;

    [SerializeField] private Image Line;

    /// <summary>
    /// Awake replaces these three lists, so any entries assigned in the inspector are discarded.
    /// </summary>
    public List<Graph> GraphContainers;
    public List<GraphLegendElementLibrary> LegendElements;
    public List<bool> IsGraphSelectedList;

    [SerializeField] private float minYAxisDescriptionAndYScaleWidth;
    [SerializeField] private float maxYAxisDescriptionAndYScaleWidth;

    public float GraphContainerHeight;

    public RectTransform GraphRectTransform;
    public RectTransform LegendsRectTransform;

    public Image Background;
    public Image YAxisLine;
    public Image XAxisLine;

    public void Awake()
    {
        // Only the height of Line is changed; its width is kept.
        Line.GetComponent<RectTransform>().sizeDelta = new Vector2(Line.GetComponent<RectTransform>().sizeDelta.x, ScaleValueLineHeight);
        GraphContainers = new List<Graph>();
        LegendElements = new List<GraphLegendElementLibrary>();
        IsGraphSelectedList = new List<bool>();
        InitializeGUI();
    }

    /// <summary>
    /// An index outside the range deselects every graph, which then all fade down.
    /// </summary>
    public void SelectOnlyGraph(int GraphIndex)
    {
        for (int g = 0; g < GraphContainers.Count; g++)
        {
            if (g != GraphIndex)
            {
                IsGraphSelectedList[g] = false;
            }
            else
            {
                IsGraphSelectedList[g] = true;
            }
        }
        HighlightGraph();
    }

    /// <summary>
    /// Indices not matching any graph are ignored, and duplicates have no extra effect.
    /// </summary>
    public void PreSetGraphSelection(List<int> GraphIndeces)
    {
        for (int g = 0; g < GraphContainers.Count; g++)
        {
            if (GraphIndeces.Contains(g))
            {
                IsGraphSelectedList[g] = true;
            }
            else
            {
                IsGraphSelectedList[g] = false;
            }
        }
        // Only selected graphs are raised to full alpha. Deselected graphs keep their current
        // alpha and raycast state, unlike HighlightGraph, which dims them.
        ResetAllGraphAlpha();
    }

    public void HighlightGraph()
    {
        for (int g = 0; g < GraphContainers.Count; g++)
        {
            if (!IsGraphSelectedList[g])
            {
                // Deselected graphs get a GUIUtilities.FadeCanvasGroup coroutine from their
                // current alpha toward 0.05 with 0.1f. Raycasts are blocked at once, before the
                // fade ends, so dimmed graphs stop taking input immediately.
                StartCoroutine(GUIUtilities.FadeCanvasGroup(GraphContainers[g].GraphObject.GetComponent<CanvasGroup>().alpha, 0.05f, GraphContainers[g].GraphObject.GetComponent<CanvasGroup>(), 0.1f));
                GraphContainers[g].GraphObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
            else if (IsGraphSelectedList[g])
            {
                StartCoroutine(GUIUtilities.FadeCanvasGroup(GraphContainers[g].GraphObject.GetComponent<CanvasGroup>().alpha, 1f, GraphContainers[g].GraphObject.GetComponent<CanvasGroup>(), 0.1f));
                GraphContainers[g].GraphObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }

    public void ResetAllGraphAlpha()
    {
        for (int g = 0; g < GraphContainers.Count; g++)
        {
            if (IsGraphSelectedList[g])
            {
                StartCoroutine(GUIUtilities.FadeCanvasGroup(GraphContainers[g].GraphObject.GetComponent<CanvasGroup>().alpha, 1f, GraphContainers[g].GraphObject.GetComponent<CanvasGroup>(), 0.1f));
                GraphContainers[g].GraphObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }


    /// <summary>
    /// The first dot seeds both extremes. Strict comparisons keep the earliest dot on ties. For Y
    /// values 3, 7, 1, the high is 7 and the low is 1. Because of the else-if, a dot that raises
    /// the high is not also tested as a low.
    /// </summary>
    public void MarkMaximaDots(Graph graph)
    {
        GraphDot graphDot_High = null;
        GraphDot graphDot_Low = null;
        if (graph.Values.Count > 0)
        {
            graphDot_High = graph.Values[0];
            graphDot_Low = graph.Values[0];
        }

        // An empty Values list skips the loop, so the null seeds are never dereferenced.
        foreach (GraphDot dot in graph.Values)
        {
            if (graphDot_High.YValue < dot.YValue)
            {
                graphDot_High = dot;
            }
            else if (graphDot_Low.YValue > dot.YValue)
            {
                graphDot_Low = dot;
            }
        }

        // A single dot, or all-equal values, gives equal extremes, so no dot is coloured and both
        // markers are hidden.
        if (graphDot_Low != null && graphDot_High != null && graphDot_Low.YValue != graphDot_High.YValue)
        {
            MarkDot(graphDot_Low.DotObject, false);
            MarkDot(graphDot_High.DotObject, true);
            return;
        }
        MaximaMarkerHigh.SetActive(false);
        MaximaMarkerLow.SetActive(false);
    }

    /// <summary>
    /// Recolours the dot's first child, which must carry an Image.
    /// </summary>
    private void MarkDot(GameObject graphDot, bool asHighest)
    {
        if (asHighest)
        {
            graphDot.transform.GetChild(0).GetComponent<Image>().color = GameDesignData.Colors.GraphBase.MarkerColorMax;
        }
        else
        {
            graphDot.transform.GetChild(0).GetComponent<Image>().color = GameDesignData.Colors.GraphBase.MarkerColorMin;
        }
    }

    private void InitializeGUI()
    {
        // The Y-axis label's width is set to its parent's height, and its own height is kept.
        YAxisDescription.GetComponent<RectTransform>().sizeDelta = new Vector2(YAxisDescription.transform.parent.GetComponent<RectTransform>().rect.height,
            YAxisDescription.GetComponent<RectTransform>().sizeDelta.y);

        RectTransform graphRect = GetComponent<RectTransform>();
        // The left offset is 7.5% of the parent width, clamped to the configured range. A parent
        // 1000 wide gives 75; with a minimum of 100, 100 is used.
        float relativeThirdOfWidth = transform.parent.GetComponent<RectTransform>().rect.width * 0.075f;
        if (relativeThirdOfWidth < minYAxisDescriptionAndYScaleWidth)
        {
            graphRect.offsetMin = new Vector2(minYAxisDescriptionAndYScaleWidth, graphRect.offsetMin.y);
        }
        else if (relativeThirdOfWidth > maxYAxisDescriptionAndYScaleWidth)
        {
            graphRect.offsetMin = new Vector2(maxYAxisDescriptionAndYScaleWidth, graphRect.offsetMin.y);
        }
        else
        {
            graphRect.offsetMin = new Vector2(relativeThirdOfWidth, graphRect.offsetMin.y);
        }

        RectTransform axisDescRect = YAxisDescription.transform.parent.GetComponent<RectTransform>();
        // Moves the label's parent left by exactly the graph's left offset, so it fills the gap
        // beside the plot.
        axisDescRect.anchoredPosition = new Vector2(-graphRect.offsetMin.x, axisDescRect.anchoredPosition.y);

        RectTransform scaleRect = ScaleValueTemplate.GetComponent<RectTransform>();
        // Depends on the label's parent being positioned first, because the scale template starts
        // where that area ends.
        scaleRect.offsetMin = new Vector2(axisDescRect.anchoredPosition.x + axisDescRect.rect.width, scaleRect.offsetMin.y);
        ScaleValueTemplate.GetComponentInChildren<Image>().GetComponent<RectTransform>().offsetMin = new Vector2(-scaleRect.offsetMin.x,
            ScaleValueTemplate.GetComponentInChildren<Image>().GetComponent<RectTransform>().offsetMin.y);


        ScaleValueTemplate.GetComponentInChildren<TextMeshProUGUI>().GetComponent<RectTransform>().sizeDelta = new Vector2(-scaleRect.offsetMin.x, ScaleValueTemplate.GetComponentInChildren<TextMeshProUGUI>().GetComponent<RectTransform>().sizeDelta.y);

        GraphRectTransform = GetComponent<RectTransform>();
    }
}
