/*
 * Shows one history list. SetData sets the localized header, toggles the no-entries overlay and
 * hands the rows to a FastScrollViewList, which creates row objects through UiFactory. Scroll
 * positions passed to ReorderItemsByPos are forwarded to that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Mask = UnityEngine.UI.Mask;

public class HistoryContentWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform container;
    [SerializeField]
    private ListDirection direction;
    [SerializeField]
    private LocalizedText headerText;
    [SerializeField]
    private Mask mask;
    [SerializeField]
    private GameObject noEntriesOverlay;
    [SerializeField]
    private GameObject prefab_RankingsRows;
    [SerializeField]
    private float spacing;

    FastScrollViewList<HistoryRowCup, HistoryRowData> scrollView = new FastScrollViewList<HistoryRowCup, HistoryRowData>();

    public void ReorderItemsByPos(float normPos)
    {
        scrollView.ReorderItemsByPos(normPos);
    }

    public void SetData(string headerKey, LocalizationCategory category, List<HistoryRowData> data)
    {
        headerText.key = headerKey;
        headerText.category = category;
        headerText.RefreshText();
        // The overlay shows only when the list is empty; the scroll view is set up either way.
        noEntriesOverlay.SetActive(data.Count == 0);

        // The cell size comes from the row prefab's RectTransform, so the list gets row dimensions
        // without spawning a row first.
        Vector2 cellSize = prefab_RankingsRows.GetComponent<RectTransform>().rect.size;
        scrollView.Init(container, mask, cellSize, UiFactory, direction, spacing, data);
    }

    /// <summary>
    /// Each row is spawned under container and returned as its HistoryRowCup component.
    /// </summary>
    HistoryRowCup UiFactory()
    {
        return GUIUtilities.SpawnGUI(prefab_RankingsRows, true, container).GetComponent<HistoryRowCup>();
    }
}
