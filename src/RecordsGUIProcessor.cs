/*
 * Acts as the state-machine owner for the records view; Value and Type return itself and its type,
 * and GUIRef is public.
 */
using UnityEngine;
using StateMachines;
using DorlaRen.Math;

public class RecordsGUIProcessor : MonoBehaviour, IStateMachineOwner<RecordsGUIProcessor>
{
    public RecordsGUI GUIRef;

    public StateMachine<RecordsGUIProcessor> stateMachine { get; set; }

    public RecordsGUIProcessor Value => this;

    public System.Type Type()
    {
        return typeof(RecordsGUIProcessor);
    }
}
