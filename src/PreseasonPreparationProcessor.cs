/*
 * Exposes the preseason GUI and prefab as an IStateMachineOwner. Its Update is empty, so nothing
 * in this component ticks the state machine.
 */
using UnityEngine;


public class PreseasonPreparationProcessor : MonoBehaviour, IStateMachineOwner<PreseasonPreparationProcessor>
{

    #region Properties
    public GameObject GuiPrefab;
    public PreseasonGUI GUIRef;

    public PreseasonPreparationProcessor Value { get { return this; } }
    public StateMachines.StateMachine<PreseasonPreparationProcessor> stateMachine { get; set; }

    public System.Type Type()
    {
        return typeof(PreseasonPreparationProcessor);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
#endregion
