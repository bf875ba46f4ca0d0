/*
 * Turns the engine's latest goal chance into a queue of commentary actions, assigns kickers to
 * them, then records the outcome in the match statistics before pausing the engine. EnterState
 * caches the chance and both teams, picks text module IDs and the final node IDs, and then calls
 * DetermineGoalsAndChances. That method builds one action per text ID and queues it. It then hands
 * the action list to SetGoalChanceData, which finds the shooter, assister and defender and applies
 * goal, morale, shot and commitment updates. All working data lives in instance fields that
 * EnterState resets.
 */
using System.Collections.Generic;
using static StateMachines.MatchViewStates.UpdateLiveFeed;
using UnityEngine;

namespace StateMachines.MatchStates
{
    public class ME_GoalDeterminationState : State<MatchEngineProcessor>
    {
        #region Model

        /// <summary>
        /// Single shared instance returned by Instance.
        /// </summary>
        private static ME_GoalDeterminationState _instance;
        private MatchEngineProcessor _owner;
        private List<string> _textModuleIDs = new List<string>();
        private int _attackingClubIndex = -1;
        private ME_ActionModule _actionCache;
        private GoalChanceRecord _chanceCache;
        private MatchClubCache _attackingTeam;
        private MatchClubCache _defendingTeam;
        private MatchKickerCache _shootingKicker;
        private MatchKickerCache _defendingKicker;
        private MatchKickerCache _assistingKicker;
        private List<ME_ActionModule> _actionsForDataCache;
        private string[] _lastNodeIDsForAction;

        #endregion

        /// <summary>
        /// Only the first construction sets _instance, so any later instance leaves the stored one
        /// unchanged.
        /// </summary>
        ME_GoalDeterminationState()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        #region Return Instance

        public static ME_GoalDeterminationState Instance
        {
            get
            {
                // The constructor assigns _instance itself, so the new object needs no storing
                // here.
                if (_instance == null)
                    new ME_GoalDeterminationState();
                return _instance;
            }
        }

        #endregion

        #region State Loop

        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;

            // SetGoalChanceData only fills kicker slots that are still null, so without this reset
            // the previous chance's kickers would be reused.
            _assistingKicker = null;
            _defendingKicker = null;
            _shootingKicker = null;
            _actionsForDataCache = new List<ME_ActionModule>();

            _chanceCache = _owner.LatestGoalChance;
            _attackingTeam = _chanceCache.Team;
            // The defending team is whichever side of the live match the attacking team is not.
            _defendingTeam = _chanceCache.Team.IsHomeTeam ? _owner.LiveMatchDataHandler.Away : _owner.LiveMatchDataHandler.Home;

            // The position module's lists must be ready before CreateAction calls SetChanceKicker.
            _owner.KickerPositionModule.InitializeLists(_attackingTeam, _defendingTeam);

            _textModuleIDs = _owner.TextSelectionModule.ReturnTextModulesForGoals(_chanceCache, _owner);
            // The final node IDs are derived from the text IDs chosen just above, so these two
            // calls must stay in this order.
            _lastNodeIDsForAction = _owner.TextModeNodesConfig.GetNodeIDForActionKickerNode(_textModuleIDs, _chanceCache);

            DetermineGoalsAndChances(_chanceCache);
        }

        public override void ExitState(MatchEngineProcessor owner)
        {
            // Marks the attacking side as unset until the next chance computes it again.
            _attackingClubIndex = -1;
        }

        CMVirtualReplay.ShotType ShotTypeDecider()
        {
            // Random.Range with integers excludes the upper bound, so this yields 4, 5, 6 or 7.
            int randomShotIndex = Random.Range(4, 8);
            return (CMVirtualReplay.ShotType) randomShotIndex;
        }

        #endregion

        #region Goal Chance Handling

        void DetermineGoalsAndChances(GoalChanceRecord chance)
        {
            // Each action object goes both into the engine queue and into the local list used for
            // statistics, in text order.
            foreach (string _textId in _textModuleIDs)
            {
                CreateAction(_textId);
                _owner.AddActionToActionQueue(_actionCache);
                _actionsForDataCache.Add(_actionCache);
            }
            SetGoalChanceData(chance.ResultIsGoal, _actionsForDataCache);
            _owner.PushQueueAndPauseEngine();
        }
        
        void CreateAction(string nodeID)
        {
            // hits[0] and hits[1] flag whether this node is the first or second of the final node
            // IDs; both can be true if those IDs are equal.
            bool[] hits = new bool[2];
            if (nodeID == _lastNodeIDsForAction[0])
            {
                hits[0] = true;
            }
            if (nodeID == _lastNodeIDsForAction[1])
            {
                hits[1] = true;  
            }
            _actionCache = new ME_ActionModule();
            _actionCache.TextID = nodeID;
            _actionCache.TypeOfAction = ActionType.GoalChance;
            DetermineKickerForText(_actionCache, hits);
        }

        void DetermineKickerForText(ME_ActionModule actionObj, bool[] hits)
        {
            // SetChanceKicker reads the delimiter, so it must be assigned first.
            actionObj.KickerDelimiter = _owner.TextModeNodesConfig.SetKickerDelimitersForTextmodeObject(actionObj.TextID);
            _owner.KickerPositionModule.SetChanceKicker(actionObj, actionObj.KickerDelimiter, _attackingTeam, _defendingTeam, hits);
        }

        int GetAttackingClubIndex(bool isHomeTeam)
        {
            // Home maps to 0 and away to 1, matching how MatchStats.Goals is indexed here.
            return isHomeTeam ? 0 : 1;
        }

        void SetGoalChanceData(bool isGoal, List<ME_ActionModule> actions)
        {
            _attackingClubIndex = GetAttackingClubIndex(_attackingTeam.IsHomeTeam);

            _owner.StatusUpdateModule.UpdateRatingAndMorale(actions, _attackingTeam.Club);

            // Scans actions from last to first, so the latest actions fill the roles. Within an
            // action, the first defending kicker becomes the defender, the first attacking kicker
            // becomes the shooter, and the next distinct attacking kicker becomes the assister.
            // For example, if the last action lists attackers A then B, A shoots and B assists.
            // The early exit is only checked between actions.
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                if(_defendingKicker != null && _shootingKicker != null && _assistingKicker != null)
                    break;

                for (int j = 0; j < actions[i].InvolvedKickers.Count; j++)
                {
                    if (actions[i].InvolvedKickers[j].MatchTeam == _defendingTeam && _defendingKicker == null)
                        _defendingKicker = actions[i].InvolvedKickers[j];

                    else if (actions[i].InvolvedKickers[j].MatchTeam == _attackingTeam && _shootingKicker == null)
                        _shootingKicker = actions[i].InvolvedKickers[j];

                    else if (actions[i].InvolvedKickers[j].MatchTeam == _attackingTeam && _assistingKicker == null
                        && actions[i].InvolvedKickers[j] != _shootingKicker)
                        _assistingKicker = actions[i].InvolvedKickers[j];
                }
            }
            Debug.Log("AssistSet: " + (_assistingKicker != null) + " | ShooterSet: " + (_shootingKicker != null) + " | DefenderSet: " + (_defendingKicker != null));

            if (isGoal)
            {
                _owner.OvertimeModule.UpdateOvertime(ActionType.Goal);
                _owner.LiveMatchDataHandler.MatchStats.AddGoal(_attackingTeam.Club);
                // Scores are given from the attacker's view. If the away side scored, the array is
                // swapped, so Goals {1,2} becomes {2,1}. AddGoal runs first, so the new goal is
                // included.
                _owner.StatusUpdateModule.ApplyGoalReactionToMorale(_attackingTeam, _defendingTeam,
                _attackingTeam == _owner.LiveMatchDataHandler.Home
                    ? _owner.LiveMatchDataHandler.MatchStats.Goals
                    : new int[] { _owner.LiveMatchDataHandler.MatchStats.Goals[1], _owner.LiveMatchDataHandler.MatchStats.Goals[0] });
                // NoteShot reads _shootingKicker.Kicker without a null check, so the scan must
                // have found at least one attacking kicker.
                _owner.LiveMatchDataHandler.MatchStats.NoteShot(_shootingKicker.Kicker,
                _attackingTeam.Club, _owner.CurrentMinute, _owner.ReturnCurrentOvertimeMinute(_owner.CurrentMinute, _owner.CurrentHalfTime),
                MatchData.Shot.Result.Goal, _assistingKicker == null ? null : _assistingKicker.Kicker, null, MatchData.Shot.Type.Default);

                if (_assistingKicker != null)
                    _assistingKicker.Assists++;

                _shootingKicker.Tries++;
                _shootingKicker.Goals++;

                // Commitment is only reduced when the scorer plays for the current user's club and
                // that side now leads by two or more.
                if (_shootingKicker.MatchTeam.Club == GameManager.Instance.GetClubOfCurrentUser() && IsReductionNeeded(_attackingClubIndex))
                {
                    _owner.DetermineAndSetNewReducedCommitment();
                }
            }
            else
            {
                _owner.LiveMatchDataHandler.MatchStats.NoteShot(_shootingKicker.Kicker,
                _attackingTeam.Club, _owner.CurrentMinute, _owner.ReturnCurrentOvertimeMinute(_owner.CurrentMinute, _owner.CurrentHalfTime),
                MatchData.Shot.Result.Kept, _assistingKicker == null ? null : _assistingKicker.Kicker, _defendingKicker == null ? null : _defendingKicker.Kicker, MatchData.Shot.Type.Default);
                _shootingKicker.Tries++;
                // The kept-shot count goes to the index CoreUtils.SwitchBinaryIndex returns for
                // the attacking index.
                _owner.LiveMatchDataHandler.MatchStats.Kepts[CoreUtils.SwitchBinaryIndex(_attackingClubIndex)]++;
            }
        }

         /// <summary>
         /// The argument is a 0/1 club index, not an ID. The result is true only with automatic
         /// reduction enabled and a lead of two or more. For index 0, Goals {3,1} gives 2, so true,
         /// while {2,1} gives false.
         /// </summary>
         bool IsReductionNeeded(int userClubID)
        {
            if (_owner.LiveMatchDataHandler.Data.AutomaticCommitmentReduction)
            {
                if (_owner.LiveMatchDataHandler.MatchStats.Goals[userClubID] - _owner.LiveMatchDataHandler.MatchStats.Goals[userClubID == 0 ? 1 : 0] >= 2)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
