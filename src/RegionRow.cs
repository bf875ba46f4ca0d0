/*
 * Holds the cell references of one region table row, including a drop zone for scouts and a scout
 * count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RegionRow : MonoBehaviour
{
    public Image Background;
    public CellComponentText Region;
    public CellComponentText MonthlyCost;
    public CellComponentText ScoutingReach;
    public DraggableElementDropZone ScoutDropZone;
    public CellComponentText ScoutCountText;
}
