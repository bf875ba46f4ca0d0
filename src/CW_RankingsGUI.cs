/*
 * Links the rankings screen to its state machine. On Awake the view stores itself in GUIRef on the
 * RankingsGUIProcessor owner of the selected machine. On destroy it clears that reference and has
 * SMControl check GUI references. The processor returns itself through Value and its own type
 * through Type.
 */
using UnityEngine;
using UnityEngine.UI;
using StateMachines;

public class RankingsGUI : MonoBehaviour
{
    public Transform RankingsAnchor;
    public GameObject CWClubsView;
    public GameObject CWKickersView;
    public GameObject CWFiveYearsView;
    public GameObject CWEternalView;
    public Button BtnClubs;
    public Button BtnKickers;
    public SubSubMenuButtonControl NestedSubMenuControl;

    StateMachine<RankingsGUIProcessor> stateMachine;

    private void Awake()
    {
        stateMachine = SMUtils.Select<RankingsGUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }

    void OnDestroy()
    {
        // GUIRef is cleared before CheckGUIRef runs, so that check sees no view attached.
        SMUtils.Select<RankingsGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}


public class RankingsGUIProcessor : MonoBehaviour, IStateMachineOwner<RankingsGUIProcessor>
{
    public RankingsGUI GUIRef;

    public StateMachine<RankingsGUIProcessor> stateMachine { get; set; }

    public RankingsGUIProcessor Value => this;

    public System.Type Type()
    {
        return typeof(RankingsGUIProcessor);
    }
}
