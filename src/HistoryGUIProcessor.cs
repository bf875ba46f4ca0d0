/*
 * Makes this component an owner for the generic state machine by exposing itself as Value and its
 * own type, and it holds a reference to the history screen.
 */
using StateMachines;
using System;
using UnityEngine;

public class HistoryGUIProcessor : MonoBehaviour, IStateMachineOwner<HistoryGUIProcessor>
{
    #region Editor fields
    #region References
    public HistoryGUI GUIRef;
    #endregion
    #endregion
    #region Unity functions
    #endregion
    #region Utility
    public StateMachine<HistoryGUIProcessor> stateMachine { get; set; }
    public HistoryGUIProcessor Value { get { return this; } }
    public Type Type() { return typeof(HistoryGUIProcessor); }

    #endregion

}
