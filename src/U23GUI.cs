/*
 * Awake keeps the selected state machine in a field and sets itself as its owner's GUIRef;
 * OnDestroy selects the machine again, clears GUIRef, then calls CheckGUIRef.
 */
using UnityEngine;

public class U23GUI : MonoBehaviour
{
    public GameObject SquadPrefab;
    public GameObject ResultsAndTablesPrefab;

    public Transform Anchor;

    public SubSubMenuButtonControl NestedSubMenuControl;

    private StateMachines.StateMachine<U23GUIProcessor> stateMachine;

    private void Awake()
    {
        stateMachine = SMUtils.Select<U23GUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<U23GUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
