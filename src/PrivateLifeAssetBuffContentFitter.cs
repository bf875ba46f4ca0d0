using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Widens the white button so it matches the buff content group, scaled by how much taller this
/// content is than its row.
/// </summary>
public class PrivateLifeAssetBuffContentFitter : MonoBehaviour
{
    [SerializeField] private Image labelShadow;
    [SerializeField] private Image whiteButton;
    [SerializeField] private RectTransform contentGroup;
    [SerializeField] private TMP_Text buffText;
    [SerializeField] private float rowBuffHeightDifference;
    [SerializeField] private float shadowXSizeDifference;
    /// <summary>
    /// Reference height difference that gives a scale of 1.
    /// </summary>
    private float baseRowHeigthFifference = 12.5f;
    private void UpdateContentSize()
    {
        float contentHeight = transform.GetComponent<RectTransform>().sizeDelta.y;
        float contentWidth = transform.GetComponent<RectTransform>().sizeDelta.x;
        float buffRowHeight = transform.parent.GetComponent<RectTransform>().sizeDelta.y;
        float labelShadowWidth = labelShadow.GetComponent<RectTransform>().sizeDelta.x;
        // These are recomputed every frame. Serialized values are overwritten and serve only as
        // readouts.
        rowBuffHeightDifference = contentHeight - buffRowHeight;
        shadowXSizeDifference = labelShadowWidth - contentWidth;

        // Example: a height difference of 25 gives a multiplier of 0.5, so the button is 15 wider
        // than the content. Content that is not taller than its row gives no scale, and the button
        // keeps its width.
        if (rowBuffHeightDifference <= 0) return;
        float scaleMultiplyer = baseRowHeigthFifference / rowBuffHeightDifference;

        RectTransform rect = whiteButton.transform.GetComponent<RectTransform>();
        // Only the width changes. The button keeps its current height.
        rect.sizeDelta = new Vector2(contentGroup.sizeDelta.x + 30 * scaleMultiplyer, rect.sizeDelta.y);

    }
    void Start()
    {
        
    }
    /// <summary>
    /// This runs every frame so the button follows text and layout changes without explicit refresh
    /// calls.
    /// </summary>
    void Update()
    {
        UpdateContentSize();
    }

}
