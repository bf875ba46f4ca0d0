// State-Machine Part 01 ----------------------
using System.Collections;
using StateMachines;
using UnityEngine;

/// <summary>
/// Runs the weekly routine: starts and ends a turn cycle and sets the wait between days from the
/// chosen speed.
/// </summary>
public class TurnProcessor : MonoBehaviour, IStateMachineOwner<TurnProcessor>
{
	public GameGUI GameGuiRef;
	public StateMachine<TurnProcessor> stateMachine { get; set; }
	public Turn TheTurn;
	public InitialTurn InitialTurn;
	public bool isIdle = false;
	public bool hasToUpdateMessages = false;
	public bool isWeekroutineRunning
	{
		get;
		private set;
	}

	public int weekroutineSpeed
	{
		get;
		private set;
	}

	/// <summary> increases over time during a weekroutine and is 0 each week after the first, used to calculate offset of display times</summary>
	private int daysPassedCounter = 0;

	/// <summary>
	/// Wait time reaches its minimum once more than this many days have passed.
	/// </summary>
	private float daysToPassTillMaxSpeed = 4f;

	// Automated Turn Cycle ------------------
	private WeekRoutineWaitingTimes waitingTimesConfigsReference;






	/// <summary>
	/// Values 0 to 3 map to slow, normal, fast and fastest in WeekRoutineWaitingTimes; other values
	/// fall back to normal.
	/// </summary>
	public void SetWeekRoutineSpeed(int sliderinput)
	{
		weekroutineSpeed = sliderinput;
	}
	/// <summary>
	/// Ends the turn and stops pending database work.
	/// </summary>
	public void SwitchToIdle()
	{
		this.isIdle = true;
		GameManager.Instance.TurnEventMgr.TurnInProcess = false;

		if (GameManager.Instance.Database.IsPendingForQueries())
		{
			GameManager.Instance.StopDBCollectAndExecuteQueries();
		}
	}

	private IEnumerator AutomatedTurnCycleNew()
	{
		GameManager.Instance.TurnEventMgr.TurnInProcess = true;

		//Wait for stopped tutorial queue
		if (GameGuiRef.isNavigationInProcess)
		{
			yield return null;
		}

		// Incremented before the wait, so the first day already waits less than the default.
		daysPassedCounter++;

		yield return new WaitForSeconds(calcCurrentWaitingTime(waitingTimesConfigsReference.GetCurrentMin(), waitingTimesConfigsReference.GetCurrentMax()));
		yield return TheTurn.Phase1();
	}

	public System.Type Type()
	{
		return typeof(TurnProcessor);
	}

	public TurnProcessor Value { get { return this; } }

	public IEnumerator StartWeekRoutine()
	{
		if (GameGuiRef == null)
		{
			GameGuiRef = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
		}
		yield return AutomatedTurnCycleNew();
	}


	public void ActivateTurnCycle()
	{
		// explicitly activate the reference to avoid changing state in the UI class
		GUIManager.Instance.RefLib.GameFrameClickBlocker.SetActive(true);
		isIdle = false;
		isWeekroutineRunning = true;
		SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ToggleGUIForWeekRoutine(isWeekroutineRunning);
	}

	public void DeactivateTurnCycle()
	{
		// Reset so the next routine starts again at the slowest wait.
		daysPassedCounter = 0;
		GUIManager.Instance.RefLib.GameFrameClickBlocker.SetActive(false);
		isWeekroutineRunning = false;
		SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ToggleGUIForWeekRoutine(isWeekroutineRunning);
	}

	/// <summary>
	/// Tries to return 0 wait time if automatic gameplay is active. Returns a wait time based on passed day count.
	/// </summary>
	/// <returns>The wait time</returns>
	public float calcCurrentWaitingTime(float minWaitTime, float defaultTurnWaitTime)
	{
		//make weekroutine as fast as possible in automatic gameplay mode
		if (SettingsService.Instance.ActivateAutomaticGameplay) return 0;

		// Example with min 0.5, default 2 and 4 days to max speed: day 2 gives Lerp(2, 0.5, 0.5) =
		// 1.25; day 5 and later give 0.5.
		return Mathf.Lerp(defaultTurnWaitTime, minWaitTime, daysPassedCounter > daysToPassTillMaxSpeed ? 1 : daysPassedCounter / daysToPassTillMaxSpeed);
	}

	// MonoBehaviour -------------------------
	void Start()
	{
		TheTurn = new Turn(this, GameManager.Instance);
		InitialTurn = new InitialTurn(this);
		isWeekroutineRunning = false;
		// Starts at normal speed.
		weekroutineSpeed = 1;
		waitingTimesConfigsReference = GameDesignData.AnimationConfigs.WeekRoutineWaitingTimes;
	}

	void Update()
	{
		stateMachine.Update();
	}

}
