/*
 * Links this view into the scouting processor's state machine owner on Awake and clears that link
 * on destroy, then asks SMControl to recheck GUI references.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutingGUI : MonoBehaviour
{
	public Transform ScoutingAnchor;

	public GameObject CWPlanningView;

	public GameObject CWResultView;

	public Button BtnPlanning;

	public Button BtnResult;

	public SubSubMenuButtonControl NestedSubMenuControl;

	private StateMachines.StateMachine<ScoutingGUIProcessor> stateMachine { get; set; }

	private void Awake()
	{
		stateMachine = SMUtils.Select<ScoutingGUIProcessor>();
		stateMachine.Owner.GUIRef = this;
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		SMUtils.Select<ScoutingGUIProcessor>().Owner.GUIRef = null;
		// Runs after the owner's link is cleared, so the check sees this view as gone.
		SMControl.Instance.CheckGUIRef();
	}
}
