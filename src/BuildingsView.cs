/*
 * Runs the stadium buildings screen. It keeps a selected building, with null meaning the overview,
 * and a previewed stage, and steps both with GUI buttons. It moves the stadium camera to the
 * matching anchor from a spawned BuildingsCameras object and fills the upgrade and renovation
 * panels from the building's configs. Start spawns the anchors and runs InitializeGUI, which sets
 * userStadium, before the scene's buildings are shown. Upgrades go through a finance popup whose
 * accepted outcome queues them, while renovations book their cost at once and queue directly, and
 * each change ends with UpdateGUI re-reading the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using StadiumSpace;

public class BuildingsView : MonoBehaviour
{
    #region Fields

    [SerializeField] private BuildingsGUI BuildingsInterface;
    [SerializeField] private BuildingsUpgradeGUI UpgradeInterface;
    [SerializeField] private BuildingsRenovateGUI RenovateInterface;

    [SerializeField] private GameObject UpgradeMenu = null;
    [SerializeField] private GameObject RenovateMenu = null;

    [SerializeField] private GameObject BuildingsCameraPositions = null;
    [SerializeField] private Transform StadiumCam = null;

    /// <summary>
    /// Normalized viewport packed as x, y, width, height. The default covers the whole screen
    /// except the top thousandth.
    /// </summary>
    [SerializeField]
    private Vector4 ViewportRectFullscreen = new Vector4(0f, 0f, 1f, 0.999f);

	/// <summary>
	/// Windowed viewport as x, y, width, height. The default spans 0.14 to 0.86 horizontally and
	/// 0.04 to 0.92 vertically.
	/// </summary>
	[SerializeField]
	private Vector4 ViewportRectWindow = new Vector4(0.14f, 0.04f, 0.72f, 0.88f);

    private Stadium userStadium;

    /// <summary>
    /// Null means the overview is selected. The cost and duration methods dereference this field,
    /// so they need a building.
    /// </summary>
    private Building currentBuilding;
    /// <summary>
    /// Stage shown in the upgrade panel. It resets to the building's current stage on each
    /// selection change and is stepped between 0 and MaxStage.
    /// </summary>
    private int BuildingStage;

    /// <summary>
    /// Tracks the current viewport so the dev key in Update can toggle it.
    /// </summary>
    private bool camFullscreenStatus = false;

    private BuildingsCameras camPositions;
    #endregion

    #region Public Functions
    /// <summary>
    /// Jumps straight to a building by numeric ID. The int is cast to Stadium.BuildingID and must
    /// be a key of the stadium's buildings, and userStadium is only set once Start has run.
    /// </summary>
    public void GoToBuilding(int BuildingID) 
    {
        currentBuilding = userStadium.Buildings[(Stadium.BuildingID)BuildingID];
		CheckRenovationButtonVisibility(currentBuilding);
        CheckUpgradeButtonVisibility(currentBuilding);
		BuildingStage = currentBuilding.CurrentStage;
		HideSubMenues();
		// The camera moves after BuildingStage is synced, because the anchor depends on the stage.
		SetCameraPosition();
		UpdateGUI();
    }
    #endregion

    #region Initializing Functions

    private void Start ()
    {
        // The anchors are spawned as a separate object, which OnDestroy removes together with this
        // view.
        camPositions = Instantiate(BuildingsCameraPositions).GetComponent<BuildingsCameras>();

		InitializeGUI();

        GameManager.Instance.StadiumMgr.stadiumSceneManager?.ShowSetBuildings(userStadium);

        // The view starts in windowed mode.
        SetCameraFullscreen(false);
	}

    private void Update()
    {
        // The dev key switches between the fullscreen and windowed viewports.
        if (DevKeyBoardChecks.BuildingsViewFullScreenSwitch() == true)
        {
            SetCameraFullscreen(!camFullscreenStatus);
        }
    }

	private void OnDestroy() 
    {
        if (camPositions != null)
        {
            Destroy(camPositions.gameObject);
        }
    }

    private void SetCameraPosition(float? duration = null) 
    {
        Transform cameraPosition;

        if (currentBuilding == null) 
        {
            cameraPosition = camPositions.GetCameraPosition(Stadium.BuildingID.None, -1);
        }
        else 
        {
            // Anchors are indexed by stage minus one, floored at 0. Stages 0 and 1 both use anchor
            // 0, and stage 3 uses anchor 2.
            cameraPosition = camPositions.GetCameraPosition(currentBuilding.BuildingID, Mathf.Max(BuildingStage-1, 0));
        }

        // The camera is parented to the anchor before the move starts, so it moves with the
        // anchor's transform afterwards.
        StadiumCam.parent = cameraPosition;
        
        // Without a duration the mover's own default is used; InitializeGUI passes 0.
        if (duration != null) 
        {
			StadiumCam.GetComponent<CameraMovementPerformer>().MoveTo(cameraPosition, (float)duration);
		}
        else 
        {
            StadiumCam.GetComponent<CameraMovementPerformer>().MoveTo(cameraPosition);
        }

    }

	private void SetCameraFullscreen(bool status)
	{
		if(status == true)
		{
			StadiumCam.GetComponent<Camera>().rect = 
				new Rect(  ViewportRectFullscreen.x,
							 ViewportRectFullscreen.y,
							 ViewportRectFullscreen.z,
							 ViewportRectFullscreen.w);
        }
		else
		{
			StadiumCam.GetComponent<Camera>().rect =
				new Rect(ViewportRectWindow.x,
							 ViewportRectWindow.y,
							 ViewportRectWindow.z,
							 ViewportRectWindow.w);
		}

        camFullscreenStatus = status;

	}

	private void InitializeGUI()
    {
        // userStadium has to be set here before any listener or UpdateGUI reads it.
        userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        
        BuildingsInterface.BtnPreviousBuilding.onClick.AddListener(delegate 
        { 
            UpdateBuildingSelection(-1);

            UpdateGUI();
        });

        BuildingsInterface.BtnNextBuilding.onClick.AddListener(delegate 
        { 
            UpdateBuildingSelection(1);

            UpdateGUI(); 
        });

        BuildingsInterface.BtnUpgrade.onClick.AddListener(delegate
        {
            UpdateSubMenuDisplay(true);
        });

        BuildingsInterface.BtnRenovate.onClick.AddListener(delegate
        {
            UpdateSubMenuDisplay(false);
        });

        // The stage arrows move the camera too, since the anchor depends on BuildingStage.
        UpgradeInterface.BtnPreviousStage.onClick.AddListener(delegate 
        { 
            UpdateBuildingStage(-1); 
            SetCameraPosition();
            UpdateGUI();
        });

        UpgradeInterface.BtnNextStage.onClick.AddListener(delegate 
        { 
            UpdateBuildingStage(1); 
            SetCameraPosition();
            UpdateGUI();
        });

        // UpdateGUI runs right after the popup is requested, and again from the popup's action
        // once an outcome is accepted.
        UpgradeInterface.BtnUpgrade.onClick.AddListener(delegate 
        { 
            TryScheduleUpgrade(); 
            UpdateGUI();
        });

        // The menu is open when its cancel button is pressed, so the toggle closes it.
        UpgradeInterface.BtnCancel.onClick.AddListener(delegate 
        { 
            UpdateSubMenuDisplay(true);
        });

        // Renovation skips the finance popup; ScheduleRenovation books its cost directly.
        RenovateInterface.BtnRenovate.onClick.AddListener(delegate { ScheduleRenovation(); UpdateGUI(); });
        RenovateInterface.BtnCancel.onClick.AddListener(delegate { UpdateSubMenuDisplay(false); });

        UpdateGUI();
        SetCameraPosition(0f);

        // With no building selected there is no stage to sync.
        if(currentBuilding == null)
		{
			return;
		}

        if (userStadium.Buildings.ContainsKey(currentBuilding.BuildingID))
        {
            BuildingStage = currentBuilding.CurrentStage;
        }
    }

    private void UpdateGUI()
    {
        if (currentBuilding == null)
        {
            BuildingsInterface.TxtSelectedBuilding.text = "Overview";
            CheckUpgradeButtonVisibility(null);
            CheckRenovationButtonVisibility(null);
            return;
        }

        // A building missing from the stadium's collection leaves the panel as it is.
        if (userStadium.Buildings.ContainsKey(currentBuilding.BuildingID) == false)
        {
            return;
        }

        BuildingsInterface.TxtSelectedBuilding.text = SettingsService.Localization.GetLocalizedValue(currentBuilding.BuildingID.GetLocalizationKey(), LocalizationManager.Category.Words);
        BuildingsInterface.TxtBuildingEffect.text = BonusText();
        BuildingsInterface.TxtQualityValue.text = GetQualityString(currentBuilding);

        CheckRenovationButtonVisibility(currentBuilding);

		// Adds up the days of every upgrade queued for this building. Queued upgrades of 10 and 5
		// days give 15 and switch the panels to their in-progress mode, while 0 means nothing is
		// queued.
		int scheduledUpgradeDuration = GetAllScheduledUpgradesForBuilding(currentBuilding.BuildingID);

        var builingConfigContainer = currentBuilding.ConfigContainer;

        if (scheduledUpgradeDuration == 0)
        {
            UpdateGUIForUpgradePlanning(builingConfigContainer);
        }
        else
        {
            UpdateGUIDuringUpgrade(builingConfigContainer, scheduledUpgradeDuration);
        }
    }

	private void UpdateGUIForUpgradePlanning(BuildingsConfigContainer container)
	{
		SetUpgradeMenuButtonVisibility(true);
		UpgradeInterface.BtnUpgrade.interactable = true;
		RenovateInterface.BtnRenovate.interactable = true;

        // Shows the previewed stage in the scene while planning.
        GameManager.Instance.StadiumMgr.stadiumSceneManager?.PreviewBuilding(currentBuilding.BuildingID, BuildingStage);

		UpgradeInterface.TxtStageValue.text = SettingsService.Localization.GetLocalizedValue(container.GetBuildingConfig<BuildingConfig>(BuildingStage).BuildingLocaKey, LocalizationManager.Category.Words);

		// A stage at or below the current one cannot be bought. With CurrentStage 2, stages 0 to 2
		// show dashes and disable the button, while stage 3 shows that stage's cost and duration.
		if (BuildingStage <= currentBuilding.CurrentStage)
		{
			UpgradeInterface.TxtCostValue.text = " - ";
			UpgradeInterface.TxtDuration.text = " - ";
			UpgradeInterface.BtnUpgrade.interactable = false;
		}
		else
		{
			UpgradeInterface.TxtCostValue.text = GUIUtilities.ConvertDecimalToString(GetUpgradeCost(), 0);
			UpgradeInterface.TxtDuration.text = GetUpgradeDuration().ToString() + " " + SettingsService.Localization.GetLocalizedValue("Days", LocalizationManager.Category.Words);
		}

		// Renovation always restores the building to 100 %.
		RenovateInterface.TxtQualityValue.text = "100 %";
		RenovateInterface.TxtCostValue.text = GUIUtilities.ConvertDecimalToString(GetRenovationCost(), 0);
		RenovateInterface.TxtDurationValue.text = GetRenovationDuration().ToString() + " " + SettingsService.Localization.GetLocalizedValue("Days", LocalizationManager.Category.Words);
	}

	private void UpdateGUIDuringUpgrade(BuildingsConfigContainer container,int scheduledUpgradeDuration)
	{
		// The stage arrows are hidden while an upgrade is queued, so BuildingStage stays where it
		// was.
		SetUpgradeMenuButtonVisibility(false);
		UpgradeInterface.BtnUpgrade.interactable = false;
		RenovateInterface.BtnRenovate.interactable = false;

		UpgradeInterface.TxtStageValue.text = SettingsService.Localization.GetLocalizedValue(container.GetBuildingConfig<BuildingConfig>(BuildingStage).BuildingLocaKey, LocalizationManager.Category.Words);
		UpgradeInterface.TxtCostValue.text = " - ";
		UpgradeInterface.TxtDuration.text = scheduledUpgradeDuration.ToString() + " " + SettingsService.Localization.GetLocalizedValue("DaysRemain", LocalizationManager.Category.Words);

		RenovateInterface.TxtCostValue.text = " - ";
		RenovateInterface.TxtDurationValue.text = " - ";
	}

	private string GetQualityString(Building building)
	{
		// Stage 0 has no quality to show; otherwise Decay is displayed as the percentage.
		if (building.CurrentStage == 0)
        {
            return " - ";
        }
        else
        {
            return building.Decay.ToString() + " %";
		}
	}

	private void SetUpgradeMenuButtonVisibility(bool status)
	{
		// Hides or shows the arrows' parent containers, not just the buttons.
		UpgradeInterface.BtnPreviousStage.transform.parent.gameObject.SetActive(status);
		UpgradeInterface.BtnNextStage.transform.parent.gameObject.SetActive(status);
	}

	private void CheckRenovationButtonVisibility(Building building)
    {        
        if (building != null)
        {
            // Renovation is disabled when Decay is 100 or the building is at stage 0.
            if (building.Decay == 100 || building.CurrentStage == 0)
            {
                BuildingsInterface.BtnRenovate.interactable = false;
            }
            else
            {
                BuildingsInterface.BtnRenovate.interactable = true;
            }
        }

        // for overview selected
        else
        {
            BuildingsInterface.BtnRenovate.interactable = false;
        }
	}

    private void CheckUpgradeButtonVisibility(Building building) 
    {
        if (building != null)
        {
			// Any selected building enables the upgrade menu button. Whether a stage can actually
			// be bought is decided inside the upgrade panel.
			BuildingsInterface.BtnUpgrade.interactable = true;
		}
        else
        {
			BuildingsInterface.BtnUpgrade.interactable = false;
        }
    }

	private void TryScheduleUpgrade()
    {
        decimal UpgradeCost = GetUpgradeCost();
		CheckUpgradePurchase(UpgradeCost);
    }

	#endregion

    #region GUI Interaction Functions

	private void CheckUpgradePurchase(decimal UpgradeCost)
	{
		FinancesPurchaseCheckData upgradeCheck = new FinancesPurchaseCheckData((LocalizableWordWithParameter)"Test",
																				UpgradeCost,
																				FinanceManager.BookingType.Stadium);

		// Runs for an accepted purchase: it queues the upgrade and refreshes the panel.
		Action additionalActionStarting = () =>	{	ScheduleUpgrade();
													UpdateGUI();
		};

		Action additionalActionCancel = () => { GameManager.Instance.StopDBCollectAndExecuteQueries(); };

		// Each of the four outcomes gets the start action combined with the cancel action, so
		// StopDBCollectAndExecuteQueries runs after scheduling. The second argument runs only that
		// stop, so the collection opened below is closed either way.
		upgradeCheck.AddData(FinanceManager.Purchase.Possible,				additionalActionStarting + additionalActionCancel, additionalActionCancel);
		upgradeCheck.AddData(FinanceManager.Purchase.WithCredit,			additionalActionStarting + additionalActionCancel, additionalActionCancel);
		upgradeCheck.AddData(FinanceManager.Purchase.WithOverdraft,			additionalActionStarting + additionalActionCancel, additionalActionCancel);
		upgradeCheck.AddData(FinanceManager.Purchase.ViolateOverdraft,		additionalActionStarting + additionalActionCancel, additionalActionCancel);

		// Query collection starts before the popup, and the actions registered above end it.
		GameManager.Instance.StartDBCollectQueries();
		GameManager.Instance.Finances.CheckPurchaseWithPopUp(	UpgradeCost,
																upgradeCheck,
																PopUpManager.DisplayOption.None,
																PopUpManager.CallOrder.ActThenDespawn);
	}

	private void ScheduleUpgrade()
	{
		// Queues an upgrade to the previewed stage with that stage's duration, then shows the
		// scene buildings again.
		GameManager.Instance.StadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(currentBuilding.BuildingID, new StadiumUpgrade(BuildingStage, GetUpgradeDuration()));

        GameManager.Instance.StadiumMgr.stadiumSceneManager?.ShowSetBuildings(userStadium);
    }

	private void ScheduleRenovation()
    {
        // The renovation cost is booked immediately, before anything is queued.
        SubtractCost(false);

        // A renovation is queued as an upgrade to the building's current stage that lasts the
        // renovation duration.
        GameManager.Instance.StadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(currentBuilding.BuildingID, new StadiumUpgrade(currentBuilding.CurrentStage, GetRenovationDuration()));

        GameManager.Instance.StadiumMgr.stadiumSceneManager?.ShowSetBuildings(userStadium);
    }

    private void SubtractCost(bool isUpgrade)
    {
        if(isUpgrade == true)
		{
			// Each booking is stamped with the calendar's current date.
			GameManager.Instance.Finances.ExecuteCost((LocalizableWordWithParameter)"StadiumUpgrade", GetUpgradeCost(), FinanceManager.BookingType.Stadium, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
        }
        else
		{
			GameManager.Instance.Finances.ExecuteCost((LocalizableWordWithParameter)"StadiumRenovation", GetRenovationCost(), FinanceManager.BookingType.Stadium, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
		}
    }

    private int GetAllScheduledUpgradesForBuilding(Stadium.BuildingID type)
	{
		int scheduledUpgradeDuration = 0;

		List<StadiumUpgrade> upgradesInList = GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(type);

		// A missing or empty list gives 0.
		if (upgradesInList != null && upgradesInList.Count > 0)
        {
			for (int eachPlannedUpgrade = 0; eachPlannedUpgrade < upgradesInList.Count; eachPlannedUpgrade++)
			{
				scheduledUpgradeDuration += upgradesInList[eachPlannedUpgrade].UpgradeDuration;
			}
		}

		return scheduledUpgradeDuration;
	}

	private void UpdateBuildingSelection(int direction) 
    {
        // Stepping starts from BuildingID.None's value for the overview; a result of 0 is treated
        // as the overview below.
        Stadium.BuildingID building = currentBuilding == null ? Stadium.BuildingID.None : currentBuilding.BuildingID;

        // The result is clamped to 0 through BuildingCount-1 without wrapping. Next on the last
        // building stays put, and previous on 0 stays on the overview.
        int selection = UpdateSelection(direction, Stadium.BuildingCount - 1, (int)building);

        // Index 4 is stepped over in the direction of travel: forward from 3 lands on 5, and back
        // from 5 lands on 3.
        if(selection == 4)
		{
			selection = SkipTrain(selection, direction);
        }

        if(selection == 0) //No Building selected
        {
            currentBuilding = null;
            HideSubMenues();
		}
        else
        {
            // The index is cast back to Stadium.BuildingID and must be a key of the stadium's
            // buildings.
            currentBuilding = userStadium.Buildings[(Stadium.BuildingID)selection];
            CheckRenovationButtonVisibility(currentBuilding);
            CheckUpgradeButtonVisibility(currentBuilding);
            BuildingStage = currentBuilding.CurrentStage;
            HideSubMenues();
        }

        SetCameraPosition();
    }

    private int SkipTrain(int nextBuilding, int direction)
	{
		return nextBuilding + direction;
    }

	private void UpdateBuildingStage(int direction)
	{
		// Clamped to 0 through MaxStage, so the arrows stop at either end.
		BuildingStage = UpdateSelection(direction, currentBuilding.MaxStage, BuildingStage);
	}

	private int UpdateSelection(int direction, int typeLength, int currentSelection)
    {
        return Mathf.Clamp((currentSelection + direction), 0, typeLength);
    }

    private void UpdateSubMenuDisplay(bool ShowUpgradeMenu)
    {
        // Toggles the chosen menu and closes the other one when opening, so at most one sub menu
        // is open.
        if (ShowUpgradeMenu == true)
        {
            if (UpgradeMenu.activeInHierarchy == true)
            {
                UpgradeMenu.SetActive(false);
            }
            else
            {
                UpgradeMenu.SetActive(true);
                RenovateMenu.SetActive(false);
            }
        }
        else
        {
            if (RenovateMenu.activeInHierarchy == true)
            {
                RenovateMenu.SetActive(false);
            }
            else
            {
                RenovateMenu.SetActive(true);
                UpgradeMenu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called on every selection change so that no panel keeps showing the previous building.
    /// </summary>
    private void HideSubMenues()
    {
        UpgradeMenu.SetActive(false);
        RenovateMenu.SetActive(false);
    }

	#endregion

	#region Cost Calculations 

    private decimal GetUpgradeCost() 
    {
        var building = currentBuilding;

        decimal combinedCost = 0;

        var configContainer = building.ConfigContainer;

        // Only the previewed target stage's ConstructionCost counts, not a sum over the stages in
        // between. Going from stage 1 to 3 uses stage 3's cost alone.
        combinedCost += configContainer.GetBuildingConfig<BuildingConfig>(BuildingStage).ConstructionCost;

		Debug.Log("Getting Upgrade Cost. BuildingStage: " + BuildingStage + " | combinedCost: " + combinedCost.ToString() + " || Config Cost: " + configContainer.GetBuildingConfig<BuildingConfig>(BuildingStage).ConstructionCost.ToString() + " BuildingName: " + configContainer.GetBuildingConfig<BuildingConfig>(BuildingStage - 1).BuildingName);


		return combinedCost;
    }

    private int GetUpgradeDuration()
	{
		var building = currentBuilding;

		int combinedDuration = 0;

		var configContainer = building.ConfigContainer;

		// As with the cost, only the target stage's ConstructionDurationInDays counts.
		combinedDuration += (configContainer.GetBuildingConfig<BuildingConfig>(BuildingStage).ConstructionDurationInDays);

		return combinedDuration;
	}

    private decimal GetRenovationCost()
    {
        // StadiumCostCalculator derives this from the current stage's construction cost and the
        // building's Decay.
        return StadiumCostCalculator.GetRenovationCosts(currentBuilding.ConfigContainer.GetBuildingConfig<BuildingConfig>(currentBuilding.CurrentStage).ConstructionCost, currentBuilding.Decay);
    }

	private int GetRenovationDuration()
	{
		// Uses the current stage's duration in days together with Decay, in the same way as the
		// renovation cost.
		return StadiumCostCalculator.GetRenovationDuration(currentBuilding.ConfigContainer.GetBuildingConfig<BuildingConfig>(currentBuilding.CurrentStage).ConstructionDurationInDays ,currentBuilding.Decay);
	}

	#endregion


	#region Text Updates
	private string BonusText()
	{
		string bonusText = "";

		// None and any ID not listed leave the text empty.
		switch (currentBuilding.BuildingID)
		{
			case Stadium.BuildingID.None:

				break;
			case Stadium.BuildingID.YouthAcademy:
			case Stadium.BuildingID.TrainingFacility:
				bonusText = SettingsService.Localization.GetLocalizedValue("TrainingImproved", LocalizationManager.Category.Words);
				break;

			case Stadium.BuildingID.Street:
			case Stadium.BuildingID.Train:
			case Stadium.BuildingID.Trainstation:
			case Stadium.BuildingID.Parking:
			case Stadium.BuildingID.Busstation:
			case Stadium.BuildingID.Restaurant:
				bonusText = SettingsService.Localization.GetLocalizedValue("AdditionalSpectators", LocalizationManager.Category.Words);

				break;

			case Stadium.BuildingID.Hospital:
				bonusText = SettingsService.Localization.GetLocalizedValue("ShorterInjuryDuration", LocalizationManager.Category.Words);
				break;

			case Stadium.BuildingID.Fanshop:
				bonusText = SettingsService.Localization.GetLocalizedValue("AdditionalMerchandise", LocalizationManager.Category.Words);
				break;
			case Stadium.BuildingID.Management:
				bonusText = SettingsService.Localization.GetLocalizedValue("AdditionalSponsorRevenue", LocalizationManager.Category.Words);
				break;
		}

		return bonusText;
	}

	#endregion
}
