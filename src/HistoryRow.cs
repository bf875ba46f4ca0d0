/*
 * Holds the text and image cells of one title-history row and lets a caller tint the row
 * background through DyeImage.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HistoryRow : MonoBehaviour
{
    public CellComponentText Season;
    public CellComponentText Champion;
    public CellComponentText Points;
    public CellComponentText Goals;
    public CellComponentImage ChampionImage;
    [SerializeField]
    private Image _backgroundImage = null;

    public void DyeImage(Color color)
    {
        _backgroundImage.color = color;
    }
}
