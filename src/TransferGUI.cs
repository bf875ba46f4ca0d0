/*
 * Registers this component as the GUI of the transfer state machine's owner in Awake and clears
 * that link in OnDestroy. Awake and Start also log strength figures for the current user's club.
 * Both take a third of the span between the league's upper and lower strength bounds and add half
 * of that third to the club's average squad strength.
 */
using System;
using StateMachines;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TransferGUI : MonoBehaviour
{	
	public Transform TransferAnchor;
	
	[Header("Menu Items")]
	public GameObject CWSquadView;

	public GameObject CWTransferMarketView;
	public GameObject CWTransferSearchView;
	public GameObject CWScoutingView;
	public GameObject CWNetworkingView;

	[Header("Debugging Purposes")]
	public GameObject CWBuyer;

	public GameObject CWBorrower;
	public GameObject CWOptionBorrower;
	
	private void Awake()
	{
		var transferGUIProcessor = SMUtils.Select<TransferGUIProcessor>();
		transferGUIProcessor.Owner.GUIRef = this;

		Club currentUserClub = GameManager.Instance.GetClubOfCurrentUser();
		// For example, bounds 90 and 60 give (90 - 60) / 3 = 10; with an average strength of 70,
		// the logged upper limit is 70 + 10 / 2 = 75.
		float differenceOfLeagueBounds = (currentUserClub.CurrentLeague.UpperStrengthBound - currentUserClub.CurrentLeague.LowerStrengthBound) / 3f;
		LOG.PrintSingle($"ClubHelper.GetAvgSquadStrengthOfClub = {Utils.ClubHelper.GetAvgSquadStrengthOfClub(currentUserClub,CoreSystem.StrengthTypes.DefaultStrength)} upperLimit = {Utils.ClubHelper.GetAvgSquadStrengthOfClub(currentUserClub,CoreSystem.StrengthTypes.DefaultStrength)+differenceOfLeagueBounds/2f}");

	}

	private void Start()
	{
		Club currentUserClub = GameManager.Instance.GetClubOfCurrentUser();
		float differenceOfLeagueBounds = (currentUserClub.CurrentLeague.UpperStrengthBound - currentUserClub.CurrentLeague.LowerStrengthBound) / 3f;
		LOG.PrintSingle($"Liga UpperBound= {currentUserClub.CurrentLeague.UpperStrengthBound} Liga LowerBound= {currentUserClub.CurrentLeague.LowerStrengthBound} difference= {(currentUserClub.CurrentLeague.UpperStrengthBound - currentUserClub.CurrentLeague.LowerStrengthBound) / 3f}");
		LOG.PrintSingle($"ClubHelper.GetAvgSquadStrengthOfClub = {Utils.ClubHelper.GetAvgSquadStrengthOfClub(currentUserClub,CoreSystem.StrengthTypes.DefaultStrength)} upperLimit = {Utils.ClubHelper.GetAvgSquadStrengthOfClub(currentUserClub,CoreSystem.StrengthTypes.DefaultStrength)+differenceOfLeagueBounds/2f}");
		LOG.PrintSingle($"Kicker Range is{Utils.ClubHelper.GetAvgSquadStrengthOfClub(currentUserClub,CoreSystem.StrengthTypes.DefaultStrength)+differenceOfLeagueBounds/2f}");
	}

	private void Update()
	{
		
	}

	private void OnDestroy()
	{
		// GUIRef is cleared before SMControl.Instance.CheckGUIRef runs, so that call runs with no
		// transfer GUI linked.
		SMUtils.Select<TransferGUIProcessor>().Owner.GUIRef = null;
		SMControl.Instance.CheckGUIRef();
	}
}
