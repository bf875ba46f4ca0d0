/*
 * Replays the day's other matches in the live feed one minute at a time. For the current minute
 * without its overtime part, it applies every goal in Shots to the matching score cell, league
 * table and ticker, then moves on to UpdateLeagueTable, or to Idle when there is nothing new.
 * lastMin records the last minute applied, so a minute that stays the same across several entries
 * is counted only once.
 */
using static EventDefinitions;
using Enums.MatchEngine;
using System.Collections;
using TMPro;
using LeaguesV2;
using StateMachines.MatchStates;
using System.Collections.Generic;

namespace StateMachines.MatchViewStates
{
    using static MatchData;
    public class UpdateOtherMatches : State<MatchLiveFeedGUIProcessor>
    {
        private static UpdateOtherMatches _instance;

        private MatchLiveFeedGUIProcessor _Owner;

        /// <summary>
        /// -1 means no minute has been applied yet, so minute 0 can still be applied.
        /// </summary>
        private int lastMin = -1;
        private UpdateOtherMatches()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static UpdateOtherMatches Instance
        {
            get
            {
                if (_instance == null)
                {
                    new UpdateOtherMatches();
                }

                return _instance;
            }
        }

        public override void EnterState(MatchLiveFeedGUIProcessor _owner)
        {
            _Owner = _owner;
            // The overtime part returned for this minute and half is subtracted, so Shots is
            // indexed by the minute without overtime.
            int currentMin = _Owner.GUIRef.MEP.CurrentMinute - _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(_Owner.GUIRef.MEP.CurrentMinute, _Owner.GUIRef.MEP.CurrentHalfTime);
            if (_Owner.GUIRef.OtherMatchesGUI.Shots == null)
            {
                UnityEngine.Debug.LogWarning("<color=red>Other Matches Update: Shots is null;  Not good</color>");
                // Returning without a switch leaves the machine in this state.
                return;
            }
            // A minute earlier than the last applied one means a new match has started.
            if (currentMin < lastMin)
            {
                lastMin = -1;
            }
            // Applies only when the minute indexes into Shots, has at least one shot and was not
            // applied before; with 91 lists, minute 90 is valid and minute 91 is not.
            if (currentMin >= 0 && _Owner.GUIRef.OtherMatchesGUI.Shots.Count > currentMin && _Owner.GUIRef.OtherMatchesGUI.Shots[currentMin].Count > 0 && currentMin != lastMin)
            {
                UpdateGUI(currentMin);
                StateControl.Switch(_Owner.stateMachine, UpdateLeagueTable.Instance);
            }
            else
            {
                StateControl.Switch(_Owner.stateMachine, Idle.Instance);
            }
        }

        public void UpdateGUI(int min)
        {
            foreach (Shot shot in _Owner.GUIRef.OtherMatchesGUI.Shots[min])
            {
                // Child i of the anchor is the cell for TodaysMatches[i], so the cell order must
                // follow TodaysMatches.
                for (int i = 0; i < _Owner.GUIRef.OtherMatchesGUI.Anchor.transform.childCount; i++)
                {
                    if (shot.Club == _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[0])
                    {
                        var statusCell = _Owner.GUIRef.OtherMatchesGUI.Anchor.transform.GetChild(i).GetComponent<MatchStatusCell>();
                        statusCell.ScoreTeamA += 1;
                        statusCell.MatchScoreHomeTeam.text = statusCell.ScoreTeamA.ToString();
                        statusCell.MatchScoreAwayTeam.text = statusCell.ScoreTeamB.ToString();
                        _Owner.StartCoroutine<int>(TextGrow(statusCell, statusCell.MatchScoreHomeTeam));
                        // UPdate LeaguTable
                        if (GameManager.Instance.Calendar.GetCurrentDate().Event == Season.MatchLeague)
                        {
                            // The league table gets the scoring club's view, its score first and
                            // then the opponent's, with the clubs in the same order; the away
                            // branch below swaps both.
                            _Owner.GUIRef.LeagueTableGUI.UpdateMatchData(statusCell.ScoreTeamA, statusCell.ScoreTeamB, _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[0], _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[1]);
                        }

                        // The ticker always lists home then away with both scores; in this branch
                        // shot.Club is the home club.
                        _Owner.GUIRef.TickerGUI.SpawnTickerEntry(shot.Club, _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[1], statusCell.ScoreTeamA, statusCell.ScoreTeamB, shot.Shooter, shot.CurrentPlayTime);

                    }
                    else if (shot.Club == _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[1])
                    {
                        var statusCell = _Owner.GUIRef.OtherMatchesGUI.Anchor.transform.GetChild(i).GetComponent<MatchStatusCell>();
                        statusCell.ScoreTeamB += 1;
                        statusCell.MatchScoreHomeTeam.text = statusCell.ScoreTeamA.ToString();
                        statusCell.MatchScoreAwayTeam.text = statusCell.ScoreTeamB.ToString();
                        _Owner.StartCoroutine<int>(TextGrow(statusCell, statusCell.MatchScoreAwayTeam));
                        // UPdate LeaguTable
                        if (GameManager.Instance.Calendar.GetCurrentDate().Event == Season.MatchLeague)
                        {
                            _Owner.GUIRef.LeagueTableGUI.UpdateMatchData(statusCell.ScoreTeamB, statusCell.ScoreTeamA, _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[1], _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[0]);
                        }

                        _Owner.GUIRef.TickerGUI.SpawnTickerEntry(_Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[0], _Owner.GUIRef.OtherMatchesGUI.TodaysMatches[i].Clubs[1], statusCell.ScoreTeamA, statusCell.ScoreTeamB, shot.Shooter, shot.CurrentPlayTime);
                    }
                }
            }
            // Set after every shot of the minute is applied, so a later entry at the same minute
            // adds nothing.
            lastMin = min;
        }

        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        {
        }

        IEnumerator TextGrow(MatchStatusCell cell, TextMeshProUGUI text)
        {
            // A cell that is already animating skips a second animation, so two quick goals in one
            // match do not stack the size change.
            if (!cell.TextIsGrowing)
            {
                cell.TextIsGrowing = true;
                float startSize = text.fontSize;
                // Grows to 1.7 times the start size in 0.2 seconds, then shrinks back in 0.4; a
                // size of 20 goes to 34 and back to 20.
                float LargeSize = startSize * 1.7f;
                yield return _Owner.StartCoroutine<int>(GUIUtilities.LerpTextSize(startSize, LargeSize, 0.2f, text));
                yield return _Owner.StartCoroutine<int>(GUIUtilities.LerpTextSize(LargeSize, startSize, 0.4f, text));
                cell.TextIsGrowing = false;
            }
        }
    }
}
