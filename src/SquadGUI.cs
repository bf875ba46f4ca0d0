/*
 * Holds the squad screen's sub-view objects and tab buttons, and links itself into the squad
 * processor's state machine owner on Awake. On destroy it unlinks before SMControl rechecks GUI
 * references.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquadGUI : MonoBehaviour
{
	public Transform SquadAnchor;

	public GameObject CWPerformanceView;

	public GameObject CWMarketWorthView;

	public GameObject CWPremiumsView;

	public GameObject CWContractDataView;

	public GameObject CWLentKickersView;

	public Button BtnPerformance;

	public Button BtnMarketWorth;

	public Button BtnPremiums;

	public Button BtnContractData;

	public Button BtnLentKickers;

	public SubSubMenuButtonControl NestedSubMenuControl;

	private StateMachines.StateMachine<SquadGUIProcessor> stateMachine;

	private void Awake()
	{
		stateMachine = SMUtils.Select<SquadGUIProcessor>();
		// Processors reach the live view through this field, which stays set until OnDestroy
		// clears it.
		stateMachine.Owner.GUIRef = this;
	}

	private void OnDestroy()
	{
		SMUtils.Select<SquadGUIProcessor>().Owner.GUIRef = null;
		SMControl.Instance.CheckGUIRef();
	}
}
