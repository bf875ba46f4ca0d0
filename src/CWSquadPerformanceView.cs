/*
 * Shows a club's squad as a sortable, position-filterable table of each kicker's match statistics
 * in the league of the kicker's current club. Setup collects the club's Kickers, connects the
 * dropdowns and the sorting helper's ListUpdater to UpdateTable, and builds the table once.
 * UpdateTable empties the table, sorts and filters the raw list into SortedKickerList, and spawns
 * a PerformanceKickerCell for each non-null kicker. The values of each row come from a single
 * KickerStats entry.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CWSquadPerformanceView : KickerListGUI
{
    /// <summary>
    /// Set this before Start to show another club; if it is null, the current user's club is shown.
    /// </summary>
    public Club DisplayableClub { private get; set; }
    private List<GameObject> Cells = new List<GameObject>();
    public DataTable Table;
    public Transform TableRect;
    public CM_DropDown PositionDD;
    public CM_DropDown NewPositionDD;
    public GameObject KickerContractDataCell;
    private KickerDropdownFilter FilterHelper;
    [SerializeField] private TableSortingHelperKickers SortingHelper;

    private CoreData Data;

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
                // The new-position dropdown is narrowed to the chosen cluster; entry x = 3 selects
                // (Kicker.Positions)2.
                FilterHelper.SetUpSpecificNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter, (Kicker.Positions) (x - 1));
            }

            UpdateTable();

        });

        NewPositionDD.onValueChanged.AddListener(x =>
        {
            var positionList = new List<Kicker.NewPositions>();
            // A cluster other than None gets a leading None entry, so index 0 sets NewPosition
            // back to None, the same value that a cluster change resets it to, and the later
            // indices pick the cluster's positions in order.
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

    /// <summary>
    /// These two fields are reused by every spawned row; each SpawnRow call overwrites both, so
    /// they only hold the last row's cell and stats.
    /// </summary>
    private PerformanceKickerCell ReusableCellRef;
    private KickerStats ReusableLeagueStatsRef;
    protected override void SpawnRow(Kicker kicker, int index)
    {
        ReusableCellRef = GUIUtilities.SpawnGUI(KickerContractDataCell, true, TableRect).GetComponent<PerformanceKickerCell>();
        // Reads the first entry of KickerStatsPerLeague, indexed by the ID of the league that the
        // kicker's current club is in.
        ReusableLeagueStatsRef = kicker.Statistics.KickerStatsPerLeague[0][(int)kicker.CurrentClub.CurrentLeague.GetLeagueID()];

        ReusableCellRef.KPos.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition),LocalizationManager.Category.Tokens));
        ReusableCellRef.KPos.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));
        ReusableCellRef.KStr.SetText(kicker.GetDisplayValue());
        ReusableCellRef.KName.SetText(kicker.GetFullFormattedName());
        ReusableCellRef.KAge.SetText(kicker.Age.ToString());

        ReusableCellRef.KMatches.SetText(ReusableLeagueStatsRef.MatchesPlayed.ToString());
        Debug.Log("ScorerPoints: " + ReusableLeagueStatsRef.ScorerPoints.ToString());
        ReusableCellRef.KScorerPoints.SetText(ReusableLeagueStatsRef.ScorerPoints.ToString());
        ReusableCellRef.KGoals.SetText(ReusableLeagueStatsRef.Goals.ToString());
        ReusableCellRef.KAssists.SetText(ReusableLeagueStatsRef.Assists.ToString());
        // The average grade arrives as a ready-made display string.
        ReusableCellRef.KRating.SetText(ReusableLeagueStatsRef.AverageGradeAsDisplayString);

        ReusableCellRef.KTalent.SetTalent(kicker.Talent, kicker.IsLegendary);
        ReusableCellRef.ListIndex = index;
        ReusableCellRef.Flag.SetFlag(kicker.NativeCountry);
        // SortedKickerList and index together let the button open the spec sheet for this kicker
        // within the current sorted and filtered list.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, ReusableCellRef.BtnKickerCell);
        Cells.Add(ReusableCellRef.gameObject);
    }

    protected override void Setup(Club club = null)
    {
        Data = GameManager.Instance.Data;
        FilterHelper = new KickerDropdownFilter();
        SetUpDropdowns();
        RawKickerList = club == null ? GameManager.Instance.GetClubOfCurrentUser().Kickers : club.Kickers;
        SortingHelper.SetRawKickerList(RawKickerList, false);
        SortingHelper.ListUpdater += UpdateTable;
        UpdateTable();
    }

    protected override void UpdateTable()
    {
        ClearRows();
        ManageBackgroundAssets();
        // offset counts only the rows that were spawned, so null entries in the sorted list leave
        // no gap in the ListIndex values.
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

    /// <summary>
    /// Empties the table and the local cell list, then rescales the table to its empty size.
    /// </summary>
    protected override void ClearRows()
    {
        Table.ClearTableCells();
        Cells.Clear();
        Table.ScaleScrollTable();
    }
}
