/*
 * Groups the cell components of one kicker bonus table row: name, four bonus columns and total,
 * for other code to fill.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class KickerBonusTableRow : MonoBehaviour {

    public CellComponentText KickerName;
    public CellComponentText GameBonus;
    public CellComponentText GoalBonus;
    public CellComponentText PointsBonus;
    public CellComponentText InternationalBonus;
    public CellComponentText Total;
}
