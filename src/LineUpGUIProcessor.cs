/*
 * Acts as the state-machine owner for the line-up screen; the view fills GUIRef, and Awake gives
 * each instance a new LineUpManager.
 */
using UnityEngine;
using StateMachines;

public class LineUpGUIProcessor : MonoBehaviour, IStateMachineOwner<LineUpGUIProcessor>
{
    public LineUpGUIv2 GUIRef;
    public LineUpManager loadLineUpManager;
    public LineUpGUIProcessor Value => this;
    public StateMachine<LineUpGUIProcessor> stateMachine { get; set; }

    public System.Type Type()
    {
        return typeof(LineUpGUIProcessor);
    }

    private void Awake()
    {
        loadLineUpManager = new();
    }
}
