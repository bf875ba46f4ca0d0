/*
 * Picks what happens at the engine's current action slot. It first clears the previous slot's goal
 * chance, foul and injury. If the slot matches the front of the scheduled queue, it publishes that
 * action on the owner and switches to the goal, foul or injury determination state; otherwise it
 * switches to ME_TimeUpdate so time advances. Regular time reads TimeOfAction and looks up
 * MatchActions by slot, while overtime reads OvertimeOfAction and consumes the current half's
 * OvertimeMatchActions list from its front. The owner captured on entry is reused by ExitState to
 * refresh the GUI.
 */
using static EventDefinitions;

namespace StateMachines.MatchStates
{
    public class ME_DecisionState : State<MatchEngineProcessor>
    {
        /// <summary>
        /// Single shared instance created lazily by Instance; the private constructor registers
        /// only the first object built.
        /// </summary>
        private static ME_DecisionState _instance;
        /// <summary>
        /// Set on each EnterState and read again by ExitState, so ExitState needs EnterState to
        /// have run first.
        /// </summary>
        private MatchEngineProcessor _owner;
        private ME_DecisionState()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ME_DecisionState Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ME_DecisionState();
                }

                return _instance;
            }
        }

        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;
            // Cleared first so the next state only sees an action chosen for this slot; a slot
            // without an action leaves all three null.
            _owner.LatestGoalChance = null;
            _owner.LatestFoul = null;
            _owner.LatestInjury = null;

            if (!_owner.CacheContainer.IsInOvertime)
            {
                // Overtime starts one slot after the last slot of the check minute; with
                // CheckForOvertimeMinute 45 and SlotsPerMinute 4 the flag is set at slot 181. The
                // outer branch was already chosen, so this slot still uses the regular queue and
                // overtime handling begins on the next entry.
                if (!_owner.CacheContainer.IsInOvertime && _owner.CurrentActionSlot == _owner.CheckForOvertimeMinute * _owner.SlotsPerMinute + 1)
                {
                    _owner.CacheContainer.IsInOvertime = true;
                }

                // Only the front entry is compared and then removed, so the queue is consumed in
                // ascending slot order with at most one action per slot.
                if (_owner.TimeOfAction.Count > 0 && _owner.CurrentActionSlot == _owner.TimeOfAction[0])
                {
                    _owner.TimeOfAction.RemoveAt(0);
                    // Regular-time actions are stored under their slot number, so the same slot
                    // finds the record that was just dequeued.
                    ME_Action action = _owner.MatchActions[_owner.CurrentActionSlot];

                    if (action is GoalChanceRecord)
                    {
                        _owner.LatestGoalChance = _owner.MatchActions[_owner.CurrentActionSlot] as GoalChanceRecord;
                        UnityEngine.Debug.Log("<color=red> GoalChance Is Happening at Minute: </color>" + _owner.CurrentMinute.ToString() + "IsGoal: " + _owner.LatestGoalChance.ResultIsGoal.ToString() +" At Segment: " + _owner.CurrentActionSlot.ToString());
                        StateControl.Switch(_owner.stateMachine, ME_GoalDeterminationState.Instance);
                    }
                    else if (action is FoulRecord)
                    {
                        _owner.LatestFoul = _owner.MatchActions[_owner.CurrentActionSlot] as FoulRecord;
                        UnityEngine.Debug.Log("<color=blue> Foul Is Happening at Minute: </color>" + _owner.CurrentMinute.ToString() + " FoulTeam: " + _owner.LatestFoul.Team.Club.Name + " | Yellow: " + _owner.LatestFoul.ResultIsYellowCard.ToString() + " YellowRedCard: " + _owner.LatestFoul.ResultIsYellowRedCard.ToString() + " RedCard: " + _owner.LatestFoul.ResultIsRedCard.ToString() + " Injury: " + _owner.LatestFoul.ResultIsInjury.ToString() + " At Segment: " + _owner.CurrentActionSlot.ToString());
                        StateControl.Switch(_owner.stateMachine, ME_FoulDetermination.Instance);
                    }
                    else if (action is InjuryRecord)
                    {
                        _owner.LatestInjury = _owner.MatchActions[_owner.CurrentActionSlot] as InjuryRecord;
                        UnityEngine.Debug.Log("This is an Injury at: " + _owner.CurrentMinute.ToString());
                        StateControl.Switch(_owner.stateMachine, ME_InjuryDetermination.Instance);
                    }
                    else
                    {
                        // Any record type other than the three handled ones stops the match with
                        // an exception.
                        throw new System.Exception("Now such ActionType implemented: " + _owner.MatchActions[_owner.CurrentActionSlot].GetType().ToString());
                    }
                }
                else
                {
                    StateControl.Switch(_owner.stateMachine, ME_TimeUpdate.Instance);
                }
            }
            else
            {
                // OT ACTIONS
                if (_owner.OvertimeOfAction.Count > 0 && _owner.CurrentActionSlot == _owner.OvertimeOfAction[0])
                {
                    // Overtime actions are not keyed by slot: each slot taken from
                    // OvertimeOfAction pairs with the first remaining action of the current half's
                    // list, so both must be kept in the same order.
                    _owner.OvertimeOfAction.RemoveAt(0);
                    ME_Action action = _owner.OvertimeMatchActions[_owner.CurrentHalfTime][0];
                    if (action is GoalChanceRecord)
                    {
                        _owner.LatestGoalChance = (_owner.OvertimeMatchActions[_owner.CurrentHalfTime][0]) as GoalChanceRecord;
                        _owner.OvertimeMatchActions[_owner.CurrentHalfTime].RemoveAt(0);
                        StateControl.Switch(_owner.stateMachine, ME_GoalDeterminationState.Instance);
                    }
                    else if (action is FoulRecord)
                    {
                        _owner.LatestFoul = (_owner.OvertimeMatchActions[_owner.CurrentHalfTime][0]) as FoulRecord;
                        // The record is stamped with the slot at which it actually happens before
                        // it leaves the list.
                        _owner.LatestFoul.ActionSlot = _owner.CurrentActionSlot;
                        _owner.OvertimeMatchActions[_owner.CurrentHalfTime].RemoveAt(0);
                        UnityEngine.Debug.Log("Overtime Foul Is Happening at Minute: " + _owner.CurrentMinute.ToString());
                        StateControl.Switch(_owner.stateMachine, ME_FoulDetermination.Instance);
                    }
                    else if (action is InjuryRecord)
                    {
                        _owner.LatestInjury = (_owner.OvertimeMatchActions[_owner.CurrentHalfTime][0]) as InjuryRecord;
                        _owner.LatestInjury.ActionSlot = _owner.CurrentActionSlot;
                        _owner.OvertimeMatchActions[_owner.CurrentHalfTime].RemoveAt(0);
                        UnityEngine.Debug.Log("This is an Injury at: " + _owner.CurrentMinute.ToString());
                        StateControl.Switch(_owner.stateMachine, ME_InjuryDetermination.Instance);
                    }
                    else
                    {
                        throw new System.Exception("Now such ActionType implemented: " + _owner.MatchActions[_owner.CurrentActionSlot].GetType().ToString());
                    }
                }
                else
                {
                    // No overtime action falls on this slot, so time simply advances.
                    StateControl.Switch(_owner.stateMachine, ME_TimeUpdate.Instance);
                }
            }
        }

        public override void UpdateState(MatchEngineProcessor owner)
        {
        }

        public override void ExitState(MatchEngineProcessor owner)
        {
            // Uses the owner stored in EnterState rather than the parameter.
            _owner.UpdateGUI();
        }
    }
}
