using System.Collections.Generic;
using Animations.Helper;
using General;
using StateMachines;
using StateMachines.GameMenuStates.Operations;
using Tweaks;
using UnityEngine;
using UnityEngine.UI;
using solnofen.SMUtil;
using LeaguesV2;
using StateMachines.GameMenuStates.MatchDayStates;
using StateMachines.GameMenuStates.MatchDayStates.PreMatchStates;
using StateMachines.PreMatchStates;

public class MatchDayGUI : MonoBehaviour
{
	public List<IMatch> CurrentPairings = new List<IMatch>();

	/// <summary>
	/// Anchor target for MatchDayView states
	/// </summary>
	public  Transform Anchor;
	
	public Button NextButton;

	public MatchManager MatchMgr;

	[Header("Prematch Prefabs")]
	public GameObject MatchDayLineUpViewPrefab;

	[Header("Postmatch Prefabs")]
	public GameObject MatchDayPairingsViewPrefab;

	public GameObject MatchDaySponsorBetViewPrefab;
	public GameObject MatchDayMatchLiveFeedViewPrefab;
	public GameObject MatchDayFinancesViewPrefab;
	public GameObject MatchDayMatchReportPrefab;
	public GameObject MatchDayLeagueTableViewPrefab;
	public GameObject MatchDayGoalScorerListViewPrefab;
	public GameObject MatchDayTopKickersViewPrefab;
	public GameObject MatchDayAnnouncementPrefab;

	public IMatch UserMatch;

	public enum MatchDayGUILayout
	{
		None,
		Small,
		Large,
		Full
	}

	[Header("Visibility")]
	public CanvasGroup CanvasGroup;


	private StateMachine<MatchDayGUIProcessor> stateMachine;
	
	/// <summary>
	/// Links to the match day state machine and drives it every frame from Update.
	/// </summary>
	private void Awake()
	{
		stateMachine = SMUtils.Select<MatchDayGUIProcessor>();
		stateMachine.Owner.GUIRef = this;
		
		//Turning off MatchDayGUI if DevOption says so
		if (DevOptions.OverrideAutomatedWeekRoutine)
		{
			CanvasGroup.alpha = 0;
		}
		// The Next button starts hidden; only the states may show it.
		NextButton.gameObject.SetActive(false);
	}

	private void Update()
	{
		this.stateMachine.Update();
	}
}
