/*
 * Keeps the ticker's inbox list in step with the turn processor: Start fills it once, and Update
 * rebuilds it whenever hasToUpdateMessages is set.
 */
using StateMachines;
using StateMachines.GameMenuStates.HomeStates;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TickerView : MonoBehaviour
{
	public GameObject WeekRoutineView;
	public Slider WeekRoutineSpeedSlider;
	public TurnProcessor turnProcessor;
	public InboxView Inbox;
	public EnemyAnalysisView EnemyAnalysis;
	public WeeklySchedule WeeklySchedule;
	public GameObject CalendarContentWindow;

	public GameObject IXVIVANWeeklySchedule;

	private GameObject turntable;

	void Start()
	{
		if(turnProcessor == null)
        {
			// Falls back to the TurnProcessor state machine's owner when no reference was
			// assigned.
			turnProcessor = SMUtils.Select<TurnProcessor>().Owner;
        }
		UpdateMessages();
	}

	private void UpdateMessages()
    {
		// The flag is cleared before rebuilding, so each request triggers one rebuild.
		turnProcessor.hasToUpdateMessages = false;
		Inbox.Reset();
		Inbox.InitializeGUI();
	}

	void Update()
	{
        if (turnProcessor.hasToUpdateMessages)
        {
			UpdateMessages();
        }
	}

	private void OnDestroy()
	{
		if (turntable != null)
		{
			Pool.Destroy(turntable);
		}
	}
}
