/*
 * Toggles user pausing of the live match through a coroutine. The coroutine flips the match
 * engine's IsPausedByUser flag, switches the scoreboard between its pause and main views and swaps
 * the button sprite. In text mode the engine's stop and start coroutines are skipped, and only the
 * flag, scoreboard and sprite change.
 */
using MatchViewStates = StateMachines.MatchViewStates;
using StateMachines;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour
{

    [SerializeField] Image image;
    [SerializeField] Sprite Continue;
    [SerializeField] Sprite Stop;

    ScoreBoardControl sbcontrol;
    MatchEngineProcessor MEP;

    public bool IsPauseActionActive;

    /// <summary>
    /// Starts true, so the first press takes the resume branch.
    /// </summary>
    bool _isPaused = true;

    /// <summary>
    /// MEP and sbcontrol are fetched lazily in case this runs before Start has cached them.
    /// </summary>
    internal   IEnumerator ButtonPressed(StateMachine<MatchLiveFeedGUIProcessor> stateMachine)
    {   
        if(MEP == null)
        {
            MEP = SMUtils.Select<MatchEngineProcessor>().Owner;
        }
        if(sbcontrol == null)
        {
            sbcontrol = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SBControl;
        }
        // Set before the first yield and cleared only at the end, so a press while the engine is
        // still stopping or starting does not run a second toggle.
        if(!IsPauseActionActive)
        {
            IsPauseActionActive = true;

            if (!_isPaused)
            {
                MEP.CacheContainer.IsPausedByUser = true;
                _isPaused = true;

                SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Pause);

                if(!MEP.CacheContainer.IsTextModeActive)
                {
                    image.overrideSprite = Continue;
                    // Waits for the engine to stop before its next calculation cycle, so the guard
                    // is released only after the pause has taken effect.
                    Coroutine<int> stopCoroutine = MonoBehaviorExtensions.StartCoroutine<int>(this, MEP.StopBeforeNewCalculationCycle());
                    yield return stopCoroutine.coroutine;
                }
                image.overrideSprite = Continue;
            }
            else
            {
                MEP.CacheContainer.IsPausedByUser = false;
                _isPaused = false;

                LiveMatchArrowVisualization.StartLiveArrowVisualization();

                // Main is enqueued only when it is neither queued nor showing, so repeated resumes
                // do not stack duplicate views.
                if (!sbcontrol.IsViewQueued(ScoreBoardControl.ScoreBoardView.Main) && !sbcontrol.IsViewActive(ScoreBoardControl.ScoreBoardView.Main))
                {
                    sbcontrol.EnqueueView(ScoreBoardControl.ScoreBoardView.Main);
                }

                if(!MEP.CacheContainer.IsTextModeActive)
                {
                    // Waits until the engine has restarted before setting the Stop sprite and
                    // releasing the guard.
                    Coroutine<int> startCoroutine = MonoBehaviorExtensions.StartCoroutine<int>(this, MEP.StartAgain());
                    yield return startCoroutine.coroutine;
                }

                    image.overrideSprite = Stop;
            }

            IsPauseActionActive = false;
            Debug.Log("<color=green>Button Pressed finished</color>");
            yield return null;
        }

        Debug.Log("<color=red> Button already Pressed </color>");


    }

    private void UpdateScoreBoard()
    {
        if(!SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.InjuryModus)
        {
            sbcontrol.EnqueueView(ScoreBoardControl.ScoreBoardView.Pause);
            SMUtils.Select<MatchLiveFeedGUIProcessor>().ChangeState(MatchViewStates.UpdateTimeLine.Instance,true,true);
        }
    }

    private void Start()
    {
         MEP = SMUtils.Select<MatchEngineProcessor>().Owner;
        sbcontrol = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SBControl;
    }
}
