/*
 * Routes match events into one shared live-feed state and then switches this owner's state machine
 * to it. Each overload first configures the static Instance from UpdateLiveFeed, then calls
 * ChangeState, so the setup must come before the switch. The queue overload reads the current
 * minute and the latest goal chance or foul record from GUIRef.MEP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StateMachines;
using System;
using static StateMachines.MatchViewStates.UpdateLiveFeed;



public class MatchLiveFeedGUIProcessor : MonoBehaviour,IStateMachineOwner<MatchLiveFeedGUIProcessor>  {


    #region Properties
    public MatchLiveFeedGUI GUIRef;

    public MatchLiveFeedGUIProcessor Value { get { return this; } }
    public StateMachines.StateMachine<MatchLiveFeedGUIProcessor> stateMachine { get; set; }

    public Type Type()
    {
        return typeof(MatchLiveFeedGUIProcessor);
    }



    #endregion

    #region Functions


    public void UpdateMatchLiveFeedGUI(Queue<ME_ActionModule> actionQueue)
    {
        // Only the head of the queue is inspected with Peek, and the whole queue is passed on to
        // the state. An empty queue makes Peek throw InvalidOperationException.
        switch(actionQueue.Peek().TypeOfAction)
        {
            case ActionType.GoalChance:
                Instance.SetUpStateForGoalChances(actionQueue, GUIRef.MEP.CurrentMinute, GUIRef.MEP.LatestGoalChance);
                break;
            case ActionType.Penalty:
                // A penalty sets the flag on the shared instance, then runs the same goal-chance
                // setup as a normal chance.
                Instance.IsPenalty = true;
                Instance.SetUpStateForGoalChances(actionQueue, GUIRef.MEP.CurrentMinute, GUIRef.MEP.LatestGoalChance);
                break;
            case ActionType.Foul:
                FoulRecord latestfoul = GUIRef.MEP.LatestFoul;
                Instance.SetUpStateForFouls(actionQueue, GUIRef.MEP.CurrentMinute, latestfoul.ResultIsYellowCard, latestfoul.ResultIsYellowRedCard, latestfoul.ResultIsRedCard, latestfoul.ResultIsInjury);
                break;
            case ActionType.Injury:
                Instance.SetUpStateForStandaloneInjuries(actionQueue, GUIRef.MEP.CurrentMinute);
                break;
            default:
                // Any other action type throws here, before ChangeState, so the state machine is
                // left in its current state.
                throw new Exception("ActionType is neither Chance or Foul. Type: " + actionQueue.Peek().TypeOfAction.ToString());
        }
        stateMachine.ChangeState( Instance, true, true);
    }

    /// <summary>
    /// assitant and actionCell default to null and are passed straight to SetUpState.
    /// </summary>
    public void UpdateMatchLiveFeedGUI(MatchClubCache team, ActionType action, int currentTime, MatchKickerCache actor, Kicker assitant = null, GridCell actionCell = null)
    {
        Instance.SetUpState(team, action, currentTime, actor, assitant, actionCell);
        stateMachine.ChangeState(Instance, true, true);
    }


    #endregion
}
