/*
 * Drives one turn as a chain of coroutine phases on the TurnProcessor. Phase1 waits for GUI
 * transitions, handles the halt button and asks the turn event manager whether the next day is
 * possible, then either stops to idle or runs Phase2. Phase2 runs end-of-turn events and then
 * Phase3. Phase3 either processes the end of year, which ends and restarts the season and reruns
 * InitialTurn, or runs start-of-turn events and then stops or starts the week routine. Each ending
 * sets ShouldWeekGUIUpdate and chooses easeOut when the cycle stops and linear when it continues.
 */
using System.Collections;
using static GameDesignData;
using StateMachines;
using UnityEngine;

public class Turn
{
  private TurnProcessor _Owner;

  private GameManager gameManager;
  private GameGUI gameGUIRef;

  public bool ShouldWeekGUIUpdate;
  public GUIUtilities.LerpStyle animationLerpStyle = GUIUtilities.LerpStyle.linear;

  public Turn(TurnProcessor _owner, GameManager gM)
  {
    _Owner = _owner;
    this.gameManager = gM;
  }

  public IEnumerator Phase1()
  {
    // Refreshes the cached GUI whenever GameGUIProcessor holds a different instance.
    if (gameGUIRef != SMUtils.Select<GameGUIProcessor>().Owner.GUIRef)
    {
      gameGUIRef = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
    }

    // Waits frame by frame so the turn never advances during navigation or the next-turn
    // animation.
    while (gameGUIRef.isNavigationInProcess || gameGUIRef.isNextAnimationInProgress)
    {
      yield return null;
    }

    // The flag is reset so the following turn is not halted too, and hasClickedNext is cleared so
    // a new click is needed.
    if (this.gameManager.TurnEventMgr.HaltButtonWasHit)
    {
      _Owner.DeactivateTurnCycle();
      this.gameManager.TurnEventMgr.HaltButtonWasHit = false;

      _Owner.SwitchToIdle();


      GUIManager.Instance.PopUpMgr.DisplayFromBacklog();

      gameGUIRef.hasClickedNext = false;

      yield break;
    }

    // Waits one frame before checking whether the next day is possible.
    yield return null;

    gameManager.TurnEventMgr.CheckNextDayPossibility();

    gameGUIRef.hasClickedNext = false;

    if (gameManager.TurnEventMgr.hasTPToStop)
    {
      // The cycle is deactivated only if the week routine is running; idle is entered either way.
      if (_Owner.isWeekroutineRunning)
      {
        _Owner.DeactivateTurnCycle();
      }
      _Owner.SwitchToIdle();
    }
    else
    {
      yield return Phase2();
    }
  }

  IEnumerator Phase2()
  {
    // The current turn's end events finish before Phase3 begins.
    yield return gameManager.TurnEventMgr.OnTurnEndEvents();
    yield return Phase3();

  }

  public IEnumerator Phase3()
  {
    // At the end of the year, year processing replaces the start-of-turn events and the week
    // routine.
    if (IsEndOfYear())
    {
      yield return ProcessEndOfYear();
    }
    else
    {

      yield return gameManager.TurnEventMgr.OnTurnStartEvents();

      gameManager.TurnEventMgr.CheckCurrentEvents(gameManager.Calendar.GetCurrentDate().GetEvent());

      this._Owner.hasToUpdateMessages = true;

      if (gameManager.TurnEventMgr.hasTPToStop)
      {
        #region DEBUG-wk36-state
        LOG.PrintSingle("gameManager.TurnEventMgr.hasTPToStop", LOG.COLOR.lime, "#WEEKSTOP");
        #endregion
        _Owner.DeactivateTurnCycle();

        _Owner.SwitchToIdle();

        GUIManager.Instance.PopUpMgr.DisplayFromBacklog();

        animationLerpStyle = GUIUtilities.LerpStyle.easeOut;
        ShouldWeekGUIUpdate =  true;
      }
      else
      {
        animationLerpStyle = GUIUtilities.LerpStyle.linear;
        ShouldWeekGUIUpdate =  true;
        // Continues the cycle by starting the week routine with linear animation.
        yield return _Owner.StartWeekRoutine();
      }
    }

    // Cleared after both branches, including year end.
    this.gameManager.TurnEventMgr.TurnInProcess = false;
    yield return null;
  }

  bool IsEndOfYear()
  {
    return this.gameManager.Calendar.GetCurrentDate().GetEvent() == EventDefinitions.Season.EndOfCalendar;
  }

  IEnumerator ProcessEndOfYear()
  {
    // In RealManagerCareer mode, a coach contract with one day or less remaining is extended by 10
    // and a popup is shown.
    if (gameManager.GetCurrentUser().CurrentGameMode == User.GameMode.RealManagerCareer && gameManager.GetCoachOfCurrentUser().CurrentContract.RemainingDays <= 1)
    {
      gameManager.GetCoachOfCurrentUser().CurrentContract.Duration += 10;
      GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedWord("ContractExtension"), SettingsService.GetLocalizedPhrase("CoachContract_AutoExtension"));
    }

    _Owner.DeactivateTurnCycle();
    SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.HideWeekCycle();
    // Ending and restarting the season is followed by a full InitialTurn run, which switches to
    // idle; the GUI's dynamic text is refreshed afterwards.
    this.gameManager.SeasonMgr.EndSeason();
    this.gameManager.SeasonMgr.OnSeasonStart();
    yield return _Owner.InitialTurn.Initial();
    SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.UpdateDynamicDataText();
    this.animationLerpStyle = GUIUtilities.LerpStyle.easeOut;
    ShouldWeekGUIUpdate = true;
  }
}
