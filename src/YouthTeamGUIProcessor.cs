/*
 * State machine owner for the youth team screen; it returns itself as Value and holds the live
 * YouthTeamGUI in GUIRef.
 */
using System;
using UnityEngine;

public class YouthTeamGUIProcessor : MonoBehaviour, IStateMachineOwner<YouthTeamGUIProcessor>
{
	public YouthTeamGUI GUIRef;

	public YouthTeamGUIProcessor Value => this;

	public StateMachines.StateMachine<YouthTeamGUIProcessor> stateMachine { get; set; }

	public Type Type()
	{
		return typeof(YouthTeamGUIProcessor);
	}
}
