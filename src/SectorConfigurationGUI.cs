/*
 * Builds a popup for planning one stadium sector's upgrade across four components: sector stage,
 * seats, roof and security. SetUpSectorPopUp spawns one row per component, copies the options and
 * current choice from the matching PlannerGUI dropdown, and wires each row's dropdown to a
 * handler. Each handler writes the choice back to the planner dropdown, recomputes that row's cost
 * and construction time through PlannerGUI, and refreshes the total and capacity texts. The chosen
 * sector stage, kept in selectedStage, feeds the seat, roof and security costs. Changing that
 * stage either locks the other three rows or resets them to zero and unlocks them.
 */
using System.Collections.Generic;
using StadiumSpace;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SectorConfigurationGUI : MonoBehaviour
{
    /// <summary>
    /// Must be set before SetUpSectorPopUp. Its per-sector dropdown maps must contain the sector
    /// passed in.
    /// </summary>
    public PlannerGUI PlannerGUI;
    private Sector sectorRef;
    [SerializeField] private TextMeshProUGUI headerText;
    [SerializeField] private Transform tableAnchor;
    [SerializeField] private GameObject sectorRowPrefab;
    [SerializeField] private Button closeButton;
    [SerializeField] private TextMeshProUGUI TotalCost;
    [SerializeField] private TextMeshProUGUI TotalDuration;
    [SerializeField] private TextMeshProUGUI Capacity;
    [SerializeField] private TextMeshProUGUI NewCapacity;
    private StadiumUpgrader stadiumUpgrader;

    /// <summary>
    /// Filled by SpawnRow with one entry per component. Created in Awake, so it exists before any
    /// row is added.
    /// </summary>
    public Dictionary<Stadium.SectorComponentID, SectorConfigurationRowLib> SectorComponentToRowLib;
    /// <summary>
    /// Absolute target stage of the sector: its current stage plus the stage dropdown's index.
    /// </summary>
    private int selectedStage;
    /// <summary>
    /// True only while SetUpSectorPopUp calls SetDropDownInteractivity, so the component choices
    /// copied from the planner are not reset to zero when the popup opens.
    /// </summary>
    private bool isSettingUp;

    /// <summary>
    /// Rows are spawned in this order, so the stage row sets selectedStage before anything reads
    /// it.
    /// </summary>
    public void SetUpSectorPopUp(Sector sector)
    {
        this.sectorRef = sector;
        this.headerText.text = SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(sector.SectorID));
        SpawnRow("SectorStages", "BlockRangDescription", PlannerGUI.SectorToDropDown[sector], Stadium.SectorComponentID.Sector);
        SpawnRow("Seats", "SeatTierDescription", PlannerGUI.SeatsToDropDown[sector], Stadium.SectorComponentID.Seats);
        SpawnRow("Roof", "RoofTierDescription", PlannerGUI.RoofsToDropDown[sector], Stadium.SectorComponentID.Roofs);
        SpawnRow("Security", "SecurityTierDescription", PlannerGUI.SecurityToDropDown[sector], Stadium.SectorComponentID.Security);
        UpdateTotalValues();
        // Called after all four rows exist, because SetDropDownInteractivity looks up the seat,
        // roof and security rows by key.
        isSettingUp = true;
        SetDropDownInteractivity();
        isSettingUp = false;
    }
    
    /// <summary>
    /// Reads selectedStage, so it must run after selectedStage is updated.
    /// </summary>
    private void UpdateTotalValues()
    {
        // Total duration and cost are copied from the planner's row for this sector rather than
        // summed from the four rows here.
        TotalDuration.text = PlannerGUI.DropDownToRow[PlannerGUI.SectorToDropDown[sectorRef]].ConstructionTimeText.text;
        TotalCost.text = PlannerGUI.DropDownToRow[PlannerGUI.SectorToDropDown[sectorRef]].CostText.text;
        // Current capacity comes from the design data for the sector's present stage. The new
        // capacity comes from the planner for the move from the current stage to selectedStage.
        Capacity.text = SettingsService.GetLocalizedWord("StadiumCapacity") + ": " + GameDesignData.Stadium.SeatCapacity.GetSectorSeatCapacity(sectorRef.SectorID, sectorRef.CurrentStage) + " " + SettingsService.GetLocalizedWord("Seats");
        NewCapacity.text = SettingsService.GetLocalizedWord("NewFemale") + " " + SettingsService.GetLocalizedWord("StadiumCapacity") + ": " + PlannerGUI.GetSelectedUpgradeSeatCount(sectorRef.SectorID, sectorRef.CurrentStage, selectedStage) + " " + SettingsService.GetLocalizedWord("Seats");
    }

    /// <summary>
    /// Creates one row under tableAnchor, mirrors the given planner dropdown into it, hooks the
    /// matching handler, and registers the row by component.
    /// </summary>
    private void SpawnRow(string locaKey, string descriptionLocaKey, CM_DropDown dropdown, Stadium.SectorComponentID sectorComponentID)
    {
        var rowSec = Instantiate(sectorRowPrefab, tableAnchor).GetComponent<SectorConfigurationRowLib>();
        rowSec.NameText.text = SettingsService.GetLocalizedWord(locaKey);
        rowSec.DiscriptionText.text = SettingsService.GetLocalizedPhrase(descriptionLocaKey);
        rowSec.DropDown.options = dropdown.options;
        // The value is copied before any listener is attached below, so this assignment runs none
        // of this class's handlers.
        rowSec.DropDown.value = dropdown.value;
        rowSec.Icon.Initialize(sectorComponentID, 0, 0, false);


        if (sectorComponentID == Stadium.SectorComponentID.Sector)
        {
            // Stage index mapping: the options start at the sector's current stage, so index 0 is
            // the current stage. E.g. current stage 3, value 1 gives stage 4.
            selectedStage = sectorRef.CurrentStage + dropdown.value;

            //Only show n-1 stages. Example. If stage slider is at 0 for sectors -> no construction takes place, so don't show
            rowSec.DropDown.onValueChanged.AddListener((a) =>
            {
                onSectorStageChange(rowSec.DropDown);
            }
            );
        }
        else if (sectorComponentID == Stadium.SectorComponentID.Seats)
        {
            rowSec.DropDown.onValueChanged.AddListener((a) =>
            {
                onSeatStageChange(rowSec.DropDown);
            }
            );
        }

        else if (sectorComponentID == Stadium.SectorComponentID.Roofs)
        {
            rowSec.DropDown.onValueChanged.AddListener((a) =>
            {
                onRoofStageChange(rowSec.DropDown);
            }
            );
        }
        else if (sectorComponentID == Stadium.SectorComponentID.Security)
        {
            rowSec.DropDown.onValueChanged.AddListener((a) =>
            {
                onSecurityStageChange(rowSec.DropDown);
            }
            );
        }
        // Dictionary.Add throws on a duplicate key, so each component can be spawned only once per
        // popup instance.
        this.SectorComponentToRowLib.Add(sectorComponentID, rowSec);

        // While the sector is already upgrading, every row shows the upgrade marker and its
        // dropdown is locked.
        if (sectorRef.IsUpgrading)
        {
            rowSec.UpgradeImage.gameObject.SetActive(true);
            rowSec.DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
        }

        
        // Every row starts with the sector-wide time and cost from the planner row. The handlers
        // later replace this with component-specific figures.
        rowSec.Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + PlannerGUI.DropDownToRow[PlannerGUI.SectorToDropDown[sectorRef]].ConstructionTimeText.text;
        rowSec.Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + PlannerGUI.DropDownToRow[PlannerGUI.SectorToDropDown[sectorRef]].CostText.text;

    }

    private void Awake()
    {

        // Closing despawns the popup through the popup manager, not by destroying this object
        // directly.
        closeButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        stadiumUpgrader = GameManager.Instance.StadiumMgr.stadiumUpgrader;
        SectorComponentToRowLib = new Dictionary<Stadium.SectorComponentID, SectorConfigurationRowLib>();
    }

    /// <summary>
    /// Keeps the planner's stage dropdown in step with this row. It recomputes selectedStage,
    /// updates the stage row's time and cost, and then refreshes the other rows and totals.
    /// </summary>
    private void onSectorStageChange(CM_DropDown dropdown)
    {
        // The write is skipped when the planner already holds the same index.
        if (PlannerGUI.SectorToDropDown[sectorRef].value != dropdown.value)
            PlannerGUI.SectorToDropDown[sectorRef].value = dropdown.value;
        selectedStage = sectorRef.CurrentStage + dropdown.value;

        // selectedStage is 0 only when the sector is at stage 0 and index 0 is chosen, meaning
        // nothing is built. For example, current stage 0 with index 0 shows "-", while current
        // stage 2 with index 1 prices the move from 2 to 3.
        if (selectedStage > 0)
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Sector].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": "+ PlannerGUI.GetSectorStageUpgradeTime(sectorRef.SectorID, sectorRef.CurrentStage, selectedStage) + " " + SettingsService.GetLocalizedWord("Days");
            SectorComponentToRowLib[Stadium.SectorComponentID.Sector].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + GUIUtilities.ConvertDecimalToString(PlannerGUI.GetTotalSeatBuildCost(sectorRef.SectorID, sectorRef.CurrentStage, selectedStage), 0);
        }
        else
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Sector].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + "-";
            SectorComponentToRowLib[Stadium.SectorComponentID.Sector].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + "-";
        }
        // This must run before the totals are refreshed. Outside setup it may reset the seat, roof
        // and security choices to zero.
        SetDropDownInteractivity();
        UpdateTotalValues();
    }


    /// <summary>
    /// Mirrors the seat choice into the planner and prices the seat upgrade against the target
    /// stage in selectedStage.
    /// </summary>
    private void onSeatStageChange(CM_DropDown dropdown)
    {
        if (PlannerGUI.SeatsToDropDown[sectorRef].value != dropdown.value)
            PlannerGUI.SeatsToDropDown[sectorRef].value = dropdown.value;

        // The seat entry for the target stage gives the current seat tier. The sum with the chosen
        // index is the target tier, and 0 means no seats, shown as "-".
        if (dropdown.value + sectorRef.SeatsPerStage[selectedStage].CurrentStage > 0)
        {
            // Cost and time use the planner row's per-stage seat selections, not only this
            // dropdown's index.
            SectorComponentToRowLib[Stadium.SectorComponentID.Seats].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + GUIUtilities.ConvertDecimalToString(PlannerGUI.GetTotalSeatTypeUpgradeCost(sectorRef.SectorID, sectorRef.CurrentStage, selectedStage, PlannerGUI.DropDownToRow[PlannerGUI.SectorToDropDown[sectorRef]].SectorStageToSelectedSeats), 0);
            SectorComponentToRowLib[Stadium.SectorComponentID.Seats].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + PlannerGUI.GetTotalSeatTypeConstructionTime(sectorRef.SectorID, PlannerGUI.DropDownToRow[PlannerGUI.SectorToDropDown[sectorRef]].SectorStageToSelectedSeats) + " " + SettingsService.GetLocalizedWord("Days");
        }
        else
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Seats].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + "-";
            SectorComponentToRowLib[Stadium.SectorComponentID.Seats].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + "-";
        }

        UpdateTotalValues();
    }


    /// <summary>
    /// Mirrors the roof choice into the planner and prices the roof for the target sector stage.
    /// </summary>
    private void onRoofStageChange(CM_DropDown dropdown)
    {
        if (PlannerGUI.RoofsToDropDown[sectorRef].value != dropdown.value)
            PlannerGUI.RoofsToDropDown[sectorRef].value = dropdown.value;
        // The index counts up from the current roof tier. For example, current tier 1 with index 2
        // gives target tier 3.
        int val = dropdown.value + sectorRef.Roofs.CurrentStage;

        if (val > 0)
        {
            // Passes the roof tiers first and then the sector stages. The security handler passes
            // the sector stages first.
            SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + GUIUtilities.ConvertDecimalToString(PlannerGUI.GetTotalRoofBuildCost(sectorRef.SectorID, sectorRef.Roofs.CurrentStage, val, sectorRef.CurrentStage, selectedStage), 0);
            SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + PlannerGUI.GetRoofConstructionTime(val) + " " + SettingsService.GetLocalizedWord("Days");
        }
        else
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + "-";

            SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + "-";
        }

        UpdateTotalValues();
    }
    /// <summary>
    /// Same flow as the roof handler, but it works on the security tier.
    /// </summary>
    private void onSecurityStageChange(CM_DropDown dropdown)
    {
        if (PlannerGUI.SecurityToDropDown[sectorRef].value != dropdown.value)
            PlannerGUI.SecurityToDropDown[sectorRef].value = dropdown.value;
        // Target security tier: the current tier plus the chosen index. 0 means none, shown as
        // "-".
        int val = dropdown.value + sectorRef.Security.CurrentStage;

        if (val > 0)
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Security].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + PlannerGUI.GetSecurityConstructionTime(val) + " " + SettingsService.GetLocalizedWord("Days");
            // Passes the sector stages first and then the security tiers, which is the reverse of
            // the roof cost call.
            SectorComponentToRowLib[Stadium.SectorComponentID.Security].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + GUIUtilities.ConvertDecimalToString(PlannerGUI.GetTotalSecurityBuildCost(sectorRef.SectorID, sectorRef.CurrentStage, selectedStage, sectorRef.Security.CurrentStage, val), 0);
        }
        else
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Security].Duration.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + "-";
            SectorComponentToRowLib[Stadium.SectorComponentID.Security].Costs.text = SettingsService.GetLocalizedWord("Cost") + ": " + "-";
        }

        UpdateTotalValues();
    }

    /// <summary>
    /// Locks or unlocks the seat, roof and security rows depending on whether a sector stage is
    /// being built.
    /// </summary>
    private void SetDropDownInteractivity()
    {
        // These rows cannot be planned while an upgrade is running or while no stage is selected.
        if (sectorRef.IsUpgrading || selectedStage == 0)
        {
            SectorComponentToRowLib[Stadium.SectorComponentID.Seats].DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
            SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
            SectorComponentToRowLib[Stadium.SectorComponentID.Security].DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
        }
        else
        {
            // Outside setup, a new stage choice clears the component choices so they are picked
            // again for that stage.
            if (!isSettingUp)
            {
                SectorComponentToRowLib[Stadium.SectorComponentID.Seats].DropDown.value = 0;
                SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].DropDown.value = 0;
                SectorComponentToRowLib[Stadium.SectorComponentID.Security].DropDown.value = 0;
            }

            // Each dropdown is enabled only if its reference still resolves as a live Unity
            // object.
            if (SectorComponentToRowLib[Stadium.SectorComponentID.Seats].DropDown)
            {
                SectorComponentToRowLib[Stadium.SectorComponentID.Seats].DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(true);
            }
            if (SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].DropDown)
            {
                SectorComponentToRowLib[Stadium.SectorComponentID.Roofs].DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(true);
            }
            if (SectorComponentToRowLib[Stadium.SectorComponentID.Security].DropDown)
            {
                SectorComponentToRowLib[Stadium.SectorComponentID.Security].DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(true);
            }
        }
    }

}
