/*
 * Drives the canvas shown at the end of a match day. Awake registers this component as the GUI of
 * the end-screen state machine's owner and starts the game-frame fade-in. InitializeButtons
 * collects the button scripts under ButtonCanvasGroup, wires the four tab buttons and marks the
 * league table tab as active. On each tab click, every cached button is told which button is
 * active. The content canvas is then hidden, the machine switches to that tab's state, and
 * canvasGroup fades back in over 0.25 seconds.
 */
using System.Collections;
using StateMachines;
using StateMachines.GameMenuStates.MatchDayStates.EndScreenStates;
using UnityEngine;
using UnityEngine.UI;

public class MatchDayEndScreensGUI : MonoBehaviour
{
	public GameObject MDESLeagueTable;

	public GameObject MDESGoalScorer;
	public GameObject MDESTopEleven;
	public GameObject MDESStatistics;
	public GameObject MDESCupResults;

	[Header("Buttons")]
	[SerializeField]
	private ButtonScript_Redesign leagueTableButton;

	[SerializeField]
	private ButtonScript_Redesign goalScorerButton;

	[SerializeField]
	private ButtonScript_Redesign topElevenButton;

	[SerializeField]
	private ButtonScript_Redesign statisticsButton;

	[Header("Navigation References")]
	public Transform Anchor;
	[SerializeField]
	private CanvasGroup canvasGroup;
	[SerializeField]
	public CanvasGroup ButtonCanvasGroup;

	private ButtonScript_Redesign[] buttonCache;
	
	/// <summary>
	/// Passes the clicked button's Button to every cached script, so each one can compare itself
	/// with it; buttonCache must be filled by InitializeButtons first, or the foreach throws.
	/// </summary>
	private void ActiveButton(ButtonScript_Redesign b)
	{
		foreach (ButtonScript_Redesign t in buttonCache)
		{
			t.AskForActiveButton(b.GetButton());
		}
	}

	private void SetupButtons()
	{
		SetupReadyButton();
		SetupLeagueTableButton();
		SetupGoalScorerButton();
		SetupTopElevenButton();
		SetupStatisticsButton();
	}

	private void SetupLeagueTableButton()
	{
		leagueTableButton.GetButton().onClick.AddListener(delegate
		{
			leagueTableButton.SetActiveExtern();
			ActiveButton(leagueTableButton);
			this.StartCoroutine<int>(this.SwitchToState(MDES_ShowLeagueTable.Instance));
		});
	}

	/// <summary>
	/// Alpha is set to 0 before the switch, so the new screen never shows at full opacity; the fade
	/// then raises it from 0 to 1.
	/// </summary>
	private IEnumerator SwitchToState(State<MatchDayEndScreensGUIProcessor> state)
	{
		HideAnchorCanvas();
		StateControl.Switch<MatchDayEndScreensGUIProcessor>(SMUtils.Select<MatchDayEndScreensGUIProcessor>(), state,
			true, true);
		yield return this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(0f, 1f, canvasGroup, 0.25f)); // launch coroutine based on yield
	}

	private void SetupGoalScorerButton()
	{
		goalScorerButton.GetButton().onClick.AddListener(delegate
		{
			goalScorerButton.SetActiveExtern();
			ActiveButton(goalScorerButton);
			this.StartCoroutine<int>(this.SwitchToState(MDES_ShowScorers.Instance));
		});
	}
	
	private void SetupTopElevenButton()
	{
		topElevenButton.GetButton().onClick.AddListener(delegate
		{
			topElevenButton.SetActiveExtern();
			ActiveButton(topElevenButton);
			this.StartCoroutine<int>(this.SwitchToState(MDES_ShowTopEleven.Instance));
		});
	}
	
	private void SetupStatisticsButton()
	{
		statisticsButton.GetButton().onClick.AddListener(delegate 
		{
			statisticsButton.SetActiveExtern();
			ActiveButton(statisticsButton);
			this.StartCoroutine<int>(this.SwitchToState(MDES_ShowStatistics.Instance));
		});
	}

	private void SetupReadyButton()
	{
	}


	private void HideAnchorCanvas()
	{
		canvasGroup.alpha = 0;
	}
	
	public void HideButtonGroup()
	{
		ButtonCanvasGroup.alpha = 0;
	}

	public void InitializeButtons()
	{
		// Without includeInactive, GetComponentsInChildren skips inactive GameObjects, so buttons
		// that are inactive at this moment never receive the active-button notice.
		buttonCache = ButtonCanvasGroup.GetComponentsInChildren<ButtonScript_Redesign>();
		SetupButtons();
		// Only the button visuals are updated here; no state switch is made for the default league
		// table tab.
		ActiveButton(leagueTableButton);
	}


	private void Awake()
	{
		var matchDayEndScreensGUIProcessor = SMUtils.Select<MatchDayEndScreensGUIProcessor>();
		matchDayEndScreensGUIProcessor.Owner.GUIRef = this;

		this.StartCoroutine<int>(GUIManager.Instance.MainCanvasAnim.FadeInGameFrameCanvas());
	}

	private void OnDestroy()
	{
	}
}
