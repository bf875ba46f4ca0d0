/*
 * Holds the references to the cell components of one row of the squad performance table, which
 * CWSquadPerformanceView fills; ListIndex is the row's position among the spawned rows.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PerformanceKickerCell : MonoBehaviour
{
    public CellComponentFlag Flag;
    public CellComponentText KPos;
    public CellComponentText KStr;
    public CellComponentTalent KTalent;
    public CellComponentText KName;
    public CellComponentText KAge;
    public CellComponentText KMatches;
    public CellComponentText KScorerPoints;
    public CellComponentText KGoals;
    public CellComponentText KAssists;
    public CellComponentText KRating;
    public Button BtnKickerCell;
    public int ListIndex;

    private void Start()
    {
    }

    private void Update()
    {
    }
}
