/*
 * Checks one randomly chosen team for an injury caused by low freshness or stamina and injures at
 * most one kicker per pass. InjureKicker gives the kicker an injury if they have none and records
 * it. It then either pauses the match so the user can pick a substitute, or substitutes
 * automatically, removes the injured kicker from the field and checks whether the match must be
 * aborted. Except on the user-pause path, control then moves to CardCalculation.
 */
using Enums.MatchEngine;
using Enums.Medicine;
using static MatchData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ActionType = StateMachines.MatchViewStates.UpdateLiveFeed.ActionType;

namespace StateMachines.MatchStates
{
    /// <summary>
    /// Calculates if there is an injury for a kicker
    /// </summary>
    public class ConditionInjuryCalculation : State<MatchEngineProcessor>
    {
        #region Members
        private static ConditionInjuryCalculation _instance;
        private MatchEngineProcessor _Owner;

        #endregion Members

        private ConditionInjuryCalculation()
        {
            if (_instance != null)
                return;
            _instance = this;
        }

        #region Interface
        public static ConditionInjuryCalculation Instance
        {
            get
            {
                if (_instance == null)
                    new ConditionInjuryCalculation();
                return _instance;
            }
        }

        private void CalculateConditionInjury()
        {
            MatchClubCache team = _Owner.LiveMatchDataHandler.GetRandomTeam();
            int[] important = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
            important.FisherYatesShuffle();
            // Each kicker gets one roll, in random order, and the first kicker who qualifies is
            // injured, which ends the loop. A kicker below 10 in either value is injured on rolls
            // up to 0.2 (20%), and one below 30 is injured on rolls up to 0.1 (10%). For example,
            // freshness 25, stamina 40 and a roll of 0.07 give an injury.
            foreach (MatchKickerCache kicker in team.GetLineUpInRandomOrder())
            {
                float rng = UnityEngine.Random.Range(0f, 1f);

                if ((kicker.Kicker.Freshness < 10 || kicker.Kicker.Stamina < 10) && rng <= 0.2f)
                {
                    InjureKicker(kicker, team);
                    // InjureKicker makes its own state change where one is needed, so this return
                    // skips the switch at the end of the method.
                    return;
                }
                if ((kicker.Kicker.Freshness < 30 || kicker.Kicker.Stamina < 30) && rng <= 0.1f)
                {
                    InjureKicker(kicker, team);
                    return;
                }
            }
            // This is reached only when no kicker was injured.
            _Owner.stateMachine.ChangeState(CardCalculation.Instance);
        }

        private void InjureKicker(MatchKickerCache injured, MatchClubCache team)
        {
            // An existing injury is kept. A weighted random injury from the owner's severity table
            // is added only when the kicker has none.
            if (injured.Kicker.Injury == null)
                GameManager.Instance.InjuryMgr.AddWeightedInjuryToKicker(injured.Kicker, _Owner.MatchprobabilitiesAndValuesObject.InjuryGroupSeverityProbabilites, InjuryCause.Match);
            _Owner.LiveMatchDataHandler.MatchStats.NoteInjury(injured, _Owner.CurrentMinute, team.Club);
            // The user picks the substitute only for the user's club, only when fewer than three
            // substitutions have been used and only when the bench has a possible replacement. In
            // that case the match is paused, the injury view is activated and no state change
            // happens here.
            if (team.Club == GameManager.Instance.GetClubOfCurrentUser() && _Owner.LiveMatchDataHandler.MatchStats.SubstitutionCounter[_Owner.LiveMatchDataHandler.MatchStats.GetUserClubIndex()] < 3 && team.CheckIfThereArePossibleKickersForSubstitutionOnBench())
            {
                _Owner.VirtualPauseButtonPress();
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.ActivateInjuryModus(injured);
            }
            else
            {
                _Owner.SetGUIData(team, ActionType.Injury, _Owner.CurrentMinute, injured, null, injured.GetRandomGridCell());
                MatchKickerCache substitute = _Owner.LiveMatchDataHandler.AutoSubstitutionOnInjury(team, injured);
                // With no substitute, the substitution is noted with a null incoming kicker and
                // the injured kicker still leaves the field below.
                if (substitute == null)
                {
                    _Owner.LiveMatchDataHandler.MatchStats.NoteSubstitution(null, injured, _Owner.CurrentMinute, team.Club);
                    _Owner.SetGUIData(team, ActionType.Substitution, _Owner.CurrentMinute, injured, null, injured.GetRandomGridCell());
                }
                else
                {
                    _Owner.LiveMatchDataHandler.MatchStats.NoteSubstitution(substitute, injured, _Owner.CurrentMinute, team.Club);
                    _Owner.SetGUIData(team, ActionType.Substitution, _Owner.CurrentMinute, injured, substitute.Kicker, injured.GetRandomGridCell());
                    // The incoming kicker's GUI is built from the outgoing kicker's GUI object.
                    // For that reason this runs before that object is hidden and before the
                    // injured kicker is removed from the field.
                    BenchKickerCreation(substitute.Kicker, injured.Kicker);
                    _Owner.GetKickerInMatch(injured.Kicker).gameObject.SetActive(false);
                }
                _Owner.LiveMatchDataHandler.RemoveKickerFromField(injured, team);
                _Owner.RemoveKickerGUIFromField(injured);
                // This is the same once-only abort check used for sendings-off, guarded by
                // IsAbortRequested.
                if (team.GetLineUpCount() < 7 && _Owner.IsAbortRequested == false)
                {
                    _Owner.LiveMatchDataHandler.SetDataToAbortMatch(team);
                    _Owner.AbortMatchGUI(team);
                    _Owner.IsAbortRequested = true;
                }
                _Owner.stateMachine.ChangeState(CardCalculation.Instance);
            }
        }
        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            CalculateConditionInjury();
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
            Debug.Log("Rein/Raus Haus");
        }

        /// <summary>
        /// Creates the incoming kicker's GUI under the outgoing kicker's parent at the negated
        /// local position. It then removes the outgoing kicker from both tackle lists of every grid
        /// cell that kicker occupied.
        /// </summary>
        private void BenchKickerCreation(Kicker inKicker, Kicker outKicker)
        {
            _Owner.CreateGUIKickerInMatch(inKicker, -_Owner.GetKickerInMatch(outKicker).transform.localPosition, _Owner.GetKickerInMatch(outKicker).transform.parent, true, _Owner.GetJerseyColor(true), inKicker.MatchKicker.CurrentPosition, false);
            foreach (GridCell cell in outKicker.MatchKicker.KickerCells.Keys)
            {
                cell.KickerListForTackles[0].Remove(outKicker.MatchKicker);
                cell.KickerListForTackles[1].Remove(outKicker.MatchKicker);
            }
        }
        #endregion Interface
    }
}
