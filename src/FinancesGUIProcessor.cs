/*
 * Makes the finance menu a state machine owner and also a sub-machine of the game GUI processor,
 * returning itself through Value. AddMachines links Parent to the selected GameGUIProcessor
 * machine. It then registers a machine for the merchandising processor under MerchandiseView in
 * the shared dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using StateMachines;

public class FinancesGUIProcessor : MonoBehaviour, IStateMachineOwner<FinancesGUIProcessor>, ISubStateMachine<GameGUIProcessor>, ISubStateMachine
{
    public GameObject FinancesMenuPrefab;
    public FinancesGUI GUIRef;

    public MerchandisingGUIProcessor mercProc;

    public StateMachine<GameGUIProcessor> Parent { get; set; }
    public StateMachine<FinancesGUIProcessor> stateMachine { get; set; }

    public FinancesGUIProcessor Value
    {
        get
        {
            return this;
        }
    }

    object ISubStateMachine.Value
    {
        get
        {
            return Value;
        }
    }

    /// <summary>
    /// This reads Parent.Owner, so Parent must already be set by AddMachines; before that, Parent
    /// is null and the read throws.
    /// </summary>
    GameGUIProcessor ISubStateMachine<GameGUIProcessor>.Value
    {
        get
        {
            return Parent.Owner;
        }
    }

    public Type Type()
    {
        return typeof(FinancesGUIProcessor);
    }

    public void AddMachines(Dictionary<SMID, IStateMachine> machines)
    {
        Dictionary<SMID, IStateMachine> substateMachines = machines;

        Parent = SMUtils.Select<GameGUIProcessor>();
        
        // The machine goes into the dictionary that was passed in, so the caller sees the new
        // MerchandiseView entry.
        SMUtils.CreateAndAddStateMachine(substateMachines, mercProc, SMID.MerchandiseView);
    }
}
