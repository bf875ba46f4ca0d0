/*
 * Holds references to the cell components of one kicker row, which KickerLeavesClubTableGUI fills
 * with kicker and contract data and wires to the spec-sheet button.
 */
using UnityEngine;
using UnityEngine.UI;

public class KickerLeavesClubTableRowLib : MonoBehaviour
{
    public CellComponentText MainPosition;

    public CellComponentText Name;

    public GameObject Face;

    public CellComponentText Age;

    public CellComponentFlag National;

    public CellComponentText Strength;

    public CellComponentText Reason;

    public CellComponentText Salary;

    public CellComponentText Marketworth;

    public Image Border;

    public Button RowButton;
}
