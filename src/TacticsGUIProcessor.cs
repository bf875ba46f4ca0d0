/*
 * Acts as the state-machine owner for the tactics screen; TacticsGUI sets and clears GUIRef.
 */
using UnityEngine;
using StateMachines;

public class TacticsGUIProcessor : MonoBehaviour, IStateMachineOwner<TacticsGUIProcessor>
{
    public TacticsGUI GUIRef;

    public TacticsGUIProcessor Value => this;

    public StateMachine<TacticsGUIProcessor> stateMachine { get; set; }

    public System.Type Type()
    {
        return typeof(TacticsGUIProcessor);
    }
}
