/*
 * Builds league-table style views: one row per club, ranked by the current league's ranking, with
 * each club's previous position passed along, and a rounds dropdown.
 * CreateSlotsWithCompetitionsStats orders the given standings by _curLeague.GetRankedClubs and
 * spawns a row per club under the data table's scroll content. It then scrolls to the user's row.
 * CWEternalLeagueTableView rebuilds the rows from the latest standings whenever the league
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using TMPro;
using UnityEngine;

public abstract class CWATableStatistics : CWAStatistics {
    /// <summary>
    /// Home/away filter handed to every row in InitSlots.
    /// </summary>
    protected CWLeagueTableView.ELocation _curSelectedLocation;
    [SerializeField] protected CM_DropDown _roundsDD;
    [SerializeField] protected LeagueTableLib _slotPrefab;

    public abstract void UpdateRoundsDD(int id);
    /// <summary>
    /// If previousStats is null, previousOrder is empty and FindIndex gives -1 for every club.
    /// </summary>
    protected void CreateSlotsWithCompetitionsStats(int matchDay, Dictionary<int, ContenderStats> statsNew, Dictionary<int, ContenderStats> previousStats) {
        GameObject playerSlot = null;

        IList<ContenderStats> stats = GetSortedListFromDictionary(statsNew);
        IList<ContenderStats> previousOrder = previousStats != null ? GetSortedListFromDictionary(previousStats) : new List<ContenderStats>();

        for (int i = 0; i < stats.Count; i++) {
            GameObject slot = SpawnPrefabSlot();
            // Row index i is shown as rank i + 1. The previous position is an index into
            // previousOrder, or -1 if the club is absent.
            InitSlots(slot, i, previousOrder.FindIndex(x => x.club == stats[i].club), stats[i].club, stats[i], matchDay);
            if (stats[i].club == _userClub) {
                playerSlot = slot;
            }
        }

        // The table is rescaled first so that the snap targets the final layout of the user's row.
        if (playerSlot != null) {
            _slotPrefab.LeagueTableDataTable.ScaleScrollTable(null);
            _slotPrefab.LeagueTableDataTable.SnapTo(playerSlot.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// The three option positions 0, 1 and 2 match ERound's Both, FirstRound and SecondRound.
    /// UpdateRoundsDD(0) runs even without a dropdown, so subclasses always get an initial round.
    /// </summary>
    protected void SetUpRoundsDropDown() {
        if (_roundsDD != null) {
            InitDropDown(_roundsDD);

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("BothRounds", LocalizationManager.Category.Words)));
            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("FirstRound", LocalizationManager.Category.Words)));
            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("SecondRound", LocalizationManager.Category.Words)));
            _roundsDD.AddOptions(options);

            _roundsDD.value = 0;
            _roundsDD.onValueChanged.AddListener(delegate (int x) {
                UpdateRoundsDD(x);
            });
        }
        UpdateRoundsDD(0);
    }



    /// <summary>
    /// Fills an array sized by the dictionary in GetRankedClubs order, matching entries with
    /// Equals. Every ranked club needs an entry, or First throws. The ranking must also be no
    /// longer than the dictionary.
    /// </summary>
    private IList<ContenderStats> GetSortedListFromDictionary(Dictionary<int, ContenderStats> statsNew) {
        ContenderStats[] sortedStats = new ContenderStats[statsNew.Count];
        List<Club> order = _curLeague.GetRankedClubs();
        for (int i = 0; i < order.Count; i++) {
            Club c = order[i];
            ContenderStats cc = statsNew.Values.First(s => c.Equals(s.club));
            sortedStats[i] = cc;
        }
        return sortedStats;
    }

    void InitSlots(GameObject slot, int i, int previousPosition, Club club, ContenderStats standing, int matchDay) {
        slot.GetComponent<MatchEndLeagueTableRow>().Init(i + 1, previousPosition, club, standing, _curSelectedLocation, matchDay);
    }

    GameObject SpawnPrefabSlot() {
        // Each row is parented to the scroll table and recorded in _slots so RemoveSlots can later
        // release it.
        GameObject slot = GUIUtilities.SpawnGUI(_slotPrefab.LeagueTableLinePrefab, true, _slotPrefab.LeagueTableDataTable.GetComponent<DataTable>().ScrollTable.transform, null);
        _slots.Add(slot);
        return slot;
    }


}

/// <summary>
/// Shows the current league's latest standings and rebuilds them on every league change. The rounds
/// choice is only logged.
/// </summary>
public class CWEternalLeagueTableView : CWATableStatistics {
    public override void Init() {
        base.Init();
        SetUpRoundsDropDown();
    }

    protected override void UpdateLeagueDD(int x) {
        base.UpdateLeagueDD(x);
        RemoveSlots();
        CreateSlots(_curLeague);
    }

    public override void UpdateRoundsDD(int id) {
        Debug.Log("Rounds gesetzt auf ID: " + id);
    }

    protected override void CreateSlots(ILeague league) {
        var statsNew = league.LatestStatistics.Standings;
        // The match day passed to the rows is the count of played match days.
        CreateSlotsWithCompetitionsStats(league.LatestStatistics.MatchDays.Count, statsNew, null);
    }
}
