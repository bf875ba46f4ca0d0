/*
 * State machine owner for the scouting screen: Value returns itself, and GUIRef holds the live
 * view while one exists.
 */
using System;
using UnityEngine;

public class ScoutingGUIProcessor : MonoBehaviour, IStateMachineOwner<ScoutingGUIProcessor>
{
	public ScoutingGUI GUIRef;

	public ScoutingGUIProcessor Value => this;

	public StateMachines.StateMachine<ScoutingGUIProcessor> stateMachine { get; set; }

	public Type Type()
	{
		return typeof(ScoutingGUIProcessor);
	}
}
