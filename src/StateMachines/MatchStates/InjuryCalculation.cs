/*
 * Decides once per entry whether a kicker gets injured and, if so, records the injury and replaces
 * or removes that kicker. EnterState stores the engine and runs CalculateInjury, which rolls
 * against a chance set by the pitch stage and the team's commitment. When no injury happens, the
 * engine moves on to ConditionInjuryCalculation. When one does, InjureKicker either pauses the
 * match so the user can substitute or substitutes automatically, updates the field, and flags an
 * abort when a side drops below seven.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums.Medicine;
using StateMachines.MatchViewStates;
using UnityEngine;
using UnityEngine.Serialization;

namespace StateMachines.MatchStates
{
    public class InjuryCalculation : State<MatchEngineProcessor>
    {
        private static InjuryCalculation _instance;

        private MatchEngineProcessor _Owner;

        private InjuryCalculation()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static InjuryCalculation Instance
        {
            get
            {
                if (_instance == null)
                {
                    new InjuryCalculation();
                }
                return _instance;
            }
        }

        private void CalculateInjury()
        {
            float injuryRoll = UnityEngine.Random.Range(0f, 1f);
            if (_Owner.LiveMatchDataHandler.Site != null)
            {
                PitchSurfaceBuildingConfig newConfig = _Owner.LiveMatchDataHandler.Site.GetCurrentPitchsurfaceStage();
                // A separate roll is used here. A better pitch stage prevents the injury for every
                // roll up to 1/bonus, and the engine then moves on to ConditionInjuryCalculation.
                if(UnityEngine.Random.Range(0f, 1f) <= 1f / newConfig.InjuryReductionBonus)
                {
                    _Owner.stateMachine.ChangeState(ConditionInjuryCalculation.Instance, false, true);
                    return;
                }
            }
            // The team is picked before the roll is tested, so the commitment that sets the chance
            // belongs to the team whose kicker would be hurt.
            MatchClubCache teamWithinjuredKicker = _Owner.LiveMatchDataHandler.GetRandomTeam();
            
            // && binds tighter than ||, so each half pairs one commitment case with its limit.
            // AllOut gives 1 in 150; otherwise the limit is 1/(800 - 200 × the commitment's
            // integer value), so a value of 1 gives 1/600 and 2 gives 1/400.
            if (teamWithinjuredKicker.Commitment == Enums.Tactics.Commitments.AllOut && injuryRoll <= 1f / 150f ||
                teamWithinjuredKicker.Commitment != Enums.Tactics.Commitments.AllOut && injuryRoll <= (1f / (800 - (int)teamWithinjuredKicker.Commitment * 200)))
            {
                // Only this path leaves the state machine unchanged; both no-injury paths switch
                // to ConditionInjuryCalculation.
                MatchKickerCache kicker = teamWithinjuredKicker.GetRandomNonGoalkeeper();
                InjureKicker(kicker, teamWithinjuredKicker);
            }
            else
            {
                _Owner.stateMachine.ChangeState(ConditionInjuryCalculation.Instance, false, true);
            }
        }

        private void InjureKicker(MatchKickerCache injured, MatchClubCache team)
        {
            // An injury is added only when the kicker has none yet, but the match stats note the
            // injury in every case.
            if (injured.Kicker.Injury == null)
            {
                GameManager.Instance.InjuryMgr.AddWeightedInjuryToKicker(injured.Kicker,
                    _Owner.MatchprobabilitiesAndValuesObject.InjuryGroupSeverityProbabilites, InjuryCause.Match, true, false);
            }

            _Owner.LiveMatchDataHandler.MatchStats.NoteInjury(injured, _Owner.CurrentMinute, team.Club);

            // The user's own club, with fewer than 3 substitutions and a possible bench
            // replacement, gets a pause and the injury screen, which leaves the change to the
            // user. Every other case is substituted automatically here.
            if (team.Club == GameManager.Instance.GetClubOfCurrentUser() && _Owner.LiveMatchDataHandler.MatchStats.SubstitutionCounter[_Owner.LiveMatchDataHandler.MatchStats.GetUserClubIndex()] < 3 && team.CheckIfThereArePossibleKickersForSubstitutionOnBench())
            {
                _Owner.VirtualPauseButtonPress(false);
                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.ActivateInjuryModus(injured);
            }
            else
            {
                _Owner.SetGUIData(team, UpdateLiveFeed.ActionType.Injury, _Owner.CurrentMinute, injured, null, injured.GetRandomGridCell());

                MatchKickerCache benchKicker = _Owner.LiveMatchDataHandler.AutoSubstitutionOnInjury(team, injured);
                // A null result means nobody comes on: the substitution is noted with no incoming
                // kicker, and the team plays on short.
                if (benchKicker == null)
                {
                    _Owner.LiveMatchDataHandler.MatchStats.NoteSubstitution(null, injured, _Owner.CurrentMinute, team.Club);
                    _Owner.SetGUIData(team, UpdateLiveFeed.ActionType.Substitution, _Owner.CurrentMinute, injured, null, injured.GetRandomGridCell());
                }
                else
                {
                    _Owner.LiveMatchDataHandler.MatchStats.NoteSubstitution(benchKicker, injured, _Owner.CurrentMinute, team.Club);
                    _Owner.SetGUIData(team, UpdateLiveFeed.ActionType.Substitution, _Owner.CurrentMinute, injured, benchKicker.Kicker, injured.GetRandomGridCell());
                    // BenchKickerCreation reads the outgoing kicker's GUI object, so it must run
                    // before that object is hidden and removed below.
                    BenchKickerCreation(benchKicker.Kicker, injured.Kicker);
                    _Owner.GetKickerInMatch(injured.Kicker).gameObject.SetActive(false);
                }

                _Owner.LiveMatchDataHandler.RemoveKickerFromField(injured, team);
                _Owner.RemoveKickerGUIFromField(injured);

                // With fewer than seven in the lineup the match is aborted. The flag stops the
                // abort from being set up twice when further injuries follow.
                if (team.GetLineUpCount() < 7 && !_Owner.IsAbortRequested)
                {
                    _Owner.LiveMatchDataHandler.SetDataToAbortMatch(team);
                    _Owner.AbortMatchGUI(team);
                    _Owner.IsAbortRequested = true; //to be sure the Abortprocess is done after goal calculation
                }
            }
        }

        public override void EnterState(MatchEngineProcessor _owner)
        {
            _Owner = _owner;
            CalculateInjury();
        }

        public override void ExitState(MatchEngineProcessor _owner)
        {
        }

        /// <summary>
        /// The incoming kicker's GUI starts at the outgoing kicker's local position with both axes
        /// negated, for example (12, -5) becomes (-12, 5), under the same parent.
        /// </summary>
        private void BenchKickerCreation(Kicker inKicker, Kicker outKicker)
        {
            Vector2 startPos = new Vector2(-_Owner.GetKickerInMatch(outKicker).transform.localPosition.x, -_Owner.GetKickerInMatch(outKicker).transform.localPosition.y);
            _Owner.CreateGUIKickerInMatch(inKicker,
                startPos,
                _Owner.GetKickerInMatch(outKicker).transform.parent, true, _Owner.GetJerseyColor(true), inKicker.MatchKicker.CurrentPosition, true);

            // Removing the outgoing kicker from both tackle lists of every cell they covered keeps
            // TackleCalculation from picking them.
            foreach (GridCell gridcell in outKicker.MatchKicker.KickerCells.Keys)
            {
                gridcell.KickerListForTackles[0].Remove(outKicker.MatchKicker);
                gridcell.KickerListForTackles[1].Remove(outKicker.MatchKicker);
            }
        }
    }
}
