/*
 * Tracks the current and previous state for an owner of type T plus an SMID, and forwards calls to
 * the current state. ChangeState exits the current state when asked, records it as lastState,
 * stores the new one and enters it when asked. Update passes UpdateState on each call. The Owner
 * goes to every state callback, and the non-generic IStateMachine view exposes it as an object.
 */
using System;
using UnityEngine;

namespace StateMachines
{
    public class StateMachine<T> : IStateMachine<T>, IStateMachine
    {
         State<T> m_LastState;
         State<T> m_CurrentState;

        public State<T> currentState
        {
            get => m_CurrentState;

            private set
            {
                if (m_CurrentState != value)
                {
                    m_CurrentState = value;
                }
            }
        }
        
        public State<T> lastState
        {
            get => m_LastState;

            private set
            {
                if (m_LastState != value)
                {
                    m_LastState = value;
                }
            }
        }

        /// <summary>
        /// StateControl.Switch compares this against StartMenuProcessor to choose its rule.
        /// </summary>
        public Type Type()
        {
            return typeof(T);
        }

        public T Owner;
        public SMID id;

        public T Value
        {
            get { return Owner; }
        }

        object IStateMachine.Value
        {
            get { return Value; }
        }

        public StateMachine(T owner, SMID guiID)
        {
            id = guiID;
            Owner = owner;
            currentState = null;
        }

        /// <summary>
        /// Example: current A, ChangeState(B, false, true): A gets no ExitState, lastState becomes
        /// A, then B.EnterState(Owner) runs.
        /// </summary>
        public void ChangeState(State<T> newState,  bool shouldExitState = true, bool shouldEnterState = true)
        {
            if (currentState != null)
            {
                if (shouldExitState)
                {
                    currentState.ExitState(Owner);
                }
            }

            // lastState is taken even when the current state is null, so changing from null clears
            // it; changing from A to null leaves lastState A for DefaultState to reopen.
            lastState = currentState;
            currentState = newState;

            if (shouldEnterState)
            {
                // A null newState is allowed: nothing is entered and Update does nothing until the
                // next change.
                currentState?.EnterState(Owner);
            }
        }

        public void Update()
        {
            currentState?.UpdateState(Owner);
        }

        public SMID GetID()
        {
            return id;
        }

        /// <summary>
        /// Sets lastState without touching currentState or calling any state callback, which
        /// changes what DefaultState reopens.
        /// </summary>
        public void OverrideLastState(State<T> state)
        {
            lastState = state;
        }
    }
}
