/*
 * Links this view to the LeagueStatsGUIProcessor that owns the state machine SMUtils.Select
 * returns. Awake stores this as its GUIRef, and OnDestroy clears it before asking SMControl to
 * check GUI references.
 */
using UnityEngine;
using StateMachines;
using UnityEngine.UI;

public class LeagueStatsGUI : MonoBehaviour
{
    public Transform LeagueAnchor;

    public GameObject CWMatchDayView;
    public GameObject CWLeagueTableView;
    public GameObject CWEternalTableView;

    public Button BtnMatchdays;
    public Button BtnLeagueTable;
    public Button BtnEternalTable;

    public SubSubMenuButtonControl NestedSubMenuControl;

    private StateMachine<LeagueStatsGUIProcessor> stateMachine;

    private void Awake()
    {
        stateMachine = SMUtils.Select<LeagueStatsGUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        // Cleared before CheckGUIRef runs, so that check sees the reference already removed.
        stateMachine.Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
