/*
 * Refreshes the live league table on a match screen, either on a speed change or at the end of a
 * match, chosen by IsEndOfMatch. EnterState picks a standings source, sorts clubs into rank order
 * and, only when a GUI exists and today's calendar event is a league matchday, rewrites each table
 * row in rank order. For each row it marks position changes against the last shown and live
 * positions and slides the club name with a pair of cloned text fields. The clones and their
 * coroutines are kept per row index across entries. The state always ends by switching to Idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.UI.Extensions;

namespace StateMachines.MatchViewStates
{ 
    public class UpdateLeagueTable : State<MatchLiveFeedGUIProcessor>
    {
        #region instance
        /// <summary>
        /// Single shared instance; the row clones and coroutine lists below therefore survive
        /// between entries into this state.
        /// </summary>
        private static UpdateLeagueTable _instance;
        private MatchLiveFeedGUIProcessor _Owner;
        private MatchEngineProcessor matchEngineProcessor;
        /// <summary>
        /// Indexed by table row (zero-based rank), grown lazily in EnterState; each row owns one
        /// appearing and one disappearing clone of its name field.
        /// </summary>
        private List<TextMeshProUGUI> appearingClubNameFields = new List<TextMeshProUGUI>();
        private List<TextMeshProUGUI> disappearingClubNameFields = new List<TextMeshProUGUI>();
        /// <summary>
        /// Per-row running animation coroutines, kept so a new animation on the same row can stop
        /// the previous one first.
        /// </summary>
        private List<List<Coroutine<int>>> animationCoroutines = new List<List<Coroutine<int>>>();

        // Is it the end of the match or speed-up?
        public bool IsEndOfMatch;

        /// <summary>
        /// Registers only the first instance; a later construction leaves _instance unchanged.
        /// </summary>
        private UpdateLeagueTable()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Created lazily on first access.
        /// </summary>
        public static UpdateLeagueTable Instance
        {
            get
            {
                if (_instance == null)
                {
                    new UpdateLeagueTable();
                }
                return _instance;
            }
        }
        #endregion

        // Here to update the league table on sim speed change
        Dictionary<Club, ContenderStats> _leagueStats;

        /// <summary>
        /// A smaller position number is higher in the table, so moving from 5 to 3 passes true and
        /// 3 to 5 passes false; equal positions leave the cell untouched.
        /// </summary>
        private void MarkPositionChange(int oldPosition, int newPosition, GameObject clubLine)
        {
            if (oldPosition > newPosition)
            {
                clubLine.GetComponent<LeagueTableCell>().MarkPositionChange(true);
            }
            else if (oldPosition < newPosition)
            {
                clubLine.GetComponent<LeagueTableCell>().MarkPositionChange(false);
            }
        }

        /// <summary>
        /// Same up/down rule as MarkPositionChange but calls SetPositionChangeTo; EnterState uses
        /// it against the live position rather than the last shown one.
        /// </summary>
        private void SetPositionChange(int oldPosition, int newPosition, GameObject clubLine)
        {
            if (oldPosition > newPosition)
            {
                clubLine.GetComponent<LeagueTableCell>().SetPositionChangeTo(true);
            }
            else if (oldPosition < newPosition)
            {
                clubLine.GetComponent<LeagueTableCell>().SetPositionChangeTo(false);
            }
        }

        /// <summary>
        /// Needs matchEngineProcessor already assigned, which EnterState does before its row loop.
        /// </summary>
        private void UpdateCellContent(GameObject clubLine, int counter, KeyValuePair<Club, ContenderStats> stats)
        {
            // Moves the row object to the sibling slot for its rank so the on-screen order follows
            // the sorted order.
            clubLine.transform.SetSiblingIndex(counter);

            LeagueTableCell cell = clubLine.GetComponent<LeagueTableCell>();
            cell.ClubPosition.text = (counter + 1).ToString();
            cell.ClubName.text = stats.Key.Name;

            // The opponent is whichever side of this match is not the user club.
            bool userIsHome = matchEngineProcessor.LiveMatchDataHandler.Home.Club == matchEngineProcessor.LiveMatchDataHandler.UserClub;
            if (stats.Key == matchEngineProcessor.LiveMatchDataHandler.UserClub) // user club is set to different color
            {
                cell.ClubName.color = GUIUtilities.GetEnemyOrUserColor(false);
            }
            else if (stats.Key == (userIsHome ? matchEngineProcessor.LiveMatchDataHandler.Away.Club : matchEngineProcessor.LiveMatchDataHandler.Home.Club))
            {
                cell.ClubName.color = GUIUtilities.GetEnemyOrUserColor(true);
            }
            else
            {
                cell.ClubName.color = _Owner.GUIRef.DefaultTextColor;
            }

            cell.ClubLeaguePoints.text = stats.Value.Points.ToString();
            cell.ClubGoalDifference.text = stats.Value.GoalDifference.ToString();
            cell.ClubGoals.text = stats.Value.GoalsFor.ToString();
            cell.ClubAgainsts.text = stats.Value.GoalsAgainst.ToString();
            cell.ClubMatchCount.text = stats.Value.Played.ToString();
            // Binds the row's button to this club's spec sheet, replacing whatever club the row
            // showed before.
            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(stats.Key, cell.GetComponent<Button>());
        }

        public override void EnterState(MatchLiveFeedGUIProcessor _owner)
        {
            _Owner = _owner;
            MatchManager MatchManagerRef = GameManager.Instance.MatchMgr;
            // Head-to-head comparers and the end-of-match rebuild both read these latest
            // statistics.
            ContestStatistics latestContestStats = MatchManagerRef.MatchDayData.League.LatestStatistics;

            // Update league table
            if (!IsEndOfMatch) // for speedup
            {
                // Uses the matchday dictionary itself, not a copy.
                _leagueStats = MatchManagerRef.MatchDayData.LeagueStats;
            }
            else // for end of match
            {
                // At the end of the match a new dictionary is built from the latest league
                // standings.
                _leagueStats = new Dictionary<Club, ContenderStats>();
                // Builds one entry per ranked club; a club listed twice would make Add throw.
                foreach (Club club in MatchManagerRef.MatchDayData.League.GetRankedClubs())
                {
                    ContenderStats stats = new ContenderStats(latestContestStats.GetStandings(club), MatchManagerRef.MatchDayData.League.Statistics.Count);
                    _leagueStats.Add(club, stats);
                }
            }
            // Serves as both the row index and the zero-based rank, so row i shows rank i + 1.
            int counter = 0;

            // Sort the list and assign the values to the table
            IOrderedEnumerable<KeyValuePair<Club, ContenderStats>> orderedLeagueStats = _leagueStats.ToList()
                .OrderByDescending(c => c.Value.Points)
                .ThenByDescending(c => c.Value.GoalDifference)
                .ThenByDescending(c => c.Value.GoalsFor)
                .ThenByDescending(c => c.Key, new DirectResultClubComparer(latestContestStats))
                .ThenByDescending(c => c.Key, new DirectAwayGoalsClubComparer(latestContestStats))
                .ThenByDescending(c => c.Value.GoalsForAway);

            // Last shown 1-based position per club; it is written back below so the next entry
            // compares against what is now on screen. A club missing from either dictionary makes
            // the lookups throw.
            Dictionary<Club, int> lastPosition = MatchManagerRef.MatchDayData.LastUpdatedLeagueStats;
            Dictionary<Club, int> LivePosition = MatchManagerRef.MatchDayData.ConstantLeagueStats;

            // update league table position only in Matchday Familiy
            if (_Owner.GUIRef != null && GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
            {
                // not always matchEngineProcessor has the current speedvalues so better get it this way:
                matchEngineProcessor = SMUtils.Select<MatchEngineProcessor>().Owner;
                // For example, a threshold of 2 at a speed multiplier of 4 gives a 0.5 second
                // animation, so faster simulation means shorter slides.
                float animationDuration = matchEngineProcessor.DefaultThreshold / matchEngineProcessor.SpeedMultiplicator;
                foreach (var club in orderedLeagueStats)
                {
                    // The anchor must have at least as many child rows as there are clubs.
                    GameObject clubLine = _Owner.GUIRef.LeagueTableGUI.LeagueTableAnchor.transform.GetChild(counter).gameObject;
                    // Turned off so the layout group does not reposition the name fields while
                    // they are moved by hand.
                    clubLine.GetComponent<LayoutGroup>().enabled = false;

                    var clubNameTextField = clubLine.GetComponent<LeagueTableCell>().ClubName;
                    // Captured before UpdateCellContent overwrites it; it becomes the text of the
                    // outgoing clone.
                    string oldClubName = clubNameTextField.text;
                    UpdateCellContent(clubLine, counter, club);

                    // First use of this row: two hidden clones of the name field are made in the
                    // same parent, plus an empty coroutine list.
                    if (counter >= appearingClubNameFields.Count)
                    {
                        //instantiate two new text fields for the animation
                        appearingClubNameFields.Add(GameObject.Instantiate(clubNameTextField.gameObject, clubNameTextField.rectTransform.parent).GetComponent<TextMeshProUGUI>());
                        appearingClubNameFields[counter].gameObject.SetActive(false);
                        disappearingClubNameFields.Add(GameObject.Instantiate(clubNameTextField.gameObject, clubNameTextField.rectTransform.parent).GetComponent<TextMeshProUGUI>());
                        disappearingClubNameFields[counter].gameObject.SetActive(false);
                        animationCoroutines.Add(new List<Coroutine<int>>());
                    }
                    else if (appearingClubNameFields[counter] == null)
                    {
                        //instantiate two new text fields for the animation
                        appearingClubNameFields[counter] = GameObject.Instantiate(clubNameTextField.gameObject, clubNameTextField.rectTransform.parent).GetComponent<TextMeshProUGUI>();
                        appearingClubNameFields[counter].gameObject.SetActive(false);
                        disappearingClubNameFields[counter] = GameObject.Instantiate(clubNameTextField.gameObject, clubNameTextField.rectTransform.parent).GetComponent<TextMeshProUGUI>();
                        disappearingClubNameFields[counter].gameObject.SetActive(false);
                    }

                    // Example: a club last shown 4th now sorted into row 1 (rank 2) differs, so it
                    // is marked and animated.
                    if (counter + 1 != lastPosition[club.Key]) // there is a change
                    {
                        // let signal marker show up only if live position is not the wanted position
                        if (counter + 1 != LivePosition[club.Key])
                            SetPositionChange(LivePosition[club.Key], counter + 1, clubLine);

                        MarkPositionChange(lastPosition[club.Key], counter + 1, clubLine);
                        // Equal positions cannot reach here, so Up means the club rose and Down
                        // means it fell.
                        Direction4 direction = Direction4.Up; // where the new aninyme comes from
                        if ((lastPosition[club.Key]) < (counter + 1))
                        {
                            direction = Direction4.Down;
                        }

                        // move animation
                        lastPosition[club.Key] = (counter + 1); // update actual position (position is index+1)
                        // The appearing clone shows the new name and the disappearing clone the
                        // name the row held before.
                        appearingClubNameFields[counter].text = clubNameTextField.text;
                        disappearingClubNameFields[counter].text = oldClubName;
                        StartMoveReplaceAnimation(clubNameTextField.rectTransform, counter, direction, animationDuration);
                    }

                    // Runs whether or not the rank changed, clearing the marker once a club is
                    // back at its live position.
                    if (counter + 1 == LivePosition[club.Key]) // if from to live position => live status changed
                    {
                        clubLine.GetComponent<LeagueTableCell>().DeactivatePositionChange();
                    }

                    // Row colour depends only on the rank, so it is reapplied for every row.
                    _Owner.GUIRef.LeagueTableGUI.UpdateLeagueCellColor(clubLine, counter + 1);
                    counter++;
                }
            }

            // Switches to Idle even when the table was not updated.
            StateControl.Switch(_Owner.stateMachine, Idle.Instance);
        }

        /// <summary>
        /// Runs a squeeze transition from the disappearing field onto the real name field within
        /// the real field's world rectangle, with exception handling attached to the coroutine.
        /// </summary>
        private void StartSqueezeReplaceAnimation(float animationDuration, TextMeshProUGUI clubNameTextField, Direction4 squeezeDirection, TextMeshProUGUI disappearingClubNameField)
        {
            var coroutine = _Owner.StartCoroutine<int>(GUIUtilities.SqueezeReplace(
                clubNameTextField.rectTransform.GetWorldRect(),
                disappearingClubNameField.rectTransform,
                clubNameTextField.rectTransform,
                animationDuration,
                squeezeDirection,
                GUIUtilities.LerpStyle.linear));
#pragma warning disable 618
            CoreUtils.CoroutineExceptionHandling("", coroutine, _Owner);
#pragma warning restore 618
        }

        /// <summary>
        /// The real name field is hidden while the two clones slide, and restored after
        /// animationDuration.
        /// </summary>
        private void StartMoveReplaceAnimation(RectTransform referenceRect, int index, Direction4 moveDirection, float animationDuration)
        {
            var appearingRect = appearingClubNameFields[index].rectTransform;
            var disappearingRect = disappearingClubNameFields[index].rectTransform;

            var coroutines = animationCoroutines[index];
            // Stops the row's previous animation so a quick re-entry does not leave two moves
            // fighting over the same clones.
            coroutines.ForEach(c => _Owner.StopCoroutine(c.coroutine));
            coroutines.Clear();

            referenceRect.gameObject.SetActive(false);
            appearingRect.gameObject.SetActive(true);
            disappearingRect.gameObject.SetActive(true);

            // appearing club name field
            float moveDirectionFactor = moveDirection == Direction4.Up ? 1 : -1;
            float appearingReferenceHeight = referenceRect.GetWorldRect().height;
            // For Up with a row height of 30, the appearing clone starts 30 units below the real
            // field.
            appearingRect.position = referenceRect.position + moveDirectionFactor * Vector3.down * appearingReferenceHeight;
            // Both LerpMove calls get the same signed row height, so the two clones travel in
            // step.
            var coroutine = _Owner.StartCoroutine<int>(GUIUtilities.LerpMove(appearingRect, 0, moveDirectionFactor * appearingReferenceHeight, 0, animationDuration, GUIUtilities.LerpStyle.linear));
#pragma warning disable 618
            CoreUtils.CoroutineExceptionHandling("", coroutine, _Owner);
#pragma warning restore 618
            coroutines.Add(coroutine);

            // disappearing club name field
            disappearingRect.position = referenceRect.position;
            coroutine = _Owner.StartCoroutine<int>(GUIUtilities.LerpMove(disappearingRect, 0, moveDirectionFactor * appearingReferenceHeight, 0, animationDuration, GUIUtilities.LerpStyle.linear));
#pragma warning disable 618
            CoreUtils.CoroutineExceptionHandling("", coroutine, _Owner);
#pragma warning restore 618
            coroutines.Add(coroutine);
            // These delayed toggles are stored with the moves, so a new animation stopping them
            // leaves restoring the real field and hiding the clones to its own toggles.
            coroutine = _Owner.StartCoroutine<int>(GUIUtilities.SetActiveAfterSeconds(referenceRect.gameObject, true, animationDuration));
#pragma warning disable 618
            CoreUtils.CoroutineExceptionHandling("", coroutine, _Owner);
#pragma warning restore 618
            coroutines.Add(coroutine);
            coroutine = _Owner.StartCoroutine<int>(GUIUtilities.SetActiveAfterSeconds(appearingRect.gameObject, false, animationDuration));
#pragma warning disable 618
            CoreUtils.CoroutineExceptionHandling("", coroutine, _Owner);
#pragma warning restore 618
            coroutines.Add(coroutine);
            coroutine = _Owner.StartCoroutine<int>(GUIUtilities.SetActiveAfterSeconds(disappearingRect.gameObject, false, animationDuration));
#pragma warning disable 618
            CoreUtils.CoroutineExceptionHandling("", coroutine, _Owner);
#pragma warning restore 618
            coroutines.Add(coroutine);
        }

        /// <summary>
        /// Nothing is released on exit; clones and coroutine lists are reused on the next entry.
        /// </summary>
        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        {
        }
    }
}
