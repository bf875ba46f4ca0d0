/*
 * State machine owner for the merchandising screen, holding its GUI reference and the trade-view
 * processor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using StateMachine = StateMachines.StateMachine<MerchandisingGUIProcessor>;

public class MerchandisingGUIProcessor : MonoBehaviour, IStateMachineOwner<MerchandisingGUIProcessor>
{
    public MerchandisingGUI GUIRef;
    public MerchTradeGUIProcessor mercTradeProc;

    public StateMachine stateMachine { get; set; }
    public MerchandisingGUIProcessor Value { get { return this; } }
    public Type Type() { return typeof(MerchandisingGUIProcessor); }

    void Awake()
    {

    }

    //Provides an interface for constructing an instance from the SMControl
    public void AddMachines(Dictionary<SMID, IStateMachine> machines)
    {
        // Adds a state machine for mercTradeProc to the dictionary passed in, keyed as
        // SMID.MerchTradeView. mercTradeProc must be assigned before this runs.
        SMUtils.CreateAndAddStateMachine(machines, mercTradeProc, SMID.MerchTradeView);
    }
}
