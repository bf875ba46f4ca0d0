/*
 * Exposes the cell components of a player cell in a scouting report for other code to fill.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoutingReportPlayerCell : MonoBehaviour {

    public Image Border;
    public CellComponentFlag Flag;
    public CellComponentImage KickerFace;
    public CellComponentText Position;
    public CellComponentText  Name, SidePosition, Age, Strength;
    public CellComponentTalent Talent;
}
