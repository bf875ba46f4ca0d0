/*
 * Shows one skill's progress as two fill bars, a gain bar for positive values and a loss bar for
 * the rest, and can tint the row background by the size of the change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrainingSuccessRowLib : MonoBehaviour
{
    public Image LossBar;
    public Image GainBar;
    public TextMeshProUGUI Name;
    public Image BGImage;
    public Color[] lerpColors;

    /// <summary>
    /// For example, -0.4 sets LossBar to 0.4 and blends lerpColors[1] 40% toward lerpColors[0]. A
    /// value of 0 leaves both bars empty. Colouring reads three colour entries.
    /// </summary>
    public void InitBar(float Value, bool colorize = false)
    {
        if (Value > 0f)
        {
            LossBar.fillAmount = 0f;
            GainBar.fillAmount = Value;
        }
        else
        {
            LossBar.fillAmount = -Value;
            GainBar.fillAmount = 0f;
        }
        if (colorize && lerpColors != null)
        {
            Color RED = lerpColors[0];
            Color LRED = lerpColors[1];
            Color GREEN = lerpColors[2];
            if(Value > 0f)
            {
                BGImage.color = Color.Lerp(lerpColors[1], lerpColors[2], Mathf.Abs(Value));
            }
            else
            {
                BGImage.color = Color.Lerp(lerpColors[1], lerpColors[0], Mathf.Abs(Value));
            }
        }
    }
}
