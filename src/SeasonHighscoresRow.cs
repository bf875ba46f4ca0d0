/*
 * Holds the background image and text cells of one season highscore row, from rank and player
 * through points per season, titles and date, for the code that fills it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

// ReSharper disable InconsistentNaming

public class SeasonHighscoresRow : MonoBehaviour
{
    public Image Background;
    public CellComponentText Rank;
    public CellComponentText Player;
    public CellComponentText ManagerLevel;
    public CellComponentText Seasons;
    public CellComponentText Points;
    public CellComponentText PointsPerSeason;
    public CellComponentText Titles;
    public CellComponentText Date;
}
