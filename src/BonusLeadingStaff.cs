/*
 * Drives a panel for the one leading staff role tied to a building. Setup maps the building to a
 * staff type, sets the role label and wires the button, and from then on Update refreshes the
 * name, talent and button every frame. The button opens the data sheet of the first hired member
 * of that type if one exists, otherwise the candidate list. Update does nothing until setup has
 * set the initialized flag, so the staff type is always set when it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StadiumSpace;

public class BonusLeadingStaff : MonoBehaviour
{
    [Header("GUI Texts")]
    [Space(5)]
    public TextMeshProUGUI LeadingStaffTypeTxt;
    public TextMeshProUGUI LeadingStaffNameTxt;
    public TextMeshProUGUI HireLeadingStaffButtonTxt;

    [Header("UI Elements")]
    [Space(5)]
    public Button HireLeadingStaffButton;
    public CellComponentTalent LeadingStaffTalent;
    public RectTransform LayoutGroup;
    public RectTransform ButtonRect;
    public RectTransform LabelRect;
    public RectTransform NameRect;

    [Header("UI Elements")]
    [Space(5)]
    public string CandidateListLocaKey, DataSheetLocaKey;

    private bool initialized = false;
    private StaffConfigs.StaffType staffType;

    void Start()
    {

    }

    void Update()
    {
        if (initialized)
        {
            UpdateStaff(staffType);
        }
    }

    public void SetupBonusLeadingStaff(Building building, int stage)
    {
        staffType = BuildingToStaffType(building);
        StaffManager staffManager = GameManager.Instance.StaffMgr;

        LeadingStaffTypeTxt.text = SettingsService.GetLocalizedWord(staffType.GetLocalizationKey());

        // Listeners are cleared first so calling setup again does not stack extra click handlers.
        HireLeadingStaffButton.onClick.RemoveAllListeners();
        HireLeadingStaffButton.onClick.AddListener(
            delegate
            {
                // The check runs at click time, so the button follows hires made after setup.
                if (staffManager.CheckForStaffMember(staffType))
                {
                    staffManager.ShowStaffDataSheet(staffManager.GetStaffMembers(staffType)[0], delegate { });
                }
                else
                {
                    staffManager.ShowStaffCandidateListPopUp(staffType, delegate { });
                }
            });

        // The child rects are rebuilt before the enclosing LayoutGroup.
        LayoutRebuilder.ForceRebuildLayoutImmediate(LabelRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(NameRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ButtonRect);
        LayoutRebuilder.ForceRebuildLayoutImmediate(LayoutGroup);
        initialized = true;
    }

    private void UpdateStaff(StaffConfigs.StaffType staffType)
    {
        StaffManager staffManager = GameManager.Instance.StaffMgr;

        bool hasStaffMember = staffManager.CheckForStaffMember(staffType);
        var StaffList = staffManager.GetStaffMembers(staffType);
        // Only the first member of the type is shown; with none, the name is cleared, the name row
        // and talent are hidden and the talent is set to 0.
        var curStaff = hasStaffMember ? StaffList[0] : null;

        LeadingStaffNameTxt.text = hasStaffMember ? curStaff.GetFullName(true) : "";
        NameRect.gameObject.SetActive(hasStaffMember);
        LeadingStaffTalent.gameObject.SetActive(hasStaffMember);
        LeadingStaffTalent.SetTalent(hasStaffMember ? curStaff.Talent : 0, false);

        // The button label switches between the data-sheet word and the candidate-list word.
        HireLeadingStaffButtonTxt.text = SettingsService.GetLocalizedWord(hasStaffMember ? DataSheetLocaKey : "CandidateList");
        // The button is disabled whenever the candidate list for this type is empty, even when a
        // member is hired.
        HireLeadingStaffButton.interactable = staffManager.GetStaffCandidateList(staffType).Count == 0 ? false : true;
    }

    private StaffConfigs.StaffType BuildingToStaffType(Building building)
    {
        // Buildings not listed fall through to Psychologist.
        switch (building.BuildingID)
        {
            case Stadium.BuildingID.TrainingFacility:
                return StaffConfigs.StaffType.CoTrainer;
            case Stadium.BuildingID.YouthAcademy:
                return StaffConfigs.StaffType.YouthTrainer;
            case Stadium.BuildingID.Hospital:
                return StaffConfigs.StaffType.Doctor;
            case Stadium.BuildingID.Fanshop:
                return StaffConfigs.StaffType.SalesManager;
            case Stadium.BuildingID.Management:
                return StaffConfigs.StaffType.Chefscout;
            default:
                return StaffConfigs.StaffType.Psychologist;
        }
    }
}
