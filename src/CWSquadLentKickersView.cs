/*
 * Shows the lent kickers of one club as a sortable table of contract rows, filtered by two
 * position dropdowns. Start calls Setup, which creates a fresh filter, wires the two dropdowns,
 * takes the club's LentKicker list and hands it to the sorting helper. Any change of either
 * dropdown, and any ListUpdater event from the sorting helper, runs UpdateTable. UpdateTable
 * clears the rows, sorts and filters the raw list into SortedKickerList, spawns one row per
 * non-null kicker and rescales the table.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CWSquadLentKickersView : KickerListGUI
{
    /// <summary>
    /// Club to show; when it is still null at Start, Setup falls back to the current user's club.
    /// </summary>
    public Club DisplayableClub { private get; set; }
    private List<GameObject> Cells = new List<GameObject>();
    public DataTable Table;
    public Transform TableRect;
    [SerializeField] private TableSortingHelperKickers SortingHelper;
    private KickerDropdownFilter FilterHelper;
    public CM_DropDown PositionDD;
    public CM_DropDown NewPositionDD;
    public GameObject KickerContractDataCell;

    private void Start()
    {
        Setup(DisplayableClub == null ? null : DisplayableClub);
    }

    private void Update()
    {
    }

    private void SetUpDropdowns()
    {
        FilterHelper.SetUpPositionDropdown(PositionDD, FilterHelper.PositionFilter);
        FilterHelper.SetUpNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter);
        // Index x is the chosen position entry; entry 0 is All, and the entries after it follow
        // Kicker.Positions in order, so x = 2 selects (Kicker.Positions)1.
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
                FilterHelper.SetUpSpecificNewPositionDropdown(NewPositionDD, FilterHelper.NewPositionFilter, (Kicker.Positions) (x - 1));
            }

            UpdateTable();

        });

        NewPositionDD.onValueChanged.AddListener(x =>
        {
            // Rebuilds the list that the index refers to when a cluster is chosen: a leading None
            // when the cluster is not None, then ClusterToNewPositions of the cluster, so x = 0
            // picks None and x = 1 the cluster's first position.
            var positionList = new List<Kicker.NewPositions>();
            if (FilterHelper.PositionCluster != Kicker.Positions.None)
                positionList.Add(Kicker.NewPositions.None);
            positionList.AddRange(Kicker.ClusterToNewPositions(FilterHelper.PositionCluster));


            // With All selected, the dropdown holds the list from SetUpNewPositionDropdown rather
            // than the cluster-specific one, so the filter helper converts the index instead of
            // positionList.
            if (PositionDD.value != 0)
                FilterHelper.NewPosition = positionList[x];
            else
                FilterHelper.NewPosition = FilterHelper.GetNewPositionFromIndexOfModifiedNewPositionList(x);
            UpdateTable();

        });
    }


    /// <summary>
    /// Spawns one row cell under TableRect and fills it from the kicker and the kicker's current
    /// contract; index counts the rows spawned before this one and is passed with SortedKickerList
    /// to the spec sheet button.
    /// </summary>
    protected override void SpawnRow(Kicker kicker, int index)
    {
        var cell = GUIUtilities.SpawnGUI(KickerContractDataCell, true, TableRect).GetComponent<LentKickersKickerCell>();

        cell.KickerPos.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition),LocalizationManager.Category.Tokens));
        cell.KickerPos.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(kicker.newPosition.ToPosition()));
        cell.KickerStrength.SetText(kicker.GetDisplayValue());
        cell.KickerName.SetText(kicker.GetFullFormattedName());
        cell.KickerSalary.SetText(GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().Salary));
        // The "d" format gives the short date pattern of the current culture.
        cell.ContractEnd.SetText(kicker.GetCurrentContract().GetEndDate().ToString("d"));
        cell.CurrentClub.SetText($"{kicker.CurrentClub.Name}");
        cell.Talent.SetTalent(kicker.Talent, kicker.IsLegendary);
        cell.KickerAge.SetText(kicker.Age.ToString());
        cell.Flag.SetFlag(kicker.NativeCountry);
        cell.ListIndex = index;
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, cell.BtnKickerCell);
        // The club name also works as a button that opens the spec sheet of the club the kicker
        // currently plays for.
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.CurrentClub, cell.CurrentClub.GetComponent<Button>());
        Cells.Add(cell.gameObject);
    }

    protected override void Setup(Club club = null)
    {
        FilterHelper = new KickerDropdownFilter();
        SetUpDropdowns();
        RawKickerList = club == null ? GameManager.Instance.GetClubOfCurrentUser().LentKicker : club.LentKicker;
        SortingHelper.SetRawKickerList(RawKickerList, false);
        SortingHelper.ListUpdater += UpdateTable;
        UpdateTable();
    }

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
        SortedKickerList = FilterHelper.ApplyFilters(SortedKickerList);
    }

    protected override void ClearRows()
    {
        Table.ClearTableCells();
        Cells.Clear();
        Table.ScaleScrollTable();
    }
}
