/*
 * Renders one calendar day cell from a CalendarMatchEntryData. Each image is shown only when its
 * sprite is present, and the tooltip key is passed on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalendarMatchEntry : MonoBehaviour
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image background2;
    [SerializeField]
    private Image logo1;
    [SerializeField]
    private Image logo2;
    [SerializeField]
    private UIHoverToolTip tooltip;

    public void Init(CalendarMatchEntryData data)
    {
        logo1.sprite = data.logo1;
        logo1.enabled = data.logo1 != null;
        logo2.sprite = data.logo2;
        logo2.enabled = data.logo2 != null;
        background.sprite = data.background;
        background.enabled = data.background != null;
        // The second background has no sprite of its own; it is shown or hidden together with the
        // first.
        background2.enabled = data.background != null;
        tooltip.SetKey(data.tooltip);
    }
}
