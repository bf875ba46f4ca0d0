/*
 * Links the merchandising screen to its processor. Awake stores this component as the processor's
 * GUIRef, and OnDestroy clears it and asks SMControl to check GUI references.
 */
using UnityEngine;

public class MerchandisingGUI : MonoBehaviour
{
    public Transform CWAnchor;
    public GameObject CWMerchOffersView;
    public GameObject CWMerchStatisticsView;

    public SubSubMenuButtonControl NestedSubMenuControl;

    StateMachines.StateMachine<MerchandisingGUIProcessor> stateMachine;
    void Awake()
    {
        stateMachine = SMUtils.Select<MerchandisingGUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }
    void OnDestroy()
    {
        SMUtils.Select<MerchandisingGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
