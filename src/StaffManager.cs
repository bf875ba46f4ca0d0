/*
 * Keeps the club's hired staff and the staff candidates in two dictionaries keyed by staff type,
 * and drives them from calendar hooks. SetupStaffManager must run first: it takes both
 * dictionaries from CoreData and adds an empty list for every type, so later lookups such as
 * Staffs[type] find their key. OnTurnStart, OnTurnEnd, OnSeasonStart and OnSeasonLoad then handle
 * contract warnings, candidate refreshes, talent gains, ageing and contract expiry. Hiring and
 * firing go through HireStaffMember and FireStaffMember, which also open and close the monthly
 * salary standing order under the staff member's hash code. Building stages decide how many staff
 * of a type can be hired, and two coroutines create or drop the staff database tables.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;
using static StadiumSpace.Stadium;
using UnityEngine.Events;

/// <summary>
/// Represents a Manager, that handles staff management
/// </summary>
public class StaffManager : MonoBehaviour
{
    #region VARIABLES
    #region ATTRIBUTES
    /// <summary>
    /// Holds the same dictionary object as CoreData.Staffs once SetupStaffManager has run, so every
    /// add or remove here also changes the loaded data.
    /// </summary>
    private Dictionary<StaffConfigs.StaffType, List<Staff>> Staffs;
    /// <summary>
    /// Holds the same dictionary object as CoreData.StaffCandidates. It is refilled by
    /// UpdateStaffCandidateList and shrunk by RemoveCandidate.
    /// </summary>
    private Dictionary<StaffConfigs.StaffType, List<Staff>> StaffCandidates;
    /// <summary>
    /// Caches every StaffType value once per instance. All loops over "every type" use this array,
    /// so they follow the enum's declared order.
    /// </summary>
    private System.Array _staffTypes = System.Enum.GetValues(typeof(StaffConfigs.StaffType));

    #endregion

    #endregion

    #region METHODS

    #region PUBLIC METHODS
    /// <summary>
    /// Called on Setup, after the CoreData was initialized
    /// </summary>
    /// <param name="data">Reference to the loaded CoreData. Can't be a nullreference</param>
    public void SetupStaffManager(CoreData data)
    {

        // Keeps the reference and does not copy it, so the manager and CoreData share one set of
        // lists.
        Staffs = data.Staffs;
        StaffCandidates = data.StaffCandidates;

        //Makes sure there is a staff list and a candidate list for every type from the start.
        foreach (StaffConfigs.StaffType type in _staffTypes)
        {
            // Adds only the types that are missing, so lists already loaded from a save are left
            // untouched.
            if (!Staffs.ContainsKey(type))
            {
                Staffs.Add(type, new List<Staff>());
            }

            if (!StaffCandidates.ContainsKey(type))
            {
                StaffCandidates.Add(type, new List<Staff>());
            }
        }

        // creates sprites for Staff members
        SettingsService.Instance.StaffPicUtils.CreateSpriteForStaff(data);
    }

    /// <summary>
    /// Handles the processes/sequences that the currently played manager is supposed to take part in every turn at the start of a turn
    /// </summary>
    public void OnTurnStart()
    {
        // The calendar is fetched up front because the Sunday check further down reads the current
        // date from it.
        CalendarManager calendar = GameManager.Instance.Calendar;
        User currentUser = GameManager.Instance.GetCurrentUser();
        Coach coachContract = GameManager.Instance.GetCoachOfCurrentUser();

        // When the coach has no contract or the game mode is not RealManagerCareer, control goes
        // to the else branch and returns. In that case the Sunday refresh, the counter decrement,
        // the level-ups and the ageing below all skip this turn.
        if (coachContract.CurrentContract != null && currentUser.CurrentGameMode == User.GameMode.RealManagerCareer)
        {
            // coach contract warning at 14 days remaining
            if (coachContract.CurrentContract.RemainingDays == 14)
            {
                // RemainingDays must equal exactly 14, so this warning shows on one turn only. The
                // club name and the number 14 fill the localized phrase's placeholders.
                GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("CoachContractHeading"), string.Format(SettingsService.GetLocalizedPhrase("CoachContractExpiresIn"), GameManager.Instance.GetClubOfCurrentUser().Name, 14), PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
            }
            // coach contract warning at 7 days remaining
            else if (coachContract.CurrentContract.RemainingDays == 7)
            {
                GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("CoachContractHeading"), string.Format(SettingsService.GetLocalizedPhrase("CoachContractExpiresIn"), GameManager.Instance.GetClubOfCurrentUser().Name, 7), PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
            }
            // coach contract end reached, no deal can be done anymore
            else if (coachContract.CurrentContract.RemainingDays <= 0)
            {
                // Sets the halt flag only while a turn is running and no halt is pending, so an
                // ongoing turn stops for the negotiation screen.
                if (GameManager.Instance.TurnEventMgr.TurnInProcess && !GameManager.Instance.TurnEventMgr.HaltButtonWasHit)
                {
                    GameManager.Instance.TurnEventMgr.HaltButtonWasHit = true;
                }
                // Once the contract has run out, the interested-clubs negotiation screen opens,
                // and it is flagged as opened from inside the week cycle.
                var clubRequestGO = GameManager.Instance.GUIMgr.PopUpMgr.SpawnPopUp(GameManager.Instance.GUIMgr.RefLib.InterestedClubsNegotiationScreen);
                clubRequestGO.GetComponent<InterestedClubsView>().IsInWeekcycle = true;
            }
        }
        else
        {
            // Leaves OnTurnStart entirely, not just this contract block.
            return; // no need to continue
        }

        // update cadidate list on sundays
        if (calendar.GetCurrentDate().GetDayOfWeek() == System.DayOfWeek.Sunday)
        {
            // Runs on every Sunday turn, and OnSeasonStart also calls it at the start of each
            // season.
            UpdateStaffCandidateList();
        }

        // iterate all staff and decrease contract failed counter by one day;
        foreach (Staff _staffMember in GetAllStaffMembers())
        {
            // The property setter clamps at zero, so a counter of 2 reads 1 and then 0 on later
            // turns and stays at 0 from then on.
            _staffMember.Contract.ContractExtensionFailedDuration--;
        }
        // level up
        if (IsStartOfTransferPeriod(GameManager.Instance.Calendar.GetCurrentDate()))
        {
            foreach (Staff _staffMember in GetAllStaffMembers())
            {
                // Each staff member rolls separately. With a likelihood of 0.25, about one in four
                // members gains LevelUpAmount talent on each transfer-window start day.
                if (Random.value <= GameDesignData.Staff.Data.LevelUpLikelihood)
                {
                    _staffMember.Talent += GameDesignData.Staff.Data.LevelUpAmount;
                }
            }
        }

        //update staff ages at the event NewYear.
        if(GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.NewYear)
        {
            // Everyone ages by one year on the turn whose date carries the NewYear event.
            foreach (Staff _staffMember in GetAllStaffMembers())
            {
                _staffMember.Age += 1;            
            }            
        }

    }
    /// <summary>
    /// Returns true on the first day of the summer or winter transfer window. 
    /// </summary>
    /// <param name="date">CalDate that need to be checked for winter or summer transfer window</param>
    /// <returns></returns>
    private static bool IsStartOfTransferPeriod(CalDate date)
    {
        // The && operators bind tighter than ||, so this is true when the date matches the summer
        // start month and day, or when it matches the winter month and start day.
        return date.GetMonth() == GameDesignData.TransferMarketSettings.SummerPeriodStartMonth && date.GetDay() == GameDesignData.TransferMarketSettings.SummerPeriodStartDay ||
            date.GetMonth() == GameDesignData.TransferMarketSettings.WinterPeriodMonth && date.GetDay() == GameDesignData.TransferMarketSettings.WinterPeriodStartDay;
    }
    /// <summary>
    /// On the start of every season the candidate list will be updated
    /// </summary>
    public void OnSeasonStart()
    {
        // Refreshes the candidates before the first-season hiring, so both lists are filled after
        // the first season start.
        UpdateStaffCandidateList();

        // this is only called on the first season start to initialize the staff after game start.
        if (GameManager.Instance.SeasonCount == 0)
        {
            // InitializeHiredStaff still checks that today is the configured game start date, and
            // otherwise it logs a warning and hires nobody.
            InitializeHiredStaff(GameManager.Instance.Data);
        }
    }

    /// <summary>
    /// Calls InitializeContract on every hired staff member and every candidate after a season has
    /// been loaded. Candidates are included, so both sets are handled the same way.
    /// </summary>
    public void OnSeasonLoad()
    {
        foreach(var staffList in Staffs.Values)
        {
            foreach(var staffMember in staffList)
            {
                staffMember.InitializeContract();
            }
        }

        foreach (var staffList in StaffCandidates.Values)
        {
            foreach (var staffMember in staffList)
            {
                staffMember.InitializeContract();
            }
        }
    }

    /// <summary>
    /// Handles the processes/sequences that the currently played manager is supposed to take part in every turn at the end of a turn
    /// </summary>
    public void OnTurnEnd()
    {
        // The expiry check below compares timestamps for equality, so only contracts ending on
        // exactly this date are closed this turn.
        CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();

        // fire staff members where cotnract ends this turn.
        foreach (Staff _staffMember in GetAllStaffMembers())
        {
            // GetAllStaffMembers returns a new list, so FireStaffMember can remove members from
            // Staffs without changing the sequence being looped over.
            if (_staffMember.Contract.ContractEnd.GetTimeStamp() == currentDate.GetTimeStamp())
            {
                // Goes through the full dismissal path, which includes deleting the standing order
                // and booking the settlement cost, because skipTransaction is left false.
                FireStaffMember(_staffMember);
            }
        }
    }

    /// <summary>
    /// Hires the initial staff for every building of the user's stadium.
    /// Only valid on the game's start date, unless the generation is forced.
    /// </summary>
    /// <param name="data">Reference to the loaded CoreData.</param>
    /// <param name="forceGeneration">Hire the staff even if the game has already started.</param>
    public void InitializeHiredStaff(CoreData data, bool forceGeneration = false)
    {
        // The staff is sized from the buildings of the current user's club stadium at their
        // current stages.
        StadiumSpace.Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        StaffConfigs staffConfigs = GameDesignData.Staff;
        CalDate gameStartDate = new CalDate(GameDesignData.SeasonData.StartYear, GameDesignData.SeasonData.StartMonth, GameDesignData.SeasonData.StartDay, EventDefinitions.Season.None);

        // CompareTo returns 0 only when the dates are equal. On any other day the method gives up
        // unless forceGeneration is true.
        if (GameManager.Instance.Calendar.GetCurrentDate().CompareTo(gameStartDate) != 0 && !forceGeneration)
        {
            Debug.LogWarning("Error: Can't initialize previously hired staff, because game has already started. Initial staff hiring is only valid on game start!");
            return;
        }

        // Prepares the configured per-building ranges once, before the loop reads them through
        // GetStaffBuildingRandomRange.
        staffConfigs.InitStaffPerBuildingRandomRange();
        foreach (StadiumSpace.Building building in stadium.Buildings.Values)
        {
            // A building with no staff entries for its current stage, or a null result, is
            // skipped.
            BuildingConfig.AvailableStaff[] availableStaffs = StadiumConfigs.GetAvailableStaffsForBuilding(building, building.CurrentStage);
            if (availableStaffs == null || availableStaffs.Length == 0)
            {
                continue;
            }

            for (int i = 0; i < availableStaffs.Length; i++)
            {
                int staffCount;
                // Leading staff types always get exactly one member. Other types get either a
                // random count or the InitialStaffCount setting.
                if (!StaffConfigs.IsLeadingStaff(availableStaffs[i].StaffType))
                {
                    int[] range = staffConfigs.GetStaffBuildingRandomRange(building, availableStaffs[i].StaffType);
                    // a negative setting means a random amount within the building's range
                    if (SettingsService.Instance.InitialStaffCount <= -1)
                    {
                        // Random.Range with int bounds excludes the maximum, so the +1 makes
                        // range[1] reachable. For example, a range of {2, 4} yields 2, 3 or 4.
                        staffCount = Random.Range(range[0], range[1] + 1);
                    }
                    else
                    {
                        // A setting of 0 or more is used as the count for every non-leading type
                        // in every building.
                        staffCount = SettingsService.Instance.InitialStaffCount;
                    }
                }
                else
                {
                    staffCount = 1;
                }

                for (int j = 0; j < staffCount; j++)
                {
                    // Each generated member goes through HireStaffMember, so initial staff also
                    // get a fresh contract and a salary standing order.
                    Staff newStaffMember = StaffGeneratorHelper.GenerateStaff(data, availableStaffs[i].StaffType);
                    HireStaffMember(newStaffMember);
                }
            }
        }
    }

    /// <summary>
    /// Gives the member a new contract from today, updates the member's unique ID, stores the
    /// member and, unless skipTransaction is true, books the salary. The member's Contract must
    /// already exist, because its YearlySalary is read here.
    /// </summary>
    public void HireStaffMember(Staff newStaffMember, bool skipTransaction = false)
    {
        CalDate _contractStart = GameManager.Instance.Calendar.GetCurrentDate();
        // Random.Range(2, 5) with int arguments returns 2, 3 or 4, which is passed to the contract
        // end date helper.
        CalDate _contractEnd = KickerGeneratorHelper.GetContractEndDate(Random.Range(2, 5));
        newStaffMember.updateUniqueID();
        newStaffMember.incrementStaffUniqueID();
        // Adds the member to the list for the member's Occupation, before the contract is signed.
        AddStaffToList(newStaffMember);
        // Re-signs with the salary already on the member's contract, so only the start and end
        // dates change.
        newStaffMember.SignContract(_contractStart, _contractEnd, newStaffMember.Contract.YearlySalary);

        if (!skipTransaction)
        {
            // The monthly amount is YearlySalary / 12 with integer division, so 50000 a year gives
            // 4166. The order is keyed by GetHashCode, and FireStaffMember deletes it with the
            // same key.
            GameManager.Instance.Finances.CreateStandingOrder(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), _contractEnd.GetTimeStamp(), new LocalizableWordWithParameter("StaffSalary", LocalizableWordWithParameter.ParamInterpretation.Occupation, (int)newStaffMember.Occupation, LocalizableWordWithParameter.ParamLocation.InFront), newStaffMember.Contract.YearlySalary / 12, FinanceManager.BookingType.SalariesStaff, FinanceManager.BookingManner.Cost, newStaffMember.GetHashCode());
        }
    }

    /// <summary>
    /// Add a staff to Staffs list
    /// </summary>
    /// <remarks>
    /// This function was introduced to be used in SaveSystem
    /// </remarks>
    /// <param name="newStaffMember">Staff to be added</param>
    public void AddStaffToList(Staff newStaffMember)
    {
        // Throws if the dictionary has no entry for this occupation, which SetupStaffManager
        // prevents for every enum value.
        Staffs[newStaffMember.Occupation].Add(newStaffMember);
    }

    /// <summary>
    /// Dismisses a member: it ends any scouting mission, stops the salary order, books a settlement
    /// cost and removes the member from the hired list. With skipTransaction set to true, no
    /// finance booking is touched.
    /// </summary>
    public void FireStaffMember(Staff staffMember, bool skipTransaction = false)
    {
        int ID = staffMember.ID;
        // if scout ends contract while on mission send him home.
        if (staffMember.Occupation == StaffConfigs.StaffType.Scout || staffMember.Occupation == StaffConfigs.StaffType.Chefscout )
        {
            // Both scout types can be away on a mission, and it is aborted by the member's ID
            // before the member leaves.
            GameManager.Instance.ScoutingMgr.MissionHandler.AbortScoutMission(ID);
            LOG.PrintSingle("staffmember ID = " + ID, LOG.COLOR.white, "#SCOUT");
        }
        LOG.PrintSingle("staffmember ID = " + staffMember.ID, LOG.COLOR.white, "#SCOUT");
        if (!skipTransaction)
        {
            // Looks up the standing order by the same hash code that HireStaffMember used when it
            // created it.
            GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.SalariesStaff, staffMember.GetHashCode(), GameManager.Instance.Calendar.GetCurrentDate(), 0, false);
            // CalculateSettlement pays at most three monthly salaries. For example, 60000 a year
            // with 100 days left gives 100 / 30 = 3 months, so 3 * 5000 = 15000. With 45 days left
            // it gives 1 * 5000.
            GameManager.Instance.Finances.ExecuteCost("StaffDismissal", staffMember.Contract.CalculateSettlement(), FinanceManager.BookingType.SalariesStaff, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
        }
        // Uses the member's Occupation to find the list, matching where AddStaffToList stored the
        // member.
        Staffs[staffMember.Occupation].Remove(staffMember);
    }

    /// <summary>
    /// Shows a Dataview for a single staff member.
    /// </summary>
    /// <param name="staffMember"> The staff memebr which gets displayed in the data sheet. Must not be null. </param>
    /// <param name="closeAction"> Action that get BOUND to the close button of the pop-up. (optional)</param>
    public void ShowStaffDataSheet(Staff staffMember, System.Action closeAction = null)
    {
        // Replaces a missing closeAction with an empty delegate, so the pop-up always receives a
        // callable action.
        System.Action localCloseAction = closeAction != null? closeAction : ()=> { };
        GameDesignData.Staff.ShowStaffDisplayPopUp(staffMember, localCloseAction);
    }

    /// <summary>
    /// Shows the ListView for all the staff members of that type
    /// <param name="staffType"> The staff type for the list content </param>
    /// <param name="closeAction"> Action that get BOUND to the close button of the pop-up. (optional)</param>
    /// </summary>
    public void ShowStaffListPopUp(StaffConfigs.StaffType staffType, System.Action closeAction = null)
    {
        // Returns without a pop-up for leading staff types and for types with no hired members.
        if (StaffConfigs.IsLeadingStaff(staffType) || GetStaffMembers(staffType).Count < 1) return;
        //Bind close function to close button of list view. Bind display staff data sheet function to displayed items of the list view.
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            StaffListPopUp _newStaffList = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.StaffListPopUp).GetComponent<StaffListPopUp>();
            // Clears the prefab's existing listeners, so only the two bound below run. closeAction
            // runs before the despawn.
            _newStaffList.CloseButton.onClick.RemoveAllListeners();
            // closeAction parameter is bound first, so second no exception is raised for being nullpointer.
            if(closeAction != null)
            {
                _newStaffList.CloseButton.onClick.AddListener(() => { closeAction(); });
            }
            _newStaffList.CloseButton.onClick.AddListener(() => { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
            // Passing false fills the list with hired staff of this type.
            _newStaffList.InitializeStaffList(staffType, false);
        } );
    }

    /// <summary>
    /// Mirrors ShowStaffListPopUp but uses the candidate prefab and passes true, so the list shows
    /// candidates. It has no early return for leading types or empty lists.
    /// </summary>
    public void ShowStaffCandidateListPopUp(StaffConfigs.StaffType staffType, System.Action closeAction = null)
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            StaffListPopUp _newStaffList = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.CandidateListPopUp).GetComponent<StaffListPopUp>();
            _newStaffList.CloseButton.onClick.RemoveAllListeners();
            // closeAction parameter is bound first, so second no exception is raised for being nullpointer.
            if (closeAction != null)
            {
                _newStaffList.CloseButton.onClick.AddListener(() => { closeAction(); });
            }
            _newStaffList.CloseButton.onClick.AddListener(() => { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
            _newStaffList.InitializeStaffList(staffType, true);
        });
    }

    /// <summary>
    /// Returns true as soon as one non-null entry is found for the type. An empty list or a list of
    /// nulls gives false.
    /// </summary>
    public bool CheckForStaffMember(StaffConfigs.StaffType chosenType, int index = -1)
    {
        if (Staffs[chosenType].Count > 0)
        {
            for (int i = 0; i < Staffs[chosenType].Count; i++)
            {
                if (Staffs[chosenType][i] != null)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Derives how many members of a type can be hired from building stages. Single-post types
    /// allow 1 once the building's ActiveStage is above 0. Team types scale with the stage:
    /// Management stage 2 allows 20 scouts, and Hospital stage 3 allows 15 physiotherapists. Types
    /// not listed return 0.
    /// </summary>
    public int GetStaffMaxHires(StaffConfigs.StaffType sType)
    {
        int maxHires = 0;
        var buildings = GameManager.Instance.GetClubOfCurrentUser().Stadium.Buildings;
        switch (sType)
        {
            case StaffConfigs.StaffType.Chefscout:
                {
                    maxHires = buildings[BuildingID.Management].ActiveStage > 0 ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.Scout:
                {
                    maxHires = buildings[BuildingID.Management].ActiveStage * 10;
                    break;
                }
            case StaffConfigs.StaffType.CoTrainer:
                {
                    maxHires = (buildings[BuildingID.TrainingFacility].ActiveStage > 0) ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.StaminaTrainer:
                {
                    maxHires = buildings[BuildingID.TrainingFacility].ActiveStage * 5;
                    break;
                }
            case StaffConfigs.StaffType.YouthTrainer:
                {
                    maxHires = buildings[BuildingID.YouthAcademy].ActiveStage > 0 ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                {
                    maxHires = buildings[BuildingID.TrainingFacility].ActiveStage > 0 ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.Doctor:
                {
                    maxHires = buildings[BuildingID.Hospital].ActiveStage > 0 ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.PhysioTherapist:
                {
                    maxHires = buildings[BuildingID.Hospital].ActiveStage * 5;
                    break;
                }
            case StaffConfigs.StaffType.Psychologist:
                {
                    maxHires = buildings[BuildingID.Hospital].ActiveStage > 0 ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.SalesManager:
                {
                    maxHires = buildings[BuildingID.Fanshop].ActiveStage > 0 ? 1 : 0;
                    break;
                }
            case StaffConfigs.StaffType.SalesTeam:
                {
                    maxHires = buildings[BuildingID.Fanshop].ActiveStage * 10;
                    break;
                }
        }

        return maxHires;
    }

    /// <summary>
    /// Groups each staff type under the building it needs and reports whether that building's
    /// ActiveStage is above 0. Types not listed return false.
    /// </summary>
    public bool IsBuildingAvailable(StaffConfigs.StaffType sType)
    {
        var buildings = GameManager.Instance.GetClubOfCurrentUser().Stadium.Buildings;
        switch (sType)
        {
            case StaffConfigs.StaffType.Chefscout:
            case StaffConfigs.StaffType.Scout:
                {
                    return buildings[BuildingID.Management].ActiveStage > 0;
                }
            case StaffConfigs.StaffType.CoTrainer:
            case StaffConfigs.StaffType.StaminaTrainer:
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                {
                    return buildings[BuildingID.TrainingFacility].ActiveStage > 0;
                }
            case StaffConfigs.StaffType.YouthTrainer:
                {
                    return buildings[BuildingID.YouthAcademy].ActiveStage > 0;
                }
            case StaffConfigs.StaffType.Doctor:
            case StaffConfigs.StaffType.PhysioTherapist:
            case StaffConfigs.StaffType.Psychologist:
                {
                    return buildings[BuildingID.Hospital].ActiveStage > 0;
                }
            case StaffConfigs.StaffType.SalesManager:
            case StaffConfigs.StaffType.SalesTeam:
                {
                    return buildings[BuildingID.Fanshop].ActiveStage > 0;
                }
        }

        return false;
    }

    /// <summary>
    /// GetScouts builds a new dictionary on every call, so this lookup builds it twice. A missing
    /// ID logs an error and returns null.
    /// </summary>
    public Scout GetScout(int ID)
    {
        if (!GetScouts().ContainsKey(ID))
        {
            Debug.LogError("Trying to get scout with ID " + ID + ". But he is not part of the dictionary. (KeyNotFound Exception) if ID > 0 probably fired/deleted scout.");
            return null;
        }
        return GetScouts()[ID];
    }

    /// <summary>
    /// Returns a Dictionary of staff occupaction "Scout" with the key ID 
    /// Have a look at: StaffConfigs.cs -> staffType
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, Scout> GetScouts()
    {
        // Puts the Chefscout first, then every member of the Scout list, keyed by ID. Each entry
        // is cast to Scout, and Dictionary.Add throws if two members share an ID.
        Dictionary<int, Scout> dic = new Dictionary<int, Scout>();
        if (CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
        {
            // Only the first entry of the Chefscout list is taken.
            Scout sc = (Scout) Staffs[StaffConfigs.StaffType.Chefscout][0];
            dic.Add(sc.ID, sc);
        }
        if (CheckForStaffMember(StaffConfigs.StaffType.Scout))
        {
            for (int i = 0; i < Staffs[StaffConfigs.StaffType.Scout].Count; i++)
            {
                if (Staffs[StaffConfigs.StaffType.Scout][i].Occupation != StaffConfigs.StaffType.Chefscout && Staffs[StaffConfigs.StaffType.Scout][i] != null)
                {
                    Scout sc2 = (Scout)Staffs[StaffConfigs.StaffType.Scout][i];
                    dic.Add(sc2.ID, sc2);
                }
            }
        }
        return dic;
    }

    /// <summary>
    /// Flattens all hired lists into a new list in enum order, leaving out null entries. Callers
    /// can therefore change Staffs while looping over the result.
    /// </summary>
    public List<Staff> GetAllStaffMembers()
    {
        List<Staff> members = new List<Staff>();
        foreach (StaffConfigs.StaffType type in _staffTypes)
        {
            foreach (Staff _staffMember in Staffs[type])
            {
                if (_staffMember != null)
                {
                    members.Add(_staffMember);
                }
            }
        }

        return members;
    }

    /// <summary>
    /// Returns the live list and not a copy, so changes made by a caller change the manager's
    /// state.
    /// </summary>
    public List<Staff> GetStaffMembers(StaffConfigs.StaffType occupation)
    {
        return Staffs[occupation];
    }

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// For a leading type and for any other type alike, it hires a random candidate of the same
    /// occupation and removes that candidate from the pool, or it generates a new member when no
    /// candidates exist.
    /// </summary>
    [System.Obsolete("Staff doesn't get replaced anymore. This was for back when staff was set through a slider")]
    private void ReplaceStaffMember(Staff staffMember)
    {
        //Try to hire member from candidate list if only one staff member per building is allwoed, else hire a new generated staffmember
        if (StaffConfigs.IsLeadingStaff(staffMember.Occupation))
        {
            if (StaffCandidates.ContainsKey(staffMember.Occupation) && StaffCandidates[staffMember.Occupation].Count > 0)
            {
                // Random.Range with int bounds excludes Count, so the index is always a valid
                // position in the candidate list.
                int randomPicker = Random.Range(0, StaffCandidates[staffMember.Occupation].Count);
                HireStaffMember(StaffCandidates[staffMember.Occupation][randomPicker]);
                StaffCandidates[staffMember.Occupation].Remove(StaffCandidates[staffMember.Occupation][randomPicker]);
            }
            else
            {
                HireStaffMember(StaffGeneratorHelper.GenerateStaff(GameManager.Instance.Data, staffMember.Occupation));
            }
        }
        else
        {
            if (StaffCandidates.ContainsKey(staffMember.Occupation) && StaffCandidates[staffMember.Occupation].Count > 0)
            {
                int randomPicker = Random.Range(0, StaffCandidates[staffMember.Occupation].Count);
                HireStaffMember(StaffCandidates[staffMember.Occupation][randomPicker]);
                StaffCandidates[staffMember.Occupation].Remove(StaffCandidates[staffMember.Occupation][randomPicker]);
            }
            else
            {
                HireStaffMember(StaffGeneratorHelper.GenerateStaff(GameManager.Instance.Data, staffMember.Occupation));
            }
        }
    }


    /// <summary>
    /// Refills the staff candidate lists with random candidates for every staff type.
    /// </summary>
    public void UpdateStaffCandidateList()
    {
            // Hands every staff type and the shared candidate dictionary to StaffConfigs, which
            // fills that dictionary in place.
            StaffConfigs.SetRandomCandidateList(GameManager.Instance.Data, _staffTypes, StaffCandidates);
    }

    #endregion


    ///////////////////////// NEW FEATURES /////////////////////
    #region

    /// <summary>
    /// EXPERIMENTAL:
    /// gives every staff member the configured chance to increase the talent and opens a staff list pop up if anyone leveled up
    /// </summary>
    public void UpdateStaffTalentLevel()
    {
        // Collects every member who gained talent, and the count decides whether the pop-up is
        // shown.
        List<Staff> staffMembers = new List<Staff>();
        StaffConfigs _staffConfigs = GameDesignData.Staff;
        StaffListPopUp newStaffList = null;
        foreach (Staff _staffMember in GetAllStaffMembers())
        {
            // Random.value lies between 0 and 1, so a LevelUpLikelihood of 1 always passes and 0
            // passes only when the roll is exactly 0.
            if (Random.value <= _staffConfigs.Data.LevelUpLikelihood)
            {
                _staffMember.Talent += _staffConfigs.Data.LevelUpAmount;
                staffMembers.Add(_staffMember);
            }
        }

        // skip function if no staff leveled upd for performance reasons
        if (staffMembers.Count < 1) return;

        // get staff list pop up from GUIManager prefab it.
        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
        {
            // The pop-up is spawned only when the pushed action runs, and its close button is
            // reset to a single despawn listener.
            newStaffList = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.StaffListPopUp).GetComponent<StaffListPopUp>();
            newStaffList.CloseButton.onClick.RemoveAllListeners();
            newStaffList.CloseButton.onClick.AddListener(() => { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
        });
    }

    /// <summary>
    /// A null candidate logs an error and returns. A candidate not in its occupation's list is
    /// ignored without any message.
    /// </summary>
    public void RemoveCandidate(Staff staffCandidate)
    {
        if (staffCandidate == null)
        {
            Debug.LogError("Error: Can't remove staff candidate from list: Staff candidate is null!");
            return;
        }

        if (!StaffCandidates[staffCandidate.Occupation].Contains(staffCandidate)) return;
        StaffCandidates[staffCandidate.Occupation].Remove(staffCandidate);
    }

    /// <summary>
    /// Returns the live candidate list, so removals made by a caller affect the pool used for
    /// hiring.
    /// </summary>
    public List<Staff> GetStaffCandidateList(StaffConfigs.StaffType staffType)
    {
        return StaffCandidates[staffType];
    }

    #endregion ///////////////////////// NEW FEATURES /////////////////////

    /// <summary>
    /// determines if one ore many staff members of that type can be hired.
    /// </summary>
    /// <param name="sType"></param>
    /// <returns></returns>
    public static bool MultipleStaffMembersArePossible(StaffConfigs.StaffType sType)
    {
        // Matches GetStaffMaxHires: the types that return true are exactly those whose limit grows
        // with the building stage, and the single-post types return false.
        switch (sType)
        {
            // only 1 possible
            case StaffConfigs.StaffType.Chefscout: 
            case StaffConfigs.StaffType.GoalkeeperTrainer:
            case StaffConfigs.StaffType.Psychologist:
            case StaffConfigs.StaffType.CoTrainer:
            case StaffConfigs.StaffType.YouthTrainer:
            case StaffConfigs.StaffType.SalesManager:
            case StaffConfigs.StaffType.Doctor:
                return false;
            // Multiple possible
            case StaffConfigs.StaffType.Scout:
            case StaffConfigs.StaffType.StaminaTrainer:
            case StaffConfigs.StaffType.PhysioTherapist:
            case StaffConfigs.StaffType.SalesTeam:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Queues two CREATE TABLE statements with identical columns, one for hired staff and one for
    /// candidates, runs them through DBBase.ExecuteQuery in a coroutine, and logs once it finishes.
    /// </summary>
    public IEnumerator SetupStaffTables()
    {
        List<System.Action> queries = new List<System.Action>();

        queries.Add(delegate {
            // Each action creates its own command on the shared connection and assigns it to
            // DBBase.dbcmd, and the using block disposes it after the statement runs.
            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {
                // IF NOT EXISTS makes repeated setup calls leave existing tables and their rows as
                // they are.
                DBBase.dbcmd.CommandText = "CREATE TABLE IF NOT EXISTS staff" +
                                    "(FirstName TEXT, LastName TEXT, Face INTEGER, Occupation INTEGER, CountryID INTEGER, " +
                                    "Age INTEGER,  Talent INTEGER, Salary INTEGER, Bonus INTEGER, ContractStart INTEGER, " +
                                    "ContractEnd INTEGER, Skills INTEGER)";
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }
        );
        queries.Add(delegate {
            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd.CommandText = "CREATE TABLE IF NOT EXISTS staffCandidates" +
                                    "(FirstName TEXT, LastName TEXT, Face INTEGER, Occupation INTEGER, CountryID INTEGER, " +
                                    "Age INTEGER, Talent INTEGER, Salary INTEGER, Bonus INTEGER, ContractStart INTEGER, " +
                                    "ContractEnd INTEGER, Skills INTEGER)";
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }
        );

        // Waits on the wrapped coroutine, so the completion log appears only after the queued
        // actions have run.
        var c = this.StartCoroutine<int>(DBBase.ExecuteQuery(queries, DBType.dbUse));
        yield return c.coroutine;
        Debug.Log("Setup staff tables completed!");
    }

    /// <summary>
    /// Removes both the staff and the staffCandidates tables, using the same queued pattern as
    /// SetupStaffTables.
    /// </summary>
    public IEnumerator DropFinancesTables()
    {
        List<System.Action> queries = new List<System.Action>();

        queries.Add(delegate {
            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {
                // IF EXISTS lets the drop run when the table is already gone.
                DBBase.dbcmd.CommandText = "DROP Table IF EXISTS " +
                                    "staff";
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }
        );
        queries.Add(delegate {
            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd.CommandText = "DROP Table IF EXISTS " +
                                    "staffCandidates";
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }
        );

        var c = this.StartCoroutine<int>(DBBase.ExecuteQuery(queries, DBType.dbUse));
        yield return c.coroutine;
        Debug.Log("Drop staff tables completed!");
    }

    /// <summary>
    /// Writes every hired member and every candidate, grouped by type, into a single debug log
    /// entry that starts with the given comment line.
    /// </summary>
    public static void PrintStaffInfo(string Comment)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(Comment);
        stringBuilder.AppendLine("Staff:");

        // Both dictionaries must hold at least one type. Otherwise only NULL placeholders are
        // printed, and if StaffMgr or Staffs is missing the condition is false.
        if (GameManager.Instance.StaffMgr && GameManager.Instance.StaffMgr.Staffs?.Count > 0 && GameManager.Instance.StaffMgr.StaffCandidates.Count > 0)
        {
            foreach (StaffConfigs.StaffType type in (StaffConfigs.StaffType[])System.Enum.GetValues(typeof(StaffConfigs.StaffType)))
            {
                stringBuilder.AppendLine(string.Format("\t{0}:", type));
                foreach (Staff st in GameManager.Instance.StaffMgr.GetStaffMembers(type))
                {
                    stringBuilder.AppendLine("\t\t" + st.GetFullName(true));
                }
            }
            stringBuilder.AppendLine("Staff Candidates:");
            foreach (StaffConfigs.StaffType type in (StaffConfigs.StaffType[])System.Enum.GetValues(typeof(StaffConfigs.StaffType)))
            {
                stringBuilder.AppendLine(string.Format("\t{0}:", type));
                foreach (Staff st in GameManager.Instance.StaffMgr.GetStaffCandidateList(type))
                {
                    stringBuilder.AppendLine("\t\t" + st.GetFullName(true));
                }
            }
        }
        else
        {
            stringBuilder.AppendLine("  NULL");
            stringBuilder.AppendLine("Staff Candidates:");
            stringBuilder.AppendLine("  NULL");
        }

        stringBuilder.AppendLine("---------------------");

        Debug.Log(stringBuilder.ToString());
    }
    
    #endregion
}
/// <summary>
/// Compares staff types by value, for use as the equality comparer of a dictionary or set.
/// </summary>
public class StaffTypeComparer : IEqualityComparer<StaffConfigs.StaffType>
{
    public bool Equals(StaffConfigs.StaffType x, StaffConfigs.StaffType y)
    {
        return x == y;
    }

    public int GetHashCode(StaffConfigs.StaffType obj)
    {
        // The hash depends only on obj.GetHashCode(), so equal types always produce equal hashes,
        // as Equals requires.
        return FNVConstants.OffsetBasis ^ (obj.GetHashCode() * FNVConstants.Prime);
    }
}
