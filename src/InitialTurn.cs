/*
 * Runs game startup as a chain of coroutines on the TurnProcessor. Initial starts StartupWrapper,
 * which may wait a frame each for the season manager and for GameManager readiness, and then runs
 * SeasonalStartup. SeasonalStartup resumes the loaded season when a save game is loading and
 * otherwise starts a new season. It then invokes the callback, which spawns the game GUI if none
 * exists and switches the owner to idle. After each stage finishes, its handle and a label go to
 * CoreUtils.CoroutineExceptionHandling.
 */
using System.Collections;
using StateMachines;

public class InitialTurn
{
  private TurnProcessor _Owner;

  public InitialTurn(TurnProcessor turnProcessor)
  {
    _Owner = turnProcessor;
  }

  public IEnumerator Initial()
  {
    // Starting through the owner's StartCoroutine<int> yields a handle, so the coroutine's outcome
    // can be passed to exception handling once it has finished.
    var cor = _Owner.StartCoroutine<int>(StartupWrapper());
    yield return cor.coroutine;
    CoreUtils.CoroutineExceptionHandling(this.GetType().ToString() + ": TurnManager Initial Finished", cor, _Owner);
  }

  private IEnumerator StartupWrapper()
  {
    // Each of these checks waits one frame at most; execution continues afterwards whatever the
    // state is by then.
    if (GameManager.Instance.SeasonMgr == null)
    {
      yield return null;
    }

    if (!GameManager.Instance.isReady)
    {
      yield return null;
    }

    // The idle switch is passed as the callback, so idle is entered only after season loading or
    // initialization has completed.
    var routine = _Owner.StartCoroutine<int>(this.SeasonalStartup(SwitchToIdleAfterSeasonStartupIsDone));
    yield return routine.coroutine;
    CoreUtils.CoroutineExceptionHandling(this.GetType().ToString() + ": SeasonStartup Done.", routine, _Owner);
  }

  private IEnumerator SeasonalStartup(System.Action doAfter)
  {
    #region SeasonStartup

    Coroutine<int> SeasonLoadUp;
      if (SettingsService.Instance.IsSaveGameLoading)
      {
        SeasonLoadUp = _Owner.StartCoroutine<int>(GameManager.Instance.LoadedGameSeasonMgr.StartLoadedSeason());
        yield return SeasonLoadUp.coroutine;
        CoreUtils.CoroutineExceptionHandling(
          "<color=black>" + this.GetType().ToString() + ":  Season Load finished. </color> ", SeasonLoadUp, _Owner);
      }
      else
      {
        SeasonLoadUp = _Owner.StartCoroutine<int>(GameManager.Instance.SeasonMgr.StartSeason());
        yield return SeasonLoadUp.coroutine;
        CoreUtils.CoroutineExceptionHandling(
          "<color=black>" + this.GetType().ToString() + ":  Season Initialization finished. </color> ",
          SeasonLoadUp, _Owner);

      }
    #endregion

    doAfter();
  }

  void SwitchToIdleAfterSeasonStartupIsDone()
  {
      // A GUI is spawned only when none exists, so when Turn.ProcessEndOfYear reruns Initial the
      // existing GUI is kept.
      if (SMUtils.Select<GameGUIProcessor>().Owner.GUIRef == null)
      {
        SpawnGameGUI();
      }

      _Owner.SwitchToIdle();
  }

  void SpawnGameGUI()
  {
    var gui = GUIUtilities.SpawnGUI(SMUtils.Select<GameGUIProcessor>().Owner.GameMenuPrefab, true,  GUIManager.Instance.RefLib.GameFrameCanvas.transform).transform;
    // Placed first among the canvas children, so later siblings are drawn over it.
    gui.SetAsFirstSibling();
    HideSprites();
  }

  void HideSprites()
  {
    var spriteRenderers = GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentsInChildren<UnityEngine.SpriteRenderer>();
    for (int i = 0; i < spriteRenderers.Length; i++)
    {
      var color = spriteRenderers[i].color;
      // Only alpha is zeroed; the sprites stay enabled with their RGB unchanged, just invisible.
      color.a = 0;
      spriteRenderers[i].color = color;
    }
  }
}
