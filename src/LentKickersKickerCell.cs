/*
 * Holds the references to the cell components of one lent-kicker row, which CWSquadLentKickersView
 * fills when it spawns the row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LentKickersKickerCell : MonoBehaviour
{
    public CellComponentText KickerPos;
    public CellComponentText KickerName;
    public CellComponentText KickerAge;
    public CellComponentText KickerSalary;
    public CellComponentText ContractEnd;
    public CellComponentText KickerStrength;
    public CellComponentText CurrentClub;
    public CellComponentFlag Flag;
    public CellComponentTalent Talent;
    public Button BtnKickerCell;
    /// <summary>
    /// Row position that the view assigned when it spawned the cell.
    /// </summary>
    public int ListIndex;

    private void Start()
    {
    }

    private void Update()
    {
    }
}
