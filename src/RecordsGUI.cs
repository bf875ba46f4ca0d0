/*
 * Stores this records screen in GUIRef on the RecordsGUIProcessor owner of its selected state
 * machine on Awake. On destroy it clears that reference, then has SMControl check GUI references.
 */
using UnityEngine;
using StateMachines;

public class RecordsGUI : MonoBehaviour
{
    public Transform Anchor;
    public GameObject National;
    public GameObject International;
    public SubSubMenuButtonControl NestedSubMenuControl;
    StateMachine<RecordsGUIProcessor> stateMachine;

    private void Awake()
    {
        stateMachine = SMUtils.Select<RecordsGUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }

    void OnDestroy()
    {
        SMUtils.Select<RecordsGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
