/*
 * Builds a post-match table of bonus payouts for each player of the user's club. Setup reads the
 * user's match data and picks the user's team. It fills the raw player list and a per-player match
 * cache keyed by ID. It also wires the sort markers, then draws the table. SpawnRow works out each
 * bonus column and the row total, and stores the total per player for the sort by total. Clicking
 * a marker re-sorts with the same formulas and rebuilds every row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Note that basically inherited from the kicker list.
/// </summary>
public class AfterMatchKickerBonusPopUp : KickerListGUI, IPopUp
{
    [SerializeField] private GameObject RowPrefab; 
    [SerializeField] private Transform TableContent;

    [SerializeField] private Button BackBtn;

    [SerializeField] private TableSortingHelperKickers SortingHelper;

    /// <summary>
    /// Match data of the user's last match, taken in Setup; SpawnRow and the sort keys read the
    /// points and the match type from it.
    /// </summary>
    private MatchData data;
    private List<KickerBonusTableRow> Rows = new List<KickerBonusTableRow>();
    /// <summary>
    /// Keyed by player ID and filled once in Setup. Every lookup in SpawnRow and in the sort keys
    /// expects the ID to be present, so the shown players must come from this same match cache.
    /// </summary>
    private Dictionary<int, MatchKickerCache> MatchKickerCacheLib = new Dictionary<int, MatchKickerCache>();
    /// <summary>
    /// Written by SpawnRow and read by the sort on OrderAttribute.None. A player has an entry only
    /// after one table build, which Setup does before any marker can be clicked.
    /// </summary>
    private Dictionary<int, decimal> KickerTotalPremiumValues = new Dictionary<int, decimal>(); // Accessed by the sorting methods
    private bool isInitialized;

    /// <summary>
    /// Scratch values shared by the bonus regions of one SpawnRow call. tempValue holds the current
    /// column and totalValue adds them up; both go back to zero at the end of each row.
    /// </summary>
    private decimal tempValue;
    private decimal totalValue;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        RawKickerList = new List<Kicker>();
        SortedKickerList = new List<Kicker>();

        // The first call sets the flag and goes on; later calls return here, so the back button
        // and the markers get their handlers only once.
        if (!isInitialized) 
            isInitialized = true; // blocks creation of new listeners
        else 
            return;

        BackBtn.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None));
        Setup();
    }

    protected override void Setup(Club club = null)
    {
        data = GameManager.Instance.MatchMgr.UserMatchData;
        // Takes the team whose club is the current user's club; if team 0 is not the user's, team
        // 1 is used without a further check.
        Dictionary<int, MatchKickerCache> matchCacheKickerLib = data.MatchTeams[0].Club == GameManager.Instance.GetClubOfCurrentUser() ? data.MatchTeams[0].MatchKickers : data.MatchTeams[1].MatchKickers;

        foreach (MatchKickerCache cache in matchCacheKickerLib.Values.ToList())
        {
            RawKickerList.Add(cache.Kicker);
            // Dictionary.Add throws on a repeated ID, so each player may appear only once in the
            // team cache.
            MatchKickerCacheLib.Add(cache.Kicker.ID, cache);
        }

        foreach (var marker in SortingHelper.GetMarkers()) {
            // Each marker's action sorts by that marker, then redraws every row from the new
            // order.
            marker.customAction = () => {
                SortedKickerList = SortKickerListCustom(marker);
                UpdateTable();
            };
        }

        SortingHelper.SetRawKickerList(RawKickerList, false);

        UpdateTable();
    }

    protected override void UpdateTable()
    {
        ClearRows(); // Clears objects in UI
        // Before any marker has been clicked the sorted list is empty, so the table shows the raw
        // match order.
        if (SortedKickerList.Count <= 0) SortedKickerList = RawKickerList;

        for (int i = 0; i < SortedKickerList.Count; i++)
        {
            SpawnRow(SortedKickerList[i], i);
        }
    }

    protected override void ManageBackgroundAssets() { }

    protected override void SpawnRow(Kicker kicker, int index)
    {
        KickerBonusTableRow row = GUIUtilities.SpawnGUI(RowPrefab, true, TableContent).GetComponent<KickerBonusTableRow>();

        // Adding functionality to the row button
        Button rhsBtn = row.GetComponent<Button>();
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, rhsBtn);

        row.KickerName.SetText(SortedKickerList[index].GetFullFormattedName());

        #region Calc and Apply Values

        // In a friendly no region assigns tempValue, so it keeps the zero left by the last row's
        // reset. Every column and the total then show 0.
        bool IsFriendly = GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchFriendly;

        #region Goal Premium
        // Goal bonus times goals scored, e.g. a goal bonus of 1000 and 2 goals gives 2000.
        if (!IsFriendly) tempValue = SortedKickerList[index].GetCurrentContract().GoalBonus * MatchKickerCacheLib[SortedKickerList[index].ID].Goals;
        totalValue += tempValue;
        row.GoalBonus.SetText(GUIUtilities.ConvertDecimalToString(tempValue, 0));
        #endregion

        #region Point Bonus
        // Only for players with played time above zero: the point bonus times the points the
        // user's side took, e.g. 500 × 3 points for a win gives 1500.
        if (!IsFriendly) tempValue = MatchKickerCacheLib[SortedKickerList[index].ID].playedTime > 0 ? SortedKickerList[index].GetCurrentContract().PointBonus * data.GetPoints((MatchData.Side)data.GetUserClubIndex()) : decimal.Zero;
        totalValue += tempValue;
        row.PointsBonus.SetText(GUIUtilities.ConvertDecimalToString(tempValue, 0));
        #endregion
        
        #region Played Matches Bonus
        // A flat participation bonus, paid once for any played time above zero.
        if (!IsFriendly) tempValue = MatchKickerCacheLib[SortedKickerList[index].ID].playedTime > 0 ? SortedKickerList[index].GetCurrentContract().ParticipationBonus : decimal.Zero;
        totalValue += tempValue;
        row.GameBonus.SetText(GUIUtilities.ConvertDecimalToString(tempValue, 0));
        #endregion

        #region Int Cup Premium

        // Paid only when the match type is International.
        if (!IsFriendly) tempValue = data.Type == MatchData.MatchType.International ? SortedKickerList[index].GetCurrentContract().InternationalBonus : decimal.Zero;
        totalValue += tempValue;
        row.InternationalBonus.SetText(GUIUtilities.ConvertDecimalToString(tempValue, 0));

        #endregion

        #region Total
        // Adds or overwrites the total, so a redraw after sorting replaces the last value. With
        // the examples above, 2000 + 1500 + participation + 0 makes the total.
        if (!KickerTotalPremiumValues.ContainsKey(kicker.ID)) KickerTotalPremiumValues.Add(kicker.ID, totalValue);
        else KickerTotalPremiumValues[kicker.ID] = totalValue;
        row.Total.SetText(GUIUtilities.ConvertDecimalToString(totalValue, 0));

        #endregion
        #endregion

        Rows.Add(row);
        // Resets the scratch values so the next row's sums start from zero.
        tempValue = default;
        totalValue = default;
    }

    protected override void ClearRows()
    {
        // Destroys rows from the last to the first, then empties the list, so nothing from the old
        // order is left.
        for(int i = Rows.Count - 1; i >= 0; i--)
        {
            Pool.Destroy(Rows[i].gameObject);
        }
        Rows.Clear();
    }

    /// <summary>
    /// Updates the marker's arrow, then orders the raw list with a key that follows the matching
    /// SpawnRow formula. None sorts by the stored totals, and any other attribute returns the raw
    /// list unsorted.
    /// </summary>
    private List<Kicker> SortKickerListCustom(LegendMarkerKickers marker)
    {
        SortingHelper.SetArrowDisplayAndUpdateLists(marker, false);
        switch (marker.GetOrderAttribute())
        {
            case ListOrderers.Kickers.OrderAttribute.Name:           return SortingHelper.GetSortedKickerList<string>(x => x.GetFullFormattedName(), marker.status);
            case ListOrderers.Kickers.OrderAttribute.GoalPremium:    return SortingHelper.GetSortedKickerList<decimal>(x => x.GetCurrentContract().GoalBonus * MatchKickerCacheLib[x.ID].Goals, marker.status);
            case ListOrderers.Kickers.OrderAttribute.IntCupPremium:  return SortingHelper.GetSortedKickerList<decimal>(x => data.Type == MatchData.MatchType.International ? x.GetCurrentContract().InternationalBonus : decimal.Zero, marker.status);
            case ListOrderers.Kickers.OrderAttribute.MatchesPlayed:  return SortingHelper.GetSortedKickerList<decimal>(x => MatchKickerCacheLib[x.ID].playedTime > 0 ? x.GetCurrentContract().ParticipationBonus : decimal.Zero, marker.status);
            case ListOrderers.Kickers.OrderAttribute.PointPremium:   return SortingHelper.GetSortedKickerList<decimal>(x => MatchKickerCacheLib[x.ID].playedTime > 0 ? x.GetCurrentContract().PointBonus * data.GetPoints((MatchData.Side)data.GetUserClubIndex()) : decimal.Zero, marker.status);
            case ListOrderers.Kickers.OrderAttribute.None:           return SortingHelper.GetSortedKickerList<decimal>(x => KickerTotalPremiumValues[x.ID], marker.status);
            default: return RawKickerList;
        }
    }
}
