/*
 * Inspector-wired references for one kicker cell in the transfer-list search table: a cell button
 * plus the text, flag and image component for each column.
 */
using DorlaRen.UI;
using UnityEngine;
using UnityEngine.UI;


public class TransferListSearch_KickerCell : MonoBehaviour {
    public int Index;

    /// <summary>
    /// Button covering the cell; no listener is attached in this class.
    /// </summary>
    public Button BtnCellKicker;

    [Header("Colors")]
    public Image Border;
    public Image Background;

    [Header("Components")]
    public CellComponentText Position;
    public Image KickerFace;
    public CellComponentText Name;
    public CellComponentText Sideposition;
    public CellComponentText Foot;
    public CellComponentText Age;
    public CellComponentFlag Flag;
    public CellComponentText Strength;
    public CellComponentText Club;
    public Image ClubCrest;
    public CellComponentText ContractUntil;
    public CellComponentText Marketworth;
    public CellComponentText TransferType;
}
