/*
 * Legend entry that stores a selection flag in the graph library's list at GraphIndex, then asks
 * the library to refresh its highlighting.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GraphLegendElementLibrary : MonoBehaviour
{
    public TextMeshProUGUI GraphName;
    public Image ToggleBackground;
    public Image ToggleCheckmark;
    public GameObject GraphContainer;
    public Toggle ToggleScript;
    public GraphLibrary GraphLibrary;

    public int GraphIndex;

    public void SelectGraph(bool isSelected)
    {
        // The flag is written before HighlightGraph so the refresh sees the new state; GraphIndex
        // must be a valid index into IsGraphSelectedList.
        GraphLibrary.IsGraphSelectedList[GraphIndex] = isSelected;
        GraphLibrary.HighlightGraph();
    }

}
