/*
 * Static helpers around StateMachine<T>. Switch always changes state for a machine whose owner
 * type is StartMenuProcessor; for any other machine it changes only when forced or when the target
 * differs from the current state. ToggleSwitch flips between two states. The DefaultState
 * overloads act only when a machine has no current state: they click the button for the last
 * state's ID, or for the default ID if there was no last state. QuitGame shuts down the pool, then
 * quits the application.
 */
using System;
using StateMachines.MainGUIStates;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines
{
    public static class StateControl
    {
        public static void Switch<T>(StateMachine<T> stateMachine, State<T> state, bool shouldExitState = true, bool shouldEnterState = true, bool forceChangeState = false)
        {
            // Start menu machines change even to the state already current, so for example
            // switching to Idle while in Idle runs its ExitState and EnterState again.
            if (stateMachine.Type() == typeof(StartMenuProcessor))
            {
                stateMachine.ChangeState(state, shouldExitState, shouldEnterState);
                return;
            }

            // Example: current A and target A change only when forceChangeState is true; target B
            // always changes.
            if (forceChangeState || stateMachine.currentState != state)
            {
                stateMachine.ChangeState(state, shouldExitState, shouldEnterState);
            }
        }

        public static void ToggleSwitch<T>(StateMachine<T> stateMachine, State<T> firstState, State<T> secondState)
        {
            // Any current state other than firstState, including null, leads to firstState.
            if (stateMachine.currentState == firstState)
            {
                stateMachine.ChangeState(secondState, true, true);
            }
            else
            {
                stateMachine.ChangeState(firstState, true, true);
            }
        }
        
        /// <summary>
        /// This overload reads a Button component from each ButtonDict entry, while the overload
        /// below uses the entries as Buttons directly.
        /// </summary>
        public static void DefaultState<T>(SubSubMenuButtonControl subControl, StateMachine<T> stateMachine, StateIDs defaultID)
        {
            if (stateMachine.currentState == null)
            {
                if (stateMachine.lastState != null)
                {
                    // A last state without an ID (None) does nothing, so neither the last nor the
                    // default screen is opened.
                    if (stateMachine.lastState.ID != StateIDs.None)
                    {
                        // Invoking onClick runs the same listeners as a user click on that button.
                        subControl.ButtonDict[stateMachine.lastState.ID].GetComponent<Button>().onClick.Invoke();
                    }
                }
                else
                {
                    // Only reached when the machine has never recorded a last state.
                    subControl.ButtonDict[defaultID].GetComponent<Button>().onClick.Invoke();
                }
            }
        }

        public static void DefaultState<T>(SubMenuButtonControl subControl, StateMachine<T> stateMachine, StateIDs defaultID)
        {
            if (stateMachine.currentState == null)
            {
                if (stateMachine.lastState != null)
                {
                    if (stateMachine.lastState.ID != StateIDs.None)
                    {
                        subControl.ButtonDict[stateMachine.lastState.ID].onClick.Invoke();
                    }
                }
                else
                {
                    subControl.ButtonDict[defaultID].onClick.Invoke();
                }
            }
        }

        public static void QuitGame()
        {
            Pool.ApplicationQuit();
            Application.Quit();
    
            // Outside the editor the process is also killed right after Application.Quit.
            if (!Application.isEditor) 
            { 
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
