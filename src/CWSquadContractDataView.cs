using System.Collections.Generic;
using System.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using UnityEngine.Events;

/// <summary>
/// Contract overview of a club's players, with sorting, position and new-position filters, rebuilt
/// in full on every change.
/// </summary>
public class CWSquadContractDataView : KickerListGUI
{
    //Is the DataTable
    public DataTable Table;
    public Transform TableRect;
    //One Position dropdown...	
    public CM_DropDown PositionDD;
    //and one new Position Dropdown
    public CM_DropDown NewPositionDD;

    //The prefab for the contractDataKickerCell
    public GameObject KickerContractDataCell;

    //Club that is inspected. If null, it's the user club
    public Club DisplayableClub { private get; set; }

    [SerializeField]
    private TableSortingHelperKickers SortingHelper; //helps to sort the teamkickerlist according to user choice

    private KickerDropdownFilter FilterHelper;//helps to create and arrange a filter for the kicker list


    List<GameObject> Cells = new List<GameObject>();

    private void Start()
    {
        // A null DisplayableClub makes Setup use the current user's club.
        Setup(DisplayableClub == null ? null : DisplayableClub);
        // Rebuilds after a popup closes so edits made in it show up; the listener is removed in
        // OnDestroy.
        GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(UpdateTable);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetUpDropdowns()
    {
        FilterHelper.SetUpPositionDropdown(PositionDD, FilterHelper.PositionFilter);
        FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);

        // Index 0 means all positions. Any other index x is taken as position x - 1 and narrows
        // the new-position dropdown to that cluster.
        PositionDD.onValueChanged.AddListener(delegate (int x) {
            FilterHelper.PositionCluster = FilterHelper.PositionFilter.FilterData[x].Position;
            // Resets the new-position choice, so a filter left over from another cluster never
            // hides every row.
            FilterHelper.NewPosition = Kicker.NewPositions.None;
            if (x == 0)
            {
                FilterHelper.showAllPosition = true;
                FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);

            }
            else
            {
                FilterHelper.showAllPosition = false;
                FilterHelper.SetUpSpecificNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter, (Kicker.Positions)x - 1);
            }
            UpdateTable();
        });

        NewPositionDD.onValueChanged.AddListener(delegate (int x) {
            //the reducing of the dropdown in the lists 
            var newPositions = new List<Kicker.NewPositions>();
            // When a cluster is chosen, the narrowed list starts with None and is followed by that
            // cluster's positions, so here x = 0 means none.
            if (FilterHelper.PositionCluster != Kicker.Positions.None)
                newPositions.Add(Kicker.NewPositions.None);
            newPositions.AddRange(Kicker.ClusterToNewPositions(FilterHelper.PositionCluster));
            // When all positions are shown the dropdown holds the full list, so its index needs
            // the filter's own mapping.
            if (PositionDD.value != 0) //we need to take the value because none positions are always at the top of the list
            {
                FilterHelper.NewPosition = newPositions[x];
            }
            else
            {
                FilterHelper.NewPosition = FilterHelper.GetNewPositionFromIndexOfModifiedNewPositionList(x);
            }
            UpdateTable();
        });
    }

    protected override void SpawnRow(Kicker kicker, int index)
    {
        //Spawn ContractDataKickerCell
        ContractDataKickerCell rowContractData = GUIUtilities.SpawnGUI(KickerContractDataCell, true, TableRect, null).GetComponent<ContractDataKickerCell>();

        //position
        rowContractData.KickerPos.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition), LocalizationManager.Category.Tokens));
        rowContractData.KickerPos.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));

        //strength
        rowContractData.KickerStrength.SetText(kicker.GetDisplayValue(StrengthTypes.DefaultStrength));

        //name
        rowContractData.KickerName.SetText(kicker.GetFullFormattedName(false));

        //age
        rowContractData.KickerAge.SetText(kicker.Age.ToString());

        //salary
        rowContractData.KickerSalary.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().Salary, 0));

        //talent
        rowContractData.KickerTalent.SetTalent(kicker.Talent, kicker.IsLegendary);

        //contract end
        rowContractData.ContractEnd.SetText(kicker.GetCurrentContract().GetEndDate().ToString("d"));

        //Flag
        rowContractData.Flag.SetFlag(kicker.NativeCountry);

        //Transfer Option
        rowContractData.KickerTransferOption.SetText(SettingsService.GetLocalizedText(kicker.Transfer.GetLocalizationKey(), LocalizationManager.Category.Words));

        // Counts only non-null players, so it matches the index into SortedKickerList only when
        // that list holds no nulls.
        rowContractData.ListIndex = index;

        // Button to open Spec Sheet
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, rowContractData.BtnKickerCell);

        //add to Cells
        Cells.Add(rowContractData.gameObject);
    }

    /// <summary>
    /// Builds a new filter each time, so any earlier filter choice is lost.
    /// </summary>
    protected override void Setup(Club club = null)
    {
        FilterHelper = new KickerDropdownFilter();
        SetUpDropdowns();

        RawKickerList = club == null ? GameManager.Instance.GetClubOfCurrentUser().Kickers : club.Kickers;
        SortingHelper.SetRawKickerList(RawKickerList, false);
        // Adds a listener on every call; a second Setup would make each sort rebuild the table
        // twice.
        SortingHelper.ListUpdater += UpdateTable;
        UpdateTable();
    }


    //Updated Table on setup, or after sorting or filtering has happened
    protected override void UpdateTable()
    {
        ClearRows();
        // Clears before re-sorting; the index is counted apart from i so null entries leave no
        // gaps.
        ManageBackgroundAssets();

        //spawns Rows
        int index = 0;
        for (int i = 0; i < SortedKickerList.Count; i++)
        {
            if (SortedKickerList[i] != null)
            {
                SpawnRow(SortedKickerList[i], index);
                index++;
            }
        }

        //after spawning, updates the tableScrollView
        Table.ScaleScrollTable(null);
    }

    /// <summary>
    /// Sorts first and then filters, so the filter always works on the current sort order.
    /// </summary>
    protected override void ManageBackgroundAssets()
    {
        SortedKickerList = SortingHelper.GetSortedKickerList();
        SortedKickerList = FilterHelper.ApplyFilters(SortedKickerList);
    }

    protected override void ClearRows()
    {
        Table.ClearTableCells();
        Cells.Clear();
        //updates the tableScrollView
        Table.ScaleScrollTable(null);
    }

    private void OnDestroy()
    {
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(UpdateTable);
    }
}
