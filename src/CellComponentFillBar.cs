/*
 * Drives a layered bar made of background, foreground and overlay Image fills. Each fill takes
 * either an integer percentage or a fraction, plus its own tint. Two text labels beside the bar
 * show the value and extra text, and the label can be shown or hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellComponentFillBar : MonoBehaviour {
    public Image             BackgroundFillBar;
    public Image             ForegroundFillBar;
    public Image             OverlayFillBar;
    public Image             Background;
    public TextMeshProUGUI   BarValue;
    public TextMeshProUGUI   BarAdditionalValue;

    void Start() { }

    void Update() { }

    /// <summary>
    /// The integer overload treats value as a percentage, so 75 becomes 75 / 100.0f = 0.75.
    /// Dividing by a float literal avoids integer division, which would give 0 for anything under
    /// 100.
    /// </summary>
    public void SetForegroundFillBar(int value) {
        ForegroundFillBar.fillAmount = value / 100.0f;
    }

    /// <summary>
    /// The float overload expects the fraction directly, so pass 0.75 rather than 75. Unity's Image
    /// clamps fillAmount to the range 0 to 1.
    /// </summary>
    public void SetForegroundFillBar(float value) {
        ForegroundFillBar.fillAmount = value;
    }

    public void SetForegroundFillBarColor(Color color) {
        ForegroundFillBar.color = color;
    }

    public void SetBackgroundFillBar(int value) {
        BackgroundFillBar.fillAmount = value / 100f;
    }

    public void SetBackgroundFillBar(float value) {
        BackgroundFillBar.fillAmount = value;
    }

    public void SetBackgroundFillBarColor(Color color) {
        BackgroundFillBar.color = color;
    }

    public void SetOverlayFillBar(int value) {
        OverlayFillBar.fillAmount = value / 100f;
    }

    public void SetOverlayFillBar(float value) {
        OverlayFillBar.fillAmount = value;
    }

    public void SetOverlayFillBarColor(Color color) {
        OverlayFillBar.color = color;
    }

    /// <summary>
    /// Showing and hiding switch the label's GameObject, so the text keeps its content while
    /// hidden.
    /// </summary>
    public void ShowTextValue() {
        BarValue.gameObject.SetActive(true);
    }

    public void HideTextValue() {
        BarValue.gameObject.SetActive(false);
    }

    public void SetTextValue(int value) {
        BarValue.text = value.ToString();
    }

    /// <summary>
    /// Appends to whatever BarValue already shows, so call it after SetTextValue. For example,
    /// SetTextValue(80) then AddTextValue("%") shows "80%", and each further call keeps lengthening
    /// the string.
    /// </summary>
    public void AddTextValue(string text) {
        BarValue.text = BarValue.text + text;
    }

    public void SetAdditionalTextValue(string text) {
        BarAdditionalValue.text = text;
    }

    /// <summary>
    /// Writes the number before activating the label, so the label never appears with stale text.
    /// </summary>
    public void SetAndShowTextValue(int value) {
        SetTextValue(value);
        ShowTextValue();
    }

    public void SetBackGroundColor(Color color) {
        Background.color = color;
    }
}
