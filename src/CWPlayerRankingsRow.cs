/*
 * One row of a player rankings table. Each public cell component or image is assigned in the
 * inspector to a column: icon, rank, name, stats, goals, tickets, market worth and club. DyeImage
 * tints the row background.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0105

public class CWPlayerRankingsRow : MonoBehaviour
{
    public Button RowButton;

    public CellComponentImage PlayerIcon;
    public CellComponentText  Ranking;
    public CellComponentText  PlayerName;
    public CellComponentImage PlayerNationality;
    public CellComponentText  HP;
    public CellComponentText  Strength;
    public CellComponentText  ClubName;
    public CellComponentText  Goals;
    public CellComponentText  Assists;
    public CellComponentText  GoalsPerMinute;
    public CellComponentText  YellowTickets;
    public CellComponentText  YellowRedTickets;
    public CellComponentText  RedTickets;
    public CellComponentText  MarketWorth;
    /// <summary>
    /// A separate image from the background, so DyeImage does not change its color.
    /// </summary>
    public Image              BorderRecolorable;
    public CellComponentImage ClubNationIcon;
    public CellComponentImage ClubIcon;


    /// <summary>
    /// Assigned only in the inspector; DyeImage is the way to change its color from outside.
    /// </summary>
    [SerializeField] private Image _backgroundImage;

    //Call this during instantiation
    public void DyeImage(Color color) => _backgroundImage.color = color;
}
