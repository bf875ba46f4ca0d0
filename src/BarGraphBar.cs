/*
 * Exposes one bar of the graph as plain properties, so BarGraph never touches the UI components
 * directly. Value, maximum and whole-number mode go straight to the serialized Slider, and the two
 * colours go to the fill and gradient Images.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarGraphBar : MonoBehaviour
{
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private Image fillImage;

    [SerializeField]
    private Image fillGradient;

    public UIHoverToolTip ToolTip;

    public float value
    {
        get => slider.value;
        set => slider.value = value;
    }

    public float maxValue
    {
        get => slider.maxValue;
        set => slider.maxValue = value;
    }

    public bool wholeNumbers
    {
        get => slider.wholeNumbers;
        set => slider.wholeNumbers = value;
    }

    public Color fillColor
    {
        get => fillImage.color;
        set => fillImage.color = value;
    }

    public Color fillGradientColor
    {
        get => fillGradient.color;
        set => fillGradient.color = value;
    }

}
