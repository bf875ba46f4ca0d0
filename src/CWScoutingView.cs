/*
 * Lists kickers found by finished scouting missions in a filterable, sortable table, with one row
 * per unsigned kicker. UpdateTable is the single rebuild path: it clears the rows, gathers every
 * mission's results and records which mission found each kicker. It then hands the raw list to the
 * sorting helper and spawns rows for kickers that have no current contract and pass the dropdown
 * filters. Dropdown changes, custom legend sorts, the sorting helper's ListUpdater, hide buttons
 * and every final popup despawn all end in UpdateTable. The first time a kicker appears in
 * results, it is marked as scouted and an inbox notification is sent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the cell components of one scouted-kicker row; CWScoutingView fills them and binds
/// BtnHideKicker.
/// </summary>
public class DiscoveryKickerRow : MonoBehaviour
{
    public CellComponentFlag CountryFlag;
    public CellComponentText Position;
    public CellComponentText Strength;
    public CellComponentTalent Talent;
    public CellComponentText Name;
    public CellComponentText Age;
    public CellComponentText Scout;
    public CellComponentText Region;
    public Button BtnHideKicker;
}

public class CWScoutingView : KickerListGUI
{
    public DataTable Table;
    public GameObject ScoutedKickerRow;
    [SerializeField] CM_DropDown KickerPositions;
    [SerializeField] CM_DropDown KickerStrength;
    [SerializeField] CM_DropDown KickerTalent;
    [SerializeField] CM_DropDown KickerAge;
    [SerializeField] Button BtnClearScoutList;
    [SerializeField] TableSortingHelperKickers SortingHelper;
    [SerializeField] List<LegendMarkerKickers> CustomLegendSorting;

    /// <summary>
    /// Holds the current dropdown selections; FilterSingleKicker reads them when rows are spawned.
    /// </summary>
    KickerDropdownFilter FilterHelper;

    /// <summary>
    /// Kickers in the order their rows were spawned, so a row's position in this list is the index
    /// passed to its spec sheet button.
    /// </summary>
    private List<Kicker> filteredScoutedKickers = new List<Kicker>();

    void Start()
    {
        Setup();
        // Every final popup despawn rebuilds the table; OnDestroy removes this listener again.
        GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(OnPopUpDespawn);
    }
    protected override void Setup(Club club = null)
    {

        FilterHelper = new KickerDropdownFilter();
        SetupDropDowns();

        RawKickerList = new List<Kicker>();
        SortedKickerList = new List<Kicker>();

        // Region and Scout legend markers sort through SortKickerListCustom instead of the
        // helper's default ordering, then rebuild the table.
        foreach (LegendMarkerKickers marker in CustomLegendSorting)
            marker.customAction = () =>
            {
                SortedKickerList.Clear();
                SortingHelper.SetSortedKickerList(SortKickerListCustom(marker));
                UpdateTable();
            };

        UpdateTable();

        BtnClearScoutList.onClick.AddListener(() =>
        {
            HideAllScoutedKickers();
        });

        SortingHelper.ListUpdater += UpdateTable;
    }

    private void HideAllScoutedKickers()
    {
        GameManager.Instance.ScoutingMgr.MissionHandler.ClearResults();
        UpdateTable();
    }

    private void SetupDropDowns()
    {        
        FilterHelper.SetUpDropdown(KickerAge, FilterHelper.AgeFilter);
        FilterHelper.SetUpDropdown(KickerTalent, FilterHelper.TalentFilter);
        FilterHelper.SetUpDropdown(KickerStrength, FilterHelper.StrengthFilter);
        FilterHelper.SetUpPositionDropdown(KickerPositions, FilterHelper.PositionFilter);

        KickerAge.onValueChanged.AddListener(x =>
        {
            FilterHelper.AgeIndex = x;
            UpdateTable();
        });

        KickerTalent.onValueChanged.AddListener(x =>
        {
            FilterHelper.TalentIndex = x;
            UpdateTable();
        });

        KickerStrength.onValueChanged.AddListener(x =>
        {
            FilterHelper.StrengthIndex = x;
            UpdateTable();
        });

        KickerPositions.onValueChanged.AddListener(x =>
        {
            FilterHelper.PositionCluster = FilterHelper.PositionFilter.FilterData[x].Position;
            // Entry 0 of the position dropdown shows every position; any other entry limits rows
            // to the chosen PositionCluster.
            if (x == 0)
            {
                FilterHelper.showAllPosition = true;
            }
            else
            {
                FilterHelper.showAllPosition = false;
            }
            UpdateTable();
        });
    }
    protected override void UpdateTable()
    {
        ClearRows();
        GameManager gm = GameManager.Instance;
        ScoutMission currentMission = null;

        // All three collections are rebuilt from scratch, so a kicker removed from the mission
        // results disappears on the next call.
        RawKickerList.Clear();
        SortedKickerList.Clear();
        KickerToScoutMissionData.Clear();

        foreach (var item in gm.ScoutingMgr.MissionHandler.FinishedMissions)
        {
            foreach (ScoutMission miss in item.Value)
            {
                // Results are added to RawKickerList as they are, mission by mission, in the order
                // FinishedMissions yields them.
                if (miss.ResultList.Count > 0)
                {
                    RawKickerList.AddRange(miss.ResultList);
                    foreach (var kic in miss.ResultList)
                    {
                        // A kicker that shows up in two missions' results keeps its first
                        // mission.
                        if (!KickerToScoutMissionData.ContainsKey(kic.ID))
                            KickerToScoutMissionData.Add(kic.ID, miss);
                        // ScoutedKickerIDDictionary makes the notification one-shot: a kicker
                        // already in it is still listed on later rebuilds, but it sends no second
                        // inbox message.
                        if (!gm.ScoutingMgr.MissionHandler.ScoutedKickerIDDictionary.ContainsKey(kic.ID))
                        {
                            gm.ScoutingMgr.MissionHandler.ScoutedKickerIDDictionary.Add(kic.ID, true);
                            gm.InboxMgr.AddScoutingKickerCompleteNotification(gm.StaffMgr.GetScout(miss.GetScoutID()), kic);
                        }
                    }
                }
            }
        }
        // Fills SortedKickerList from RawKickerList through the sorting helper; the loop below
        // reads only the sorted list.
        ManageBackgroundAssets();
        for (int i = 0; i < SortedKickerList.Count; i++)
        {
            // Kickers that have signed a contract since being scouted stay in the results but get
            // no row.
            if (SortedKickerList[i].GetCurrentContract() == null &&
                FilterHelper.FilterSingleKicker(SortedKickerList[i]))
            {
                    // The mission recorded above supplies the Region cell and, through its scout
                    // ID, the Scout cell.
                    currentMission = KickerToScoutMissionData[SortedKickerList[i].ID];
                    SpawnKickerCell(SortedKickerList[i],currentMission, gm.StaffMgr.GetScout(currentMission.GetScoutID()));
            }
        }

        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, false);
    }

    private List<Kicker> SortKickerListCustom(LegendMarkerKickers marker)
    {
        SortingHelper.SetArrowDisplayAndUpdateLists(marker, false);
        switch (marker.GetOrderAttribute())
        {
            case ListOrderers.Kickers.OrderAttribute.Region:
                // Region sorts by the mission area of the kicker's recorded mission, and Scout by
                // the scout the mission handler reports for the kicker; marker.status gives the
                // direction.
                return SortingHelper.GetSortedKickerList(x => KickerToScoutMissionData[x.ID].GetMissionArea(), marker.status);
            case ListOrderers.Kickers.OrderAttribute.Scout:
                return SortingHelper.GetSortedKickerList(x => GameManager.Instance.ScoutingMgr.MissionHandler.GetScoutOfScoutedKicker(x.ID), marker.status);
        }
        // Any other attribute returns the raw, unsorted list.
        return RawKickerList;
    }
    protected override void ManageBackgroundAssets()
    {
        SortingHelper.SetRawKickerList(RawKickerList);
        SortedKickerList = SortingHelper.GetSortedKickerList();
    }

    private List<GameObject> TableRows = new List<GameObject>();
    private Dictionary<int, ScoutMission> KickerToScoutMissionData = new Dictionary<int, ScoutMission>();

    private void SpawnKickerCell(Kicker kicker, ScoutMission mission, Scout scout)
    {
        DiscoveryKickerRow row = GUIUtilities.SpawnGUI(ScoutedKickerRow, true, Table.ScrollTable.transform).GetComponent<DiscoveryKickerRow>();

        filteredScoutedKickers.Add(kicker);
        int index = filteredScoutedKickers.Count - 1;
        row.CountryFlag.SetFlag(kicker.NativeCountry);

        row.Position.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition), LocalizationManager.Category.Tokens));
        row.Position.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(kicker.Position));
        row.Strength.SetText(kicker.GetDisplayValue());
        row.Talent.SetTalent(kicker.Talent, kicker.IsLegendary);
        row.Name.SetText(kicker.GetFullFormattedName());
        row.Age.SetText(kicker.Age.ToString());
        row.Scout.SetText(SettingsService.GetLocalizedWord(scout.Occupation.GetLocalizationKey()));
        row.Region.SetText(SettingsService.GetLocalizedWord(mission.GetMissionArea().GetLocalizationKey()));

        // The spec sheet button gets the whole list of spawned kickers and this row's index in it.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(filteredScoutedKickers, index, row.GetComponent<Button>());
       
        // Hiding removes the kicker from the mission results, so the rebuild drops its row and
        // does not put it back.
        row.BtnHideKicker.onClick.AddListener(() =>
        {
            GameManager.Instance.ScoutingMgr.MissionHandler.RemoveKickerFromResult(kicker.ID);
            UpdateTable();
        });

        
        TableRows.Add(row.gameObject);
    }

    public void OnPopUpDespawn()
    {
        Debug.Log("UPDATING GUI");
        UpdateTable();
    }

    protected override void SpawnRow(Kicker kicker, int index)
    {
       
    }
    protected override void ClearRows()
    {
        Table.ClearTableCells();
        TableRows.Clear();
        // A new list is assigned rather than Clear being called, so a list already handed to a
        // spec sheet button keeps its entries.
        filteredScoutedKickers = new List<Kicker>();
        Table.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, false);
       
    }

    private void OnDestroy()
    {
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(OnPopUpDespawn);
    }
}
