/*
 * Holds the background image and cells of one previous club row; PreviousClubGUI sets the
 * background, name, logo, title count and end reason.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

// ReSharper disable InconsistentNaming

public class PreviousClubRow : MonoBehaviour
{
    public Image Background;
    public CellComponentText Year;
    public CellComponentImage ClubIcon;
    public CellComponentText ClubCountry;
    public CellComponentText EndReason;
    public CellComponentText NumberOfTitles;
}
