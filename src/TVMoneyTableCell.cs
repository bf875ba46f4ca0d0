/*
 * Row view for the TV money table: the popup fills five text fields, and DyeImage recolors the
 * background, with the last call winning.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TVMoneyTableCell : MonoBehaviour
{
    public CellComponentText Ranking;
    public CellComponentText ClubName;
    public CellComponentText TVMoneyValue;
    public CellComponentText TVMoneyValueQuarterly;
    public CellComponentText Points;

    [SerializeField] private Image _backgroundImage;
    public void DyeImage(Color color)
    {
        _backgroundImage.color = color;
    }
}
