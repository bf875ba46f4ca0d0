/*
 * Holds the cell references of one reputation table row (position, club name, current reputation,
 * current season, Season1 to Season5, league and crest) for other code to fill; DyeImage tints
 * only the serialized background image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReputationDataCell : MonoBehaviour
{
    public CellComponentText Position;
    public CellComponentText ClubName;
    public CellComponentText CurrReputation;
    public CellComponentText CurrSeason;
    public CellComponentText Season1;
    public CellComponentText Season2;
    public CellComponentText Season3;
    public CellComponentText Season4;
    public CellComponentText Season5;
    public CellComponentText League;
    public CellComponentImage ClubCrest;

    [SerializeField] private Image _backgroundImage;

    public int ListIndex;

    public void DyeImage(Color color) {
        _backgroundImage.color = color;
    }
}
