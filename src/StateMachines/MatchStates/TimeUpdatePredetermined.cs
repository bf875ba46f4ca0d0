/*
 * Runs one match minute of the match engine. EnterState adds one to CurrentMinute, asks the
 * live-feed GUI to update its timeline when possible, and updates all kicker live positions twelve
 * times. UpdateState does the same twelve updates each frame and adds scaled frame time to
 * deltaTime. It then decides where the engine goes next: tackle calculation, idle with a trainer
 * speech at half time, more tackles in a match that cannot end drawn, or the end-of-match
 * calculation. ExitState clears deltaTime, so every minute's timer starts from zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StateMachines.MatchStates
{
    public class TimeUpdatePredetermined : State<MatchEngineProcessor>
    {
        public enum MatchEvent
        {
            None, Goal, Card, Tackle, Injury
        }
        private static TimeUpdatePredetermined _instance;
        private MatchEngineProcessor _Owner;
        /// <summary>
        /// Scaled seconds accumulated during the current minute; reset to 0 by ExitState.
        /// </summary>
        private float deltaTime = 0f;
        /// <summary>
        /// Scaled time a minute before 90 must last. Example: with SpeedMultiplicator 2 at 60
        /// frames per second, deltaTime grows by about 0.033 per frame and reaches 0.79 after 24
        /// frames.
        /// </summary>
        private float DefaultThreshold = 0.79f;

        private TimeUpdatePredetermined()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static TimeUpdatePredetermined Instance
        {
            get
            {
                if (_instance == null)
                {
                    new TimeUpdatePredetermined();
                }

                return _instance;
            }
        }

        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            // Each entry into the state counts as one more match minute.
            _Owner.CurrentMinute++;
            // The timeline update is requested only when the live-feed GUI reference is set,
            // UpdateTimeLine.Instance is non-null and MatchAbort.Key is false.
            if (SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef != null
                && StateMachines.MatchViewStates.UpdateTimeLine.Instance != null
                && !_Owner.LiveMatchDataHandler.MatchStats.MatchAbort.Key)
            {
                SMUtils.Select<MatchLiveFeedGUIProcessor>().ChangeState(StateMachines.MatchViewStates.UpdateTimeLine.Instance);
            }
            UpdateKickerLivePositions();
        }

        private void UpdateKickerLivePositions()
        {

            // Runs twelve times per entry, the same count UpdateState uses each frame.
            for (int i = 0; i < 12; i++)
            {
                _Owner.CallUpdateCurrentLivePositionOfAllKicker(_Owner.LiveMatchDataHandler.Home,
                                                                _Owner.LiveMatchDataHandler.Away);
            }
        }

        private void GUIResolver(KeyTuple<float, MatchEvent> matchEvent)
        {
        }

        private IEnumerator MatchUpdateRoutine()
        {
            deltaTime += Time.fixedDeltaTime * _Owner.SpeedMultiplicator;

            if (_Owner.CurrentMinute == 45)
            {
                var tackleString = "";
                foreach (MatchData.Tackle tackle in _Owner.LiveMatchDataHandler.MatchStats.Tackles)
                {
                    tackleString = tackleString + " Tacklewinner " + tackle.Winner.FirstName
                    + " of " + tackle.ClubOfWinner.Name + " against "
                    + tackle.Loser.FirstName
                    + " of " + tackle.ClubOfLoser.Name + Environment.NewLine;
                }
                Debug.Log("<color=orange> " + _Owner.LiveMatchDataHandler.MatchStats.Tackles.Count.ToString()
                           + "Tackles have been made </color>" + Environment.NewLine + tackleString);
                if (GameManager.Instance.GetClubOfCurrentUser() == _Owner.LiveMatchDataHandler.MatchStats.Clubs[0] ||
                    GameManager.Instance.GetClubOfCurrentUser() == _Owner.LiveMatchDataHandler.MatchStats.Clubs[1])
                {
                    _Owner.stateMachine.ChangeState(Idle.Instance);
                    SMUtils.Select<MatchLiveFeedGUIProcessor>().ChangeState(StateMachines.MatchViewStates.TrainerSpeechView.Instance);
                }

            }

            if (_Owner.CurrentMinute < 90)
            {
                if (deltaTime >= DefaultThreshold)
                {
                    _Owner.stateMachine.ChangeState(TackleCalculation.Instance);
                }
            }

            else if (_Owner.CurrentMinute >= 90 && _Owner.CurrentMinute <= 120 && _Owner.LiveMatchDataHandler.MatchStats.Winner == null && _Owner.LiveMatchDataHandler.MatchStats.IsDrawAllowed == false)
            {
                _Owner.stateMachine.ChangeState(TackleCalculation.Instance);
            }
            else if (_Owner.CurrentMinute >= 90 && deltaTime > 1f)
            {
                _Owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance);
            }
            else if (_Owner.CurrentMinute == 120 && _Owner.LiveMatchDataHandler.MatchStats.Winner == null)
            {
                _Owner.LiveMatchDataHandler.MatchStats.Goals[0] = _Owner.LiveMatchDataHandler.MatchStats.Goals[1] + 1;
                if (_Owner.LiveMatchDataHandler.MatchStats.Winner == null)
                {
                    throw new Exception("not allowing draws resulted in draw");
                }

                _Owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance);
            }
            yield return null;
        }

        /// <summary>
        /// Reads _Owner, not its _owner argument, so EnterState must have run before the first
        /// update.
        /// </summary>
        public override void UpdateState(MatchEngineProcessor _owner)
        {
            for (int i = 0; i < 12; i++)
            {
                _Owner.CallUpdateCurrentLivePositionOfAllKicker(_Owner.LiveMatchDataHandler.Home,
                                                                _Owner.LiveMatchDataHandler.Away);
            }

            // Frame time scaled by the owner's speed; a higher SpeedMultiplicator reaches the
            // thresholds below in fewer frames.
            deltaTime += Time.deltaTime * _Owner.SpeedMultiplicator;

            // At minute 45 this block runs on every frame while the state stays active. If the
            // user's club plays, the engine goes to Idle and the live feed opens
            // TrainerSpeechView; otherwise the tackle log repeats until the threshold check below
            // changes state.
            if (_Owner.CurrentMinute == 45)
            {
                var tackleString = "";
                // Builds one log line per recorded tackle with winner, loser and their clubs; an
                // empty list logs only the count.
                foreach (MatchData.Tackle tackle in _Owner.LiveMatchDataHandler.MatchStats.Tackles)
                {
                    tackleString = tackleString + " Tacklewinner " + tackle.Winner.FirstName
                    + " of " + tackle.ClubOfWinner.Name + " against "
                    + tackle.Loser.FirstName
                    + " of " + tackle.ClubOfLoser.Name + Environment.NewLine;
                }
                Debug.Log("<color=orange> " + _Owner.LiveMatchDataHandler.MatchStats.Tackles.Count.ToString()
                           + "Tackles have been made </color>" + Environment.NewLine + tackleString);
                if (GameManager.Instance.GetClubOfCurrentUser() == _Owner.LiveMatchDataHandler.MatchStats.Clubs[0] ||
                    GameManager.Instance.GetClubOfCurrentUser() == _Owner.LiveMatchDataHandler.MatchStats.Clubs[1])
                {
                    _Owner.stateMachine.ChangeState(Idle.Instance);
                    SMUtils.Select<MatchLiveFeedGUIProcessor>().ChangeState(StateMachines.MatchViewStates.TrainerSpeechView.Instance);
                }
            }

            // Before minute 90 the threshold is the only way out, and the return keeps the later
            // checks from running.
            if (_Owner.CurrentMinute < 90)
            {
                if (deltaTime >= DefaultThreshold)
                {
                    _Owner.stateMachine.ChangeState(TackleCalculation.Instance);
                }

                return;
            }

            // Minutes 90 to 119 with no winner and draws not allowed go straight to another tackle
            // round without waiting for deltaTime.
            if (_Owner.CurrentMinute >= 90 && _Owner.CurrentMinute < 120 && _Owner.LiveMatchDataHandler.MatchStats.Winner == null && _Owner.LiveMatchDataHandler.MatchStats.IsDrawAllowed == false)
            {
                _Owner.stateMachine.ChangeState(TackleCalculation.Instance);
                return;
            }

            // Otherwise, from minute 90 on, the match ends once more than one scaled second has
            // passed. Example: a decided match at minute 91 ends on the first frame where
            // deltaTime exceeds 1.
            if (_Owner.CurrentMinute >= 90 && deltaTime > 1f)
            {
                _Owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance);
                return;
            }

            // Reached at minute 120 with no winner while deltaTime is still at most 1. Home goals
            // are set to away goals plus one, so 2:2 becomes 3:2. If Winner is still null after
            // that, an exception is thrown.
            if (_Owner.CurrentMinute == 120 && _Owner.LiveMatchDataHandler.MatchStats.Winner == null)
            {
                _Owner.LiveMatchDataHandler.MatchStats.Goals[0] = _Owner.LiveMatchDataHandler.MatchStats.Goals[1] + 1;
                if (_Owner.LiveMatchDataHandler.MatchStats.Winner == null)
                {
                    throw new Exception("not allowing draws resulted in draw");
                }

                _Owner.stateMachine.ChangeState(EndOfMatchCalculation.Instance);
            }
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
            // Clears the minute timer so the next entry counts from zero toward the 0.79 or 1
            // threshold.
            deltaTime = 0f;
        }
    }
}
