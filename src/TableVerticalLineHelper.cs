using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generates vertical dividing lines for list views.
/// </summary>
public class TableVerticalLineHelper : MonoBehaviour
{
    /// <summary>
    /// The thickness of the dividing line.
    /// </summary>
    public float LineWidth = 1f;

    /// <summary>
    /// The parent under which the dividing lines are spawned.
    /// </summary>
    public Transform VerticalLineAnchor;

    /// <summary>
    /// The dividing line that should be duplicated to make the lines.
    /// </summary>
    public GameObject VerticalLinePre;

    private List<Transform> Lines = new List<Transform>();

    /// <summary>
    /// Places one divider after each cell except the last. With padding.left 10, spacing 5 and
    /// cells 100 wide, lines land at x = 115, 220, and so on.
    /// </summary>
    public void DisplayVerticalLines(Transform rowObject)
    {
        float currX = 0;

        HorizontalLayoutGroup group = rowObject.GetComponent<HorizontalLayoutGroup>();
        currX += group.padding.left;

        // Cell widths are read from sizeDelta, so the row's layout must already have sized its
        // children.
        for (int i = 0; i < rowObject.childCount - 1; i++)
        {
            float cellWidth = rowObject.GetChild(i).GetComponent<RectTransform>().sizeDelta.x;
            RectTransform line = GUIUtilities.SpawnGUI(VerticalLinePre, true, VerticalLineAnchor).GetComponent<RectTransform>();
            line.localPosition = new Vector2(currX + cellWidth + group.spacing, 0);
            line.sizeDelta = new Vector2(LineWidth, line.sizeDelta.y);
            // Lines only accumulate here. Each call spawns a new set without removing the earlier
            // ones.
            Lines.Add(line);
            currX += cellWidth + group.spacing;
        }
    }
}
