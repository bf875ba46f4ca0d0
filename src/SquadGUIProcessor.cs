/*
 * State machine owner for the squad screen; it exposes itself as Value and holds the current
 * SquadGUI in GUIRef.
 */
using System;
using UnityEngine;

public class SquadGUIProcessor : MonoBehaviour, IStateMachineOwner<SquadGUIProcessor>
{
	public SquadGUI GUIRef;

	public SquadGUIProcessor Value => this;

	public StateMachines.StateMachine<SquadGUIProcessor> stateMachine { get; set; }

	public Type Type()
	{
		return typeof(SquadGUIProcessor);
	}
}
