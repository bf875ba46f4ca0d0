/*
 * Configures and starts a scouting mission for one scout in a given area.
 * SetupScoutMissionSettings builds the two position dropdowns, shows the scout and wires the
 * buttons. Each dropdown change updates the shared KickerDropdownFilter and calls
 * UpdateScoutMessage. UpdateScoutMessage recomputes durationInDays and cost from the area data and
 * writes them into the info text. Accept runs SendScoutOnMission with those stored values, then
 * the caller's accept action, then despawns the popup. Cancel and close run the cancel action and
 * then despawn.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ScoutingArea;

public class NetworkMissionPopUp : MonoBehaviour, IPopUp
{
    [SerializeField]
    private TextMeshProUGUI ScoutOccupation;

    [SerializeField]
    private TextMeshProUGUI ScoutName;

    [SerializeField]
    private CM_DropDown ClusterDD;

    [SerializeField]
    private CM_DropDown NewPosDD;

    [SerializeField]
    private TextMeshProUGUI ScoutMessage;

    [SerializeField]
    private Button BtnClose;

    [SerializeField]
    private Button BtnCancel;

    [SerializeField]
    private Button BtnAccept;

    [SerializeField]
    private Image ScoutFaceImage;

    private KickerDropdownFilter FilterHelper;
    private Area region;

    /// <summary>
    /// Set by UpdateScoutMessage and read by SendScoutOnMission, which may scale them again before
    /// starting the mission.
    /// </summary>
    private int durationInDays;
    private decimal cost;
    private int ScoutID;
    public PopUpManager Manager { get; set; }

    public void SetupScoutMissionSettings(int scoutID, Area area, Action cancelAction = null, Action acceptAction = null)
    {
        // region must be stored and the dropdowns built before UpdateScoutMessage runs, because
        // that method reads both.
        region = area;
        FilterHelper = new KickerDropdownFilter();
        SetUpDropdowns();

        var scout = GameManager.Instance.StaffMgr.GetScout(scoutID);
        ScoutID = scout.ID;

        ScoutName.text = scout.FirstName + " " + scout.LastName;
        ScoutOccupation.text = SettingsService.GetLocalizedText(scout.Occupation.ToString(), LocalizationManager.Category.Words);
        ScoutFaceImage.overrideSprite = SettingsService.Instance.StaffPicUtils.SetStaffSprite(scout);

        UpdateScoutMessage();

        BtnCancel.onClick.AddListener(() =>
        {
            cancelAction?.Invoke();
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
        BtnClose.onClick.AddListener(() =>
        {
            cancelAction?.Invoke();
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        BtnAccept.onClick.AddListener(() =>
        {
            SendScoutOnMission();
            acceptAction?.Invoke();

            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
    }

    private void SetUpDropdowns()
    {
        FilterHelper.SetUpPositionDropdown(ClusterDD, FilterHelper.PositionFilter);
        FilterHelper.SetUpNewPositionDropdown(NewPosDD, FilterHelper.NewPositionFilter);

        // Index 0 is the entry for all positions. Any other index x maps to Positions value x - 1,
        // so the list must follow enum order after its first entry.
        ClusterDD.onValueChanged.AddListener((x) =>
        {
            FilterHelper.PositionCluster = FilterHelper.PositionFilter.FilterData[x].Position;

            // The sub-position is reset on every cluster change so that a value from the previous
            // cluster is not kept.
            FilterHelper.NewPosition = Kicker.NewPositions.None;

            // if all positions
            if (x == 0)
            {
                FilterHelper.showAllPosition = true;
                FilterHelper.SetUpNewPositionDropdown(NewPosDD, FilterHelper.NewPositionFilter);

                FilterHelper.PositionCluster = (Kicker.Positions)x;
            }
            // if specific position
            else
            {
                FilterHelper.showAllPosition = false;
                FilterHelper.SetUpSpecificNewPositionDropdown(NewPosDD, FilterHelper.NewPositionFilter, (Kicker.Positions)x - 1);

                FilterHelper.PositionCluster = (Kicker.Positions)x - 1;
                if (FilterHelper.PositionCluster == Kicker.Positions.Goalkeeper)
                {
                    // A goalkeeper cluster selects GK automatically.
                    FilterHelper.NewPosition = Kicker.NewPositions.GK;
                }
            }

            UpdateScoutMessage();
        });
        // Turns the index back into a position by rebuilding the shown list: None first (except
        // for goalkeepers), then the cluster's positions. Example: a non-goalkeeper cluster at
        // index 0 gives None. When the cluster dropdown is on all, the filter helper resolves the
        // index instead.
        NewPosDD.onValueChanged.AddListener((x) =>
        {
            var dropdownPositions = new List<Kicker.NewPositions>();
            if (FilterHelper.PositionCluster != Kicker.Positions.Goalkeeper)
                dropdownPositions.Add(Kicker.NewPositions.None);
            dropdownPositions.AddRange(Kicker.ClusterToNewPositions(FilterHelper.PositionCluster));

            if (ClusterDD.value != 0)
            {
                FilterHelper.NewPosition = dropdownPositions[x];
            }
            else
            {
                FilterHelper.NewPosition = FilterHelper.GetNewPositionFromIndexOfModifiedNewPositionList(x);
            }
            UpdateScoutMessage();
        });
    }

    private void UpdateScoutMessage()
    {
        // Base duration is MissionDurations[2] times the area size, rounded. Example: 10 × 3 gives
        // 30 days.
        durationInDays = Mathf.RoundToInt(GameDesignData.Scouting.MissionDurations[2] * GameDesignData.Scouting.GetAreaData(region).Size);

        if (ClusterDD.value != 0) // ignore if ALL is selected
        {
            // Each modifier receives the running total, so the new-position modifier also sees the
            // cluster modifier's addition.
            durationInDays += GameManager.Instance.ScoutingMgr.MissionHandler.AddDurationClusterModifier(durationInDays);
        }

        if (NewPosDD.value != 0) // ignore if ALL is selected
        {
            durationInDays += GameManager.Instance.ScoutingMgr.MissionHandler.AddDurationNewPositionModifier(durationInDays);
        }

        cost = (decimal)GameDesignData.Scouting.GetAreaData(region).MonthlyCost;
        // Prorates the monthly cost over 30-day months, multiplying before dividing. Example: 900
        // per month for 45 days gives 1350.
        cost = cost * durationInDays / 30;

        // The placeholders are filled as follows: YYY with the days, XXX with the area name, and
        // ZZZ with the cost at zero decimals.
        var infoText = SettingsService.Localization.GetLocalizedValue("Scouting_Network_PopUp_InfoText", LocalizationManager.Category.Phrases);
        infoText = infoText.Replace("YYY", durationInDays.ToString());
        infoText = infoText.Replace("XXX", SettingsService.GetLocalizedWord(region.GetLocalizationKey()));
        infoText = infoText.Replace("ZZZ", GUIUtilities.ConvertDecimalToString(cost, 0));

        ScoutMessage.text = infoText;
    }

    private void SendScoutOnMission()
    {
        // An occupied scout's running mission is aborted first so the scout can take the new one.
        if (GameManager.Instance.StaffMgr.GetScout(ScoutID).Occupied)
        {
            GameManager.Instance.ScoutingMgr.MissionHandler.AbortScoutMission(ScoutID);
        }

        // The first listed Chefscout can scale the duration with Scout_Discipline and the cost
        // with Scout_Modesty, each using the first bonus value of its config. The int cast
        // truncates the duration; for example, 45 × 0.8 gives 36.
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
        {
            var chefscout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Chefscout)[0] as ChefScout;
            var staffSkillListConfig = GameDesignData.Staff.GetStaffSkillList(StaffConfigs.StaffType.Chefscout);
            var discipleConfigs = staffSkillListConfig.GetChefScoutDisciplineConfig();
            durationInDays = chefscout.HasSkill(StaffSkillIDs.SkillID.Scout_Discipline) ? (int)(durationInDays * discipleConfigs.BonusValues[0].value) : durationInDays;
            discipleConfigs = staffSkillListConfig.GetChefScoutModestyConfig();

            cost = chefscout.HasSkill(StaffSkillIDs.SkillID.Scout_Modesty) ? (decimal)((float)cost * discipleConfigs.BonusValues[0].value) : cost;
        }

        // The area's mission object is looked up in Data.ScoutingAreas by region.
        GameManager.Instance.ScoutingMgr.MissionHandler.StartMission(ScoutID, GameManager.Instance.Data.ScoutingAreas[region], durationInDays, cost, FilterHelper.PositionCluster, FilterHelper.NewPosition);
    }

    public void InitializeGUI()
    {
    }
}
