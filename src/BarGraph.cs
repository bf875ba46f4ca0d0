/*
 * Draws a row of slider-based bars from integer or decimal values. Init spawns the requested
 * number of bars from the GraphBar template under GraphTable, fixes one shared maximum and hands
 * the values to the matching UpdateAllBars. UpdateAllBars sets each bar's value, tooltip and
 * colour. The last value list passed in is kept so SetLerpColors and RemoveLerpColors can repaint
 * the bars at once. Init must run before any update, or the update only logs an error.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BarGraph : MonoBehaviour
{
    public GameObject GraphBar;
    public Transform GraphTable;


    /// <summary>
    /// Bars currently shown, in display order; bar i shows values[i].
    /// </summary>
    private List<BarGraphBar> barList = new List<BarGraphBar>();
    /// <summary>
    /// Shared slider maximum for all bars, fixed at Init and reapplied on every update.
    /// </summary>
    private float maxSliderValue;
    /// <summary>
    /// Appended to each value in the tooltip by the integer overload that has no per-bar tooltip
    /// texts.
    /// </summary>
    private string tooltipSuffix;

    private bool lerpColors = false;
    /// <summary>
    /// Last list passed to an update, kept by reference; a non-empty decimal list wins over the
    /// integer list when colours are re-applied.
    /// </summary>
    private List<decimal> currentDecValues = new List<decimal>();
    private List<int> currentIntValues = new List<int>();

    private Color lowColor;
    private Color lowColorGradient;

    private Color highColor;
    private Color highColorGradient;

    /// <summary>
    /// Colours read from the spawned bar copies; they are restored when value-based colouring is
    /// off and serve as the gradient fallback in SetLerpColors.
    /// </summary>
    private Color originalColor;
    private Color originalGradientColor;

    private bool initialized = false;
    public bool Initialized => initialized;
    /// <summary>
    /// Initializes Bar Graph with all Decimal Values. 
    /// </summary>
    /// <param name="values"> Values that will be used in the Bar Slider list.</param>
    /// <param name="barCount"> Bar Count that should be used. </param>
    /// <param name="smallestMaxValue"> SmallestMaxValue if the max SliderValue is smaller than the Value. Default: 200000.</param>
    public void Init(List<decimal> values, int barCount, int smallestMaxValue = 200000)
    {

        // Maximum is the larger of the largest value and smallestMaxValue, so small data does not
        // fill the bars; an empty list uses smallestMaxValue. E.g. values 50000 and 350000 give
        // 350000, while 50000 and 90000 give 200000.
        maxSliderValue = values.Count <= 0 || values.Max() < smallestMaxValue ? smallestMaxValue : (float)values.Max();

        // Destroys the bars of an earlier Init, so a re-Init does not add to them.
        ClearBars();

        for (var i = 0; i < barCount; i++)
        {
            barList.Add(SpawnBar(0, maxSliderValue));
        }

        // Hides the template itself once the copies exist; SpawnBar activates each copy.
        GraphBar.SetActive(false);
        initialized = true;

        UpdateAllBars(values);
    }

    public void Init(List<int> values, int barCount, int smallestMaxValue = 100, string toolTipSuffix = "")
    {

        // Same rule as the decimal overload: with the default 100, values 30 and 250 give 250,
        // while 30 and 60 give 100.
        maxSliderValue = values.Count <= 0 || values.Max() < smallestMaxValue ? smallestMaxValue : values.Max();
        tooltipSuffix = toolTipSuffix;

        ClearBars();

        for (var i = 0; i < barCount; i++)
        {
            barList.Add(SpawnBar(0, maxSliderValue));
        }

        GraphBar.SetActive(false);
        initialized = true;

        UpdateAllBars(values);

    }

    /// <summary>
    /// Variant taking one tooltip text per bar instead of a suffix; tooltips is indexed alongside
    /// values in UpdateAllBars.
    /// </summary>
    public void Init(List<int> values, int barCount, int smallestMaxValue = 100, List<string> tooltips = null)
    {
        maxSliderValue = values.Count <= 0 || values.Max() < smallestMaxValue ? smallestMaxValue : values.Max();

        ClearBars();

        for (var i = 0; i < barCount; ++i)
        {
            barList.Add(SpawnBar(0, maxSliderValue));
        }

        GraphBar.SetActive(false);
        initialized = true;

        UpdateAllBars(values, tooltips);
    }

    public void UpdateAllBars(List<decimal> values)
    {
        if (!initialized)
        {
            Debug.LogError("Tried to Update Bars in BarGraph but BarGraph was not Initialized!");
            return;
        }

        // Only the first barList.Count values are drawn and each further value logs a warning;
        // bars beyond values.Count keep what they showed before.
        currentDecValues = values;

        for (int i = 0; i < values.Count; ++i)
        {
            if (i < barList.Count)
            {
                barList[i].maxValue = maxSliderValue;
                barList[i].value = (float)values[i];
                barList[i].ToolTip.UpdateToolTipText(GUIUtilities.ConvertDecimalToStringNoCents(values[i]));
                // Tooltip is switched off for zero or negative values.
                barList[i].ToolTip.enabled = values[i] > 0;
                // Colour is set after the value so the lerp uses the new fill fraction.
                SetBarColor(barList[i]);
            }
            else
            {
                Debug.LogWarning("Passed values in " + this.ToString() + " exceed the number of existing bars in graph! Value Count: "
                                 + values.Count + " | Bar Count: " + barList.Count);
            }
        }

    }

    public void UpdateAllBars(List<int> values)
    {
        if (!initialized)
        {
            Debug.LogError("Tried to Update Bars in BarGraph but BarGraph was not Initialized!");
            return;
        }

        currentIntValues = values;

        for (int i = 0; i < values.Count; ++i)
        {
            if (i < barList.Count)
            {
                barList[i].maxValue = maxSliderValue;
                barList[i].value = values[i];
                // Tooltip shows the number followed by the suffix, e.g. 12 with suffix " %" gives
                // "12 %".
                barList[i].ToolTip.UpdateToolTipText(values[i] + tooltipSuffix);
                barList[i].ToolTip.enabled = values[i] > 0;
                SetBarColor(barList[i]);
            }
            else
            {
                Debug.LogWarning("Passed values in " + this.ToString() + " exceed the number of existing bars in graph! Value Count: "
                                 + values.Count + " | Bar Count: " + barList.Count);
            }
        }

    }

    public void UpdateAllBars(List<int> values, List<string> tooltips)
    {
        if (!initialized)
        {
            Debug.LogError("Tried to Update Bars in BarGraph but BarGraph was not Initialized!");
            return;
        }

        currentIntValues = values;

        for (int i = 0; i < values.Count; ++i)
        {
            if (i < barList.Count)
            {
                barList[i].maxValue = maxSliderValue;
                barList[i].value = values[i];
                // tooltips needs at least as many entries as there are values drawn.
                barList[i].ToolTip.UpdateToolTipText(tooltips[i]);
                barList[i].ToolTip.enabled = values[i] > 0;
                SetBarColor(barList[i]);
            }
            else
            {
                Debug.LogWarning("Passed values in " + this.ToString() + " exceed the number of existing bars in graph! Value Count: "
                                 + values.Count + " | Bar Count: " + barList.Count);
            }
        }
    }

    /// <summary>
    /// Turns on value-based colouring. A missing gradient colour falls back to the bars' original
    /// gradient colour, and the last values are redrawn so the change shows at once.
    /// </summary>
    public void SetLerpColors(Color lowValueColor, Color highValueColor, Color? lowValueGradientColor = null, Color? highValueGradientColor = null)
    {
        lerpColors = true;
        lowColor = lowValueColor;
        highColor = highValueColor;
        lowColorGradient = lowValueGradientColor ?? originalGradientColor;
        highColorGradient = highValueGradientColor ?? originalGradientColor;

        if (currentDecValues.Count > 0 || currentIntValues.Count > 0)
        {
            if(currentDecValues.Count > 0)
            {
                UpdateAllBars(currentDecValues);
            }
            else
            {
                // Integers are redrawn through the suffix overload, so tooltips become value plus
                // suffix even if per-bar texts were set before.
                UpdateAllBars(currentIntValues);
            }
        }
    }

    public void RemoveLerpColors()
    {
        // Bars are repainted with their original colours if any values were shown before.
        lerpColors = false;

        if(currentDecValues.Count > 0 || currentIntValues.Count > 0)
        {
            if (currentDecValues.Count > 0)
            {
                UpdateAllBars(currentDecValues);
            }
            else
            {
                UpdateAllBars(currentIntValues);
            }
        }
    }


    private void ClearBars()
    {
        foreach (BarGraphBar bar in barList)
        {
            Destroy(bar.gameObject);
        }

        barList.Clear();
    }

    private BarGraphBar SpawnBar(float val, float maxVal)
    {
        var item = Instantiate(GraphBar, GraphTable);

        BarGraphBar graphBar = item.GetComponent<BarGraphBar>();

        // Each spawned copy overwrites the original colours with its own; since all copies come
        // from GraphBar, they carry the same values.
        originalColor = graphBar.fillColor;
        originalGradientColor = graphBar.fillGradientColor;

        graphBar.gameObject.SetActive(true);
        graphBar.maxValue = maxVal;
        graphBar.value = val;

        return graphBar;
    }

    private void SetBarColor(BarGraphBar bar)
    {
        if (lerpColors)
        {
            // The fill fraction picks the colour: value 50 of maximum 200 gives the point a
            // quarter of the way from low to high; Color.Lerp clamps the fraction to 0..1.
            bar.fillColor = Color.Lerp(lowColor, highColor, bar.value / bar.maxValue);
            bar.fillGradientColor = Color.Lerp(lowColorGradient, highColorGradient, bar.value / bar.maxValue);
        }
        else
        {
            bar.fillColor = originalColor;
            bar.fillGradientColor = originalGradientColor;
        }
    }

    /// <summary>
    /// Sets one bar to a solid colour on both fill and gradient; the next update repaints it
    /// through the private SetBarColor.
    /// </summary>
    public void SetBarColor(int barIndex, Color color)
    {
        barList[barIndex].fillColor = color;
        barList[barIndex].fillGradientColor = color;
    }


    /// <summary>
    /// Test helper that draws ten random integers from 10000 up to 99999 through the decimal path.
    /// </summary>
    public void MG_Debug()
    {
        List<decimal> news = new List<decimal>();
        for (int i = 0; i < 10; i++)
        {
            news.Add(UnityEngine.Random.Range(10000, 100000));
        }
        UpdateAllBars(news);
    }
}
