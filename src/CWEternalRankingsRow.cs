/*
 * Holds the cells of one row in an all-time rankings table for other code to fill in. DyeImage
 * only recolors its background.
 */
using UnityEngine;
using UnityEngine.UI;

public class CWEternalRankingsRow : MonoBehaviour
{
    public CellComponentText Ranking;
    public CellComponentText ClubName;
    public CellComponentText GameNumber;
    public CellComponentText Wins;
    public CellComponentText Draws;
    public CellComponentText Losses;
    public CellComponentText Goals;
    public CellComponentText Goaldifference;
    public CellComponentText Points;

    public CellComponentImage ClubIcon;

    [SerializeField] private Image _backgroundImage;

    public void DyeImage(Color color) {
        _backgroundImage.color = color;
    }
}
