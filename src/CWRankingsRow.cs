/*
 * One row of a club rankings table. It shows the overall rank, club name and points, then league,
 * rank and points for each of five seasons, with every cell component assigned in the inspector.
 * DyeImage tints the private background image when the row is created.
 */
using UnityEngine;
using UnityEngine.UI;

public class CWRankingsRow : MonoBehaviour
{
    public CellComponentText Ranking;
    public CellComponentText ClubName;
    public CellComponentText Points;
    /// <summary>
    /// Seasons 1 to 5 repeat the same League, Rank and Points set of cells.
    /// </summary>
    public CellComponentText Season1League;
    public CellComponentText Season1Rank;
    public CellComponentText Season1Points;
    public CellComponentText Season2League;
    public CellComponentText Season2Rank;
    public CellComponentText Season2Points;
    public CellComponentText Season3League;
    public CellComponentText Season3Rank;
    public CellComponentText Season3Points;
    public CellComponentText Season4League;
    public CellComponentText Season4Rank;
    public CellComponentText Season4Points;
    public CellComponentText Season5League;
    public CellComponentText Season5Rank;
    public CellComponentText Season5Points;

    [SerializeField] private Image _backgroundImage;

    //Call this during instantiation
    public void DyeImage(Color color) => _backgroundImage.color = color;
}
