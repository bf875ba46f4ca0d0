/*
 * Holds the background image, text cells and flag and club image cells of one seasonal records
 * row; SeasonalRecordsGUI fills the rank, player and points.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

// ReSharper disable InconsistentNaming

public class SeasonalRecordsRow : MonoBehaviour
{
    public Image Background;
    public CellComponentText Rank;
    public CellComponentText Player;
    public CellComponentText Points;
    public CellComponentText Seasons;
    public CellComponentText Club;
    public CellComponentText League;
    public CellComponentText Date;
    public CellComponentImage CountryFlag;
    public CellComponentImage ClubImage;
}
