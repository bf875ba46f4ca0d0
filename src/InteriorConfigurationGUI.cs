using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// the manager component for the area configuration overlay menu showing the current level of a certain area like floodlights, dugouts, stage buildings etc...
/// </summary>
public class InteriorConfigurationGUI : MonoBehaviour
{
    private enum StageState { Active, Inactiv, Unbuild, Upgrading }
    public PlannerGUI PlannerGUI;
    public List<Button> BuyButtons;
    public List<Button> UndoButtons;

    private StadiumSpace.Interior interiorRef;

    /// <summary>
    /// overlay header text component for the area name
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI headerText;

    /// <summary>
    /// table anchor for the stage row prefab instances
    /// </summary>
    [SerializeField]
    private Transform tableAnchor;

    /// <summary>
    /// the prefab row item of the stage representation
    /// </summary>
    [SerializeField]
    private GameObject interiorRowPrefab;

    /// <summary>
    /// closes the overlay
    /// </summary>
    [SerializeField]
    private Button closeButton;

    /// <summary>
    /// stages objects of the current area
    /// </summary>
    private GameObject[] stageObjects;

    public Button CurrentSelectedForBuy = null; 


    private StadiumSpace.StadiumUpgrader stadiumUpgrader;

    /// <summary>
    /// lookup for the data of all licenses
    /// </summary>
    private Dictionary<RulesStore.LeagueID, LicenseLeagueData> licenseData;

    /// <summary>
    /// lookup for all requirements by the required license based on given interior stage 
    /// </summary>
    private Dictionary<StadiumSpace.Stadium.InteriorID, int[]> interiorToRequiredStages;

    /// <summary>
    /// current cached user stadium
    /// </summary>
    private StadiumSpace.Stadium userStadium;

    /// <summary>
    /// This method sets the attributes up
    /// </summary>
    /// <param name="interior">the interior whose stages are shown</param>
    public void SetUpInteriorPopUp(StadiumSpace.Interior interior)
    {
        interiorRef = interior;
        this.headerText.text = SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(interior.InteriorID));
        InteriorContainer container = GameDesignData.Stadium.GetInteroirContainer(interior.InteriorID);



        // Indexed by stage number, so the array needs MaxStage + 1 slots to cover stage 0 through
        // MaxStage inclusive.
        stageObjects = new GameObject[interior.MaxStage + 1];

        // Rows are built from the highest stage down and each is moved to first sibling, so the
        // table ends up listed from stage 0 at the top to MaxStage at the bottom.
        for (int stageCounter = interior.MaxStage; stageCounter >= 0; stageCounter--)
        {
            ConfigurationRowLib stageRowInstance = GameObject.Instantiate(interiorRowPrefab, tableAnchor).GetComponent<ConfigurationRowLib>();
            stageRowInstance.transform.SetAsFirstSibling();
            stageObjects[stageCounter] = stageRowInstance.gameObject;
            // Inserting at index 0 while counting down leaves BuyButtons and UndoButtons ordered
            // by ascending stage, matching the row order under the anchor.
            BuyButtons.Insert(0, stageRowInstance.BuyButton);
            UndoButtons.Insert(0, stageRowInstance.Undo);
            // Offset of this row from the current stage, e.g. CurrentStage 1 and row 3 gives 2;
            // this is the dropdown value that stands for this row.
            var selectedStage = stageCounter - interior.CurrentStage;
            stageRowInstance.Icon.Initialize(interior.InteriorID, stageCounter, interior.MaxStage, true);
            stageRowInstance.BuyButton.onClick.AddListener(() =>
            {
                // Only one row may be picked at a time, so invoking the earlier pick's Undo resets
                // that row before this one is taken.
                if (CurrentSelectedForBuy != null)
                {
                    CurrentSelectedForBuy.onClick.Invoke();
                }
                // The Undo button itself is stored, so that a later pick can revert this one by
                // invoking it.
                CurrentSelectedForBuy = stageRowInstance.Undo;
                // The dropdown is only written when the value differs, so that its change events
                // do not fire again for a value it already holds.
                if (PlannerGUI.InteriorToDropDown[interior].value != selectedStage)
                {
                    PlannerGUI.InteriorToDropDown[interior].value = selectedStage;
                }
                stageRowInstance.Undo.gameObject.SetActive(true);
                stageRowInstance.BuyButton.gameObject.SetActive(false);
            });
            stageRowInstance.Undo.onClick.AddListener(() =>
            {
                // The dropdown and the current pick are cleared only if they still point at this
                // row; an Undo that comes in after another row took the pick leaves that newer
                // pick alone.
                if (PlannerGUI.InteriorToDropDown[interior].value == selectedStage)
                {
                    PlannerGUI.InteriorToDropDown[interior].value = 0;
                    CurrentSelectedForBuy = null;
                }
                stageRowInstance.Undo.gameObject.SetActive(false);
                stageRowInstance.BuyButton.gameObject.SetActive(true);
            });

            // set stadium bonus texts
            if (stageCounter == 0) //unbuild or default state
            {
                stageRowInstance.StageNameText.text = SettingsService.GetLocalizedWord("NotBuild");
                stageRowInstance.StageBonusText.text = "-";
                stageRowInstance.ContentText.text = "";
            }
            else
            {
                stageRowInstance.StageNameText.text = SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(interior.InteriorID, stageCounter));
                stageRowInstance.StageBonusText.text = GetInteriorStageBonus(container, interior.InteriorID, stageCounter);
                stageRowInstance.ContentText.text = GetInteriorStageLicenceText(stageCounter, interior.InteriorID);

            }
            //Blocker if the street requirement of the floodlights is not met
            if (interior.InteriorID == StadiumSpace.Stadium.InteriorID.Floodlights)
            {
                var floodlightConfig = container.GetStage<FloodlightBuildingConfig>(stageCounter);
                // A RequiredStreetStage of 0 means no road requirement; otherwise the row gets the
                // pulsing overlay while the street building is below that stage.
                if (floodlightConfig.RequiredStreetStage > 0 && userStadium.Buildings[StadiumSpace.Stadium.BuildingID.Street].CurrentStage< floodlightConfig.RequiredStreetStage)
                {
                    stageRowInstance.RequiredOverlayGUI.gameObject.SetActive(true);
                    // Setting this false is what starts the pulse in RequireOverlayGUI.Update.
                    stageRowInstance.RequiredOverlayGUI.IsRequireFulfilled = false;
                    stageRowInstance.RequiredOverlayGUI.RequiredObject.text = SettingsService.GetLocalizedWord("Road") + " " + SettingsService.GetLocalizedWord("Tier") + " " + floodlightConfig.RequiredStreetStage.ToString();
                }
            }
            if (stageCounter == interior.CurrentStage) //stage already build
            {
                //activ
                VisualizeStageState(StageState.Active, stageCounter);
            }
            else if (stageCounter < interior.CurrentStage) //stage already build but not currently on
            {
                //inactive
                VisualizeStageState(StageState.Inactiv, stageCounter);
            }
            else if (this.stadiumUpgrader.GetScheduledUpgradeTargetStage(interior.InteriorID) == stageCounter && interior.IsUpgrading) //is this the stage which is now upgrading
            {
                //Upgrading Stage
                VisualizeStageState(StageState.Upgrading, stageCounter);
                stageRowInstance.UpgradingImage.transform.gameObject.SetActive(true);
            }
            else //the stage is not build and not upgraded anymore
            {
                //Noting yet build and not upgrading to this stage
                VisualizeStageState(StageState.Unbuild, stageCounter);
                // Cost, time and the buy button are shown only when no upgrade is running, because
                // only one upgrade can run at a time.
                if (!interior.IsUpgrading) //no other stage is upgrading yet which means the buy tab is optional
                {
                    stageRowInstance.BuyButtonBackground.SetActive(true);
                    stageRowInstance.Gradient.gameObject.SetActive(true);
                    stageRowInstance.BuyDetailContainer.SetActive(true);
                    stageRowInstance.ContentText.gameObject.SetActive(false);
                    stageRowInstance.BuyBoni.text = SettingsService.GetLocalizedWord("Bonus") + ": " + GetInteriorStageLicenceText(stageCounter, interior.InteriorID);
                    stageRowInstance.BuyCosts.text = SettingsService.GetLocalizedWord("ConstructionCost") + ": " + GUIUtilities.ConvertDecimalToStringNoCents(GetUpgradeInteriorCost(interior, stageCounter));
                    stageRowInstance.BuyTime.text = SettingsService.GetLocalizedWord("ConstructionTime") + ": " + GetUpgradeInteriorDuration(interior, stageCounter).ToString() + " " + SettingsService.GetLocalizedWord("Days");
                    // This compares the dropdown value with the offset from the current stage,
                    // the same value the buy handler writes.
                    if (PlannerGUI.InteriorToDropDown[interior].value == selectedStage)
                    {
                        // Re-applies a pick already made in the dropdown, so the row opens with
                        // Undo showing.
                        stageRowInstance.BuyButton.onClick.Invoke();
                    }
                }
                else //another stage is upgrading
                {
                    //Disable the buy tab (cant start upgrading)
                    stageRowInstance.UpgradingImage.transform.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Setting up visual to a certein stage
    /// </summary>
    /// <param name="state">the state to visualize</param>
    /// <param name="stage">the stage row to change</param>
    private void VisualizeStageState(StageState state, int stage)
    {
        switch (state)
        {
            case StageState.Active:
                // Every row is given an alpha here, so rows that are reused or refreshed do not
                // keep a faded look from an earlier state.
                stageObjects[stage].GetComponent<CanvasGroup>().alpha = 1.0f;
                stageObjects[stage].GetComponent<Image>().color = stageObjects[stage].GetComponent<ConfigurationRowLib>().Selected;
                stageObjects[stage].GetComponent<ConfigurationRowLib>().Border.SetActive(true);
                break;
            case StageState.Inactiv:
                stageObjects[stage].GetComponent<CanvasGroup>().alpha = 1.0f;
                break;
            case StageState.Unbuild:
                stageObjects[stage].GetComponent<CanvasGroup>().alpha = 0.5f;
                stageObjects[stage].GetComponent<ConfigurationRowLib>().StageImage.color = Color.red;
                break;
            case StageState.Upgrading:
                stageObjects[stage].GetComponent<CanvasGroup>().alpha = 1.0f;
                break;
        }
    }

    private void Awake()
    {
        this.closeButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None));
        //Setup buttons list
        BuyButtons = new List<Button>();
        UndoButtons = new List<Button>();
        // The upgrader and the user stadium are cached here, before the lookups are built, because
        // SetUpInteriorToRequiredStagesDict reads userStadium.
        this.stadiumUpgrader = GameManager.Instance.StadiumMgr.stadiumUpgrader;
        licenseData = new Dictionary<RulesStore.LeagueID, LicenseLeagueData>();
        interiorToRequiredStages = new Dictionary<StadiumSpace.Stadium.InteriorID, int[]>();
        userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        // Must run before SetUpLicenseDataDict, which writes into the arrays created here.
        SetUpInteriorToRequiredStagesDict();
        SetUpLicenseDataDict();
    }

    /// <summary>
    /// create a look up for the required licenses by stage, based on interior id
    /// </summary>
    private void SetUpInteriorToRequiredStagesDict()
    {
        foreach (var interiorID in (StadiumSpace.Stadium.InteriorID[])Enum.GetValues(typeof(StadiumSpace.Stadium.InteriorID)))
        {
            // None is not a real interior and has no entry in userStadium.Interior, so it is
            // skipped.
            if (interiorID != StadiumSpace.Stadium.InteriorID.None)
            {
                // Every slot starts at 0, which GetInteriorStageLicenceText reads as no licence
                // requirement.
                interiorToRequiredStages.Add(interiorID, new int[userStadium.Interior[interiorID].MaxStage + 1]);
            }

        }
        
    }

    /// <summary>
    /// fill the dictionaries with data
    /// </summary>
    private void SetUpLicenseDataDict()
    {
        // League IDs are taken to run from 1 up to the number of licence entries, so the loop
        // counts from 1 and casts each index straight to LeagueID.
        for (int i = 1; i <= GameDesignData.LicensesData.Data.Count; i++)
        {
            licenseData.Add((RulesStore.LeagueID)i, GameDesignData.LicensesData.GetLicenseLeagueData((RulesStore.LeagueID)i));
            //floodLight
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Floodlights][licenseData[(RulesStore.LeagueID)i].FloodlightLevel] = i-1;
            //restRooms
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Restrooms][licenseData[(RulesStore.LeagueID)i].ToiletLevel] = i-1 ;
            //pitchSurface
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.PitchSurfaces][licenseData[(RulesStore.LeagueID)i].PitchSurfaceLevel] = i-1 ;
            //scoreBoards
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Scoreboards][licenseData[(RulesStore.LeagueID)i].ScoreBoardLevel] = i-1 ;
            //sidelines
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Sidelines][licenseData[(RulesStore.LeagueID)i].SidelineLevel] = i-1 ;
            //dugouts
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Dugouts][licenseData[(RulesStore.LeagueID)i].DugoutLevel] = i-1 ;
            //catering
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Caterings][licenseData[(RulesStore.LeagueID)i].CateringLevel] = i-1 ;
            //speakers
            interiorToRequiredStages[StadiumSpace.Stadium.InteriorID.Speakers][licenseData[(RulesStore.LeagueID)i].SpeakerLevel] = i-1 ;
        }

    }

    /// <summary>
    /// returns the licence level requirements for the given interior and stage. if none exists it will returns an empty string
    /// </summary>
    /// <param name="stage">the stage of the interior</param>
    /// <param name="id">the interior id</param>
    /// <returns>the licence requirement text</returns>
    private string GetInteriorStageLicenceText(int stage, StadiumSpace.Stadium.InteriorID id)
    {
        string text = "";

        // Indexing throws if stage is above MaxStage for this interior.
        var leaguePos = interiorToRequiredStages[id][stage];

        if (leaguePos == 0)
        {
            return text;
        }

        text = SettingsService.GetLocalizedText("LicenseRequire", LocalizationManager.Category.Phrases);
        // The XXX placeholder in the localized phrase is replaced by the league value.
        text = text.Replace("XXX", leaguePos.ToString());

        return text;

    }

    /// <summary>
    /// return the stage bonus text conresponding to the given interior and stage
    /// </summary>
    /// <param name="container">the config container of the interior</param>
    /// <param name="id">the interior id</param>
    /// <param name="selectedStage">the stage to describe</param>
    /// <returns>the bonus text</returns>
    private string GetInteriorStageBonus(InteriorContainer container, StadiumSpace.Stadium.InteriorID id, int selectedStage)
    {
        // Interiors with no case here get an empty bonus text.
        var interiorBonus = "";
        switch (id)
        {
            case StadiumSpace.Stadium.InteriorID.Caterings:
                var cateringConfig = container.GetStage<CateringBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("CateringBonus", LocalizationManager.Category.Phrases);
                // Bonuses are stored as fractions and shown as percentages, e.g. 0.05 becomes 5.
                interiorBonus = interiorBonus.Replace("XXX", (cateringConfig.VisitorBonus * 100).ToString());
                break;

            case StadiumSpace.Stadium.InteriorID.Dugouts:
                interiorBonus = "-";
                break;

            case StadiumSpace.Stadium.InteriorID.Floodlights:
                var floodlightConfig = container.GetStage<FloodlightBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("FloodLightBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (floodlightConfig.VisitorBonus * 100).ToString());
                break;

            case StadiumSpace.Stadium.InteriorID.PitchSurfaces:
                var pitchConfig = container.GetStage<PitchSurfaceBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("PitchSurfaceBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (pitchConfig.InjuryReductionBonus * 100).ToString());
                break;

            case StadiumSpace.Stadium.InteriorID.Restrooms:
                var restRoomConfig = container.GetStage<RestroomBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("RestRoomsBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (restRoomConfig.VisitorBonus * 100).ToString());
                break;

            case StadiumSpace.Stadium.InteriorID.Scoreboards:
                var scoreBoardConfig = container.GetStage<ScoreboardsBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("ScoreBoardsBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (scoreBoardConfig.VisitorBonus * 100).ToString());
                break;

            case StadiumSpace.Stadium.InteriorID.Sidelines:
                var sidelinesConfig = container.GetStage<SidelinesBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("SidelineSponsorBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (sidelinesConfig.SponsorBonus * 100).ToString());

                // The visitor phrase is appended after the sponsor XXX has already been replaced,
                // so the second Replace only affects the new phrase.
                interiorBonus = interiorBonus + Environment.NewLine + SettingsService.GetLocalizedText("SidelineVisitorBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (sidelinesConfig.VisitorBonus * 100).ToString());
                break;

            case StadiumSpace.Stadium.InteriorID.Speakers:
                var speakerConfig = container.GetStage<SpeakerBuildingConfig>(selectedStage);
                interiorBonus = SettingsService.GetLocalizedText("SpeakerBonus", LocalizationManager.Category.Phrases);
                interiorBonus = interiorBonus.Replace("XXX", (speakerConfig.VisitorBonus * 100).ToString());
                break;
        }

        return interiorBonus;
    }

    /// <summary>
    /// return the upgrade costs by the given building
    /// </summary>
    /// <param name="building">the interior to upgrade</param>
    /// <param name="stage">the target stage</param>
    /// <returns>the construction cost, zero if the stage is already reached</returns>
    private decimal GetUpgradeInteriorCost(StadiumSpace.Interior building, int stage)
    {
        // Stages already reached cost nothing; the row only shows costs for stages above the
        // current one.
        if (building.CurrentStage < stage)
            return (decimal)building.GetInteriorConfig().GetStage<BuildingConfig>(stage).ConstructionCost;
        return decimal.Zero;
    }

    /// <summary>
    /// return the upgrade duration by the given building
    /// </summary>
    /// <param name="building">the interior to upgrade</param>
    /// <param name="stage">the target stage</param>
    /// <returns>the construction duration in days, zero if the stage is already reached</returns>
    private int GetUpgradeInteriorDuration(StadiumSpace.Interior building, int stage)
    {
        if (building.CurrentStage < stage)
            return building.GetInteriorConfig().GetStage<BuildingConfig>(stage).ConstructionDurationInDays;
        return 0;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
