using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the performance popup; its bar colours are picked once in Start from whatever fill
/// was set before then.
/// </summary>
public class TrainingPerformancePopupRow : MonoBehaviour
{
    #region MainPositionToken
    /// <summary>
    /// Text for the Main position
    /// </summary>
    public TextMeshProUGUI MainPositionToken;
    #endregion

    public TextMeshProUGUI Name;
    public TextMeshProUGUI Strength;
    public TextMeshProUGUI Age;

    #region Morale, Form, Stamina and  Fresh
    public CellComponentFillBar Morale;
    public CellComponentFillBar Stamina;
    public CellComponentFillBar Freshness;
    public DoubleBarUI Form;
    #endregion

    public Image Border;
    public Image Face;
    public Button RowButton;

    /// <summary>
    /// Gradient Start Color 
    /// </summary>
    [SerializeField]
    private Color NegativeColor;

    /// <summary>
    /// Gradient Middle Color 
    /// </summary>
    [SerializeField]
    private Color NeutralColor;

    /// <summary>
    /// Gradient End Color 
    /// </summary>
    [SerializeField]
    private Color PositiveColor;

    /// <summary>
    /// Sets the Image color as gradient for ForegroundFillBar based on the FillAmount
    /// </summary>
    private void Start()
    {
        // Start runs after the popup has set the fill amounts in the same frame it spawned the
        // row, so the colour matches the value; later fill changes do not recolour the bar.
        Morale.SetForegroundFillBarColor(GetGradientColor(Morale.ForegroundFillBar.fillAmount));
        Stamina.SetForegroundFillBarColor(GetGradientColor(Stamina.ForegroundFillBar.fillAmount));
        Freshness.SetForegroundFillBarColor(GetGradientColor(Freshness.ForegroundFillBar.fillAmount));
    }

    /// <summary>
    /// Generates a gradient
    /// </summary>
    /// <param name="value">Where you want to get the color from</param>
    private Color GetGradientColor(float value)
    {
        Gradient gradient = new Gradient();

        var colorKey = new GradientColorKey[3];
        colorKey[0].color = NegativeColor;
        colorKey[0].time = 0f;
        colorKey[1].color = NeutralColor;
        colorKey[1].time = 0.5f;
        colorKey[2].color = PositiveColor;
        colorKey[2].time = 1f;

        // Both alpha keys are 1, so every colour is fully opaque.
        var alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);

        return gradient.Evaluate(value);
    }
}
