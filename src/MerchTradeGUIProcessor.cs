/*
 * State machine owner for the trade screen that holds the GUI reference set by MerchTradeGUI.Awake
 * and reports itself and its own type.
 */
using System;
using UnityEngine;
using StateMachine = StateMachines.StateMachine<MerchTradeGUIProcessor>;

public class MerchTradeGUIProcessor : MonoBehaviour, IStateMachineOwner<MerchTradeGUIProcessor>
{
    public MerchTradeGUI GUIRef;
    public StateMachine stateMachine { get; set; }
    public MerchTradeGUIProcessor Value { get { return this; } }
    public Type Type() { return typeof(MerchTradeGUIProcessor); }
}
