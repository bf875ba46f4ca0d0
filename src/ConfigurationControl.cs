/*
 * Keeps at most one configuration popup open, for a building, sector or interior of the user's
 * stadium. The ViaID methods switch the planner state and invoke the click of the planner row
 * mapped to that item. The Spawn methods despawn any open popup, spawn the matching prefab, hand
 * it the planner GUI and remember the item while clearing the other two. UpdateConfigurator
 * rebuilds the popup for the remembered item. The Update methods push a stage change into the open
 * popup only when it shows that item.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using StadiumSpace;

public class ConfigurationControl : MonoBehaviour
{
    [SerializeField]
    private GameObject BuildingConfiguratorPrefab = null;
    [SerializeField]
    private GameObject SectorConfiguratorPrefab = null;
    [SerializeField]
    private GameObject InteriorConfiguratorPrefab = null;

    [SerializeField]
    private PlannerGUI plannerGUI = null;
    [SerializeField]
    private PlannerStateControl plannerStateControl = null;

    /// <summary>
    /// Non-null while a popup spawned here is open; a spawn checks it to decide whether to despawn
    /// first.
    /// </summary>
    private GameObject currentConfigurationWindow = null;

    private StadiumConfigurationGUI buildingConfigurator = null;
    private SectorConfigurationGUI sectorConfigurator = null;
    private InteriorConfigurationGUI interiorConfigurator = null;

    /// <summary>
    /// Only the item on show stays set after a spawn. UpdateConfigurator checks the three in
    /// building, sector, interior order.
    /// </summary>
    private Building currentBuilding = null;
    private Sector currentSector = null;
    private Interior currentInterior = null;

    private Stadium userStadium;



	private void Awake()
	{
        // The ViaID lookups read this field, so they need Awake to have run.
        userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
    }

	public void SpawnBuildingConfiguratorViaID(int id)
    {
        plannerStateControl.ActivateState(PlannerStateControl.PlannerStates.Buildings);
        // The int is cast to Stadium.BuildingID and mapped to the building, then to a dropdown
        // index and its row. That row's button click is then invoked as if pressed.
        plannerGUI.DropDownToRow[plannerGUI.BuildingToDropDown[userStadium.Buildings[(Stadium.BuildingID)id]]].Button.onClick.Invoke();
    }

    public void SpawnSectorConfiguratorViaID(int id)
    {
        plannerStateControl.ActivateState(PlannerStateControl.PlannerStates.Blocks);
        plannerGUI.DropDownToRow[plannerGUI.SectorToDropDown[userStadium.Sectors[(Stadium.SectorID)id]]].Button.onClick.Invoke();
    }

    public void SpawnInteriorConfiguratorViaID(int id)
    {
        plannerStateControl.ActivateState(PlannerStateControl.PlannerStates.Interior);
        plannerGUI.DropDownToRow[plannerGUI.InteriorToDropDown[userStadium.Interior[(Stadium.InteriorID)id]]].Button.onClick.Invoke();
    }

    public void SpawnBuildingConfigurator(Building building)
    {
        if (currentConfigurationWindow != null)
        {
            // The open popup is despawned before the new one spawns, and the other two items are
            // forgotten so that only the building is remembered.
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
            currentConfigurationWindow = null;
            currentSector = null;
            currentInterior = null;
        }

        currentConfigurationWindow = GUIManager.Instance.PopUpMgr.SpawnPopUp(BuildingConfiguratorPrefab);
        buildingConfigurator = currentConfigurationWindow.GetComponent<StadiumConfigurationGUI>();

        buildingConfigurator.PlannerGUI = plannerGUI;
        buildingConfigurator.SetUpBuildingPopUp(building);

        currentBuilding = building;
    }

    public void SpawnSectorConfigurator(Sector sector)
    {
        if (currentConfigurationWindow != null)
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
            currentConfigurationWindow = null;
            currentBuilding = null;
            currentInterior = null;
        }

        currentConfigurationWindow = GUIManager.Instance.PopUpMgr.SpawnPopUp(SectorConfiguratorPrefab);
        sectorConfigurator = currentConfigurationWindow.GetComponent<SectorConfigurationGUI>();

        sectorConfigurator.PlannerGUI = plannerGUI;
        sectorConfigurator.SetUpSectorPopUp(sector);

        currentSector = sector;
    }

    public void SpawnInteriorConfigurator(Interior interior)
    {
        if (currentConfigurationWindow != null)
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
            currentConfigurationWindow = null;
            currentSector = null;
            currentBuilding = null;
        }

        currentConfigurationWindow = GUIManager.Instance.PopUpMgr.SpawnPopUp(InteriorConfiguratorPrefab);
        interiorConfigurator = currentConfigurationWindow.GetComponent<InteriorConfigurationGUI>();

        interiorConfigurator.PlannerGUI = plannerGUI;
        interiorConfigurator.SetUpInteriorPopUp(interior);

        currentInterior = interior;
    }

    public void UpdateConfigurator()
    {
        if (currentBuilding != null)
        {
            // Respawning rebuilds the popup from the item's current data.
            SpawnBuildingConfigurator(currentBuilding);
        }
        else if (currentSector != null)
        {
            SpawnSectorConfigurator(currentSector);
        }
        else if (currentInterior != null)
        {
            SpawnInteriorConfigurator(currentInterior);
        }
    }

    public void UpdateBuildingBuyButtons(Building building, int stage)
    {
        // Presses the stage's buy button only for the building on show, and only when that stage's
        // undo button is not already the selected one, so a repeated call does not click again.
        // stage must index both button lists.
        if (building == currentBuilding && buildingConfigurator.CurrentSelectedForBuy != buildingConfigurator.UndoButtons[stage])
        {
            buildingConfigurator.BuyButtons[stage].onClick.Invoke();
        }
    }

    public void UpdateInteriorBuyButtons(Interior interior, int stage)
    {
        if (interior == currentInterior && interiorConfigurator.CurrentSelectedForBuy != interiorConfigurator.UndoButtons[stage])
        {
            // Same rule as for buildings, applied to the interior popup's buy and undo buttons.
            interiorConfigurator.BuyButtons[stage].onClick.Invoke();
        }
    }

    public void UpdateDropDown(Sector sector, Stadium.SectorComponentID type, int stage)
    {
        // Writes the dropdown only when this sector is on show and its value differs from stage.
        if (sector == currentSector && sectorConfigurator.SectorComponentToRowLib[type].DropDown.value != stage)
        {
            sectorConfigurator.SectorComponentToRowLib[type].DropDown.value = stage;
        }
    }
}
