/*
 * Fits a breadcrumb label to its text, then widens the whole breadcrumb to a width supplied by
 * NewGameGUI. Each LateUpdate measures the text's preferred width and resizes the text box until
 * its width equals text width plus padding, then sets isBreadCrumbAdjusted. AdjustWidth starts a
 * coroutine that waits frame by frame for that flag before applying the width, so the flag links
 * the two paths.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class BreadcrumbLayoutUpdate : MonoBehaviour
{
    [Header("Control Variable")]
    public bool isBreadCrumbAdjusted;

    [Header("References to adjust")]

    public RectTransform ActiveImageHolder;
    public RectTransform TextBox;
    public TextMeshProUGUI TextObject;

    [Header("Values to adjust by"), SerializeField]
    private float defaultHeight = 50f;
    [SerializeField]
    private float PaddingForWidth = 44;



    private float newSizeDelta;
    private int WidthOfText;
    private Vector2 SizeValuesOfText;
    private bool firstTime = true;


    private void Awake()
    {
        // Replaces the serialized fallback with the box height at Awake; this is the height
        // LateUpdate restores when the box reads zero height.
        defaultHeight = TextBox.rect.height;
    }

    public void AdjustWidth(NewGameGUI GUIRef)
    {
        StartCoroutine(SetWidth(GUIRef));
    }

    IEnumerator SetWidth(NewGameGUI GUIRef)
    {
        // On the first call the flag is cleared, so LateUpdate measures once more before the width
        // is applied; later calls use the flag as it stands.
        if (firstTime)
        {
            isBreadCrumbAdjusted = false;
            firstTime = false;
        }
        while (!isBreadCrumbAdjusted)
        {
            yield return 0;
        }
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(GUIRef.MaxBreadCrumbWidth(), gameObject.GetComponent<RectTransform>().sizeDelta.y);
    }

    private void LateUpdate()
    {
        if (!isBreadCrumbAdjusted && TextObject != null && TextBox != null)
        {
            if (TextBox.rect.height == 0)
            {
                Debug.LogWarning("ERROR: HEADERBOX HEIGHT IS 0");
                TextBox.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, defaultHeight);
            }

            TextObject.ForceMeshUpdate();
            SizeValuesOfText = TextObject.GetPreferredValues(Mathf.Infinity, Mathf.Infinity);
            WidthOfText = Mathf.RoundToInt(SizeValuesOfText.x);
            newSizeDelta = WidthOfText + PaddingForWidth;
            TextObject.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, WidthOfText);
            // Centres the box on the parent's left edge: 100 text width plus 44 padding gives a
            // 144-wide box that starts 72 left of that edge.
            TextBox.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -newSizeDelta / 2, newSizeDelta);

            if (WidthOfText + PaddingForWidth == TextBox.sizeDelta.x)
            {
                isBreadCrumbAdjusted = true;
            }
            else
            {
                Debug.LogWarning("BreadCrum Adjusting: Header not correct");
                isBreadCrumbAdjusted = false;
            }
        }
    }
}
