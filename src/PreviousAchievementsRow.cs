/*
 * Holds the background image and text cells of one past achievements row for the code that fills
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

// ReSharper disable InconsistentNaming

public class PreviousAchievementsRow : MonoBehaviour
{
    public Image Background;
    public CellComponentText Year;
    public CellComponentText Title;
    public CellComponentText ClubCountry;
    public CellComponentText NumberOfTitles;
}
