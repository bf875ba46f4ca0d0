/*
 * Holds Inspector references for a pairings view (match prefab, table with and without scrollbar
 * plus anchors, header, background, offsets); it has no logic.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PairingsLib : MonoBehaviour
{
    public GameObject MatchDayMatchPrefab;
    public GameObject  TableWithScrollbar;
    public Transform TableScrollbarAnchor;
    public TextMeshProUGUI Header;
    public float Xoffset = 150f, Yoffset = -500f;
    public GameObject TableWithoutScrollbar;
    public Transform TableWithoutScrollbarAnchor;
    public Image Background;
    public DataTable Table;
}
