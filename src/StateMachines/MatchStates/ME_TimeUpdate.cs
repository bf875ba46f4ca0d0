/*
 * Drives the match clock between event rounds. On each entry it first handles a flagged injury or
 * sending-off, then a lineup that is too small. After that it takes the first that applies of the
 * half-time break, extra time, the end of the match or a penalty shootout, and a switch of match
 * segment. Otherwise it advances one action slot and counts a minute, with its side effects, when
 * that slot is a multiple of SlotsPerMinute. While the state is active, UpdateState adds up scaled
 * frame time and hands over to ME_DecisionState once a threshold is passed. Stoppage time is held
 * in Overtime and added to each time-limit check.
 */
using Enums.MatchEngine;
using static MatchData;
using StateMachines.MatchViewStates;
using System;
using System.Linq;
using UnityEngine;

namespace StateMachines.MatchStates
{
    /// <summary>
    /// Runs and Ends the match based on the checked timings
    /// </summary>
    public class ME_TimeUpdate : State<MatchEngineProcessor>
    {
        #region Members
        /// <summary>
        /// Singleton; the private constructor fills it the first time Instance is read.
        /// </summary>
        private static ME_TimeUpdate _instance;
        private MatchEngineProcessor _owner;
        /// <summary>
        /// Frame time, scaled by SpeedMultiplicator, since the state was entered; ExitState resets
        /// it.
        /// </summary>
        private float _deltaTime;
        /// <summary>
        /// Reset on each entry, so kicker positions are refreshed exactly once per entry, on the
        /// first UpdateState.
        /// </summary>
        private int _updateKickerPositionsCounter;
        private string _debugString;

        /// <summary>
        /// Stoppage minutes for the current period. It is set when CurrentMinute reaches
        /// CheckForOvertimeMinute and cleared at half time, at the start of extra time and at the
        /// end of the match.
        /// </summary>
        public int Overtime;
        #endregion Members

        private ME_TimeUpdate()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        #region Interface
        /// <summary>
        /// Manages TimeUpdate overriden class.
        /// </summary>
        public static ME_TimeUpdate Instance
        {
            get
            {
                if (_instance == null)
                    new ME_TimeUpdate();
                return _instance;
            }
        }

        /// <summary>
        /// Enters ME_TimeUpdate state and defines if a new eventcalculation round starts or if the time slot is switched instead
        /// </summary>
        /// <param name="owner"></param>
        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;
            _debugString = "";
            _updateKickerPositionsCounter = 0;

            // A flagged injury or sending-off takes priority over every time check. The flag is
            // cleared first, so each flag leads into the substitution state only once.
            if (_owner.IsKickerInjuredOrRedCarded == true)
            {
                _owner.IsKickerInjuredOrRedCarded = false;
                StateControl.Switch(_owner.stateMachine, ME_SubstitutionState.Instance, true, true);
            }

            else if (_owner.LiveMatchDataHandler.Home.GetLineUpCount() < 7 || _owner.LiveMatchDataHandler.Away.GetLineUpCount() < 7)
            {
                // Fewer than seven in either lineup ends the match for that side, checking Home
                // first, and returns without taking any other step.
                _owner.AbortMatch(_owner.LiveMatchDataHandler.Home.GetLineUpCount() < 7 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away);
                return;
            }
            else if (IsTimeToGoToHalfTimeBreak() == true)
            {
                _debugString += "Entering Halftime | ";
                StartHalfTimeOrMatchEndingSounds();
                GoToHalfTimeBreak();
            }
            else if (IsTimeToGoToExtraTime() == true)
            {
                _debugString += "Entering Extratime | ";
                StartExtraTime();
            }
            else if (IsTimeToEndTheMatch() == true)
            {
                // When the end is reached, a required shootout takes precedence over finishing the
                // match.
                if (IsPenaltyShootingRequired())
                {
                    _debugString += "Entering Penalties | ";
                    StartHalfTimeOrMatchEndingSounds();
                    StartPenalty();
                }

                else
                {
                    _debugString += "Exiting Game | ";
                    StartHalfTimeOrMatchEndingSounds();
                    EndTheMatch();
                }
            }
            else if (IsTimeToSwitchMatchSegments() == true)
            {
                // The finished segment is added only if it is missing, so PassedSegments holds no
                // duplicates.
                if (_owner.ActionSlotOccupationModule.PassedSegments.Contains(_owner.CurrentMatchSegment) == false)
                {
                    _owner.ActionSlotOccupationModule.PassedSegments.Add(_owner.CurrentMatchSegment);
                }

                // The next segment depends on whether stoppage time is running: Overtime above 0
                // passes true.
                _owner.CurrentMatchSegment = _owner.ProbabilityConfigs.MatchSectionsConfig.ReturnNextMatchSegment(
                    _owner.CurrentMatchSegment,
                    Overtime > 0 ? true : false);

                _owner.TacticalChangeModule.CheckIfTacticalSettingsHaveChanged();

                // A substitution or tactics change outside the overtime segments triggers a
                // recalculation in ME_ProbabilityCalculation. Inside an overtime segment the flag
                // is left set here.
                if (_owner.DidSubstitutionOrTacticsChangeHappen == true && IsNotInOvertime() == true)
                {
                    Debug.Log("Reroll Triggered at Minute " + _owner.CurrentMinute);
                    _owner.DidSubstitutionOrTacticsChangeHappen = false;
                    StateControl.Switch(_owner.stateMachine, ME_ProbabilityCalculation.Instance, true, true);
                }
            }
            else
            {
                // A minute passes when the slot, before it is advanced, is a multiple of
                // SlotsPerMinute. With 4 slots per minute, starting at minute 0 and slot 0, the
                // entries at slots 0, 4 and 8 raise the minute to 1, 2 and 3.
                if (_owner.CurrentActionSlot % _owner.SlotsPerMinute == 0)
                {
                    IncrementPlayedMinutes(_owner.LiveMatchDataHandler.Home);
                    IncrementPlayedMinutes(_owner.LiveMatchDataHandler.Away);
                    _owner.StatusUpdateModule.UpdateKickerFreshness(_owner.LiveMatchDataHandler.Home);
                    _owner.StatusUpdateModule.UpdateKickerFreshness(_owner.LiveMatchDataHandler.Away);
                    _owner.CurrentMinute++;

                    // Stoppage is fixed once per period, when the minute reaches the closing
                    // minute stored in CheckForOvertimeMinute.
                    if (_owner.CurrentMinute == _owner.CheckForOvertimeMinute)
                    {
                        Overtime = _owner.OvertimeModule.ReturnOvertime(_owner, _owner.CurrentHalfTime);
                        Debug.Log($"Overtime for {_owner.CurrentHalfTime}: {Overtime}");
                    }
                }

                // The slot advances only on this path; every branch above leaves it unchanged for
                // this entry.
                _owner.CurrentActionSlot++;
            }
        }

        /// <summary>
        /// Runs the timed interval between event calculation rounds.
        /// </summary>
        /// <param name="owner"></param>
        public override void UpdateState(MatchEngineProcessor owner)
        {
            // The counter is reset in EnterState, so this loop body runs once per entry.
            while (_updateKickerPositionsCounter < 1)
            {
                _owner.CallUpdateCurrentLivePositionOfAllKicker(_owner.LiveMatchDataHandler.Home, _owner.LiveMatchDataHandler.Away);
                _updateKickerPositionsCounter++;
            }

            _deltaTime += Time.deltaTime * _owner.SpeedMultiplicator;

            // Forces the threshold back to 0.1 each frame, whatever value it held before.
            _owner.DefaultThreshold = _owner.DefaultThreshold != 0.1f ? 0.1f : _owner.DefaultThreshold;

            // A decision round starts only while calculating, only while the slot is within the
            // latest possible end including extra time and stoppage, and only after the scaled
            // time reaches the threshold. With a threshold of 0.1 and SpeedMultiplicator 2, that
            // takes about 0.05 s of real time.
            if (_owner.IsCalculating == true && _owner.CurrentActionSlot <= (_owner.MatchEndingMinute + _owner.ExtraTimeDuration + Overtime) * _owner.SlotsPerMinute && _deltaTime >= _owner.DefaultThreshold)
            {
                _debugString += "Calling DecisionState | ";
                StateControl.Switch(_owner.stateMachine, ME_DecisionState.Instance, true, true);
            }
        }

        /// <summary>
        /// Exits ME_TimeUpdate state.
        /// </summary>
        /// <param name="owner"></param>
        public override void ExitState(MatchEngineProcessor owner)
        {
            _debugString += "Exiting State.";
            // Resetting the timer makes the next entry wait a full threshold again.
            _deltaTime = 0.0f;
        }
        #endregion Interface

        #region Implementation

        /// <summary>
        /// Moves the clock to the start of the next period and recomputes the slot from the minute,
        /// which drops any stoppage slots already played. For example, with half time at 45, the
        /// end at 90, extra time of 30 and 4 slots per minute, the minute becomes 45 and the slot
        /// 180 after the first half. After the first extra-time half the minute becomes 90 + 15 =
        /// 105 and the overtime check moves to 120.
        /// </summary>
        private void SetHalfTimeValues(MatchHalf half)
        {
            if (half == MatchHalf.FirstHalf)
            {
                _owner.CurrentMinute = _owner.MatchHalfTimeMinute;
                _owner.CurrentActionSlot = _owner.CurrentMinute * _owner.SlotsPerMinute;
                _owner.CheckForOvertimeMinute = _owner.MatchEndingMinute;
                _owner.CurrentHalfTime = MatchHalf.SecondHalf;
            }
            else
            {
                _owner.CurrentMinute = _owner.MatchEndingMinute + (_owner.ExtraTimeDuration / 2);
                _owner.CurrentActionSlot = _owner.CurrentMinute * _owner.SlotsPerMinute;
                _owner.CheckForOvertimeMinute = _owner.MatchEndingMinute + _owner.ExtraTimeDuration;
                _owner.CurrentHalfTime = MatchHalf.ExtraTimeSecondHalf;
            }
        }

        private void GoToHalfTimeBreak()
        {
            // The state switches to Idle before any values change. SetHalfTimeValues receives the
            // half that just ended, and FirstHalftimeBreak is true only when that half was the
            // first. The click handlers of the substitution button are then invoked.
            _owner.IsAutomatedSubstitutionCall = false;
            StateControl.Switch(_owner.stateMachine, Idle.Instance, true, true);
            Debug.Log("HalfTime at Segment: " + _owner.CurrentActionSlot + " And Minute: " + _owner.CurrentMinute);
            SetHalfTimeValues(_owner.CurrentHalfTime);
            _owner.CacheContainer.IsInOvertime = false;
            Overtime = 0;
            _owner.FirstHalftimeBreak = _owner.CurrentHalfTime == MatchHalf.SecondHalf ? true : false;
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Value.GUIRef.BtnSubstitution.onClick.Invoke();
        }

        private void StartExtraTime()
        {
            // Starts the first extra-time half at MatchEndingMinute, which again drops the second
            // half's stoppage slots. It also moves the overtime check to the extra-time midpoint.
            // IsInExtraTime stops IsTimeToGoToExtraTime from firing again and makes
            // IsTimeToEndTheMatch use the extra-time end.
            _owner.IsAutomatedSubstitutionCall = false;
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Value.GUIRef.BtnSubstitution.onClick.Invoke();
            Overtime = 0;
            Debug.Log("Entered First Half Of ExtraTime at Segment: " + _owner.CurrentActionSlot + " And Minute: " + _owner.CurrentMinute);
            _owner.CurrentMinute = _owner.MatchEndingMinute;
            _owner.CurrentActionSlot = _owner.MatchEndingMinute * _owner.SlotsPerMinute;
            _owner.CheckForOvertimeMinute = _owner.MatchEndingMinute + (_owner.ExtraTimeDuration / 2);
            _owner.CurrentHalfTime = MatchHalf.ExtraTimeFirstHalf;
            _owner.CacheContainer.IsInOvertime = false;
            _owner.CacheContainer.IsInExtraTime = true;
            // Probabilities are recalculated for the new period.
            StateControl.Switch(_owner.stateMachine, ME_ProbabilityCalculation.Instance, true, true);
        }

        private void StartPenalty()
        {
            // With IsInPenalties set, IsPenaltyShootingRequired depends on IsAWinnerFound on later
            // entries.
            if (_owner.CacheContainer.IsInPenalties == false)
                _owner.CacheContainer.IsInPenalties = true;
            StateControl.Switch(_owner.stateMachine, ME_PenaltyCalculationState.Instance, true, true);
        }

        private void EndTheMatch()
        {
            _owner.StopCalculation();
            Overtime = 0;
            Debug.Log("EndOfMatch at Segment: " + _owner.CurrentActionSlot + " And Minute: " + _owner.CurrentMinute);
            // Resets the overtime check to the half-time minute, which is the first period's
            // closing minute.
            _owner.CheckForOvertimeMinute = _owner.MatchHalfTimeMinute;
            StateControl.Switch(_owner.stateMachine, ME_EndOfMatchCalclation.Instance, true, true);
        }

        private void IncrementPlayedMinutes(MatchClubCache matchClub)
        {
            // Only kickers currently on the field gain a played minute.
            foreach (MatchKickerCache kicker in matchClub.KickersOnField.Values)
            {
                kicker.playedTime++;
            }
        }

        /// <summary>
        /// Checks if the current match segment has ended and the next one is to be started
        /// </summary>
        /// <returns></returns>
        private bool IsTimeToSwitchMatchSegments()
        {
            // Returns true when the current segment is the stoppage segment of a period that has
            // already ended, for example OvertimeFirstHalf while the second half is running.
            // OvertimeSecondHalfExtraTime has no such case here.
            if (_owner.CurrentMatchSegment == _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeFirstHalf && _owner.CurrentHalfTime == MatchHalf.SecondHalf
                || _owner.CurrentMatchSegment == _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeSecondHalf && _owner.CurrentHalfTime == MatchHalf.ExtraTimeFirstHalf
                || _owner.CurrentMatchSegment == _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime && _owner.CurrentHalfTime == MatchHalf.ExtraTimeSecondHalf)
                return true;

            // Otherwise the segment ends when the slot equals its EndTimeValue exactly, which
            // works because slots advance one at a time.
            if (_owner.CurrentActionSlot == _owner.CurrentMatchSegment.EndTimeValue)
                return true;
            return false;
        }

        /// <summary>
        /// Defines if a HalfTime is to happen
        /// </summary>
        /// <returns></returns>
        private bool IsTimeToGoToHalfTimeBreak()
        {
            // Requires an exact slot match in the first half or in the first extra-time half. With
            // half time at 45, 2 stoppage minutes and 4 slots per minute, the break comes at slot
            // (45 + 2) × 4 = 188.
            if (_owner.CurrentActionSlot == (_owner.MatchHalfTimeMinute + Overtime) * _owner.SlotsPerMinute && _owner.CurrentHalfTime == MatchHalf.FirstHalf || _owner.CurrentActionSlot == (_owner.MatchEndingMinute + (_owner.ExtraTimeDuration / 2) + Overtime) * _owner.SlotsPerMinute && _owner.CurrentHalfTime == MatchHalf.ExtraTimeFirstHalf)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if the extra time is to be initiated
        /// </summary>
        /// <returns></returns>
        private bool IsTimeToGoToExtraTime()
        {
            // Fires only at the exact slot for the regular end plus stoppage. Extra time is needed
            // when there is no winner and draws are not allowed, or when the ruleset judges a
            // relegation or cup result invalid. It is skipped when the match is already in extra
            // time or IsFranceCup is true, and such a match goes on to the end check.
            if (_owner.CurrentActionSlot == (_owner.MatchEndingMinute + Overtime) * _owner.SlotsPerMinute)
            {
                if ((_owner.LiveMatchDataHandler.MatchStats.Winner == null && !_owner.LiveMatchDataHandler.MatchStats.IsDrawAllowed) || (IsRelegationMatch() && IsRelegationMatchResultValid() == false || IsCupMatch() && IsCupRoundMatchResultValid() == false))
                {
                    if (_owner.CacheContainer.IsInExtraTime == false && IsFranceCup() == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Defines if the match is to be ended
        /// </summary>
        /// <returns></returns>
        private bool IsTimeToEndTheMatch()
        {
            // The end comes at or after the regular end plus stoppage outside extra time, or at or
            // after the extra-time end plus stoppage. It also requires both TimeOfAction and
            // OvertimeOfAction to be empty, so queued actions finish first. EnterState checks
            // extra time earlier, so extra time wins at the exact regular-end slot.
            if (_owner.CurrentActionSlot >= (_owner.MatchEndingMinute + Overtime) * _owner.SlotsPerMinute && !_owner.CacheContainer.IsInExtraTime || _owner.CurrentActionSlot >= (_owner.MatchEndingMinute + _owner.ExtraTimeDuration + Overtime) * _owner.SlotsPerMinute)
                if (_owner.TimeOfAction.Count == 0 && _owner.OvertimeOfAction.Count == 0)
                    return true;
            return false;
        }

        private bool IsPenaltyShootingRequired()
        {
            // Penalties apply only when draws are not allowed. They are required when there is no
            // winner and no shootout has started, or when a shootout is running without a winner,
            // which re-enters the penalty state.
            if (!_owner.LiveMatchDataHandler.MatchStats.IsDrawAllowed)
            {
                if (_owner.LiveMatchDataHandler.MatchStats.Winner == null && _owner.CacheContainer.IsInPenalties == false || _owner.CacheContainer.IsInPenalties == true && _owner.CacheContainer.IsAWinnerFound == false)
                    return true;
            }
            return false;
        }

        private bool IsFranceCup()
        {
            return GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchNatCup && GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup != null && GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup.CountryID == 18;
        }

        private bool IsRelegationMatch()
        {
            if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchRelegation)
                return true;
            return false;
        }

        private bool IsCupMatch()
        {
            return GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchNatCup ? true : false;
        }

        /// <summary>
        /// Checks if the relegation match result is valid
        /// </summary>
        /// <returns></returns>
        private bool IsRelegationMatchResultValid()
        {
            // The ruleset finalizer of the first club's league decides whether the relegation
            // result stands.
            if (_owner.LiveMatchDataHandler.MatchStats.Clubs[0].CurrentLeague.Ruleset.Finalizer.IsRelegationResultValid(_owner.LiveMatchDataHandler.MatchStats))
                return true;
            return false;
        }

        private bool IsCupRoundMatchResultValid()
        {
            // This also requires a cup date, so it returns false outside cup matches.
            if (IsCupMatch() && _owner.LiveMatchDataHandler.MatchStats.Clubs[0].CurrentNatCup.Ruleset.Finalizer.IsCupRoundResultValid(_owner.LiveMatchDataHandler.MatchStats))
                return true;
            return false;
        }

        private void StartHalfTimeOrMatchEndingSounds()
        {
            SettingsService.SoundMgr.PlayActionClip(SoundActionType.FinalWhistle);
            // The closing clip depends on whether the home side is behind: a goal difference of 0
            // or more passes true.
            SettingsService.SoundMgr.PlayHalftimeOrMatchEndClip(_owner.LiveMatchDataHandler.MatchStats.GetGoalDifferenceHomePerspective() >= 0 ? true : false);
        }

        /// <summary>
        /// Checks if a match segment is not in overtime.
        /// </summary>
        /// <returns></returns>
        private bool IsNotInOvertime()
        {
            // This check names all four overtime segments, while the segment-switch check above
            // names only three.
            if (_owner.CurrentMatchSegment != _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeFirstHalf
                && _owner.CurrentMatchSegment != _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeSecondHalf
                && _owner.CurrentMatchSegment != _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime
                && _owner.CurrentMatchSegment != _owner.ProbabilityConfigs.MatchSectionsConfig.MatchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime)
                return true;
            return false;
        }
        #endregion Implementation
    }
}
