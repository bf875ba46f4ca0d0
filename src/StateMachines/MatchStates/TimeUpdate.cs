/*
 * Advances the match clock and decides which engine state comes next. EnterState adds one minute,
 * asks the live feed GUI to update its timeline unless the match was aborted, and resets the
 * per-minute position updates. UpdateState runs those updates and accumulates scaled frame time.
 * Once the time or match rules allow, it switches to the next event, to tackles while a winner is
 * still needed, or to the end-of-match calculation. ExitState clears the accumulated time for the
 * next minute.
 */
using System;
using StateMachines.MatchViewStates;
using UnityEngine;

namespace StateMachines.MatchStates
{
    public class TimeUpdate : State<MatchEngineProcessor>
    {
        private static TimeUpdate _instance;

        private MatchEngineProcessor _Owner;

        /// <summary>
        /// Frame time scaled by SpeedMultiplicator, summed over UpdateState calls since entry and
        /// cleared in ExitState.
        /// </summary>
        private float deltaTime;

        private int secondsCounter;

        #region Singleton-Management
        /// <summary>
        /// This class is a singleton.
        /// </summary>
        /// <returns>The Instance of this class.</returns>
        public static TimeUpdate Instance
        {
            get
            {
                if (_instance == null)
                {
                    new TimeUpdate();
                }
                return _instance;
            }
        }

        private TimeUpdate()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }
        #endregion

        public override void EnterState(MatchEngineProcessor owner)
        {
            _Owner = owner;
            _Owner.CurrentMinute++;

            if (_Owner.MatchLiveFeedGUIProcessor.GUIRef != null && UpdateTimeLine.Instance != null && !_Owner.LiveMatchDataHandler.MatchStats.MatchAbort.Key)
            {
                _Owner.MatchLiveFeedGUIProcessor.stateMachine.ChangeState(UpdateTimeLine.Instance, true, true);
            }
            secondsCounter = 0;
        }

        public override void UpdateState(MatchEngineProcessor owner)
        {
            // secondsCounter is reset to 0 on entry, so the first UpdateState runs the position
            // update twelve times and later calls skip it until the next entry.
            while (secondsCounter < 12)
            {
                _Owner.CallUpdateCurrentLivePositionOfAllKicker(_Owner.LiveMatchDataHandler.Home, _Owner.LiveMatchDataHandler.Away);
                secondsCounter++;
            }

            deltaTime += Time.deltaTime * _Owner.SpeedMultiplicator;

            // This block runs on every UpdateState while the minute stays 45. It logs all tackles
            // so far and, if the user's club plays, invokes the pause button.
            if (_Owner.CurrentMinute == 45)
            {
                string tackleString = "";
                foreach (MatchData.Tackle t in _Owner.LiveMatchDataHandler.MatchStats.Tackles)
                {
                    tackleString += " Tacklewinner " + t.Winner.FirstName + " of " + t.ClubOfWinner.Name +
                                    " against " + t.Loser.FirstName + " of " + t.ClubOfLoser.Name +
                                    Environment.NewLine;
                }
                Debug.Log("<color=orange> " + _Owner.LiveMatchDataHandler.MatchStats.Tackles.Count.ToString() + "Tackles have been made </color>" + Environment.NewLine + tackleString);

                if (GameManager.Instance.GetClubOfCurrentUser() == _Owner.LiveMatchDataHandler.MatchStats.Clubs[0] || GameManager.Instance.GetClubOfCurrentUser() == _Owner.LiveMatchDataHandler.MatchStats.Clubs[1])
                {
                    if (SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef != null)
                    {
                        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.BtnPause.onClick.Invoke();
                    }
                }
            }

            // The state changes here, and the checks below are skipped in the same call.
            if (owner.IsAbortRequested)
            {
                owner.IsAbortRequested = false;
                owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance, true, true);
                return;
            }

            if (_Owner.CurrentMinute < 90)
            {
                // Before minute 90, the next event fires only once the scaled time reaches
                // DefaultThreshold; until then the state stays and keeps accumulating.
                if (deltaTime >= _Owner.DefaultThreshold)
                {
                    _Owner.stateMachine.ChangeState(TextModeEvent.Instance, true, true);
                }
            }
            else if (_Owner.CurrentMinute >= 90 && _Owner.CurrentMinute < 120 && _Owner.LiveMatchDataHandler.MatchStats.Winner == null && !_Owner.LiveMatchDataHandler.MatchStats.IsDrawAllowed)
            {
                _Owner.stateMachine.ChangeState(TackleCalculation.Instance, true, true);
            }
            else if (_Owner.CurrentMinute >= 90 && deltaTime > 1)
            {
                _Owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance, true, true);
            }
            else if (_Owner.CurrentMinute == 120 && _Owner.LiveMatchDataHandler.MatchStats.Winner == null)
            {
                _Owner.LiveMatchDataHandler.MatchStats.Goals[0] = _Owner.LiveMatchDataHandler.MatchStats.Goals[1] + 1;
                if (_Owner.LiveMatchDataHandler.MatchStats.Winner == null)
                {
                    throw new Exception("not allowing draws resulted in draw");
                }
                _Owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance, true, true);
            }
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
            deltaTime = 0f;
        }
    }
}
