/*
 * Registers this view as the GUIRef of the CupCompGUIProcessor machine's owner on Awake and clears
 * it on destroy, then asks SMControl to recheck GUI references; the fields hold the four cup
 * views.
 */
using StateMachines;
using UnityEngine;

public class CupCompGUI : MonoBehaviour
{
    public Transform CompAnchor;

    /// <summary>
    /// Views for the cups
    /// </summary>
    public GameObject CWAmCupView;
    public GameObject CWNatCupView;
    public GameObject CWEUCupView;
    public GameObject CWCLCupView;

    public SubSubMenuButtonControl NestedSubMenuControl;

    StateMachine<CupCompGUIProcessor> stateMachine;

    private void Awake()
    {
        stateMachine = SMUtils.Select<CupCompGUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<CupCompGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
