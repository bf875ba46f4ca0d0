/*
 * Shows a signed value on two fill bars: negative values fill NegativeBar and zero or positive
 * values fill PositiveBar. Each bar's color is either fixed by sign or taken from a
 * neutral-to-signed gradient. Two setters fill the value and extra labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DoubleBarUI : MonoBehaviour
{
    [SerializeField]
    private Image NegativeBar;
    [SerializeField]
    private Image PositiveBar;
    [SerializeField]
    private Color PositiveColor;
    [SerializeField]
    private Color NegativeColor;
    [SerializeField]
    private Color NeutralColor;

    [SerializeField]
    private TextMeshProUGUI Value;
    [SerializeField]
    private TextMeshProUGUI AdditionalText;

    /// <summary>
    /// Only the bar for the value's sign is updated; the other keeps its previous fill and color.
    /// Fill is the absolute ratio, so maxvalue must be nonzero. For example, value -30 with
    /// maxvalue 60 fills NegativeBar to 0.5.
    /// </summary>
    public void SetFillAmount(float value, float maxvalue, bool withGradient = false)
    {
        Image img = value < 0 ? NegativeBar : PositiveBar;
        if (withGradient == false)
        {
            Color col = value < 0 ? NegativeColor : PositiveColor;
            img.color = col;
        }
        else
        {
            img.color = GetGradientColor(value, maxvalue); 
        }
        img.fillAmount = Mathf.Abs(value) / Mathf.Abs(maxvalue);
    }
    public void SetText(string Text)
    {
        Value.text = Text;
    }
    public void SetAdditionalText(string Text)
    {
        AdditionalText.text = Text;
    }
    /// <summary>
    /// Builds a fresh, fully opaque two-key gradient on each call. Positive example: 30 of 60 gives
    /// time 0.5, halfway from NeutralColor to PositiveColor. Negative example: -30 of 60 gives 0.5
    /// between the two colors, and -60 gives 0, which is pure NegativeColor.
    /// </summary>
    private Color GetGradientColor(float value, float maxvalue)
    {
        Gradient gradient = new Gradient();

        GradientColorKey[] colorKey = new GradientColorKey[2];
        colorKey[0].color = value < 0 ? NegativeColor : NeutralColor;
        colorKey[0].time = 0.0f;
        colorKey[1].color = value < 0 ? NeutralColor : PositiveColor;
        colorKey[1].time = 1.0f;

        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);
        // For negatives, the time runs from 1 (neutral) down toward 0 (NegativeColor) as the
        // magnitude grows.
        return gradient.Evaluate(value < 0 ? 1f - Mathf.Abs(value / maxvalue) : value/maxvalue);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
