/*
 * Owns the transfer menu state machine. AddMachines registers child machines for scProc and sqProc
 * in the shared dictionary under SMID.ScoutingView and SMID.SquadView.
 */
using System.Collections.Generic;
using StateMachines;
using StateMachines.GameMenuStates;
using StateMachines.GameMenuStates.MatchDayStates;
using UnityEngine;
using Utils;

public class TransferGUIProcessor : MonoBehaviour, IStateMachineOwner<TransferGUIProcessor>
{
	public GameObject TransferMenuPrefab;
	
	/// <summary>
	/// Linked GUI prefab on canvas
	/// </summary>
	public TransferGUI GUIRef;

	public ScoutingGUIProcessor scProc;
	public SquadGUIProcessor sqProc;
	

	#region GUIHelperInterface

	public StateMachine<TransferGUIProcessor> stateMachine { get; set; }

	/// <summary>
	/// Value and Type satisfy IStateMachineOwner by returning this instance and its class type.
	/// </summary>
	public TransferGUIProcessor Value { get { return this; } }
	public System.Type Type()
	{
		return typeof(TransferGUIProcessor);
	}
	#endregion

	public void AddMachines(Dictionary<SMID, IStateMachine> machines)
	{
		SMUtils.CreateAndAddStateMachine(machines, scProc, SMID.ScoutingView);
		SMUtils.CreateAndAddStateMachine(machines, sqProc, SMID.SquadView);
	}
}
