using System.Collections.Generic;
using StateMachines;
using UnityEngine;
using Utils;

/// <summary>
/// Owns the match day state machine and adds the live feed and end-screen machines beneath it.
/// </summary>
public class MatchDayGUIProcessor : MonoBehaviour, IStateMachineOwner<MatchDayGUIProcessor>
{
    public GameObject MatchDayPrefab;
    /// <summary>
    /// Linked GUI prefab on canvas
    /// </summary>
    public MatchDayGUI GUIRef;

    public MatchLiveFeedGUIProcessor mLiveProc;
    public MatchDayEndScreensGUIProcessor mDayEndScreensProc;

    public bool IsMatchInProgress;
    public LiveMatchDataHandling LiveMatchDataHandler;

    #region GUIHelperInterface

    public StateMachine<MatchDayGUIProcessor> stateMachine { get; set; } 

    public MatchDayGUIProcessor Value { get { return this; } }

    private void Awake()
    {
    }

    public void AddMachines(Dictionary<SMID, IStateMachine> machines)
    {
        SMUtils.CreateAndAddStateMachine(machines, mLiveProc, SMID.MatchLiveFeedView);
        SMUtils.CreateAndAddStateMachine(machines, mDayEndScreensProc, SMID.MatchDayEndScreenView);
    }

    public System.Type Type()
    {
        return typeof(MatchDayGUIProcessor);
    }

    /// <summary>
    /// Adds a LiveMatchDataHandling component and stores it in LiveMatchDataHandler.
    /// </summary>
    public void Initialize()
    {
        LiveMatchDataHandler = gameObject.AddComponent<LiveMatchDataHandling>();
    }

    /// <summary>
    /// Destroys the handler held in LiveMatchDataHandler, which Initialize fills in.
    /// </summary>
    public void Release()
    {
        Destroy(LiveMatchDataHandler);
    }
    #endregion

}
