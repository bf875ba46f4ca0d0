/*
 * Row of the planner table with no behaviour of its own: it holds UI references (texts, dropdowns,
 * button, badge), the building, interior or sector it shows, the selected stages and the cost and
 * time that other code fills in and reads.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlannerTableRow : MonoBehaviour
{
    public Image BGImage;
    public TextMeshProUGUI BuildingText;
    public CM_DropDown DropDown;
    public TextMeshProUGUI ConstructionTimeText;
    public TextMeshProUGUI CostText;

    public StadiumSpace.Building Building;
    public StadiumSpace.Interior Interior;
    
    
    public int SelectedStage;
    public int SelectedRoofStage;
    public int SelectedSecurityStage;

    public Dictionary<int, StadiumSpace.Seats> SectorStageToSelectedSeats;
    public CM_DropDown SeatDropDown;
    public CM_DropDown RoofDropDown;
    public CM_DropDown SecurityDropDown;
    
    public StadiumSpace.Sector Sector;
    public decimal Cost;
    public int ConstructionTime;

    public Button Button;
    public GameObject UpgradeBadge;
    
}
