/*
 * Builds and runs a stadium upgrade planner in Unity. On Start it fills three tables (buildings,
 * interiors and sectors) with one row per enum value, and each row has dropdowns that list stages
 * from the current one upward. Dropdown handlers turn the chosen index back into an absolute
 * stage, price and time it from GameDesignData tables, update the row's text, preview the result
 * in the stadium scene and refresh the totals through UpdateTotalValues. Every row is registered
 * in DropDownToRow, which the totals, new capacity and ScheduleUpgrade iterate. The buy button
 * runs a finance check; on success ScheduleUpgrade hands each selected upgrade to the stadium
 * upgrader, and InitializeGUI rebuilds all rows from the newly scheduled state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StadiumSpace;
using TMPro;
using System;

public class PlannerGUI : MonoBehaviour
{
    /// <summary>
    /// Purchase button. Update enables it only while costSum is positive, and InitializeGUI
    /// registers its click handler again on every rebuild.
    /// </summary>
    [SerializeField]
    private Button buy; 

    [SerializeField]
    private TextMeshProUGUI totalCost;

    [SerializeField]
    private TextMeshProUGUI totalTime;

    [SerializeField]
    private TextMeshProUGUI capacity;

    [SerializeField]
    private TextMeshProUGUI newCapacity;

    /// <summary>
    /// Parents for the instantiated rows. The parent of blocksTableAnchor also carries the
    /// DataTable that OpenSector resizes, and its VerticalLayoutGroup spacing enters that height.
    /// </summary>
    [SerializeField]
    private Transform buildingTableAnchor;

    [SerializeField]
    private Transform blocksTableAnchor;

    [SerializeField]
    private Transform interiorTableAnchor;

    /// <summary>
    /// Row templates cloned once per enum value. Each Initialize method deactivates its template
    /// after cloning, so every clone is activated explicitly right after Instantiate.
    /// </summary>
    [SerializeField]
    private GameObject buildingsTableRowPrefab;

    [SerializeField]
    private GameObject interiorTableRowPrefab;

    [SerializeField]
    private GameObject blockTableRowPrefab;

    /// <summary>
    /// Receives sync calls after selections (buy buttons, dropdown values) and opens the per-item
    /// configurators wired to each row's Button.
    /// </summary>
    [SerializeField]
    private ConfigurationControl configurationControl;

    [SerializeField]
    private ToggleGroup sectorToggleGroup;

    /// <summary>
    /// Row objects created by each Initialize method, kept so that the next initialization can
    /// destroy them before it builds new ones.
    /// </summary>
    private List<GameObject> sectorRows = new List<GameObject>();
    private List<GameObject> buildingRows = new List<GameObject>();
    private List<GameObject> interiorRows = new List<GameObject>();
    /// <summary>
    /// Sum of every row's Cost, recomputed in UpdateTotalValues. It gates the buy button and is the
    /// amount passed to the finance check.
    /// </summary>
    private decimal costSum;
    private Stadium userStadium;
    /// <summary>
    /// Maps each row's main dropdown to its row. Every building, interior and sector row is
    /// registered here, and the totals, new capacity and ScheduleUpgrade all iterate its values.
    /// Seat, roof and security dropdowns are not keys, so their handlers receive the row directly.
    /// </summary>
    public Dictionary<CM_DropDown, PlannerTableRow> DropDownToRow;
    /// <summary>
    /// Lookups from model objects to their dropdowns, recreated by InitializeGUI and filled as rows
    /// are built; they are public and are not read elsewhere in this class.
    /// </summary>
    public Dictionary<Building, CM_DropDown> BuildingToDropDown;
    public Dictionary<Interior, CM_DropDown> InteriorToDropDown;
    public Dictionary<Sector, CM_DropDown> SectorToDropDown;
    public Dictionary<Sector, CM_DropDown> SecurityToDropDown;
    public Dictionary<Sector, CM_DropDown> RoofsToDropDown;
    public Dictionary<Sector, CM_DropDown> SeatsToDropDown;

    /// <summary>
    /// Planned stage per sector. It starts at the current stage and is updated in
    /// OnSectorStageSelect, and it is passed as a whole to the floodlight and guard wall previews
    /// so they see every sector's plan at once.
    /// </summary>
    private Dictionary<Stadium.SectorID, int> sectorToSelectedStage;
    /// <summary>
    /// Fold-out that is expanded in the sector table, or null when none is open.
    /// </summary>
    private GUIAnim_TransformTo currentOpenSector;
    private StadiumManager stadiumMgr;

    private void Update()
    {
        // Evaluated every frame, so the button follows costSum without each handler toggling it.
        buy.interactable = costSum > 0;
    }

    /// <summary>
    /// Accordion behaviour for sector fold-outs. Any open sector is blended out first. Clicking the
    /// open one again closes it and collapses the scroll table to zero height; clicking another
    /// opens it and sizes the table for one expanded row.
    /// </summary>
    public void OpenSector(GUIAnim_TransformTo toOpen)
    {
        if (currentOpenSector != null)
        {
            currentOpenSector.StartBlendOutAnimation();
        }

        if (currentOpenSector == toOpen)
        {
            toOpen.StartBlendOutAnimation();
            currentOpenSector = null;
            blocksTableAnchor.parent.GetComponent<DataTable>().ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
        }
        else
        {
            toOpen.StartBlendInAnimation();
            currentOpenSector = toOpen;
            // Height counts collapsed rows at StartSize, one expanded row at EndSize, and spacing
            // per sector. For example, with SectorCount 9, StartSize.y 40, EndSize.y 200 and
            // spacing 5 it is 40 * 7 + 200 + 9 * 5 = 525.
            blocksTableAnchor.parent.GetComponent<DataTable>().ScaleScrollTable(null, toOpen.StartSize.y * (Stadium.SectorCount - 2) + toOpen.EndSize.y + Stadium.SectorCount * blocksTableAnchor.GetComponent<VerticalLayoutGroup>().spacing, RectTransform.Axis.Vertical);
        }
      
    }

    public void OnBuildingStageSelect(CM_DropDown dropdown)
    {
        // Options begin at the building's current stage, so the dropdown index is added to
        // CurrentStage. For example, current stage 2 with index 1 selects stage 3.
        PlannerTableRow lib = DropDownToRow[dropdown];
        int selectedStage = dropdown.value + lib.Building.CurrentStage;

        lib.ConstructionTime = GetUpgradeDuration(lib.Building, selectedStage); 
        lib.Cost = GetUpgradeCost(lib.Building, selectedStage);

        // A zero cost means the current stage (or lower) is chosen. The row then shows dashes,
        // hides the badge and skips the buy-button sync.
        if (lib.Cost == 0)
        {
            lib.ConstructionTimeText.text = "-";
            lib.CostText.text = "-";
            lib.UpgradeBadge.SetActive(false);
        }
        else
        {
            lib.ConstructionTimeText.text = lib.ConstructionTime.ToString() + " " + SettingsService.GetLocalizedWord("Days");
            lib.CostText.text = GUIUtilities.ConvertDecimalToString(lib.Cost);
            lib.UpgradeBadge.SetActive(true);

            configurationControl.UpdateBuildingBuyButtons(lib.Building, selectedStage);
        }
        // Stored after pricing so that ScheduleUpgrade and the preview use the same stage.
        // ScheduleUpgrade acts only when this exceeds CurrentStage.
        lib.SelectedStage = selectedStage;
        stadiumMgr.stadiumSceneManager?.PreviewBuilding(lib.Building.BuildingID, lib.SelectedStage);
        UpdateTotalValues();
    }

    /// <summary>
    /// Uses the same index-to-stage mapping and zero-cost display as buildings, but prices from the
    /// interior config and then picks a scene preview by InteriorID. Interior types other than the
    /// three checked get no preview.
    /// </summary>
    public void OnInteroirStageSelect(CM_DropDown dropdown)
    {
        PlannerTableRow lib = DropDownToRow[dropdown];
        int selectedStage = dropdown.value + lib.Interior.CurrentStage;

        lib.Cost = GetUpgradeInteriorCost(lib.Interior, selectedStage);
        lib.ConstructionTime = GetUpgradeInteriorDuration(lib.Interior, selectedStage);

        if (lib.Cost == 0)
        {
            lib.ConstructionTimeText.text = "-";
            lib.CostText.text = "-";
            lib.UpgradeBadge.SetActive(false);
        }
        else
        {
            lib.ConstructionTimeText.text = lib.ConstructionTime.ToString() + " " + SettingsService.GetLocalizedWord("Days");
            lib.CostText.text = GUIUtilities.ConvertDecimalToString(lib.Cost);
            configurationControl.UpdateInteriorBuyButtons(lib.Interior, selectedStage);
            lib.UpgradeBadge.SetActive(true);
        }

        lib.SelectedStage = selectedStage;

        if (lib.Interior.InteriorID == Stadium.InteriorID.PitchSurfaces)
        {
            stadiumMgr.stadiumSceneManager?.SetFieldDisplay(selectedStage);
        }
        else if (lib.Interior.InteriorID == Stadium.InteriorID.Scoreboards)
        {
            stadiumMgr.stadiumSceneManager?.SetScoreboardDisplay(selectedStage);
        }
        else if (lib.Interior.InteriorID == Stadium.InteriorID.Floodlights)
        {
            // The floodlight preview also needs the highest scheduled roof target among sectors.
            // The loop casts each index from 0 to the SectorID count minus one to a SectorID and
            // keeps the maximum, starting from 0.
            int highestLightStage = 0;
            for (int i = 0; i < Enum.GetValues(typeof(Stadium.SectorID)).Length; i++)
            {
                int upgradeTarget = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage((Stadium.SectorID)i, Stadium.SectorComponentID.Roofs);
                if (upgradeTarget > highestLightStage)
                {
                    highestLightStage = upgradeTarget;
                }
            }

            stadiumMgr.stadiumSceneManager?.PreviewFloodlights(lib.SelectedStage, sectorToSelectedStage, highestLightStage);
        }

        UpdateTotalValues();
    }

    /// <summary>
    /// Handles a sector's main dropdown. The sector stage feeds the seat count behind seat, roof
    /// and security pricing and the construction time, so all of them are recomputed together.
    /// </summary>
    public void OnSectorStageSelect(CM_DropDown dropdown)
    {
        PlannerTableRow lib = DropDownToRow[dropdown];

        // The stage comes from the option count rather than from CurrentStage. For example, 3
        // options with index 1 gives 5 - 3 + 1 = 3, and index 2 gives 4.
        int selectedStage = 5 - dropdown.options.Count + dropdown.value;

        lib.SelectedStage = selectedStage;
        lib.Cost = GetSectorUpgradeCost(lib.Sector.SectorID, selectedStage, lib.SelectedRoofStage, lib.SelectedSecurityStage, lib.SectorStageToSelectedSeats);
        lib.ConstructionTime = GetSectorConstructionTime(lib.Sector.SectorID, lib.Sector.CurrentStage, selectedStage, lib.SectorStageToSelectedSeats, lib.SelectedRoofStage, lib.SelectedSecurityStage);

       if (lib.Cost == 0)
        {
            lib.ConstructionTimeText.text = "-";
            lib.CostText.text = "-";
            lib.UpgradeBadge.SetActive(false);
        }
       else
        {
            lib.ConstructionTimeText.text = lib.ConstructionTime.ToString() + " " + SettingsService.GetLocalizedWord("Days");
            lib.CostText.text = GUIUtilities.ConvertDecimalToString(lib.Cost);
            lib.UpgradeBadge.SetActive(true);
        }

        // The row's seat entry for the chosen stage records that stage's seat capacity. An entry
        // keyed by selectedStage must exist in SectorStageToSelectedSeats, or the indexer throws.
        lib.SectorStageToSelectedSeats[selectedStage].ConstructedSeats = userStadium.Sectors[lib.Sector.SectorID].GetSectorStageSeatCapacity(selectedStage);

        // Written before UpdateStadiumMeshDisplay, because that method passes this map to the
        // guard wall preview.
        sectorToSelectedStage[lib.Sector.SectorID] = selectedStage;
        UpdateStadiumMeshDisplay(lib);
        UpdateTotalValues();
        // Locks or unlocks the seat, roof and security dropdowns for the new stage. Choosing stage
        // 0 on an unbuilt sector also resets them to index 0.
        SetDropDownInteractivity(lib, selectedStage);

        // configurationControl receives the dropdown index, computed as selected stage minus
        // current stage.
        configurationControl.UpdateDropDown(lib.Sector, Stadium.SectorComponentID.Sector, GetDropDownValueOfState(selectedStage, lib.Sector.CurrentStage));
    }

    public void OnSeatStageSelect(PlannerTableRow lib)
    {
        // Seat options start at the seat stage stored for the row's selected sector stage, so the
        // index is offset by that. The result is written into the row's own entry for
        // SelectedStage, which the cost and time code compares with the stadium's SeatsPerStage.
        int selectedStage = lib.SeatDropDown.value + lib.Sector.SeatsPerStage[lib.SelectedStage].CurrentStage;
        lib.SectorStageToSelectedSeats[lib.SelectedStage].CurrentStage = selectedStage;
        lib.Cost = GetSectorUpgradeCost(lib.Sector.SectorID, lib.SelectedStage, lib.SelectedRoofStage, lib.SelectedSecurityStage, lib.SectorStageToSelectedSeats);
        lib.ConstructionTime = GetSectorConstructionTime(lib.Sector.SectorID, lib.Sector.CurrentStage, lib.SelectedStage, lib.SectorStageToSelectedSeats, lib.SelectedRoofStage, lib.SelectedSecurityStage);

        if (lib.Cost == 0)
        {
            lib.ConstructionTimeText.text = "-";
            lib.CostText.text = "-";
            lib.UpgradeBadge.SetActive(false);
        }
        else
        {
            lib.ConstructionTimeText.text = lib.ConstructionTime.ToString() + " " + SettingsService.GetLocalizedWord("Days");
            lib.CostText.text = GUIUtilities.ConvertDecimalToString(lib.Cost);
            lib.UpgradeBadge.SetActive(true);
        }

        // Only the row's SelectedStage is previewed; seat type changes reach the scene through the
        // same sector preview call.
        UpdateStadiumMeshDisplay(lib);
        UpdateTotalValues();
        // This call passes the absolute seat stage to configurationControl.
        configurationControl.UpdateDropDown(lib.Sector, Stadium.SectorComponentID.Seats, selectedStage);
    }

    public void OnRoofStageSelect(PlannerTableRow lib)
    {
        // Roof options start at the current roof stage. The chosen stage replaces
        // SelectedRoofStage, and the whole sector row is repriced because roof cost is charged per
        // seat of the planned stage.
        int selectedStage = lib.RoofDropDown.value + lib.Sector.Roofs.CurrentStage;
        lib.SelectedRoofStage = selectedStage;
        lib.Cost = GetSectorUpgradeCost(lib.Sector.SectorID, lib.SelectedStage, lib.SelectedRoofStage, lib.SelectedSecurityStage, lib.SectorStageToSelectedSeats);
        lib.ConstructionTime = GetSectorConstructionTime(lib.Sector.SectorID, lib.Sector.CurrentStage, lib.SelectedStage, lib.SectorStageToSelectedSeats, lib.SelectedRoofStage, lib.SelectedSecurityStage);

        if (lib.Cost == 0)
        {
            lib.ConstructionTimeText.text = "-";
            lib.CostText.text = "-";
            lib.UpgradeBadge.SetActive(false);
        }
        else
        {
            lib.ConstructionTimeText.text = lib.ConstructionTime.ToString() + " " + SettingsService.GetLocalizedWord("Days");
            lib.CostText.text = GUIUtilities.ConvertDecimalToString(lib.Cost);
            lib.UpgradeBadge.SetActive(true);
        }

        stadiumMgr.stadiumSceneManager?.PreviewRoofDisplay(lib.SelectedStage, lib.Sector.SectorID, lib.SelectedRoofStage);
        UpdateStadiumMeshDisplay(lib);
        UpdateTotalValues();
        // The dropdown index (roof stage minus current roof stage) is passed on to
        // configurationControl.
        configurationControl.UpdateDropDown(lib.Sector, Stadium.SectorComponentID.Roofs, GetDropDownValueOfState(selectedStage, lib.Sector.Roofs.CurrentStage));
    }

    public void OnSecurityStageSelect(PlannerTableRow lib)
    {
        // Security options start at the current security stage, and the row is repriced exactly as
        // for roofs. There is no scene preview for security, so only the totals and
        // configurationControl are updated.
        int selectedStage = lib.SecurityDropDown.value + lib.Sector.Security.CurrentStage;
        lib.SelectedSecurityStage = selectedStage;
        lib.Cost = GetSectorUpgradeCost(lib.Sector.SectorID, lib.SelectedStage, lib.SelectedRoofStage, lib.SelectedSecurityStage, lib.SectorStageToSelectedSeats);
        lib.ConstructionTime = GetSectorConstructionTime(lib.Sector.SectorID, lib.Sector.CurrentStage, lib.SelectedStage, lib.SectorStageToSelectedSeats, lib.SelectedRoofStage, lib.SelectedSecurityStage);

        if (lib.Cost == 0)
        {
            lib.ConstructionTimeText.text = "-";
            lib.CostText.text = "-";
            lib.UpgradeBadge.SetActive(false);
        }
        else
        {
            lib.ConstructionTimeText.text = lib.ConstructionTime.ToString() + " " + SettingsService.GetLocalizedWord("Days");
            lib.CostText.text = GUIUtilities.ConvertDecimalToString(lib.Cost);
            lib.UpgradeBadge.SetActive(true);
        }

        UpdateTotalValues();
        // This call passes the absolute security stage to configurationControl.
        configurationControl.UpdateDropDown(lib.Sector, Stadium.SectorComponentID.Security, selectedStage);
    }

    private void Start()
    {
        InitializeGUI();
    }

    private void InitializeGUI()
    {
        // Builds the whole planner; it also runs again after a successful purchase. All lookup
        // dictionaries are recreated, so entries for destroyed rows disappear instead of clashing
        // with the Add calls of the new rows.
        userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        stadiumMgr = GameManager.Instance.StadiumMgr;
        DropDownToRow = new Dictionary<CM_DropDown, PlannerTableRow>();
        SectorToDropDown = new Dictionary<Sector, CM_DropDown>();
        BuildingToDropDown = new Dictionary<Building, CM_DropDown>();
        InteriorToDropDown = new Dictionary<Interior, CM_DropDown>();
        SeatsToDropDown = new Dictionary<Sector, CM_DropDown>();
        RoofsToDropDown = new Dictionary<Sector, CM_DropDown>();
        SecurityToDropDown = new Dictionary<Sector, CM_DropDown>();

        // Clearing listeners first keeps a rerun from stacking click handlers. The handler
        // rechecks costSum because the button's interactable state is only refreshed in Update.
        buy.onClick.RemoveAllListeners();
        buy.onClick.AddListener(delegate ()
        {
            if (costSum > 0)
            {
                CheckUpgradePurchase(costSum);
            }
        });
        
        // Buildings, interiors and sectors register their rows in DropDownToRow in this order, and
        // each section destroys its previous rows first. Totals are computed again once all three
        // are present.
        InitializeBuildingsGUI();
        InitializeInteriorGUI();
        InitializeSectorGUI();
        UpdateTotalValues();
    }

    private void InitializeSectorGUI()
    {
        // Builds one fold-out row per SectorID except None, wires four dropdowns per row, and
        // shows any scheduled targets as the initial selection.
        foreach (GameObject row in sectorRows)
        {
            Destroy(row);
        }
        sectorRows.Clear();

        // Recreated on every build; each sector is added below at its current stage.
        sectorToSelectedStage = new Dictionary<Stadium.SectorID, int>();

        int rowIndex = 0;
        foreach (Stadium.SectorID sector in (Stadium.SectorID[])Enum.GetValues(typeof(Stadium.SectorID)))
        {
            //Skip if none
            if (sector == Stadium.SectorID.None)
            {
                continue;
            }

            GameObject row = Instantiate(blockTableRowPrefab, blocksTableAnchor);
            row.SetActive(true);
            PlannerTableRow_FoldOut lib = row.GetComponent<PlannerTableRow_FoldOut>();
            lib.toggle.group = sectorToggleGroup;
            // The row gets its own Seats per stage, each value built with new Seats from that
            // stage's CurrentStage and MaxStage. The seat and sector handlers edit these entries,
            // and ScheduleUpgrade reads them.
            lib.SectorStageToSelectedSeats = userStadium.Sectors[sector].SeatsPerStage.Copy(x => x, y => new Seats(y.CurrentStage, y.MaxStage, sector));
            DropDownToRow.Add(lib.DropDown, lib);
            SectorToDropDown.Add(userStadium.Sectors[sector], lib.DropDown);
            SeatsToDropDown.Add(userStadium.Sectors[sector], lib.SeatDropDown);
            SecurityToDropDown.Add(userStadium.Sectors[sector], lib.SecurityDropDown);
            RoofsToDropDown.Add(userStadium.Sectors[sector], lib.RoofDropDown);
            lib.Sector = userStadium.Sectors[sector];
            lib.Button.onClick.AddListener(delegate ()
            {
                configurationControl.SpawnSectorConfigurator(lib.Sector);
            });

            sectorToSelectedStage.Add(sector, lib.Sector.CurrentStage);

            lib.BuildingText.text = SettingsService.GetLocalizedWord(sector.GetLocalizationKey());

            //dropdown
            Sector currentSector = userStadium.Sectors[sector];
            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            // Options cover stages 0 to MaxStage - 1. Stages below CurrentStage are skipped, and
            // stage 0 appears as "None" only for an unbuilt sector, so index k stands for stage
            // CurrentStage + k.
            for (int i = 0; i < lib.Sector.MaxStage; i++)
            {
                // Labels show cumulative seats up to stage i. With per-stage capacities 0, 500 and
                // 300, stage 2 shows 300 + 0 + 500 = 800.
                int seatLevelTotal = currentSector.GetSectorStageSeatCapacity(i);
                for (int x = 0; x < i; x++)
                {
                    seatLevelTotal += currentSector.GetSectorStageSeatCapacity(x);
                }
                if (i == 0 && lib.Sector.CurrentStage == 0)
                {
                    options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("None")));
                }
                else if (i >= lib.Sector.CurrentStage)
                {
                    options.Add(new TMP_Dropdown.OptionData(i + " " + SettingsService.GetLocalizedWord(i > 1 ? "SectorStages" : "SectorStage") + " (" + seatLevelTotal + " " + SettingsService.GetLocalizedWord("Seats")+ ")"));
                }
            }

            lib.DropDown.AddOptions(options);

            // A scheduled target at or below the current stage (including none) falls back to
            // CurrentStage. The result seeds SelectedStage and, made relative to CurrentStage, the
            // dropdown index.
            int upgradeStage = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(sector, Stadium.SectorComponentID.Sector);
            upgradeStage = upgradeStage <= lib.Sector.CurrentStage ? lib.Sector.CurrentStage : upgradeStage;
            lib.SelectedStage = upgradeStage;
            
            lib.DropDown.SetValueWithoutNotify(upgradeStage - lib.Sector.CurrentStage);

            // The caption is set by hand next to SetValueWithoutNotify, which changes the value
            // without firing onValueChanged.
            lib.DropDown.captionText.text = options[upgradeStage - lib.Sector.CurrentStage].text;
            lib.DropDown.onValueChanged.AddListener(delegate (int a)
            {
                OnSectorStageSelect(lib.DropDown);
            });
            //Seats
            List<TMP_Dropdown.OptionData> seatList = new List<TMP_Dropdown.OptionData>();
            // Seat options run from the seat stage stored for the initial sector stage up to that
            // entry's MaxStage - 1, named from the Seats BlockSetting table.
            for (int i = lib.Sector.SeatsPerStage[upgradeStage].CurrentStage; i < lib.Sector.SeatsPerStage[upgradeStage].MaxStage; i++)
            {
                seatList.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(userStadium.GetSectorComponentUpgradeData(Stadium.SectorComponentID.Seats).BlockSetting[i].Name)));
            }
            lib.SeatDropDown.AddOptions(seatList);

            // The scheduled seat target becomes an index into seatList. A negative difference is
            // clamped to 0, and there is no upper clamp.
            int upgradeSeats = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(sector, Stadium.SectorComponentID.Seats) - lib.Sector.SeatsPerStage[upgradeStage].CurrentStage;
            upgradeSeats = upgradeSeats < 0 ? 0 : upgradeSeats;

            lib.SeatDropDown.SetValueWithoutNotify(upgradeSeats);
            lib.SeatDropDown.captionText.text = seatList[upgradeSeats].text;
            lib.SeatDropDown.onValueChanged.AddListener(delegate (int a)
            {
                OnSeatStageSelect(lib);
            });

            //Roofs
            List<TMP_Dropdown.OptionData> roofList = new List<TMP_Dropdown.OptionData>();
            for (int i = lib.Sector.Roofs.CurrentStage; i < lib.Sector.Roofs.MaxStage; i++)
            {
                roofList.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(userStadium.GetSectorComponentUpgradeData(Stadium.SectorComponentID.Roofs).BlockSetting[i].Name)));
            }
            lib.RoofDropDown.AddOptions(roofList);
            int upgradeRoofs = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(sector, Stadium.SectorComponentID.Roofs) - lib.Sector.Roofs.CurrentStage;
            upgradeRoofs = upgradeRoofs < 0 ? 0 : upgradeRoofs;
            // The roof index is clamped at both ends so that it stays inside roofList.
            lib.RoofDropDown.SetValueWithoutNotify(Mathf.Clamp(upgradeRoofs,0,roofList.Count-1));
            lib.RoofDropDown.captionText.text = roofList[Mathf.Clamp(upgradeRoofs, 0, roofList.Count - 1)].text;
            // SelectedRoofStage starts at the current roof stage whatever index is shown, so the
            // initial cost and time include no roof change.
            lib.SelectedRoofStage = lib.Sector.Roofs.CurrentStage;
            lib.RoofDropDown.onValueChanged.AddListener(delegate (int a)
            {
                OnRoofStageSelect(lib);
            });

            //Security
            List<TMP_Dropdown.OptionData> securityList = new List<TMP_Dropdown.OptionData>();
            for (int i = lib.Sector.Security.CurrentStage; i < lib.Sector.Security.MaxStage; i++)
            {
                securityList.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(userStadium.GetSectorComponentUpgradeData(Stadium.SectorComponentID.Security).BlockSetting[i].Name)));
            }
            lib.SecurityDropDown.AddOptions(securityList);
            int upgradeSecurity = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(sector, Stadium.SectorComponentID.Security) - lib.Sector.Security.CurrentStage;
            upgradeSecurity = upgradeSecurity < 0 ? 0 : upgradeSecurity;
            lib.SecurityDropDown.SetValueWithoutNotify(upgradeSecurity);
            lib.SecurityDropDown.captionText.text = securityList[upgradeSecurity].text;
            // As with roofs, SelectedSecurityStage starts at the current stage regardless of the
            // displayed index.
            lib.SelectedSecurityStage = lib.Sector.Security.CurrentStage;
            lib.SecurityDropDown.onValueChanged.AddListener(delegate (int a)
            {
                OnSecurityStageSelect(lib);
            });

            int allScheduledUpgradesForSector = 0;
            // The main dropdown locks while any component has scheduled work. The time shown is
            // the longest remaining duration among all SectorComponentID values, put in place of
            // the "XXX" token.
            foreach(var sectorComponent in (Stadium.SectorComponentID[])Enum.GetValues(typeof(Stadium.SectorComponentID)))
            {
                allScheduledUpgradesForSector = Mathf.Max(allScheduledUpgradesForSector, GetAllScheduledUpgradesForBuilding(sector, sectorComponent));
            }

            if (allScheduledUpgradesForSector > 0)
            {
                lib.DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
                string constructionTime = SettingsService.GetLocalizedText("ConstructionTimeLeft", LocalizationManager.Category.Phrases);
                constructionTime = constructionTime.Replace("XXX", allScheduledUpgradesForSector.ToString());
                lib.ConstructionTimeText.text = constructionTime;
            } else
            {
                lib.ConstructionTimeText.text = "-";
            }

            lib.CostText.text = "-";
            // Interactivity is set from the current stage, not the scheduled target shown in the
            // dropdown.
            SetDropDownInteractivity(lib, lib.Sector.CurrentStage);

            // Even rows (0, 2, 4, ...) get a white background, which gives the table alternating
            // stripes.
            if (rowIndex % 2 == 0)
            {
                lib.BGImage.color = Color.white;
            }
           
            rowIndex++;
            sectorRows.Add(row);
        }

        // Hides the template once the rows exist. The clones are activated explicitly above, so
        // later rebuilds still show them.
        blockTableRowPrefab.SetActive(false);
        UpdateTotalValues();
        // Puts the scene back to the stadium's actual state after the rows are built.
        stadiumMgr.stadiumSceneManager?.ShowSetStadium(userStadium);
    }

    private void InitializeBuildingsGUI()
    {
        // Builds one row per BuildingID except None and Train.
        foreach (GameObject row in buildingRows)
        {
            Destroy(row);
        }
        buildingRows.Clear();

        int rowIndex = 0;
        foreach (Stadium.BuildingID building in (Stadium.BuildingID[])System.Enum.GetValues(typeof(Stadium.BuildingID)))
        {
            //Skip if none
            if(building == Stadium.BuildingID.None || building == Stadium.BuildingID.Train)
            {
                continue;
            }

            GameObject row = Instantiate(buildingsTableRowPrefab, buildingTableAnchor);
            row.SetActive(true);
            PlannerTableRow lib = row.GetComponent<PlannerTableRow>();
            lib.Button.onClick.AddListener(delegate ()
            {
                configurationControl.SpawnBuildingConfigurator(userStadium.Buildings[building]);
            });
            DropDownToRow.Add(lib.DropDown, lib);
            lib.Building = userStadium.Buildings[building];
            BuildingToDropDown.Add(lib.Building, lib.DropDown);
            lib.BuildingText.text = SettingsService.GetLocalizedWord(building.GetLocalizationKey());

            // SelectedStage starts at 0 even when the dropdown shows a scheduled target.
            // ScheduleUpgrade needs CurrentStage < SelectedStage, so an untouched row schedules
            // nothing.
            lib.SelectedStage = 0;

            //dropdown
            BuildingsConfigContainer currentBuilding = GameDesignData.Stadium.GetConfigContainer(building);
            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            // Options include every stage from CurrentStage to the max stage inclusive, labelled
            // from each stage's config.
            for (int i = lib.Building.CurrentStage; i <= currentBuilding.GetBuildingMaxStage(); i++)
            {
                options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(currentBuilding.GetBuildingConfig<BuildingConfig>(i).BuildingLocaKey)));
            }

            lib.DropDown.AddOptions(options);

            int upgradeStage = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(building);
            upgradeStage = Mathf.Max(upgradeStage, lib.Building.CurrentStage);
            // The options start at CurrentStage, so the scheduled target is offset by it to get
            // the dropdown index.
            lib.DropDown.SetValueWithoutNotify(upgradeStage - lib.Building.CurrentStage);
            lib.DropDown.captionText.text = SettingsService.GetLocalizedWord(currentBuilding.GetBuildingConfig<BuildingConfig>(upgradeStage).BuildingLocaKey);
            lib.DropDown.onValueChanged.AddListener(delegate (int a)
            {
                OnBuildingStageSelect(lib.DropDown);
            });

            // Remaining time is the sum of every scheduled upgrade's duration for this building.
            // Any pending work locks the dropdown and shows that time.
            int allScheduledUpgradesForBuilding = GetAllScheduledUpgradesForBuilding(building);

            if (allScheduledUpgradesForBuilding > 0)
            {
                lib.DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
                string constructionTime = SettingsService.GetLocalizedText("ConstructionTimeLeft", LocalizationManager.Category.Phrases);
                constructionTime = constructionTime.Replace("XXX", allScheduledUpgradesForBuilding.ToString());
                lib.ConstructionTimeText.text = constructionTime;
            }else
            {
                lib.ConstructionTimeText.text = "-";
            }
            lib.CostText.text = "-";

            if (rowIndex % 2 == 0)
            {
                lib.BGImage.color = Color.white;
            }
           
            rowIndex++;
            buildingRows.Add(row);
        }

        buildingsTableRowPrefab.SetActive(false);
        UpdateTotalValues();
        stadiumMgr.stadiumSceneManager?.ShowSetBuildings(userStadium);
    }

    private void InitializeInteriorGUI()
    {
        // Interior rows mirror building rows; only None is skipped.
        foreach (GameObject row in interiorRows)
        {
            Destroy(row);
        }
        interiorRows.Clear();

        int rowIndex = 0;
        foreach (Stadium.InteriorID interior in (Stadium.InteriorID[])System.Enum.GetValues(typeof(Stadium.InteriorID)))
        {
            //Skip if none
            if (interior != Stadium.InteriorID.None)
            {
                GameObject row = Instantiate(interiorTableRowPrefab, interiorTableAnchor);
                row.SetActive(true);
                PlannerTableRow lib = row.GetComponent<PlannerTableRow>();
                lib.Button.onClick.AddListener(delegate ()
                {
                    configurationControl.SpawnInteriorConfigurator(userStadium.Interior[interior]);
                });
                DropDownToRow.Add(lib.DropDown, lib);
                lib.Interior = userStadium.Interior[interior];
                InteriorToDropDown.Add(lib.Interior, lib.DropDown);
                lib.BuildingText.text = SettingsService.GetLocalizedWord(interior.GetLocalizationKey());

                lib.SelectedStage = 0;

                //dropdown
                InteriorContainer currentBuilding = GameDesignData.Stadium.GetInteroirContainer(interior);
                List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
                for (int i = lib.Interior.CurrentStage; i <= currentBuilding.GetBuildingMaxStage(); i++)
                {
                    options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(interior.GetLocalizationKey(i))));
                }

                lib.DropDown.AddOptions(options);

                int upgradeStage = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(interior);
                upgradeStage = Mathf.Max(upgradeStage, lib.Interior.CurrentStage);
                lib.DropDown.SetValueWithoutNotify(upgradeStage - lib.Interior.CurrentStage);
                lib.DropDown.captionText.text = SettingsService.GetLocalizedWord(interior.GetLocalizationKey(upgradeStage));
                lib.DropDown.onValueChanged.AddListener(delegate (int a)
                {
                    OnInteroirStageSelect(lib.DropDown);
                });

                int allScheduledUpgradesForInteroir = GetAllScheduledUpgradesForInteroir(interior);

                if (allScheduledUpgradesForInteroir > 0)
                {
                    lib.DropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
                    string constructionTime = SettingsService.GetLocalizedText("ConstructionTimeLeft", LocalizationManager.Category.Phrases);
                    constructionTime = constructionTime.Replace("XXX", allScheduledUpgradesForInteroir.ToString());
                    lib.ConstructionTimeText.text = constructionTime;
                }
                else
                {
                    lib.ConstructionTimeText.text = "-";
                }
                lib.CostText.text = "-";

                if (rowIndex % 2 == 0)
                {
                    lib.BGImage.color = Color.white;
                }

                rowIndex++;
                interiorRows.Add(row);
            }

            // Runs on every loop pass, including the None pass. Clones are activated explicitly,
            // so hiding the template here does not hide them.
            interiorTableRowPrefab.SetActive(false);
        }
       
        UpdateTotalValues();
    }

    /// <summary>
    /// The dropdown lists the stages from the current one up -> selectedState - currentState
    /// </summary>
    private int GetDropDownValueOfState(int selectedState, int currentState)
    {
        return selectedState - currentState;
    }

    private void UpdateTotalValues()
    {
        // Cost is summed over all rows, but time takes the longest row: rows at 10, 25 and 5 days
        // show 25 days. Max on an empty int sequence throws, so at least one row must be
        // registered.
        costSum = DropDownToRow.Values.ToList().Sum(x => x.Cost);
        int time = DropDownToRow.Values.ToList().Max(x => x.ConstructionTime);

        totalCost.text = GUIUtilities.ConvertDecimalToString(costSum);
        totalTime.text = time + " " + SettingsService.GetLocalizedWord("Days");

        // Current capacity comes from the stadium. New capacity adds, for each sector row, the
        // cumulative seats through its selected stage, and then the VIP seats.
        capacity.text = userStadium.GetTotalSeatCapacity() + " " + SettingsService.GetLocalizedWord("Seats");
        int newCapacityAmount = 0;
        foreach (PlannerTableRow row in DropDownToRow.Values)
        {
            if (row.Sector != null)
            {
                newCapacityAmount += GetSelectedUpgradeSeatCount(row.Sector.SectorID, row.Sector.CurrentStage, row.SelectedStage);
            }
        }
        //add VIP seats to output as well
        newCapacityAmount += userStadium.GetNumberOfVIPSeats();
        newCapacity.text = newCapacityAmount + " " + SettingsService.GetLocalizedWord("Seats");
    }

    /// <summary>
    /// Charges only the target stage's ConstructionCost, not the stages in between: current 1 with
    /// target 3 costs stage 3's config value. A target at or below the current stage costs 0.
    /// </summary>
    private decimal GetUpgradeCost(Building building, int stage)
    {
        if (building.CurrentStage < stage)
        {
            return (decimal)building.ConfigContainer.GetBuildingConfig<BuildingConfig>(stage).ConstructionCost;
        }

        return 0;
    }

    /// <summary>
    /// Uses the same rule for duration: the target stage's days, or 0 when there is no upgrade.
    /// </summary>
    private int GetUpgradeDuration(Building building, int stage)
    {
        if(building.CurrentStage < stage)
        {
            return building.ConfigContainer.GetBuildingConfig<BuildingConfig>(stage).ConstructionDurationInDays;
        }

        return 0;
    }

    /// <summary>
    /// Interior equivalents of the building cost and duration, reading the stage from
    /// GetInteriorConfig.
    /// </summary>
    private decimal GetUpgradeInteriorCost(Interior building, int stage)
    {
        if (building.CurrentStage < stage)
        {
            return (decimal)building.GetInteriorConfig().GetStage<BuildingConfig>(stage).ConstructionCost;
        }

        return 0;
    }

    private int GetUpgradeInteriorDuration(Interior building, int stage)
    {
        if (building.CurrentStage < stage)
        {
            return building.GetInteriorConfig().GetStage<BuildingConfig>(stage).ConstructionDurationInDays;
        }

        return 0;
    }

    /// <summary>
    /// Prices a sector plan: seat building for each new stage, seat type upgrades, and then roof
    /// and security on the last seat count.
    /// </summary>
    private decimal GetSectorUpgradeCost(Stadium.SectorID type, int selectedStage, int selectedRoofStage, int selectedSecurityStage, Dictionary<int, Seats> sectorStageToSeats)
    {
        decimal seatPrice = 0;
        int seatCount = 0;
        #region Sectors
        //Check if selected sector stage upgrade and seats upgrade
        //Check if selected sector stage downgrade but seats upgrade
        int currentSectorStage = userStadium.Sectors[type].CurrentStage;
        int currentRoofStage = userStadium.Sectors[type].Roofs.CurrentStage;
        int currentSecurityStage = userStadium.Sectors[type].Security.CurrentStage;
        // For a built sector with no stage growth, each planned seat entry above the stadium's
        // seat stage is charged for the full seat capacity of selectedStage at the target seat
        // type's price.
        if (currentSectorStage >= selectedStage && currentSectorStage > 0)
        {
            foreach (KeyValuePair<int, Seats> pair in sectorStageToSeats)
            {
                //Has selected a upgrade
                seatCount = GameDesignData.Stadium.SeatCapacity.GetSectorSeatCapacity(type, selectedStage);

                int currentSeatTypeStage = userStadium.Sectors[type].SeatsPerStage[pair.Key].CurrentStage;
                if (currentSeatTypeStage < pair.Value.CurrentStage)
                {
                    seatPrice += GetSeatTypeCost(seatCount, currentSeatTypeStage, pair.Value.CurrentStage);
                }
            }
        }
        //Selected for upgrade
        else
        {
            // With growth, or with an unbuilt sector, each step i to i + 1 charges the cumulative
            // seats through i + 1 at that stage's per-seat build price, plus seat type upgrades
            // for entries up to selectedStage. For example, current 0 and selected 2 with stage
            // capacities 0, 500 and 300 charges 500 seats at stage 1's price, then 800 at stage
            // 2's.
            for (int i = currentSectorStage; i < selectedStage; i++)
            {
                seatCount = GetSelectedUpgradeSeatCount(type, i, (i+1));
                seatPrice += (decimal)seatCount * GetSeatBuildCost(type, i + 1);

                foreach (KeyValuePair<int, Seats> pair in sectorStageToSeats)
                {
                    if(pair.Key <= selectedStage)
                    {
                        int currentSeatTypeStage = userStadium.Sectors[type].SeatsPerStage[pair.Key].CurrentStage;
                        if (currentSeatTypeStage < pair.Value.CurrentStage)
                        {
                            seatPrice += GetSeatTypeCost(seatCount, currentSeatTypeStage, pair.Value.CurrentStage);
                        }
                    }
                }
            }
        }
        #endregion

        // Roof and security use seatCount from the last iteration. When no iteration runs it stays
        // 0, and they add nothing.
        seatPrice += GetRoofTypeCost(seatCount, currentRoofStage, selectedRoofStage, currentSectorStage, selectedStage);

        seatPrice += GetSecurityTypeCost(seatCount, currentSecurityStage, selectedSecurityStage , currentSectorStage, selectedStage);

        return seatPrice;
    }

    /// <summary>
    /// Adds a security charge once per new sector step, each on that step's cumulative seat count.
    /// GetSecurityTypeCost receives the overall stage range, so every step is charged even when the
    /// security type itself is unchanged.
    /// </summary>
    public decimal GetTotalSecurityBuildCost(Stadium.SectorID type, int currentSectorStage, int selectedSectorStage, int currentSecurityStage, int selectedSecurityStage)
    {
        decimal addPrice = 0;

        for (int i = currentSectorStage; i < selectedSectorStage; i++)
        {
            int seatCount = GetSelectedUpgradeSeatCount(type, i, (i + 1));
            addPrice += GetSecurityTypeCost(seatCount, currentSecurityStage, selectedSecurityStage, currentSectorStage, selectedSectorStage);
        }

        return addPrice;
    }

    /// <summary>
    /// Applies the same per-step accumulation to roofs: each step is charged on its cumulative seat
    /// count.
    /// </summary>
    public decimal GetTotalRoofBuildCost(Stadium.SectorID type, int currentRoofStage, int selectedRoofStage, int currentSectorStage, int selectedSectorStage)
    {
        decimal addPrice = 0;

        for (int i = currentSectorStage; i < selectedSectorStage; i++)
        {
            int seatCount = GetSelectedUpgradeSeatCount(type, i, (i + 1));
            addPrice += GetRoofTypeCost(seatCount, currentRoofStage, selectedRoofStage, currentSectorStage, selectedSectorStage);
        }

        return addPrice;
    }

    /// <summary>
    /// Computes the seat type upgrade cost alone. With no stage change on a built sector, each
    /// entry pays only for seats constructed beyond the stadium's count at that stage, and a
    /// negative difference costs 0 through GetSeatTypeCost. Otherwise it follows the per-step rule
    /// of GetSectorUpgradeCost.
    /// </summary>
    public decimal GetTotalSeatTypeUpgradeCost(Stadium.SectorID type, int currentSectorStage, int selectedStage, Dictionary<int, Seats> sectorStageToSeats)
    {
        decimal seatPrice = 0;
        int seatCount = 0;

        if (userStadium.Sectors[type].CurrentStage == selectedStage && currentSectorStage > 0)
        {
            foreach (KeyValuePair<int, Seats> pair in sectorStageToSeats)
            {
                seatCount = pair.Value.ConstructedSeats - userStadium.Sectors[type].SeatsPerStage[pair.Key].ConstructedSeats;

                int currentSeatTypeStage = userStadium.Sectors[type].SeatsPerStage[pair.Key].CurrentStage;
                if (currentSeatTypeStage < pair.Value.CurrentStage)
                {
                    seatPrice += GetSeatTypeCost(seatCount, currentSeatTypeStage, pair.Value.CurrentStage);
                }
            }
        }
        //Selected for upgrade
        else
        {
            for (int i = currentSectorStage; i < selectedStage; i++)
            {
                seatCount = GetSelectedUpgradeSeatCount(type, i, (i + 1));

                foreach (KeyValuePair<int, Seats> pair in sectorStageToSeats)
                {
                    if (pair.Key <= selectedStage)
                    {
                        int currentSeatTypeStage = userStadium.Sectors[type].SeatsPerStage[pair.Key].CurrentStage;
                        if (currentSeatTypeStage < pair.Value.CurrentStage)
                        {
                            seatPrice += GetSeatTypeCost(seatCount, currentSeatTypeStage, pair.Value.CurrentStage);
                        }
                    }
                }
            }
        }

        return seatPrice;
    }

    /// <summary>
    /// Computes the seat building cost alone: for each step, the cumulative seats through i + 1
    /// times the per-seat price of stage i + 1.
    /// </summary>
    public decimal GetTotalSeatBuildCost(Stadium.SectorID type, int currentSectorStage, int selectedSectorStage)
    {
        decimal addPrice = 0;

        for (int i = currentSectorStage; i < selectedSectorStage; i++)
        {
            int seatCount = GetSelectedUpgradeSeatCount(type, i, (i + 1));
            addPrice += (decimal)seatCount * GetSeatBuildCost(type, i + 1);
        }

        return addPrice;
    }

    /// <summary>
    /// Returns the cumulative seat capacity of stages 0 through selectedSectorStage from
    /// GameDesignData, with currentSectorStage acting only as a floor. For example, current 3 with
    /// selected 1 is treated as 3 and sums stages 0 to 3. Stage 0 or SectorID None gives 0.
    /// </summary>
    public int GetSelectedUpgradeSeatCount(Stadium.SectorID type, int currentSectorStage, int selectedSectorStage)
    {
        int seatCount = 0;

        //selected stage cannot go negative and the unusable stage should be 0
        selectedSectorStage = selectedSectorStage < currentSectorStage ? currentSectorStage : selectedSectorStage;

        //Stage 0 or less dont have 
        if(selectedSectorStage == 0)
        {
            seatCount = 0;
        }
        else
        {
            for (int i = 0; i <= selectedSectorStage; i++)
            {
                if (type != Stadium.SectorID.None)
                {
                    seatCount += GameDesignData.Stadium.SeatCapacity.GetSectorStageSeatCapacity(type, i);
                }
            }
        }

        return seatCount;
    }

    /// <summary>
    /// A higher security type is charged per seat at its own price. With the type unchanged, new
    /// seats from sector growth pay the current type's price. A downgrade, or no growth, costs
    /// nothing.
    /// </summary>
    private decimal GetSecurityTypeCost(int seatCount, int currentSecurityStage, int securityStage, int currentSectorStage, int selectedSectorStage)
    {
        if(currentSecurityStage < securityStage)
        {
            return (decimal)(seatCount * GameDesignData.Stadium.SecurityTypes.BlockSetting[securityStage].Cost);
        } else if(currentSecurityStage == securityStage)
        {
            if(selectedSectorStage > currentSectorStage)
            {
                return (decimal)(seatCount * GameDesignData.Stadium.SecurityTypes.BlockSetting[currentSecurityStage].Cost);
            }
            return 0;
        }
        //downgrade
        return 0;
    }

    /// <summary>
    /// Applies the same per-seat rule to roofs: upgrades pay the new type, while unchanged roofs
    /// over new seats pay the current type.
    /// </summary>
    private decimal GetRoofTypeCost(int seatCount, int currentRoofStage, int roofStage, int currentSectorStage, int selectedSectorStage)
    {
        if (currentRoofStage < roofStage)
        {
            return (decimal)(seatCount * GameDesignData.Stadium.RoofTypes.BlockSetting[roofStage].Cost);
        }
        else if (currentRoofStage == roofStage)
        {
            if (selectedSectorStage > currentSectorStage)
            {
                return (decimal)(seatCount * GameDesignData.Stadium.RoofTypes.BlockSetting[currentRoofStage].Cost);
            }
            return 0;
        }
        //downgrade
        return 0;
    }

    /// <summary>
    /// Returns the per-seat build price for a stage from one of three tables, chosen by sector
    /// position. Callers pass the stage being built (i + 1), and None costs 0.
    /// </summary>
    public decimal GetSeatBuildCost(Stadium.SectorID type, int currentStage)
    {
        decimal seatPrice = 0;

        switch (type)
        {
            case Stadium.SectorID.East:
            case Stadium.SectorID.West:
                seatPrice += (decimal)GameDesignData.Stadium.SeatCapacity.InnerCurveBuildCost[currentStage];
                break;
            case Stadium.SectorID.North:
            case Stadium.SectorID.South:
                seatPrice += (decimal)GameDesignData.Stadium.SeatCapacity.StandBuildCost[currentStage];
                break;
            case Stadium.SectorID.NorthEast:
            case Stadium.SectorID.NorthWest:
            case Stadium.SectorID.SouthEast:
            case Stadium.SectorID.SouthWest:
                seatPrice += (decimal)GameDesignData.Stadium.SeatCapacity.OuterCurveBuildCost[currentStage];
                break;
            case Stadium.SectorID.None:
                break;
        }

        return seatPrice;
    }

    /// <summary>
    /// Only upgrades cost anything. A negative seat count, such as a reduced ConstructedSeats
    /// difference, yields 0.
    /// </summary>
    public decimal GetSeatTypeCost(int seatCount, int currentSeatStage, int targetSeatStage)
    {
        if (currentSeatStage < targetSeatStage)
        {
            if(seatCount < 0)
            { 
                return 0;
            }
            return (decimal)(seatCount * GameDesignData.Stadium.SeatTypes.BlockSetting[targetSeatStage].Cost);
        }

        return 0;
    }

    /// <summary>
    /// Sector time adds the stage building, a roof upgrade and a security upgrade, plus only the
    /// longest seat type upgrade. For example, stage time 20, roof 5, security 3 and seat types
    /// taking 7 and 4 give 20 + 5 + 3 + 7 = 35. A target stage of 0 returns 0 early.
    /// </summary>
    private int GetSectorConstructionTime(Stadium.SectorID type, int currentStage, int targetStage, Dictionary<int, Seats> sectorSeats, int roofStage, int securityStage)
    {
        int constructionTime = 0;
        if (targetStage == 0)
        {
            return constructionTime;
        }

        constructionTime += GetSectorStageUpgradeTime(type, currentStage, targetStage);

        // Roof and security time is added only for a nonzero target above the stadium's current
        // stage.
        if (roofStage != 0)
        {
            if(userStadium.Sectors[type].Roofs.CurrentStage < roofStage)
            {
                constructionTime += GetRoofConstructionTime(roofStage);
            }
        }

        if (securityStage != 0)
        {
            if (userStadium.Sectors[type].Security.CurrentStage < securityStage)
            {
                constructionTime += GetSecurityConstructionTime(securityStage);
            }
        }

        constructionTime += GetTotalSeatTypeConstructionTime(type, sectorSeats);

        return constructionTime;
    }

    /// <summary>
    /// Takes the longest duration among entries whose planned seat stage exceeds the stadium's.
    /// Entries planned at stage 0 are skipped.
    /// </summary>
    public int GetTotalSeatTypeConstructionTime(Stadium.SectorID type, Dictionary<int, Seats> sectorSeats)
    {
        int seatConstructionTime = 0;

        foreach(KeyValuePair<int,Seats> seat in sectorSeats)
        {
            if (seat.Value.CurrentStage == 0)
            {
                continue;
            }
            if (userStadium.Sectors[type].SeatsPerStage[seat.Key].CurrentStage < seat.Value.CurrentStage)
            {
                seatConstructionTime = seatConstructionTime < GetSeatTypeConstructionTime(seat.Value.CurrentStage) ?
                    GetSeatTypeConstructionTime(seat.Value.CurrentStage) : seatConstructionTime;
            }
        }

        return seatConstructionTime;
    }

    /// <summary>
    /// Sums the build time of each new stage, from currentStage + 1 through targetStage.
    /// </summary>
    public int GetSectorStageUpgradeTime(Stadium.SectorID type, int currentStage, int targetStage)
    {
        int constructionTime = 0;
        if (targetStage == 0)
        {
            return constructionTime;
        }

        for (int i = currentStage; i < targetStage; i++)
        {
            if (i != targetStage)
            {
                constructionTime += GetSeatsConstructionTime(type, i + 1);
            }
        }

        return constructionTime;
    }

    private int GetSeatsConstructionTime(Stadium.SectorID type, int currentStage)
    {
        // A stage below 1 or SectorID None has no build time.
        if (type == Stadium.SectorID.None || currentStage - 1 < 0)
        {
            return 0;
        }

        return GameDesignData.Stadium.SeatCapacity.GetBuildTime(type, currentStage);
    }

    /// <summary>
    /// These lookups index BlockSetting by stage, so the stage must lie within each table.
    /// </summary>
    public int GetRoofConstructionTime(int roofStage)
    {
        return GameDesignData.Stadium.RoofTypes.BlockSetting[roofStage].ConstructionDuration;
    }

    public int GetSecurityConstructionTime(int securityStage)
    {
        return GameDesignData.Stadium.SecurityTypes.BlockSetting[securityStage].ConstructionDuration;
    }

    private int GetSeatTypeConstructionTime(int seatStage)
    {
        return GameDesignData.Stadium.SeatTypes.BlockSetting[seatStage].ConstructionDuration;
    }

    /// <summary>
    /// Runs a finance check for the summed cost. Every outcome, ViolateOverdraft included, is given
    /// the same success and cancel actions. Query collection starts before the popup, and both
    /// actions stop it and execute the queued queries.
    /// </summary>
    private void CheckUpgradePurchase(decimal upgradeCost)
    {
        FinancesPurchaseCheckData period = new FinancesPurchaseCheckData("Stadium", upgradeCost, FinanceManager.BookingType.Stadium);

        System.Action onSuccessAction = new System.Action(() => {
            // Scheduling must come before InitializeGUI, since it iterates the current rows; the
            // rebuild then reads the new scheduled targets to lock dropdowns and reset the costs.
            ScheduleUpgrade();

            InitializeGUI();

            GameManager.Instance.StopDBCollectAndExecuteQueries();
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        System.Action onCancleAction = new System.Action(() => {
            GameManager.Instance.StopDBCollectAndExecuteQueries();
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        period.AddData(FinanceManager.Purchase.Possible, onSuccessAction, onCancleAction, "", "");
        period.AddData(FinanceManager.Purchase.WithCredit, onSuccessAction, onCancleAction, "", "");
        period.AddData(FinanceManager.Purchase.WithOverdraft, onSuccessAction, onCancleAction, "", "");
        period.AddData(FinanceManager.Purchase.ViolateOverdraft, onSuccessAction, onCancleAction, "", "");

        GameManager.Instance.StartDBCollectQueries();
        GameManager.Instance.Finances.CheckPurchaseWithPopUp(upgradeCost, period, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.DespawnThenAct);
    }

    private void ScheduleUpgrade()
    {
        // Hands every row's selection to the stadium upgrader. Buildings and interiors are
        // scheduled when selected above current, with the duration taken from their config. A
        // sector row may schedule a stage, seat, roof and security upgrade, each using the row's
        // total ConstructionTime.
        foreach (PlannerTableRow lib in DropDownToRow.Values)
        {
            if(lib.Building != null && lib.Building.CurrentStage < lib.SelectedStage)
            {
                stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Building.BuildingID, new StadiumUpgrade(lib.SelectedStage, GetUpgradeDuration(lib.Building, lib.SelectedStage)));
                stadiumMgr.stadiumSceneManager?.ShowSetBuildings(userStadium);
            }
            else
            if (lib.Interior != null && lib.Interior.CurrentStage < lib.SelectedStage)
            {
                stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Interior.InteriorID, new StadiumUpgrade(lib.SelectedStage, GetUpgradeInteriorDuration(lib.Interior, lib.SelectedStage)));
            }
            else if (lib.Sector != null)
            {
                //if starts new building
                if (lib.Sector.CurrentStage < lib.SelectedStage && lib.Sector.IsUpgrading == false)
                {
                    // A new sector stage is scheduled only when the sector is not already
                    // upgrading.
                    stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Sector.SectorID, Stadium.SectorComponentID.Sector, new StadiumUpgrade(lib.SelectedStage, lib.ConstructionTime));
                }

                //Handle seats
                foreach (KeyValuePair<int, Seats> kvp in lib.SectorStageToSelectedSeats)
                {
                    //Selected an upgrade
                    if (kvp.Value.CurrentStage != 0 && kvp.Key <= lib.SelectedStage && kvp.Key > lib.Sector.CurrentStage && lib.Sector.CurrentStage < lib.SelectedStage)
                    {
                        // The second seat condition is only checked when this one does not match,
                        // so each entry schedules at most one seat upgrade.
                        stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Sector.SectorID, Stadium.SectorComponentID.Seats, new SeatUpgrade(kvp.Value.CurrentStage, lib.ConstructionTime, lib.Sector.GetSectorStageSeatCapacity(kvp.Key), lib.SelectedStage));
                    }
                    //Seats are selected for upgrade 
                    else if (kvp.Key <= lib.SelectedStage && kvp.Value.CurrentStage > lib.Sector.SeatsPerStage[lib.SelectedStage].CurrentStage)
                    {
                        // The second case covers any stage up to the selected one whose planned
                        // seat type exceeds the stadium's seat stage at the selected stage.
                        stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Sector.SectorID, Stadium.SectorComponentID.Seats, new SeatUpgrade(kvp.Value.CurrentStage, lib.ConstructionTime, lib.Sector.GetSectorStageSeatCapacity(kvp.Key), lib.SelectedStage));
                    }
                }

                //Handle roof
                if (lib.SelectedRoofStage > lib.Sector.Roofs.CurrentStage)
                {
                    stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Sector.SectorID, Stadium.SectorComponentID.Roofs, new StadiumUpgrade(lib.SelectedRoofStage, lib.ConstructionTime));
                }

                //Handle security
                if (lib.SelectedSecurityStage > lib.Sector.Security.CurrentStage)
                {
                    stadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(lib.Sector.SectorID, Stadium.SectorComponentID.Security, new StadiumUpgrade(lib.SelectedSecurityStage, lib.ConstructionTime));
                }
            }
        }
    }

    /// <summary>
    /// Remaining time is the sum of all scheduled durations; 10 and 5 give 15.
    /// </summary>
    private int GetAllScheduledUpgradesForBuilding(Stadium.BuildingID type)
    {
        List<StadiumUpgrade> scheduledUpgrades;
        int returnValue = 0;
        scheduledUpgrades = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(type);
        if (scheduledUpgrades != null && scheduledUpgrades.Count > 0)
        {
            for (int i = 0; i < scheduledUpgrades.Count; i++)
            {
                returnValue += scheduledUpgrades[i].UpgradeDuration;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// The sector component overload takes the longest duration instead of the sum; 10 and 5 give
    /// 10.
    /// </summary>
    private int GetAllScheduledUpgradesForBuilding(Stadium.SectorID type, Stadium.SectorComponentID sectorComponentID)
    {
        List<StadiumUpgrade> scheduledUpgrades;
        int returnValue = 0;
        scheduledUpgrades = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(type, sectorComponentID);
        if (scheduledUpgrades != null && scheduledUpgrades.Count > 0)
        {
            for (int i = 0; i < scheduledUpgrades.Count; i++)
            {
                returnValue = Mathf.Max(returnValue, scheduledUpgrades[i].UpgradeDuration);
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Interiors sum scheduled durations the same way buildings do.
    /// </summary>
    private int GetAllScheduledUpgradesForInteroir(Stadium.InteriorID type)
    {
        List<StadiumUpgrade> scheduledUpgrades;
        int returnValue = 0;
        scheduledUpgrades = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(type);

        if (scheduledUpgrades != null && scheduledUpgrades.Count > 0)
        {
            for (int i = 0; i < scheduledUpgrades.Count; i++)
            {
                returnValue += scheduledUpgrades[i].UpgradeDuration;
            }
        }

        return returnValue;
    }

    private void UpdateStadiumMeshDisplay(PlannerTableRow row)
    {
        // Requires a sector row. It refreshes the sector mesh and roof for the row, and the guard
        // walls from the whole sectorToSelectedStage map.
        stadiumMgr.stadiumSceneManager?.PreviewSector(row.Sector, row.Sector.SectorID, row.SelectedStage);
        stadiumMgr.stadiumSceneManager?.PreviewRoofDisplay(row.SelectedStage, row.Sector.SectorID, row.SelectedRoofStage);
        stadiumMgr.stadiumSceneManager?.GuardWallDisplayer.UpdateGuardWallDisplayForPreview(sectorToSelectedStage, true);
    }

    private void SetDropDownInteractivity(PlannerTableRow lib, int selectedStage)
    {
        // For an unbuilt sector with stage 0 chosen, the sub-dropdowns are locked and reset to
        // index 0 unless an upgrade is running. The reset does not notify, so the row's selected
        // seat, roof and security stages are left unchanged. Otherwise the sub-dropdowns are
        // locked only while the sector upgrades.
        if (lib.Sector.CurrentStage == 0 && selectedStage == 0)
        {
            if (!lib.Sector.IsUpgrading)
            {
                lib.SeatDropDown.SetValueWithoutNotify(0);
                lib.RoofDropDown.SetValueWithoutNotify(0);
                lib.SecurityDropDown.SetValueWithoutNotify(0);
            }
            lib.SeatDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
            lib.RoofDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
            lib.SecurityDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
        }
        else
        {
            if (lib.Sector.IsUpgrading)
            {
                lib.SeatDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
                lib.RoofDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
                lib.SecurityDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(false);
            }
            else
            {
                lib.SeatDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(true);
                lib.RoofDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(true);
                lib.SecurityDropDown.GetComponent<DropdownHelper>().SetDropdownInteractable(true);
            }
        }
    }
}
