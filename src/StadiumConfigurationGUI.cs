using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StadiumSpace;

/// <summary>
/// GUI Window for Stadium Configuration
/// </summary>
public class StadiumConfigurationGUI : MonoBehaviour, IPopUp
{
    #region Members
    public PopUpManager Manager { get; set; }

    /// <summary>
    /// Link to the Planner for additional Planner functionality
    /// </summary>
    public PlannerGUI PlannerGUI;

    /// <summary>
    /// List of all BuyButtons used for accessing the top buy button from the Planner
    /// </summary>
    public List<Button> BuyButtons;

    /// <summary>
    /// List of all UndoButtons used for accessing the top undo button from the Planner
    /// </summary>
    public List<Button> UndoButtons;

    /// <summary>
    /// Reference of the building requesting this config table. 
    /// </summary>
    private Building buildingRef;

    /// <summary>
    /// Slider for editing the current stage of a building.
    /// <para>IMPORTANT: THE SLIDER COMPONENTS APPEAR IN THE ORDER THEY WERE SPAWNED IN THE HIERACHY WINDOW.
    /// DUE TO THAT THEY ARE SPAWNED IN THE INVERSE ORDER NEEDED TO</para>
    /// <para>STAGE SLIDER IS ASSIGNED HERE</para>
    /// </summary>
    [SerializeField]
    private Slider stageSlider;

    /// <summary>
    /// Text of the header
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI headerText;

    /// <summary>
    /// Anchor for the content display of the building row
    /// </summary>
    [SerializeField]
    private Transform tableAnchor;

    /// <summary>
    /// Prefab that contains the layout for the building row:
    /// </summary>
    [SerializeField]
    private GameObject buildingRowPrefab;


    /// <summary>
    /// Closebutton in the configurator
    /// </summary>
    [SerializeField]
    public Button closeButton;

    /// <summary>
    /// Prefab that contains the layout for the inactive bonus stage.
    /// </summary>
    [SerializeField]
    private GameObject inActivePrefab;

    /// <summary>
    /// Prefab that contains the layout for a leading staff
    /// </summary>
    [SerializeField]
    private GameObject leadingStaffPrefab;

    /// <summary>
    /// Prefab that contains the layout for a staff
    /// </summary>
    [SerializeField]
    private GameObject staffPrefab;

    /// <summary>
    /// Prefab that contains the layout for a GeneralBonus Entitety aka Bonus without staffs
    /// </summary>
    [SerializeField]
    private GameObject generalBonusPrefab;
    #endregion

    #region Methods



    #region Configurator Window Methods


    /// <summary>
    /// Enumerator to distinguish between different states of a stage.
    /// </summary>
    private enum StageState { Active, Inactiv, Unbuild, Upgrading }

    /// <summary>
    /// Contains GameObject for each configuratorRow already built. Index 0 is equal to Stage 0
    /// </summary>
    private GameObject[] stageObjects;


    /// <summary>
    /// Referenz to current selected buyButton. Needed for the planner.
    /// Is needed because the stage of the building in the planner gets changed without activating the buyButton of the configurator.
    /// </summary>
    public Button CurrentSelectedForBuy;

    /// <summary>
    /// Upgrader used for scheduling building upgrades
    /// </summary>
    private StadiumUpgrader stadiumUpgrader;

    /// <summary>
    /// Stadium of the current user
    /// </summary>
    private Stadium userStadium;

    /// <summary>
    /// Initializes the Stadiumconfigurator, using the fields below.
    /// </summary>
    /// <param name="building"></param>
    public void SetUpBuildingPopUp(Building building)
    {
        // The building kept here is what OnChange, CheckUpgradePurchase and UpdateConfigurator act
        // on, so a rebuild always redraws the same building.
        this.buildingRef = building;
        this.headerText.text = SettingsService.GetLocalizedWord(building.BuildingID.GetLocalizationKey());
        BuildingsConfigContainer configContainer = GameDesignData.Stadium.GetConfigContainer(building.BuildingID);

        //Creaete Close Button
        this.closeButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());

        //Create Stages
        this.stageObjects = new GameObject[building.MaxStage + 1];
        // Rows are built from MaxStage down to 0, and each is moved to first sibling, so the
        // hierarchy ends up ordered stage 0 at the top. For MaxStage 3, rows spawn 3,2,1,0 and end
        // as 0,1,2,3.
        for (int i = building.MaxStage; i >= 0; i--)
        {
            //Create row object
            ConfigurationRowLib curRow = Instantiate(buildingRowPrefab, tableAnchor).GetComponent<ConfigurationRowLib>();
            curRow.transform.SetAsFirstSibling();
            stageObjects[i] = curRow.gameObject;
            // Inserting at index 0 while counting down keeps BuyButtons and UndoButtons indexed by
            // stage, matching stageObjects.
            BuyButtons.Insert(0, curRow.BuyButton);
            UndoButtons.Insert(0, curRow.Undo);

            //Register buttons in the members "buildButtons". These are the buildbuttons displayed in the planner.
            int selectedStage = i - building.CurrentStage;
            // Copied into a local so each listener captures its own stage and not the loop
            // variable.
            int rowStage = i;
            curRow.BuyButton.onClick.AddListener(delegate {
                // Invoking the previous row's undo first keeps at most one row selected for
                // purchase at a time.
                if (CurrentSelectedForBuy != null)
                {
                    CurrentSelectedForBuy.onClick.Invoke();
                }
                CurrentSelectedForBuy = curRow.Undo;

                //Notify planner, if stage has already changed, so undo can make it consistent.
                if (PlannerGUI != null && PlannerGUI.BuildingToDropDown[building].value != selectedStage)
                {
                    // Setting the dropdown lets the planner drive the purchase; if it already
                    // holds this value, nothing is re-sent.
                    PlannerGUI.BuildingToDropDown[building].value = selectedStage;
                }
                else if(PlannerGUI == null) //If we got no planner, we have to check and remove upgrade stages in the configurator directly.
                {
                    // Without a planner the purchase check runs here, which may rebuild all rows
                    // through UpdateConfigurator.
                    CheckUpgradePurchase(rowStage);
                }


                curRow.Undo.gameObject.SetActive(true);
                curRow.BuyButton.gameObject.SetActive(false);
            });
            curRow.Undo.onClick.AddListener(delegate {
                // The planner is reset to 0 only when it still points at this row, so undoing a
                // stale row leaves a newer planner choice intact.
                if (PlannerGUI != null && PlannerGUI.BuildingToDropDown[building].value == selectedStage)
                {
                    PlannerGUI.BuildingToDropDown[building].value = 0;
                    CurrentSelectedForBuy = null;
                }

                curRow.Undo.gameObject.SetActive(false);
                curRow.BuyButton.gameObject.SetActive(true);

            });

            //Create I. Icon
            curRow.Icon.Initialize(building.BuildingID, i, building.MaxStage);

            //Create II. Content
            if (i == 0)
            {
                //Creating entity for stage 0
                curRow.StageNameText.text = SettingsService.GetLocalizedWord("Inactiv");
                curRow.StageBonusText.text = SettingsService.GetLocalizedWord("NoBonus");
                curRow.StageImage.color = new Color(.85f, .85f, .85f);
                // Stage 0 has no config entry, so it gets the inactive-stage layout instead of
                // bonus and requirement content.
                UnityEngine.Object.Instantiate(inActivePrefab, curRow.ContentAnchor).GetComponent<BonusInactiveStage>().SetupInactiveStageBonus(building);
            }
            else
            {
                //Creating entity for Stage 1-n
                BuildingConfig currentBuildingConfig = configContainer.GetBuildingConfig<BuildingConfig>(i);
                curRow.StageNameText.text = SettingsService.GetLocalizedWord(currentBuildingConfig.BuildingLocaKey);

                //Check if special bonus needs street requirement
                int streetReq = CheckBonusRequirement(currentBuildingConfig);
                // A road requirement of 0 means none. Otherwise the row is overlaid while the
                // user's street stage is below it; with requirement 2 and street stage 1 the
                // overlay shows.
                if (streetReq > 0 && userStadium.Buildings[Stadium.BuildingID.Street].CurrentStage < streetReq)
                {
                    curRow.RequiredOverlayGUI.gameObject.SetActive(true);
                    curRow.RequiredOverlayGUI.IsRequireFulfilled = false;
                    curRow.RequiredOverlayGUI.RequiredObject.text = SettingsService.GetLocalizedWord("Road") + " " + SettingsService.GetLocalizedWord("Tier") + " " + streetReq;
                }

                curRow.StageBonusText.text = this.GetBuildingsStageBonus(configContainer, i, building.BuildingID);

                // The returned prefab is compared by reference to pick which setup component to
                // call.
                GameObject prefabToSpawn = CheckWhatPrefabToSpawn(building.BuildingID, building, i);
                if (prefabToSpawn == this.generalBonusPrefab)
                {
                    //Create general bonus footage
                    UnityEngine.Object.Instantiate(prefabToSpawn, curRow.ContentAnchor).GetComponent<BonusGeneral>();
                }
                else if(prefabToSpawn == this.leadingStaffPrefab)
                {
                    UnityEngine.Object.Instantiate(prefabToSpawn, curRow.ContentAnchor).GetComponent<BonusLeadingStaff>().SetupBonusLeadingStaff(building, i);
                }
                else
                {
                    UnityEngine.Object.Instantiate(prefabToSpawn, curRow.ContentAnchor).GetComponent<BonusNonLeadingStaff>().SetupBonusNonLeadingStaff(building, i);
                }
            }

            //Create III. Setting Approppiate States
            if (i == building.ActiveStage)
            {
                // The active stage is checked first, so it wins even if it also lies below the
                // current stage.
                VisualizeStageState(StageState.Active, i);
            }
            else if (i <= building.CurrentStage)
            {
                VisualizeStageState(StageState.Inactiv, i);
            }
            else
            {
                //Check if stage is planned
                if (stadiumUpgrader.GetScheduledUpgradeTargetStage(building.BuildingID) == i &&  building.IsUpgrading)
                {
                    //Stage is already planned or built
                    VisualizeStageState(StageState.Upgrading, i);
                    curRow.UpgradingImage.transform.gameObject.SetActive(true);
                }
                else
                {
                    //Stage is free to be planned
                    VisualizeStageState(StageState.Unbuild, i);

                    //Only show buy button, if stage is not upgrading
                    if (!building.IsUpgrading)
                    {
                        curRow.BuyButtonBackground.SetActive(true);
                        curRow.Gradient.gameObject.SetActive(true);

                        curRow.BuyDetailContainer.SetActive(true);
                        curRow.BuyBoni.text = SettingsService.GetLocalizedWord("Bonus") + ": " + this.GetBuildingsStageBonus(configContainer, i, building.BuildingID);
                        curRow.BuyCosts.text = SettingsService.GetLocalizedWord("ConstructionCost") + ": " + GetUpgradeCost(building, i).ConvertDecimalToStringNoCents();
                        curRow.BuyTime.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + this.GetUpgradeDuration(building, i).ToString() + " " + SettingsService.GetLocalizedWord("Days");

                        // Reopening with the planner already pointing at this stage restores the
                        // selected state by replaying the buy click.
                        if (PlannerGUI != null &&
                        PlannerGUI.BuildingToDropDown[building].value == selectedStage)
                        {
                            curRow.BuyButton.onClick.Invoke();
                        }
                    }
                    else
                    {
                        curRow.UpgradingImage.transform.gameObject.SetActive(true);
                    }
                        
                }
                
            }
        }

        // The slider range matches the stage rows; the value is set without notify so OnChange
        // does not fire during setup.
        this.stageSlider.maxValue = building.MaxStage;
        this.stageSlider.SetValueWithoutNotify(building.CurrentStage);

        //Fit Sidewind Slider Rect to rows accordingly.
        this.StartCoroutine(this.UpdateSliderHeightAfterRowsAreSpawn(building.MaxStage));
    }

    /// <summary>
    /// Checks the bonus requirement of a building, e.g Fanshop has Street Requiremnet
    /// </summary>
    /// <returns></returns>
    private int CheckBonusRequirement(BuildingConfig config)
    {
        // Only these config types carry a road requirement; all others return 0, meaning no
        // requirement.
        if (config is BusstationBuildingConfig)
        {
           return (int)(config as BusstationBuildingConfig).RequiredStreetStage;
        } 
        else if (config is FanshopBuildingConfig)
        {
            return (int)(config as FanshopBuildingConfig).RequiredStreetStage;
        }
        else if (config is ParkingBuildingConfig)
        {
            return (int)(config as ParkingBuildingConfig).RequiredStreetStage;
        }

        return 0;
    }

    /// <summary>
    /// Checks wich footage prefab should be spawned.
    /// </summary>
    /// <param name="buildingID"></param>
    /// <param name="building"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    private GameObject CheckWhatPrefabToSpawn(Stadium.BuildingID buildingID, Building building, int stage)
    {
        //Return specific prefabs that differ to the norm for filling out the empty shall(Bonus columns)

        switch (buildingID)
        {
            case Stadium.BuildingID.Fanshop:
                {
                    switch (stage)
                    {
                        case 1:
                            return this.leadingStaffPrefab;
                        case 2:
                            return this.staffPrefab;
                        case 3:
                            return this.generalBonusPrefab;
                        default:
                            break;
                    }
                    break;
                }
            case Stadium.BuildingID.Hospital:
                {
                    switch (stage)
                    {
                        case 1:
                            return this.leadingStaffPrefab;
                        case 2:
                            return this.staffPrefab;
                        case 3:
                            return this.leadingStaffPrefab;
                        default:
                            break;
                    }
                    break;
                }
            case Stadium.BuildingID.Management:
                {
                    switch (stage)
                    {
                        case 1:
                            return this.leadingStaffPrefab;
                        case 2:
                            return this.staffPrefab;
                        case 3:
                            return this.generalBonusPrefab;
                        default:
                            break;
                    }
                    break;
                }
            case Stadium.BuildingID.TrainingFacility:
                {
                    switch (stage)
                    {
                        case 1:
                            return this.leadingStaffPrefab;
                        case 2:
                            return this.staffPrefab;
                        case 3:
                            return this.leadingStaffPrefab;
                        default:
                            break;
                    }
                    break;
                }
            case Stadium.BuildingID.YouthAcademy:
                {
                    switch (stage)
                    {
                        case 1:
                            return this.leadingStaffPrefab;
                        case 2:
                            return this.generalBonusPrefab;
                        case 3:
                            return this.generalBonusPrefab;
                        default:
                            break;
                    }
                    break;
                }
            default:
                break;
        }

        return this.generalBonusPrefab;
    }


    /// <summary>
    /// We need to wait one frame for the rows to be spawned, so we can access and edit the slider afterwards to adjust to the array length's
    /// </summary>
    /// <param name="rowsCount"></param>
    /// <returns></returns>
    IEnumerator UpdateSliderHeightAfterRowsAreSpawn(int rowsCount)
    {
        // Row positions are only final after layout runs at the end of the frame; measuring
        // earlier would give wrong distances.
        yield return new WaitForEndOfFrame();

        // Height is the distance from the first row to the last, so the slider ends span stage 0
        // to MaxStage. rowsCount is MaxStage, the last child index.
        this.stageSlider.GetComponent<RectTransform>().sizeDelta = new Vector2(this.stageSlider.GetComponent<RectTransform>().sizeDelta.x, Vector2.Distance(this.tableAnchor.GetChild(0).localPosition, this.tableAnchor.GetChild(rowsCount).localPosition));
    }

    /// <summary>
    /// Returns the correct bonus needed for a building, position and building game design config.
    /// </summary>
    /// <param name="configContainer"></param>
    /// <param name="stage"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    private string GetBuildingsStageBonus(BuildingsConfigContainer configContainer, int stage, Stadium.BuildingID id)
    {
        // An id not in the switch returns this empty string.
        string bonus = "";
        switch (id)
        {
            case Stadium.BuildingID.Busstation:
                BusstationBuildingConfig busstationBuildingConfig = configContainer.GetBuildingConfig<BusstationBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("BusStationBonus", LocalizationManager.Category.Phrases);
                // Config bonuses are fractions shown as percent: 0.15 becomes "15".
                bonus = bonus.Replace("XXX", (busstationBuildingConfig.VisitorBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Fanshop:
                FanshopBuildingConfig fanshopBuildingConfig = configContainer.GetBuildingConfig<FanshopBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("FanShopBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (fanshopBuildingConfig.SalesBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Hospital:
                HospitalBuildingConfig hospitalBuildingConfig = configContainer.GetBuildingConfig<HospitalBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("HospitalBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (hospitalBuildingConfig.InjuryDurationReductionBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Management:
                ManagementBuildingConfig managementBuildingConfig = configContainer.GetBuildingConfig<ManagementBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("ManagementSponsorBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (managementBuildingConfig.SponsorBonus * 100f).ToString());
                // The second text is appended before the second Replace, so that Replace only
                // meets the second placeholder once the first is filled.
                bonus = bonus + System.Environment.NewLine + SettingsService.GetLocalizedText("ManagementCreditLimitBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (managementBuildingConfig.CrreditLimitBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Parking:
                ParkingBuildingConfig parkingBuildingConfig = configContainer.GetBuildingConfig<ParkingBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("ParkingBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (parkingBuildingConfig.VisitorBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Restaurant:
                RestaurantBuildingConfig restaurantBuildingConfig = configContainer.GetBuildingConfig<RestaurantBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("RestaurantBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (restaurantBuildingConfig.SalesBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Street:
                StreetBuildingConfig streetBuildingConfig = configContainer.GetBuildingConfig<StreetBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("StreetBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (streetBuildingConfig.VisitorBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.Trainstation:
                TrainstationBuildingConfig trainstationBuildingConfig = configContainer.GetBuildingConfig<TrainstationBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("TrainVisitorBonus", LocalizationManager.Category.Phrases); 
                bonus = bonus.Replace("XXX", (trainstationBuildingConfig.VisitorBonus * 100f).ToString());
                bonus = bonus + System.Environment.NewLine + SettingsService.GetLocalizedText("TrainInternationalBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (trainstationBuildingConfig.InternationalVisitorBonus * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.TrainingFacility:
                TrainingFacilityBuildingConfig trainingFacilityBuildingConfig = configContainer.GetBuildingConfig<TrainingFacilityBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("TrainingBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (trainingFacilityBuildingConfig.TrainingInjuryReduction * 100f).ToString());
                return bonus;

            case Stadium.BuildingID.YouthAcademy:
                YouthAcademyBuildingConfig youthAcademyBuildingConfig = configContainer.GetBuildingConfig<YouthAcademyBuildingConfig>(stage);
                bonus = SettingsService.GetLocalizedText("YouthAcademyBonus", LocalizationManager.Category.Phrases);
                bonus = bonus.Replace("XXX", (youthAcademyBuildingConfig.TrainingBonus * 100f).ToString());
                return bonus;
        }

        return bonus;
    }


    /// <summary>
    /// Is called when the slider value changes.
    /// </summary>
    /// <param name="slider"></param>
    public void OnChange(Slider slider)
    {
        // Only stages up to the built one can be active; a higher slider value snaps back to
        // CurrentStage and nothing changes.
        if (slider.value <= this.buildingRef.CurrentStage)
        {
            // The old active row is first shown as inactive so only one row keeps the active look.
            VisualizeStageState(StageState.Inactiv, buildingRef.ActiveStage);
            buildingRef.ActiveStage = (int)slider.value;
            VisualizeStageState(StageState.Active, buildingRef.ActiveStage);
        }
        else
        {
            slider.value = (float)this.buildingRef.CurrentStage;
            return;
        }
    }

    /// <summary>
    /// Sets the vizual state of a building
    /// </summary>
    /// <param name="state"></param>
    /// <param name="stage"></param>
    private void VisualizeStageState(StageState state, int stage)
    {
        switch (state)
        {
            case StageState.Active:
                this.stageObjects[stage].GetComponent<CanvasGroup>().alpha = 1f;
                // The Active state adds highlight and border; the Inactiv state clears them again.
                this.stageObjects[stage].GetComponent<Image>().color = this.stageObjects[stage].GetComponent<ConfigurationRowLib>().Selected;
                this.stageObjects[stage].GetComponent<ConfigurationRowLib>().Border.SetActive(true);
                break;

            case StageState.Inactiv:
                this.stageObjects[stage].GetComponent<CanvasGroup>().alpha = 1f;
                this.stageObjects[stage].GetComponent<Image>().color = this.buildingRowPrefab.GetComponent<Image>().color;
                this.stageObjects[stage].GetComponent<ConfigurationRowLib>().Border.SetActive(false);
                break;

            case StageState.Unbuild:
                this.stageObjects[stage].GetComponent<CanvasGroup>().alpha = 0.5f;
                this.stageObjects[stage].GetComponent<ConfigurationRowLib>().StageImage.color = Color.red;
                break;

            case StageState.Upgrading:
                this.stageObjects[stage].GetComponent<CanvasGroup>().alpha = 1f;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Called when upgrading from stage to the provided stage is possible
    /// Returns the cost of the upgrade.
    /// </summary>
    /// <returns></returns>
    private decimal GetUpgradeCost(Building building, int stage)
    {
        // Stages at or below the current one are already built and cost 0.
        if (building.CurrentStage < stage)
        {
            return (decimal)building.ConfigContainer.GetBuildingConfig<BuildingConfig>(stage).ConstructionCost;
        }
        else
        {
            return decimal.Zero;
        }
    }

    /// <summary>
    /// Called when upgrading is possible.
    /// Returns the duration for upgrading from current stage to specified stage.
    /// </summary>
    /// <returns></returns>
    private int GetUpgradeDuration(Building building, int stage)
    {
        if (building.CurrentStage < stage)
        {
            return building.ConfigContainer.GetBuildingConfig<BuildingConfig>(stage).ConstructionDurationInDays;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Checks for financial status and triggers according upgrading methods
    /// </summary>
    private void CheckUpgradePurchase(int stage)
    {
        // A stage at or below the current one passes a cost of 0 to the finance check.
        decimal cost = GetUpgradeCost(this.buildingRef, stage);

        FinancesPurchaseCheckData finDat = new FinancesPurchaseCheckData(
            (LocalizableWordWithParameter)"Test",
            cost,
            FinanceManager.BookingType.Stadium);

        System.Action actionPurchase =
            delegate {
                ScheduleUpgrade(this.buildingRef, stage);
                UpdateConfigurator();
            };

        System.Action actionOnDebit = delegate {
            // Stops the query collection begun just before the finance check, whether the purchase
            // runs or is declined.
            GameManager.Instance.StopDBCollectAndExecuteQueries();
        };

        // Every purchase outcome schedules the upgrade; the second action runs when the purchase
        // is not carried out.
        finDat.AddData(FinanceManager.Purchase.Possible, actionPurchase + actionOnDebit, actionOnDebit);
        finDat.AddData(FinanceManager.Purchase.WithCredit, actionPurchase + actionOnDebit, actionOnDebit);
        finDat.AddData(FinanceManager.Purchase.WithOverdraft, actionPurchase + actionOnDebit, actionOnDebit);
        finDat.AddData(FinanceManager.Purchase.ViolateOverdraft, actionPurchase + actionOnDebit, actionOnDebit);

        // Must be started before the check so the queries of the purchase actions are collected.
        GameManager.Instance.StartDBCollectQueries();

        // By correctly setting call order and additional actions above, PopUps to repair or extend cann be trigger from here
        if (GameManager.Instance.Finances.CheckPurchaseWithPopUp(cost,finDat, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn)
            != FinanceManager.Purchase.Possible)
        {
            // Any result other than Possible redraws the rows so the selected buy state is
            // cleared.
            UpdateConfigurator();
        }
    }

    /// <summary>
    /// Regenerates the configurator
    /// </summary>
    private void UpdateConfigurator()
    {
        foreach (GameObject g in stageObjects)
        { 
            // Rows are destroyed, but BuyButtons and UndoButtons are not cleared before
            // SetUpBuildingPopUp inserts new ones.
            Destroy(g);
        }

        stageObjects = null;
        // Rebuilding adds another close-button listener on each call.
        SetUpBuildingPopUp(this.buildingRef);
    }


    #endregion

    #region Upgrade Methods
    /// <summary>
    /// Called when purchase for a building is confirmed.
    /// Stages are not scheduled by the planner, but have to be scheduled as seperate update.
    /// </summary>
    private void ScheduleUpgrade(Building building, int stage)
    {
        this.stadiumUpgrader.ScheduleNewUpgrade(building.BuildingID, new StadiumUpgrade(stage, GetUpgradeDuration(building, stage)));
    }


    #endregion

    #region Unity methods
    void Awake()
    {
        BuyButtons = new List<Button>();
        UndoButtons = new List<Button>();
        // Both references are fetched once at creation, so SetUpBuildingPopUp needs Awake to have
        // run.
        this.stadiumUpgrader = GameManager.Instance.StadiumMgr.stadiumUpgrader;
        this.userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
    }

    void Update()
    {
    }

    public void InitializeGUI()
    {
        Manager = GUIManager.Instance.PopUpMgr;
    }
    #endregion

    #endregion
}
