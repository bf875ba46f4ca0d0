/*
 * Shows a club's full squad as a sortable, position-filterable table that compares each kicker's
 * market worth with the transfer sum of the current contract. Setup takes the club's Kickers list,
 * registers UpdateTable on the sorting helper's ListUpdater and builds the first table. The two
 * dropdown listeners set the filter's cluster and new position, and each also rebuilds the table.
 * UpdateTable clears the table, refreshes SortedKickerList by sorting and then filtering, and
 * spawns a MarketworthKickerCell for each non-null entry, which keeps its kicker so the jersey
 * number can be edited in place.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CWSquadMarketWorthView : KickerListGUI
{
    public Club DisplayableClub { private get; set; }
    private List<GameObject> Cells = new List<GameObject>();
    public DataTable Table;
    public Transform TableRect;
    [SerializeField] private TableSortingHelperKickers SortingHelper;
    private KickerDropdownFilter FilterHelper;
    public CM_DropDown PositionDD;
    public CM_DropDown NewPositionDD;
    public GameObject MarketworthKickerCell;

    private void Start()
    {
        Setup(DisplayableClub == null ? null : DisplayableClub);
    }

    private void SetUpDropdowns()
    {
        FilterHelper.SetUpPositionDropdown(PositionDD, FilterHelper.PositionFilter);
        FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);
        PositionDD.onValueChanged.AddListener(x =>
        {
            // FilterData[x] supplies the cluster for entry x; entry 0 is All.
            FilterHelper.PositionCluster = FilterHelper.PositionFilter.FilterData[x].Position;
            FilterHelper.NewPosition = Kicker.NewPositions.None;
            if (x == 0) // All was selected
            {
                FilterHelper.showAllPosition = true;
                FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);
            }
            else
            {
                FilterHelper.showAllPosition = false;
                // Subtracting 1 skips the All entry, so the remaining entries line up with
                // Kicker.Positions.
                FilterHelper.SetUpSpecificNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter, (Kicker.Positions) (x - 1));
            }

            UpdateTable();

        });

        NewPositionDD.onValueChanged.AddListener(x =>
        {
            var positionList = new List<Kicker.NewPositions>();
            if (FilterHelper.PositionCluster != Kicker.Positions.None)
                positionList.Add(Kicker.NewPositions.None);
            positionList.AddRange(Kicker.ClusterToNewPositions(FilterHelper.PositionCluster));


            if (PositionDD.value != 0)
                FilterHelper.NewPosition = positionList[x];
            else
                FilterHelper.NewPosition = FilterHelper.GetNewPositionFromIndexOfModifiedNewPositionList(x);
            UpdateTable();

        });
    }


    protected override void SpawnRow(Kicker kicker, int index)
    {
        var cell = GUIUtilities.SpawnGUI(MarketworthKickerCell, true, TableRect).GetComponent<MarketworthKickerCell>();

        cell.KPos.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition),LocalizationManager.Category.Tokens));
        cell.KPos.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));
        cell.KStr.SetText(kicker.GetDisplayValue());
        cell.KName.SetText(kicker.GetFullFormattedName());
        cell.KMarketworth.SetText(GUIUtilities.ConvertDecimalToString(kicker.MarketWorth));
        cell.KAge.SetText(kicker.Age.ToString());
        // A kicker without a current contract shows a transfer sum of 0.
        cell.KTransferFee.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract()?.TransferSum ?? 0));
        // The gap is the absolute difference, computed in float and cast back to decimal; a worth
        // of 2,000,000 against a transfer sum of 1,500,000 shows 500,000, and with no contract the
        // difference equals the market worth.
        cell.KDifference.SetText(GUIUtilities.ConvertDecimalToString((decimal)Mathf.Abs((float)kicker.MarketWorth - (float)(kicker.GetCurrentContract()?.TransferSum ?? 0))));
        cell.KJerseyNumber.SetText(kicker.SquadNumber.ToString());
        cell.KTalent.SetTalent(kicker.Talent, kicker.IsLegendary);
        // The cell needs the kicker itself so it can read and write the squad number when the
        // jersey number is edited.
        cell.targetKicker = kicker;
        cell.ListIndex = index;
        cell.Flag.SetFlag(kicker.NativeCountry);
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, cell.BtnKickerCell);
        Cells.Add(cell.gameObject);
    }


    protected override void Setup(Club club = null)
    {
        // The filter must exist before SetUpDropdowns and ManageBackgroundAssets read it.
        FilterHelper = new KickerDropdownFilter();
        SetUpDropdowns();
        RawKickerList = club == null ? GameManager.Instance.GetClubOfCurrentUser().Kickers : club.Kickers;
        SortingHelper.SetRawKickerList(RawKickerList,false);
        // Every re-sort signalled by the helper rebuilds the rows through UpdateTable.
        SortingHelper.ListUpdater += UpdateTable;
        UpdateTable();
    }

    protected override void UpdateTable()
    {
        Debug.Log("Updating Table");
        ClearRows();
        ManageBackgroundAssets();
        var offset = 0;
        for (var i = 0; i < SortedKickerList.Count; i++)
        {
            {
                if (SortedKickerList[i] != null)
                {
                    SpawnRow(SortedKickerList[i], offset);
                    offset++;
                }
            }
        }

        Table.ScaleScrollTable();
    }

    protected override void ManageBackgroundAssets()
    {
        SortedKickerList = SortingHelper.GetSortedKickerList();
        SortedKickerList = FilterHelper.ApplyFilters(SortedKickerList);
    }

    protected override void ClearRows()
    {
        Table.ClearTableCells();
        Cells.Clear();
        Table.ScaleScrollTable();
    }
}
