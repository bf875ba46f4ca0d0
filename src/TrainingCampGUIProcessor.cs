/*
 * State machine owner for the training camp screen, holding a prefab reference and the live
 * TrainingCampGUI, which that view sets and clears.
 */
using System;
using UnityEngine;

public class TrainingCampGUIProcessor : MonoBehaviour, IStateMachineOwner<TrainingCampGUIProcessor>
{
	public GameObject TrainingCampPrefab;

	public TrainingCampGUI GUIRef;

	public TrainingCampGUIProcessor Value => this;

	public StateMachines.StateMachine<TrainingCampGUIProcessor> stateMachine { get; set; }

	public Type Type()
	{
		return typeof(TrainingCampGUIProcessor);
	}
}
