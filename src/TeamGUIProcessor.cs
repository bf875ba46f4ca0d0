/*
 * State machine owner for the team screen that also acts as a sub-state machine of the game GUI
 * processor's machine. AddMachines sets Parent to the GameGUIProcessor machine and registers one
 * state machine for each of the youth, training, tactics, line-up and U23 processors under their
 * SMID keys, so those five processor fields must be assigned before it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using StateMachines;

public class TeamGUIProcessor : MonoBehaviour, IStateMachineOwner<TeamGUIProcessor>, ISubStateMachine<GameGUIProcessor>, ISubStateMachine
{
	public GameObject TeamMenuPrefab;

	public TeamGUI GUIRef;

	public TacticsGUIProcessor tacticsProc;

	public YouthTeamGUIProcessor yTeamProc;

	public TrainingGUIProcessor trainingProc;

	public LineUpGUIProcessor lineUpProc;

	public U23GUIProcessor u23Proc;

	public TeamGUIProcessor Value => this;

	object ISubStateMachine.Value => Value;

	/// <summary>
	/// Reads Parent.Owner, so it is usable only after AddMachines has set Parent.
	/// </summary>
	GameGUIProcessor ISubStateMachine<GameGUIProcessor>.Value => Parent.Owner;

	public StateMachines.StateMachine<GameGUIProcessor> Parent { get; set; }

	public StateMachines.StateMachine<TeamGUIProcessor> stateMachine { get; set; }

	public Type Type()
	{
		return typeof(TeamGUIProcessor);
	}

	private void Awake()
	{
	}

	public void AddMachines(Dictionary<SMID, IStateMachine> machines)
	{
		Dictionary<SMID, IStateMachine> dictionary = machines;
		Parent = SMUtils.Select<GameGUIProcessor>();
		SMUtils.CreateAndAddStateMachine(dictionary, yTeamProc, SMID.YouthView);
		SMUtils.CreateAndAddStateMachine(dictionary, trainingProc, SMID.TrainingView);
		SMUtils.CreateAndAddStateMachine(dictionary, tacticsProc, SMID.TacticsView);
		SMUtils.CreateAndAddStateMachine(dictionary, lineUpProc, SMID.LineUpView);
		SMUtils.CreateAndAddStateMachine(dictionary, u23Proc, SMID.U23View);
	}
}
