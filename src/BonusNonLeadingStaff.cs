/*
 * Drives the panel for the hireable, non-leading staff of a building, showing the hired count
 * against the hiring limit plus buttons for the staff list and the candidate list. Setup hides the
 * panel for any building other than the training facility, fan shop and management and returns
 * before setting initialized. Update therefore only refreshes panels set up for those three
 * buildings.
 */
using StadiumSpace;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BonusNonLeadingStaff : MonoBehaviour {

    [Header("GUI Texts")]
    [Space(5)]
    public TextMeshProUGUI StaffTypeTxt;

    [Header("UI Elements")]
    [Space(5)]
    public Button HireStaffButton;
    public Button StafflistButton;
    public Button CandidateListButton;

    private StaffConfigs.StaffType staffType;
    private StaffManager staffManager;
    private bool initialized = false;

    void Start()
    {

    }
    void Update()
    {
        if (initialized)
        {
            int staffCount = staffManager.GetStaffMembers(staffType).Count;
            // The label reads the bold localized type followed by the hired count and the limit,
            // e.g. 2 hired with a limit of 5 gives (2 Of 5) with the localized word.
            StaffTypeTxt.text = "<b>" + SettingsService.GetLocalizedText(staffType + "", LocalizationManager.Category.Words) + "</b> (" + staffCount + " " + SettingsService.GetLocalizedWord("Of") + " " + staffManager.GetStaffMaxHires(staffType) + ")";
            // The candidate list button is disabled once the limit is reached or no candidates
            // remain; the staff list button needs at least one hire.
            CandidateListButton.interactable = staffCount >= staffManager.GetStaffMaxHires(staffType) || staffManager.GetStaffCandidateList(staffType).Count == 0 ? false : true;
            StafflistButton.interactable = staffCount > 0;
        }
    }

    public void SetupBonusNonLeadingStaff(Building building, int stage)
    {
        staffManager = GameManager.Instance.StaffMgr;
        staffType = BuildingToStaffType(building);
        int staffCount = staffManager.GetStaffMembers(staffType).Count;

        if (building.BuildingID != Stadium.BuildingID.TrainingFacility && building.BuildingID != Stadium.BuildingID.Fanshop &&
            building.BuildingID != Stadium.BuildingID.Management)
        {
            // Hides the buttons' parent objects, not only the buttons, so their containers
            // disappear too.
            HireStaffButton.transform.parent.gameObject.SetActive(false);
            StafflistButton.transform.parent.gameObject.SetActive(false);
            CandidateListButton.transform.parent.gameObject.SetActive(false);
            StaffTypeTxt.gameObject.SetActive(false);
            return;
        }

        int staffCount1 = staffManager.GetStaffMembers(staffType).Count;
        // Listeners are cleared before adding so repeated setup keeps one handler per button.
        StafflistButton.onClick.RemoveAllListeners();
        StafflistButton.onClick.AddListener(delegate { staffManager.ShowStaffListPopUp(staffType, null); });
        StafflistButton.interactable = staffCount1 > 0;

        CandidateListButton.onClick.RemoveAllListeners();
        CandidateListButton.onClick.AddListener(delegate { staffManager.ShowStaffCandidateListPopUp(staffType, null); });
        initialized = true;
    }

    private StaffConfigs.StaffType BuildingToStaffType(Building building)
    {
        // Any building outside these three maps to Psychologist, though setup returns early for
        // those.
        switch (building.BuildingID)
        {
            case Stadium.BuildingID.Fanshop:
                return StaffConfigs.StaffType.SalesTeam;
            case Stadium.BuildingID.Management:
                return StaffConfigs.StaffType.Scout;
            case Stadium.BuildingID.TrainingFacility:
                return StaffConfigs.StaffType.StaminaTrainer;
            default:
                return StaffConfigs.StaffType.Psychologist;
        }
    }
}
