/*
 * Sets a table cell's text from strings, numbers or a decimal amount, and can append to it. It
 * also recolors the text and background and resizes all three rect transforms together.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellComponentText : MonoBehaviour {
    public TextMeshProUGUI ComponentText;
    public Image           Background;

    public void SetText(string text) {
        ComponentText.text = text;
    }

    public void SetText(int number) {
        ComponentText.text = number.ToString();
    }

    public void SetText(float number) {
        // float.ToString uses the current culture, so the decimal separator can differ between
        // locales.
        ComponentText.text = number.ToString();
    }

    public void SetText(decimal currency) {
        // Decimal amounts are formatted through GUIUtilities rather than ToString.
        ComponentText.text = GUIUtilities.ConvertDecimalToString(currency, 0);
    }

    /// <summary>
    /// Appends to the existing text, so repeated calls accumulate.
    /// </summary>
    public void AddText(string text) {
        ComponentText.text = ComponentText.text + text;
    }

    public void SetTextColor(Color color) {
        ComponentText.color = color;
    }

    public void SetBackGroundColor(Color color) {
        Background.color = color;
    }

    // Add size constraint to text component
    public void ScaleTextComponent(Vector2 newScale)
    {
        // The root, text and background get the same sizeDelta so they stay the same size.
        // sizeDelta matches the final size only when the anchors are not stretched.
        transform.GetComponent<RectTransform>().sizeDelta          = newScale;
        ComponentText.GetComponent<RectTransform>().sizeDelta      = newScale;
        Background.GetComponent<RectTransform>().sizeDelta         = newScale;
    }
}
