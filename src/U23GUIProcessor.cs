/*
 * Acts as the state-machine owner for the U23 screen; U23GUI sets and clears GUIRef.
 */
using UnityEngine;
using StateMachines;

public class U23GUIProcessor : MonoBehaviour, IStateMachineOwner<U23GUIProcessor>
{
    public U23GUI GUIRef;
    public StateMachine<U23GUIProcessor> stateMachine { get; set; }

    public U23GUIProcessor Value => this;

    public System.Type Type()
    {
        return typeof(U23GUIProcessor);
    }
}
