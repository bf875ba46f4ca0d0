/*
 * Hosts the new-game screen's state machine and ticks it each frame once both the machine and
 * GUIRef are assigned. Cancelling exits the current state, then the UserSelection state.
 */
using UnityEngine;
using StateMachines.MainGUIStates.NewGameStates;

public class NewGameProcessor : MonoBehaviour, IStateMachineOwner<NewGameProcessor>
{
    #region Properties
    public GameObject NewGamePrefab;
    public NewGameGUI GUIRef;

    public StateMachines.StateMachine<NewGameProcessor> stateMachine { get; set; }
    public NewGameProcessor Value { get { return this; } }
    #endregion

    // Update is called once per frame
    private void Update()
    {
        if (stateMachine != null && GUIRef!=null)
        {
            stateMachine.Update();

        }
    }

    public void CancelButtonPressed()
    {
        // The current state exits first, then UserSelection.Instance exits; each receives this
        // processor.
        stateMachine.currentState.ExitState(this);
        UserSelection.Instance.ExitState(this);
    }

    public System.Type Type()
    {
        return typeof(NewGameProcessor);
    }
}
