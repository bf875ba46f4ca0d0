/*
 * Holds inspector-wired references to the border, the background and each column's component for
 * one kicker cell in the club transfer table, for other code to fill.
 */
using DorlaRen.UI;
using DorlaRen.Utility;
using UnityEngine;
using UnityEngine.UI;


public class TransferClubs_KickerCell : MonoBehaviour {
    [Header("Colors")]
    public Image Border;
    public Image Background;

    [Header("Components")]
    public Image KickerFace;
    public CellComponentText Position;
    public CellComponentText KickerName;
    public CellComponentText Age;
    public CellComponentFlag CountryFlag;
    public CellComponentText Strength;
    public CellComponentText ClubName;
    public CellComponentImage ClubCrest;
    public CellComponentText ContractEnd;
    public CellComponentText Marketworth;
    /// <summary>
    /// Button on the club column; no listener is attached here.
    /// </summary>
    public Button ClubButton;
}
