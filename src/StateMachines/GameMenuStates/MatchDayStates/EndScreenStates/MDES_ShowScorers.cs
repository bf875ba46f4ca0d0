/*
 * Shows the day's goal scorers and assist providers in one ranked table at the end of a match day.
 * On entry it spawns the GUI, writes the header, wires the rank sort button, and merges goals and
 * assists from the current match day results into _scorers. It then hands the kickers, the scorer
 * pairs and the results to the GUI. A sort helper callback and a three-step rank toggle reorder
 * the rows by changing their sibling order, and the spawned object is destroyed on exit.
 */
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;

using UnityEngine;

namespace StateMachines.GameMenuStates.MatchDayStates.EndScreenStates
{
    public class MDES_ShowScorers : State<MatchDayEndScreensGUIProcessor>
    {
        private enum sortingPosition
        {
            Neutral,
            Descending,
            Ascending
        }

        private static MDES_ShowScorers
            _instance;

        private MatchDayEndScreensGUIProcessor
            _Owner;

        private GameObject
            localGORef;

        /// <summary>
        /// Lives on the singleton and is not reset in EnterState, so the toggle cycle resumes where
        /// the previous screen left it.
        /// </summary>
        private sortingPosition
            isOnSortingOrder = sortingPosition.Neutral;

        private MatchDayGoalScorerGUI
            _goalscorerGUI;


        public override StateIDs ID
        {
            get
            {
                return StateIDs.MDESGoalScorer;
            }
            set
            {
                base.ID = value;
            }
        }

        private List<MatchData> _results = new List<MatchData>();

        /// <summary>
        /// Kicker paired with goals plus assists, sorted by that sum once InitMatchData has run.
        /// </summary>
        private List<KeyValuePair<Kicker, int>>
            _scorers = new List<KeyValuePair<Kicker, int>>();

        private MDES_ShowScorers()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static MDES_ShowScorers Instance
        {
            get
            {
                if (_instance == null)
                {
                    new MDES_ShowScorers();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchDayEndScreensGUIProcessor _owner)
        {
            _Owner = _owner;
            _results.Clear();

            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MDESGoalScorer, true, _Owner.GUIRef.Anchor);

            // Fetched before the other steps because the header, sort button, sort helper and
            // InitGUI all go through it.
            _goalscorerGUI = localGORef.GetComponentInChildren<MatchDayGoalScorerGUI>();

            InitHeader();
            SortByGoalScorerRankingButtonInit(_goalscorerGUI.RankingSortButton);
            InitMatchData();
            // InitMatchData must run first so that _scorers holds the merged totals.
            List<Kicker> sortedData = GetSortedKickerList(_scorers);
            InitTableSort(sortedData);
            _goalscorerGUI.InitGUI(sortedData, _scorers, _results);
        }
        /// <summary>
        /// Keeps the descending order of _scorers and drops pairs whose Kicker is null; an empty
        /// input gives an empty list.
        /// </summary>
        private List<Kicker> GetSortedKickerList(List<KeyValuePair<Kicker, int>> scorers)
        {
            List<Kicker> sortedKickers = new List<Kicker>();
            for(int i = 0; i < scorers.Count; i++)
            {
                if (scorers[i].Key != null)
                {
                    sortedKickers.Add(scorers[i].Key);
                }
            }
            return sortedKickers;
        }

        private void InitTableSort(List<Kicker> goalScorers)
        {
            _goalscorerGUI.SortingHelper.SetRawKickerList(goalScorers);
            _goalscorerGUI.SortingHelper.ListUpdater += Sort;
        }

        private void InitMatchData()
        {
            _results = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetCurrentMatchDayResults();
            _scorers = StatisticsUtil.GetSortedGoalShooters(_results);
            var assistsDict = StatisticsUtil.GetAssistsDict(_results);

            // Adds each scorer's assists to his goals and removes him from assistsDict, so only
            // players with assists but no goals remain there; e.g. 2 goals and 1 assist become 3.
            for (int i = 0; i < _scorers.Count; i++)
            {
                if (assistsDict.ContainsKey(_scorers[i].Key))
                {
                    _scorers[i] = new KeyValuePair<Kicker, int>(_scorers[i].Key,
                        _scorers[i].Value + assistsDict[_scorers[i].Key]);
                    assistsDict.Remove(_scorers[i].Key);
                }
            }

            // Assist-only players join with their assist count; the stable descending sort keeps
            // earlier entries first on ties, so a 2-goal scorer stays ahead of a 2-assist player.
            _scorers.AddRange(assistsDict);
            _scorers = _scorers.OrderByDescending(x => x.Value).ToList();
        }

        private void InitHeader()
        {
            var currentLeague = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
            var leagueName = SettingsService.GetLocalizedWord(currentLeague.Type.GetLocalizationKey());

            var matchDay = SettingsService.GetLocalizedWord("ScorerOfXMatchDay");
            // Same XXX substitution as the other end screens, using the last match day count.
            matchDay = matchDay.Replace("XXX", currentLeague.GetLastMatchDayCount().ToString());

            _goalscorerGUI.HeaderText.text = leagueName + ", " + SettingsService.GetLocalizedCountryByID(currentLeague.CountryID) +
                                             ": " + matchDay;
        }

        /// <summary>
        /// Runs through the sort helper's ListUpdater and moves each kicker's row to the index it
        /// has in the helper's sorted list. The list needs at least scorerObjects.Count entries,
        /// each present in kickerToScorerRow.
        /// </summary>
        private void Sort()
        {
            List<Kicker> sortedTeamRows = _goalscorerGUI.SortingHelper.GetSortedKickerList();

            for (int index = 0; index < _goalscorerGUI.scorerObjects.Count; index++)
            {
                _goalscorerGUI.kickerToScorerRow[sortedTeamRows[index]].transform.SetSiblingIndex(index);
            }
        }

        private void SortByGoalScorerRankingButtonInit(LegendMarkerKickers rankingSortButton)
        {
            // Earlier onClick listeners are cleared; sorting goes through customAction, and the
            // hover callbacks switch the button's hover effect on and off.
            rankingSortButton.LegendButton.onClick.RemoveAllListeners();
            rankingSortButton.customAction = () => { SortByRank(rankingSortButton); };
            rankingSortButton.LegendButton.transform.transform.GetComponent<UIHover>().EnterAction = () => rankingSortButton.ToggleHoverEffect(true);
            rankingSortButton.LegendButton.transform.transform.GetComponent<UIHover>().ExitAction = () => rankingSortButton.ToggleHoverEffect(false);
        }

        /// <summary>
        /// Each click advances Neutral, Descending, Ascending and back to Neutral, then sorts
        /// scorerObjects by their position text and updates the arrow.
        /// </summary>
        private void SortByRank(LegendMarkerKickers rankingSortButton)
        {
            if (isOnSortingOrder == sortingPosition.Neutral)
            {
                isOnSortingOrder = sortingPosition.Descending;
            }
            else if (isOnSortingOrder == sortingPosition.Descending)
            {
                isOnSortingOrder = sortingPosition.Ascending;
            }
            else if (isOnSortingOrder == sortingPosition.Ascending)
            {
                isOnSortingOrder = sortingPosition.Neutral;
            }

            switch (isOnSortingOrder)
            {
                // Neutral only resets the arrow; scorerObjects keeps its current order, which the
                // loop below applies again.
                case sortingPosition.Neutral:
                    rankingSortButton.ToggleOrder(LegendMarkerKickers.ArrowStatus.Neutral);
                    break;
                case sortingPosition.Descending:
                    // The position text is compared by length and then as a string, so "10" ranks above "2".
                    _goalscorerGUI.scorerObjects = _goalscorerGUI.scorerObjects.OrderByDescending(
                        (x) => x.Position.ComponentText.text.Length).ThenByDescending(
                        (x) => x.Position.ComponentText.text).ToList();
                    rankingSortButton.ToggleOrder(LegendMarkerKickers.ArrowStatus.Descending);
                    break;
                case sortingPosition.Ascending:
                    // Mirror of the descending case: shorter text comes first, so '9' precedes
                    // '10'.
                    _goalscorerGUI.scorerObjects = _goalscorerGUI.scorerObjects.OrderBy(
                        (x) => x.Position.ComponentText.text.Length).ThenBy(
                        (x) => x.Position.ComponentText.text).ToList();
                    rankingSortButton.ToggleOrder(LegendMarkerKickers.ArrowStatus.Ascending);
                    break;
            }

            // Rewrites the sibling order within the parent to match the sorted list.
            for (int index = 0; index < _goalscorerGUI.scorerObjects.Count; index++)
            {
                _goalscorerGUI.scorerObjects[index].transform.SetSiblingIndex(index);
            }
        }

        /// <summary>
        /// Destroys the spawned GUI; the singleton's other fields keep their values until the next
        /// EnterState.
        /// </summary>
        public override void ExitState(MatchDayEndScreensGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
