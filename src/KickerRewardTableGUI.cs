/*
 * Builds a table of the season's bonus payouts for the user club's players and keeps its rows
 * sortable. InitializeGUI caches the user club and its league's promoted and relegated clubs, then
 * SetupTable computes rewards for every squad player and creates one row per displayed player
 * under the table anchor. Each player's rewards are summed from per-match statistics, and each
 * match is paid from the contract in force on its date. InitKickers wires the reward tabs to
 * reorder rows by one reward column, and other criteria reach Sort() through the sorting helper.
 * UpdateTable clears and rebuilds, and it needs InitializeGUI to have set the user club first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Utils;
using static EventDefinitions;

public class KickerRewardTableGUI : MonoBehaviour
{
    [SerializeField]
    private DataTable _dataTable;

    /// <summary>
    /// Rewards for every squad player, rebuilt on each SetupTable. The tab sort actions read it
    /// when clicked, so they need a table to have been set up first.
    /// </summary>
    private Dictionary<Kicker, KickerRewards> _kickerToKickerRewards;
    /// <summary>
    /// Links each displayed player to its row object. Both Sort overloads move rows through it, and
    /// ClearTable treats null or empty as nothing to destroy.
    /// </summary>
    private Dictionary<Kicker, GameObject> _kickerToRow;
    /// <summary>
    /// Relegated clubs of the user's league, read once in InitializeGUI. A club not in this list
    /// earns the league-stay bonus.
    /// </summary>
    private List<Club> _leagueLosers;
    /// <summary>
    /// Promoted clubs of the user's league. A club in this list earns the championship bonus.
    /// </summary>
    private List<Club> _leagueWinners;

    [SerializeField]
    private GameObject _rowPrefab;

    [SerializeField]
    private TableSortingHelperKickers _sortingHelper;

    [SerializeField]
    private Transform _tableAnchor;

    private Club _userClub;

    /// <summary>
    /// The promotion and demotion lists are read only here, so a later UpdateTable reuses the lists
    /// from this call.
    /// </summary>
    public void InitializeGUI()
    {
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        _leagueWinners = _userClub.CurrentLeague.GetPromotions();
        _leagueLosers = _userClub.CurrentLeague.GetDemotions();
        SetupTable(_userClub.Kickers);
    }

    /// <summary>
    /// The loop relies on ParticipationRewards through TotalRewards being contiguous criteria. It
    /// removes those tabs' click listeners so that their custom actions below do the sorting.
    /// </summary>
    public void InitKickers(List<Kicker> kickersList)
    {
        _sortingHelper.SetRawKickerList(kickersList);
        _sortingHelper.ListUpdater += Sort;
        List<LegendMarkerKickers> kickerTabs = _sortingHelper.GetMarkers();
        for (int i = TableSortingHelperKickers.SortingCriteria.ParticipationRewards.ToInt();
            i <= TableSortingHelperKickers.SortingCriteria.TotalRewards.ToInt(); i++)
        {
            kickerTabs[i].LegendButton.onClick.RemoveAllListeners();
        }

        // OrderBy is ascending, so the lowest reward gets sibling index 0. For example, totals of
        // 500 and 200 put the 200 row first.
        kickerTabs[TableSortingHelperKickers.SortingCriteria.ParticipationRewards.ToInt()].customAction   = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].ParticipationRewards).ToList());
        kickerTabs[TableSortingHelperKickers.SortingCriteria.PointRewards.ToInt()].customAction           = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].PointRewards).ToList());
        kickerTabs[TableSortingHelperKickers.SortingCriteria.GoalRewards.ToInt()].customAction            = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].GoalRewards).ToList());
        kickerTabs[TableSortingHelperKickers.SortingCriteria.ChampionshipRewards.ToInt()].customAction    = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].ChampionshipRewards).ToList());
        kickerTabs[TableSortingHelperKickers.SortingCriteria.International.ToInt()].customAction         = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].International).ToList());
        kickerTabs[TableSortingHelperKickers.SortingCriteria.LeagueStay.ToInt()].customAction             = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].LeagueStay).ToList());
        kickerTabs[TableSortingHelperKickers.SortingCriteria.TotalRewards.ToInt()].customAction           = () => Sort(_kickerToKickerRewards.Keys.OrderBy(x => _kickerToKickerRewards[x].Total).ToList());

    }

    public void UpdateTable()
    {
        // Old rows are destroyed before new ones are created under the same anchor, and the row
        // map is emptied.
        ClearTable();
        SetupTable(_userClub.Kickers);
    }

    private void ClearTable()
    {
        if (_kickerToRow == null || _kickerToRow.Count <= 0)
        {
            return;
        }

        // The children are copied first so the anchor's child collection is not walked while rows
        // are being destroyed. Unity runs Destroy at the end of the frame.
        List<Transform> children = new List<Transform>();
        foreach (Transform child in _tableAnchor)
        {
            children.Add(child);
        }

        for (int i = 0; i < children.Count; i++)
        {
            Destroy(children[i].gameObject);
        }

        children.Clear();
        _kickerToRow.Clear();
    }

    /// <summary>
    /// Contracts starting on or after the calendar start date count for this season. If none do,
    /// the current contract is used; a player with neither gets an empty list.
    /// </summary>
    private List<KickerContract> GetKickerContractsForCurrentSeason(Kicker kicker)
    {
        // Get contracts only from the current season
        List<KickerContract> contracts = kicker.GetAllContracts();

        // Contracts that started before this calendar start date are left out. For example, a
        // contract from last season is skipped unless the fallback below applies.
        CalDate startDate = GameManager.Instance.Calendar.GetStartDate();
        var kickerContracts = new List<KickerContract>();
        foreach (KickerContract contract in contracts)
        {
            if (contract.StartDate >= startDate)
            {
                kickerContracts.Add(contract);
            }
        }

        if (kickerContracts.Count == 0 && kicker.GetCurrentContract() != null)
        {
            kickerContracts.Add(kicker.GetCurrentContract());
        }

        return kickerContracts;
    }

    struct KickerRewards
    {
        public decimal PointRewards;
        public decimal ParticipationRewards;
        public decimal GoalRewards;
        public decimal ChampionshipRewards;
        public decimal International;
        public decimal LeagueStay;
        public decimal Total
        {
            get { return PointRewards + GoalRewards + ParticipationRewards + ChampionshipRewards + International + LeagueStay;  }
        }
    }

    /// <summary>
    /// Collects the players of every squad of the club, then gives each one a KickerRewards.
    /// Per-match bonuses are paid from the contract in force on the match date, and season-end
    /// bonuses come from the current contract and the cached promotion and relegation lists of the
    /// user club.
    /// </summary>
    private Dictionary<Kicker, KickerRewards> GetKickerRewardDict(Club club)
    {
        Dictionary<Kicker, KickerRewards> kickerRewardDict = new Dictionary<Kicker, KickerRewards>();
        List<Kicker> allKickers = new List<Kicker>();
        CalendarManager cm = GameManager.Instance.Calendar;

        // A player listed in two squads makes the Add at the end throw on the duplicate key.
        foreach (var squad in club.Squads.Values)
        {
            allKickers.AddRange(squad.kickers);
        }

        foreach (var kicker in allKickers)
        {
            KickerRewards kr = new KickerRewards();
            var contracts = GetKickerContractsForCurrentSeason(kicker);
            // The outer list is indexed by competition, cast to LeagueID, and the inner list holds
            // one entry per played match.
            var seasonStatistic = kicker.Statistics.KickerStatsPerPlayedMatch[(int)EventDefinitions.Season.None];
            for (int competionIndex = 0; competionIndex < seasonStatistic.Count; competionIndex++)
            {
                // conIndex only moves forward, so this relies on matches arriving in date order within
                // each competition. It starts again at the first contract for each competition.
                int conIndex = 0;
                foreach (var kickerMatchStats in seasonStatistic[competionIndex])
                {
                    CalDate matchDate;
                    // League match days map onto the league calendar and national-cup match days
                    // onto the cup calendar. Any other competition is logged and earns nothing.
                    if (IsLeague((RulesStore.LeagueID)competionIndex))
                    {
                        matchDate = cm.GetCalDateOfMatchDayIndex(kickerMatchStats.MatchDayIndex,
                            EventDefinitions.Season.MatchLeague);
                    }
                    else if (competionIndex == (int)RulesStore.LeagueID.NationalCup)
                    {
                        matchDate = cm.GetCalDateOfMatchDayIndex(kickerMatchStats.MatchDayIndex,
                            EventDefinitions.Season.MatchNatCup);
                    }
                    else
                    {
                        Debug.Log("KickerReward for Match of " + (RulesStore.LeagueID)competionIndex + " could not be handled");
                        continue;
                    }
                    // Matches with no calendar date, or of a player without a contract, cannot be
                    // mapped to a contract and earn nothing.
                    if (matchDate == null || contracts.Count == 0) continue;

                    // This advances past every contract that ended before the match and stays on
                    // the last contract.
                    while (matchDate > contracts[conIndex].GetEndDate() && contracts.Count > conIndex + 1) conIndex++;
                    // Only matches with playing time pay. For example, a league match with 3
                    // points, 2 goals, PointBonus 100, GoalBonus 50 and ParticipationBonus 200
                    // adds 300 in points, 100 in goals and 200 in participation.
                    if (kickerMatchStats.PlayedTime > 0)
                    {
                        if (IsLeague((RulesStore.LeagueID)competionIndex))
                        {
                            // Point bonuses are paid for league matches only, while cup matches
                            // still pay participation and goal bonuses.
                            kr.PointRewards += kickerMatchStats.LeaguePoints * contracts[conIndex].PointBonus;
                        }

                        kr.ParticipationRewards += contracts[conIndex].ParticipationBonus;
                        kr.GoalRewards += kickerMatchStats.Goals * contracts[conIndex].GoalBonus;
                    }
                }
            }

            // Season-end bonuses use the current contract, not the per-match one, and a player
            // with no current contract gets neither.
            if (kicker.GetCurrentContract() != null)
            {
                if (!_leagueLosers.Contains(_userClub))
                {
                    kr.LeagueStay += kicker.GetCurrentContract().NonRelegationBonus;
                }
                if (_leagueWinners.Contains(_userClub))
                {
                    kr.ChampionshipRewards += kicker.GetCurrentContract().MasteryBonus;
                }
            }


            kickerRewardDict.Add(kicker, kr);
        }

        return kickerRewardDict;
    }

    /// <summary>
    /// League IDs up to and including EighthLeague count as league competitions, so this depends
    /// on the enum order.
    /// </summary>
    private bool IsLeague(RulesStore.LeagueID id)
    {
        if (id <= RulesStore.LeagueID.EighthLeague)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rewards are recomputed before any row is built. Every player in kickerList must be a squad
    /// player, or the reward lookup throws.
    /// </summary>
    private void SetupTable(List<Kicker> kickerList)
    {
        _kickerToKickerRewards = GetKickerRewardDict(_userClub);
        _kickerToRow = new Dictionary<Kicker, GameObject>();

        foreach (Kicker kicker in kickerList)
        {
            // The row prefab must carry a KickerRewardTableRowLib component.
            KickerRewardTableRowLib row = Instantiate(_rowPrefab, _tableAnchor).GetComponent<KickerRewardTableRowLib>();
            PortraitGenerator.instance.CreatePortrait
            (
                kicker,
                row.Face.transform,
                PortraitGenerator.PortraitSize.Small
            );
            row.MainPosition.text = SettingsService.GetLocalizedToken(kicker.Position.GetLocalizationKey());
            row.Name.text = kicker.GetFullFormattedName();
            row.Participation.text = _kickerToKickerRewards[kicker].ParticipationRewards.ConvertDecimalToStringNoCents();
            row.Points.text = _kickerToKickerRewards[kicker].PointRewards.ConvertDecimalToStringNoCents();
            row.Championship.text = _kickerToKickerRewards[kicker].ChampionshipRewards.ConvertDecimalToStringNoCents();
            row.LeagueStay.text = _kickerToKickerRewards[kicker].LeagueStay.ConvertDecimalToStringNoCents();
            row.InternationalCompetition.text = _kickerToKickerRewards[kicker].International.ConvertDecimalToStringNoCents();
            row.Goals.text = _kickerToKickerRewards[kicker].GoalRewards.ConvertDecimalToStringNoCents();
            row.Total.text = _kickerToKickerRewards[kicker].Total.ConvertDecimalToStringNoCents();
            row.Border.color = GUIUtilities.GetColorPositionClusterSpecific(kicker.Position);
            // The spec-sheet button receives the whole list and this player's position in it.
            GUIManager.Instance.PopUpMgr.SetupContractKickerSpecSheetButton(kickerList, kickerList.IndexOf(kicker), row.RowButton);

            _kickerToRow.Add(kicker, row.gameObject);
        }

        // The table is scaled once, after all rows exist.
        _dataTable.ScaleScrollTable();
    }

    /// <summary>
    /// This assumes sortedList holds every player that has a row; players without one (the
    /// rewards cover every squad) are passed over. A missing player throws.
    /// </summary>
    private void Sort(List<Kicker> sortedList)
    {
        sortedList = sortedList.FindAll(_kickerToRow.ContainsKey);
        for (int i = 0; i < _kickerToRow.Count; ++i)
        {
            // Assigning indexes in increasing order puts the rows in list order. For example, for
            // [B, A], B goes to 0 and then A goes to 1.
            _kickerToRow[sortedList[i]].transform.SetSiblingIndex(i);
        }
    }

    private void Sort()
    {
        // This is the handler for the sorting helper's ListUpdater. It places rows in the order of
        // the helper's sorted list, reading as many entries as there are rows.
        List<Kicker> sortedKickers = _sortingHelper.GetSortedKickerList();
        for (int i = 0; i < _kickerToRow.Count; ++i)
        {
            _kickerToRow[sortedKickers[i]].transform.SetSiblingIndex(i);
        }
    }
}
