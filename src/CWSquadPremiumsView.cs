/*
 * Shows a club's squad as a sortable, position-filterable table of the bonus terms in each
 * kicker's current contract. Start runs Setup, which creates the filter, wires both position
 * dropdowns, passes the club's Kickers to the sorting helper and subscribes UpdateTable to its
 * ListUpdater. Dropdown changes and re-sorts all end in UpdateTable. UpdateTable clears the rows,
 * sorts and then filters into SortedKickerList, and spawns a PremiumsKickerCell for each non-null
 * kicker.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CWSquadPremiumsView : KickerListGUI
{
    public Club DisplayableClub { private get; set; }
    private List<GameObject> Cells = new List<GameObject>();
    public DataTable Table;
    public Transform TableRect;
    public CM_DropDown PositionDD;
    public CM_DropDown NewPositionDD;
    public GameObject PremiumKickerCell;
    [SerializeField] private TableSortingHelperKickers SortingHelper;
    private KickerDropdownFilter FilterHelper;

    private void Start()
    {
        Setup(DisplayableClub == null ? null : DisplayableClub);
    }

    /// <summary>
    /// Must run before any UpdateTable call: it creates FilterHelper, which SetUpDropdowns and
    /// ManageBackgroundAssets use, and fills RawKickerList for the sorting helper.
    /// </summary>
    protected override void Setup(Club club = null)
    {
        
        FilterHelper = new KickerDropdownFilter();
        SetUpDropdowns();
        // A null club means the current user's club.
        RawKickerList = club == null ? GameManager.Instance.GetClubOfCurrentUser().Kickers : club.Kickers;
        SortingHelper.SetRawKickerList(RawKickerList,false);
        SortingHelper.ListUpdater += UpdateTable;
        UpdateTable();
    }

    private void SetUpDropdowns()
    {
        FilterHelper.SetUpPositionDropdown(PositionDD, FilterHelper.PositionFilter);
        FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);
        PositionDD.onValueChanged.AddListener(x =>
        {
            FilterHelper.PositionCluster = FilterHelper.PositionFilter.FilterData[x].Position;
            FilterHelper.NewPosition = Kicker.NewPositions.None;
            // Index 0 is All: the filter is told to show every cluster, and the new-position
            // dropdown gets the full list again.
            if (x == 0) // All was selected
            {
                FilterHelper.showAllPosition = true;
                FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);
            }
            else
            {
                FilterHelper.showAllPosition = false;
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


            // For a chosen cluster the index maps straight into positionList; with All selected
            // the filter helper converts the index, because that dropdown was filled by
            // SetUpNewPositionDropdown.
            if (PositionDD.value != 0)
                FilterHelper.NewPosition = positionList[x];
            else
                FilterHelper.NewPosition = FilterHelper.GetNewPositionFromIndexOfModifiedNewPositionList(x);
            UpdateTable();

        });
    }

    /// <summary>
    /// Rebuilds from scratch on each call, so the rows always reflect the current sort order and
    /// both dropdown values.
    /// </summary>
    protected override void UpdateTable()
    {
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
        // Filtering runs on the list that is already sorted and replaces SortedKickerList with the
        // result.
        SortedKickerList = FilterHelper.ApplyFilters(SortedKickerList);
    }

    /// <summary>
    /// Leaves the table empty and rescaled; UpdateTable refills it right after.
    /// </summary>
    protected override void ClearRows()
    {
        Table.ClearTableCells();
        Cells.Clear();
        Table.ScaleScrollTable();
    }

    /// <summary>
    /// Each of the six bonus columns is read from the kicker's current contract and formatted as a
    /// decimal string; the row index goes to the spec sheet button together with SortedKickerList.
    /// </summary>
    protected override void SpawnRow(Kicker kicker, int index)
    {
        var cell = GUIUtilities.SpawnGUI(PremiumKickerCell, true, TableRect).GetComponent<PremiumsKickerCell>();

        cell.KPos.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition),LocalizationManager.Category.Tokens));
        cell.KPos.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));
        cell.KStrength.SetText(kicker.GetDisplayValue());
        cell.KName.SetText(kicker.GetFullFormattedName());
        cell.KTalent.SetTalent(kicker.Talent, kicker.IsLegendary);
        cell.KGoalPremium.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().GoalBonus));
        cell.KIntPokalPremium.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().InternationalBonus));
        cell.KMasterPremium.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().MasteryBonus));
        cell.KMatchpremium.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().ParticipationBonus));
        cell.KNonRelegationPremium.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().NonRelegationBonus));
        cell.KPointPremium.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().PointBonus));
        cell.ListIndex = index;
        cell.Flag.SetFlag(kicker.NativeCountry);
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, cell.BtnKickerCell);
        Cells.Add(cell.gameObject);
    }
}
