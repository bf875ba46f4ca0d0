/*
 * Hosts the start menu's state machine and ticks it each frame once it is assigned. It also
 * registers a state machine for NewGameProc under SMID.NewGameView in a dictionary supplied by the
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartMenuProcessor : MonoBehaviour, IStateMachineOwner<StartMenuProcessor>
{
    #region Properties
    public GameObject StartMenuPrefab;
    public StartMenuRedesignGUI GUIRef;

    public StateMachines.StateMachine<StartMenuProcessor> stateMachine { get; set; }
    public StartMenuProcessor Value { get { return this; } }
    public System.Type Type()
    {
        return typeof(StartMenuProcessor);
    }

    public NewGameProcessor NewGameProc;
    #endregion

    // Update is called once per frame
    private void Update()
    {
        if (stateMachine != null)
        {
            stateMachine.Update();

        }
    }

    public void AddMachines(Dictionary<SMID, IStateMachine> machines)
    {
        // NewGameProc must be assigned before this runs, because it is passed in as the new
        // machine's owner.
        SMUtils.CreateAndAddStateMachine(machines, NewGameProc, SMID.NewGameView);
    }

}
