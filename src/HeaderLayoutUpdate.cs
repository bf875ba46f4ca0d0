/*
 * Fits a header's text box to its text on each LateUpdate until the width is right. The text's
 * preferred width is measured on an unbounded area and rounded, and the text rect gets that width.
 * The box is anchored at the parent's left edge with that width plus SpacingLeft, so a text 300
 * wide gives a 500-wide box. Once sizeDelta matches, IsHeaderAdjusted stops further passes;
 * clearing the flag starts them again.
 */
using TMPro;
using UnityEngine;

public class HeaderLayoutUpdate : MonoBehaviour
{
    [Header("Control Variable"), SerializeField]
    public bool IsHeaderAdjusted;

    [Header("References to adjust")]

    public RectTransform HeaderTextBox;
    public RectTransform HeaderIconHolder;
    public TextMeshProUGUI TextObject;

    [Header("Values to adjust by"), SerializeField]
    private int SpacingLeft = 200;
    [SerializeField]
    private float defaultHeaderHeight = 110f;

    private float newSizeDelta;
    private int WidthOfText;
    private Vector2 SizeValuesOfText;


    private void Awake()
    {
        // Overwrites the serialized fallback with the box height at Awake, which is what a zero
        // height is reset to.
        defaultHeaderHeight = HeaderTextBox.rect.height;
    }

    private void LateUpdate()
    {
        if (!IsHeaderAdjusted && TextObject != null && HeaderTextBox != null)
        {
            if (HeaderTextBox.rect.height == 0)
            {
                Debug.LogWarning("ERROR: HEADERBOX HEIGHT IS 0");
                HeaderTextBox.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, defaultHeaderHeight);
            }

            TextObject.ForceMeshUpdate();
            SizeValuesOfText = TextObject.GetPreferredValues(Mathf.Infinity, Mathf.Infinity);
            WidthOfText = Mathf.RoundToInt(SizeValuesOfText.x);
            newSizeDelta = WidthOfText + SpacingLeft;
            TextObject.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, WidthOfText);
            HeaderTextBox.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, newSizeDelta);

            if (WidthOfText + SpacingLeft == HeaderTextBox.sizeDelta.x)
            {
                IsHeaderAdjusted = true;
            }
            else
            {
                Debug.LogWarning("Header Adjusting: Header not correct");
                IsHeaderAdjusted = false;
            }
        }
    }
}
