using StateMachines;
using StateMachines.GameMenuStates.MatchDayStates.EndScreenStates;
using UnityEngine;

/// <summary>
/// Owns the end-screen state machine; GUIRef is set by MatchDayEndScreensGUI while that view
/// exists, and no code here clears it.
/// </summary>
public class MatchDayEndScreensGUIProcessor : MonoBehaviour, IStateMachineOwner<MatchDayEndScreensGUIProcessor>
{
	public GameObject Prefab;
	/// <summary>
	/// Linked GUI GameObject prefab for Canvas
	/// </summary>
	public MatchDayEndScreensGUI GUIRef;
	
	#region GUIHelperInterface

	public StateMachine<MatchDayEndScreensGUIProcessor> stateMachine { get; set; }

	public MatchDayEndScreensGUIProcessor Value { get { return this; } }
	public System.Type Type()
	{
		return typeof(MatchDayEndScreensGUIProcessor);
	}
	#endregion
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
