/*
 * Holds the cell and image references of one row in a club rankings table for other code to fill
 * in. DyeImage only recolors the row's background.
 */
using UnityEngine;
using UnityEngine.UI;

public class CWClubRankingsRow : MonoBehaviour
{
    public CellComponentText Ranking;
    public CellComponentText ClubName;
    public CellComponentText Stadion;
    public CellComponentText Fans;
    public CellComponentText FinancialPower;
    public CellComponentText SquadSize;
    public CellComponentText AverageAge;
    public CellComponentText AverageStrength;
    public CellComponentText MarketWorth;

    public CellComponentImage NationIcon;
    public CellComponentImage ClubIcon;
    public Image BorderRecolorable;

    [SerializeField] private Image _backgroundImage;

    public void DyeImage(Color color) {
        _backgroundImage.color = color;
    }
}
