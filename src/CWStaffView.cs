/*
 * Shows the club's staff costs per role, plus fixed rows for the club manager, a block of
 * additional staff and overall totals. Start caches the staff manager and the number of months
 * between the calendar's start and end dates, wires each role's buttons once, then fills the rows.
 * UpdateStaffView recomputes everything: it zeroes two running totals, lets UpdateRow fill each
 * role while the cost helpers add into those totals, and only then writes the totals row. The same
 * refresh runs when a popup finally despawns and as the callback handed to every staff popup, so
 * hires and dismissals appear without reopening the view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CWStaffView : MonoBehaviour
{
    #region ------------ Data ------------

    /// <summary>
    /// Configured in the inspector, one per role. It is a struct, but copies still point at the
    /// same UI objects, so changes made through a copy reach the scene.
    /// </summary>
    [System.Serializable]
    public struct StaffEntry
    {
        public string                 name;
        public StaffConfigs.StaffType Type;
        public CellComponentTalent    Talent;
        public Button                 StaffListButton;
        public Button                 CandidateListButton;
        public Button                 RowButton;
        public TextMeshProUGUI        Description;
        public TextMeshProUGUI        Current;
        public TextMeshProUGUI        Calculation;
        public CanvasGroup            CanvasGroup;
    }
    #endregion

    #region ------------ Fields ------------

    [Header("Staff")]
    [Space(5f)]
    [SerializeField]
    private StaffEntry[] StaffEntries;

    private StaffManager _staffManager;

    [SerializeField]
    private StaffEntry ClubManager;
    [SerializeField]
    private StaffEntry AdditionalStaffMembers;
    [SerializeField]
    private StaffEntry TotalStaffMembers;

    /// <summary>
    /// Both totals are reset at the top of UpdateStaffView and accumulated by the two cost helpers.
    /// They are read only after every row has been updated.
    /// </summary>
    private int _curStaffTotalCost;

    private int _calculationStaffTotalCost;

    /// <summary>
    /// This is the number of months between the calendar's start and end dates. Every per-season
    /// figure multiplies by it.
    /// </summary>
    private int _monthPerSeason;

    #endregion

    private void Start()
    {
        _staffManager = GameManager.Instance.StaffMgr;
        
        // Get months per season
        _monthPerSeason = GameManager.Instance.Calendar.GetPassedMonths(GameManager.Instance.Calendar.GetStartDate(),
                                                                        GameManager.Instance.Calendar.GetEndDate());
        
        
        // Delegates
        GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(UpdateStaffView); 
        
        // Set Staff values
        SetupStaffView();
        UpdateStaffView();
       
        
        UpdateStaffView();
    }

    private void OnDestroy()
    {
        // Without this the popup manager would keep invoking UpdateStaffView on a destroyed view.
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(UpdateStaffView);
    }

    private void SetupStaffView()
    {
        // Club Manager Section
        ClubManager.Description.text =
            GameManager.Instance.GetCoachOfCurrentUser().FirstName + " "+
            GameManager.Instance.GetCoachOfCurrentUser().LastName;
        // The manager row uses fixed figures: 150000 current, and 12500 per month for the season,
        // so 10 months gives 125000. Neither figure is added to the running totals.
        ClubManager.Current.text      = GUIUtilities.ConvertDecimalToString(new decimal(150000), 0);
        ClubManager.Calculation.text  = GUIUtilities.ConvertDecimalToString(12500 * _monthPerSeason, 0);

        // Section Setup
        foreach (StaffEntry sEntry in StaffEntries)
        {
            // Optional: Remove old listeners to prevent errors
            sEntry.CandidateListButton?.onClick.RemoveAllListeners();
            sEntry.StaffListButton?.onClick.RemoveAllListeners();
            
            // Set new button listener
            sEntry.StaffListButton?.onClick.AddListener(() => StaffListButtonFunctionality(sEntry));
            
            // Set row callback
            sEntry.RowButton?.onClick.AddListener(() => StaffListButtonFunctionality(sEntry));
            
            
            // Candidate
            sEntry.CandidateListButton?.onClick.AddListener(() =>
                                                                {
                                                                    // UpdateStaffView is passed as the callback so the
                                                                    // view refreshes after the candidate popup acts.
                                                                    GameManager.Instance.StaffMgr.ShowStaffCandidateListPopUp(sEntry.Type, UpdateStaffView);
                                                                });
        }
    }

    /// <summary>
    /// Staff List Button Functionality of each Staff Entry
    /// </summary>
    private void StaffListButtonFunctionality(StaffEntry sEntry)
    {
        //Only one staff member ?
        if (!StaffManager.MultipleStaffMembersArePossible(sEntry.Type) && _staffManager.GetStaffMembers(sEntry.Type).Count >0)
        {
            // Open staff member data sheet
            GameManager.Instance.StaffMgr.ShowStaffDataSheet(
                _staffManager.GetStaffMembers(sEntry.Type)[0], UpdateStaffView);
        }
        
        //Only one Staff Member, no staff member available ?
        else if (!StaffManager.MultipleStaffMembersArePossible(sEntry.Type))
        {
            // Open candidate list
            GameManager.Instance.StaffMgr.ShowStaffCandidateListPopUp(sEntry.Type, UpdateStaffView);
        }
        
        //MultipleStaffMembers are possible ?
        else
        {
            // Opens staff member list
            GameManager.Instance.StaffMgr.ShowStaffListPopUp(sEntry.Type, UpdateStaffView);
            
        }
    }

    /// <summary>
    /// Updates the staff view
    /// </summary>
    private void UpdateStaffView()
    {
        // Sum of current staff list salary + other staff members
        _curStaffTotalCost      = 0;
        // Sum of of current staff list salary times the number of Months of the current season
        _calculationStaffTotalCost = 0;

        // Rows must be updated before the totals below are written, because UpdateRow's cost
        // helpers are what fill them. A role whose building is unavailable returns early and adds
        // nothing.
        foreach (StaffEntry staffEntry in StaffEntries)
        {
            UpdateRow(staffEntry);
        }
        
        /* Updates Additional Staff Members*/
        
        const int numAdditionalStaffMembers = 90;

        var staffConfig = GameDesignData.Staff;
        
        AdditionalStaffMembers.Description.text = SettingsService.GetLocalizedText("StaffCount", LocalizationManager.Category.Words) + ": " + numAdditionalStaffMembers;
        
        // The additional staff count is a fixed 90 times the configured fixed salary. The season
        // figure multiplies that by the months. These amounts are not included in the totals row.
        AdditionalStaffMembers.Current.text = GUIUtilities.ConvertDecimalToString(numAdditionalStaffMembers * staffConfig.Data.AdditionalStaffSalaryFixSum, 0);
        
        AdditionalStaffMembers.Calculation.text = GUIUtilities.ConvertDecimalToString(numAdditionalStaffMembers * staffConfig.Data.AdditionalStaffSalaryFixSum * _monthPerSeason, 0);

        
        /* Updates Total Staff Members*/
        int totalStaffCount = _staffManager.GetAllStaffMembers().Count;

        TotalStaffMembers.Description.text = SettingsService.GetLocalizedText("StaffCount", LocalizationManager.Category.Words) + ": " + totalStaffCount;
        // The totals cover only the role rows whose building is available. The manager row and the
        // additional staff are excluded.
        TotalStaffMembers.Current.text     = GUIUtilities.ConvertDecimalToString(_curStaffTotalCost, 0);
        TotalStaffMembers.Calculation.text = GUIUtilities.ConvertDecimalToString(_calculationStaffTotalCost, 0);
        
    }

    private void UpdateRow(StaffEntry sEntry)
    {
        /* Check Building Avaibility */
        if (!GameManager.Instance.StaffMgr.IsBuildingAvailable(sEntry.Type))
        {
            //the prefab itself grey out the button in deactive state
            sEntry.CanvasGroup.alpha = 0.5f;

            //deactivate specific components
            sEntry.Talent?.gameObject.SetActive(false);
            sEntry.Description.gameObject.SetActive(false);
            sEntry.Current.gameObject.SetActive(false);
            sEntry.Calculation.gameObject.SetActive(false);
            sEntry.StaffListButton.transform.parent.gameObject.SetActive(false);
            sEntry.CandidateListButton?.transform.parent.gameObject.SetActive(false);
            
            //deactivate Row Interactable
            if(sEntry.RowButton)
                sEntry.RowButton.interactable = false;
            
            return;
        }

        /* Building is existing set values normal*/
        sEntry.CanvasGroup.alpha = 1f;

        sEntry.Talent?.gameObject.SetActive(true);
        sEntry.Description.gameObject.SetActive(true);
        sEntry.Current.gameObject.SetActive(true);
        sEntry.Calculation.gameObject.SetActive(true);
        // Everything hidden by the unavailable branch is restored first. The branches below then
        // narrow visibility and interactivity per staff type.
        sEntry.StaffListButton.transform.parent.gameObject.SetActive(true);
        
        //Activate Candidate Button for Multiple Staff Members
        if (StaffManager.MultipleStaffMembersArePossible(sEntry.Type))
            sEntry.CandidateListButton?.transform.parent.gameObject.SetActive(true);
        //Deactive if not
        else
            sEntry.CandidateListButton?.transform.parent.gameObject.SetActive(false);

        //activate Row Interactable
        if (sEntry.RowButton)
            sEntry.RowButton.interactable = true;

        //text init
        string description = "";
        
        //Get current list of staff
        var staffList = _staffManager.GetStaffMembers(sEntry.Type);

        
        /* Only one Staff possible for this type*/
        if (!StaffManager.MultipleStaffMembersArePossible(sEntry.Type))
        {
            // Single-slot roles use only the first list entry.
            var  hasStaff = staffList.Count > 0;
            
            // Show current staff name
            description = hasStaff ? staffList[0].GetFullName(true) : "-";

           
                // The button label reads CandidateList while the slot is empty and DataSheet once
                // it is filled.
                sEntry.StaffListButton.transform.parent.gameObject.GetComponentInChildren<TextMeshProUGUI>().text =
                    SettingsService.GetLocalizedWord(!hasStaff ? "CandidateList" : "DataSheet");

            // The button is clickable when the slot is empty, or when candidates exist.
            sEntry.StaffListButton.transform.parent.GetComponent<ButtonScript_Redesign>().SetButtonInteractable(
                                                                                                                !hasStaff || _staffManager.GetStaffCandidateList(sEntry.Type).Count > 0);
            // The button container is shown only while the slot is empty. A filled slot is reached
            // through the row button instead.
            sEntry.StaffListButton.transform.parent.gameObject.SetActive(!hasStaff);
            
            // Moved to end in case of other setting of interactability
            if(sEntry.RowButton)
                sEntry.RowButton.interactable = hasStaff;

            // Talent
            if (hasStaff)
            {
                sEntry.Talent?.gameObject.SetActive(true);
                sEntry.Talent?.SetTalent(staffList[0].Talent, false);
            }
            else
            {
                sEntry.Talent?.gameObject.SetActive(false);
            }
            
            //Force Update Layout for this sEntry
            LayoutRebuilder.ForceRebuildLayoutImmediate(sEntry.StaffListButton.transform.parent.GetComponent<RectTransform>());

        }
        
        /* Multiple Staff possible for this type*/
        else
        {
            // For example, 2 hired with a maximum of 3 reads as the localized form of "StaffCount:
            // 2 Of 3".
            description = SettingsService.GetLocalizedText("StaffCount",LocalizationManager.Category.Words) +": " + staffList.Count + " " + SettingsService.GetLocalizedWord("Of") + " " + _staffManager.GetStaffMaxHires(sEntry.Type);
            // This overrides the earlier activation. The candidate container shows only while
            // hires are below the maximum and candidates exist, so 3 of 3 hides it.
            sEntry.CandidateListButton.transform.parent.gameObject.SetActive(staffList.Count < GameManager.Instance.StaffMgr.GetStaffMaxHires(sEntry.Type) && _staffManager.GetStaffCandidateList(sEntry.Type).Count > 0);
            sEntry.StaffListButton.transform.parent.GetComponent<ButtonScript_Redesign>().SetButtonInteractable(staffList.Count > 0); //Only Activate if there is someone in the list 
        }

       
        /* Calculation of terms */
        sEntry.Current.text     = GUIUtilities.ConvertDecimalToStringNoCents(CalculateCurrentStaffCost(staffList));
        // Both helpers also add into the running totals, so calling them outside the reset in
        // UpdateStaffView would count a row twice.
        sEntry.Calculation.text = GUIUtilities.ConvertDecimalToStringNoCents(CalculateTotalStaffCost(staffList));

        sEntry.Description.text = description;
    }

    private int CalculateCurrentStaffCost(System.Collections.Generic.List<Staff> staffMembers)
    {
        // A null or empty list returns 0 and leaves the totals unchanged.
        if (staffMembers != null && staffMembers.Count > 0)
        {
            // Sets the curren total cost
            var curStaffCost = 0;
            foreach (Staff staff in staffMembers)
            {
                curStaffCost += staff.Contract.YearlySalary;
            }
            _curStaffTotalCost += curStaffCost;
            
            return  curStaffCost;
        }

        return 0;
    }

    private int CalculateTotalStaffCost(System.Collections.Generic.List<Staff> staffMembers)
    {
        if (staffMembers != null && staffMembers.Count > 0)
        {
            // Sets the curren total cost
            var totalStaffCalculationCost = 0;
            foreach (Staff staff in staffMembers)
            {
                // This is integer division, so a yearly salary of 100000 gives 8333 per month, and
                // 10 months adds 83330.
                var salaryPerSeasonMonth = (staff.Contract.YearlySalary / 12);
                totalStaffCalculationCost += _monthPerSeason * salaryPerSeasonMonth;
            }
            _calculationStaffTotalCost += totalStaffCalculationCost;
            
            return totalStaffCalculationCost;
        }

        return 0;
    }
}
