/*
 * Holds the cell components and button of one staff table row (icon, job name, salary and
 * employment termination date) for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaffTableRow : MonoBehaviour
{
    //Cell Components
    public CellComponentImage IconCellComponent;
    public CellComponentText JobNameCellComponent;
    public CellComponentText SalaryCellComponent;
    public CellComponentText EmploymentTerminationDateCellComponent;
    public Button RowButton;
}
