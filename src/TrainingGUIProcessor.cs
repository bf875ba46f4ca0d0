/*
 * Acts as the state-machine owner for the training screen; TrainingGUI sets and clears GUIRef.
 */
using UnityEngine;
using StateMachines;

public class TrainingGUIProcessor : MonoBehaviour, IStateMachineOwner<TrainingGUIProcessor>
{
    public TrainingGUI GUIRef;
    public StateMachine<TrainingGUIProcessor> stateMachine { get; set; }

    public TrainingGUIProcessor Value => this;

    public System.Type Type()
    {
        return typeof(TrainingGUIProcessor);
    }
}
