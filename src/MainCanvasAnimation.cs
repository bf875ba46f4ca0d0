/*
 * Drives the slide-and-fade transitions of the main canvas between screens, and the fade of the
 * game frame canvas around it. Every object is reached through GUIManager.Instance.RefLib.
 * SetPositions records the anchor's resting position once and derives an exit target and an entry
 * start for each direction, and each fade call loads one pair into shared fields through
 * SelectVectors. A fade-out slides the anchor toward its exit target while fading, then parks it
 * at the entry start, so the matching fade-in slides it from there back home. SubMenuButtonAction
 * runs a menu action between such a fade-out and fade-in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using StateMachines;

public class MainCanvasAnimation : MonoBehaviour
{
    /// <summary>
    /// Timing values handed to the GUIUtilities helpers: fadeContent for the main canvas groups,
    /// fadeSprite for sprite alpha, fadeTranslation for the anchor slide and fadeGameFrame for the
    /// game frame groups.
    /// </summary>
    float fadeContent = 0.08f;
    float fadeSprite = 0.1f;
    float fadeTranslation = 0.075f;
    float fadeGameFrame = 0.1f;

    /// <summary>
    /// When true, the Sub fade variants skip the slide and fade visuals but still change raycasts
    /// and reposition the anchor.
    /// </summary>
    public bool IsPreseasonPreparationActive = false;

    private Vector3 mainCanvasOriginalVector;
    private Vector3 mainCanvasFadeOutTarget;
    private Vector3 mainCanvasFadeInStart;

    /// <summary>
    /// Each direction exits 50 units one way and enters from 100 units the other way, so the
    /// content keeps travelling in the same direction across the swap.
    /// </summary>
    private Vector3 FadeOutMoveUp;
    private Vector3 FadeInMoveUp;

    private Vector3 FadeOutMoveDown;
    private Vector3 FadeInMoveDown;

    private Vector3 FadeOutMoveLeft;
    private Vector3 FadeInMoveLeft;

    private Vector3 FadeOutMoveRight;
    private Vector3 FadeInMoveRight;



    void Awake() 
    {
    }
    
    /// <summary>
    /// Must run before any main canvas fade, because all eight vectors and the return position are
    /// fixed from the anchor's position at call time. With the anchor at (0, 0, 0), Up gives an
    /// exit target of (0, 50, 0) and an entry start of (0, -100, 0): old content leaves upward and
    /// new content rises in from below.
    /// </summary>
    public void SetPositions()
    {
        mainCanvasOriginalVector = GUIManager.Instance.RefLib.MainCanvasAnchor.transform.localPosition;
        FadeOutMoveUp = fadeVectorY(mainCanvasOriginalVector, 50.0f);
        FadeInMoveUp = fadeVectorY(mainCanvasOriginalVector, -100.0f);

        FadeOutMoveDown = fadeVectorY(mainCanvasOriginalVector, -50.0f);
        FadeInMoveDown = fadeVectorY(mainCanvasOriginalVector, 100.0f);

        FadeOutMoveLeft = fadeVectorX(mainCanvasOriginalVector, -50.0f);
        FadeInMoveLeft = fadeVectorX(mainCanvasOriginalVector, 100.0f);

        FadeOutMoveRight = fadeVectorX(mainCanvasOriginalVector, 50.0f);
        FadeInMoveRight = fadeVectorX(mainCanvasOriginalVector, -100.0f);
    }

    /// <summary>
    /// None matches no case, so the two fields keep the pair from the previous call, or zero
    /// vectors if there was none.
    /// </summary>
    private void SelectVectors(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Up:

                mainCanvasFadeOutTarget = FadeOutMoveUp;
                mainCanvasFadeInStart = FadeInMoveUp;

                break;

            case MoveDirection.Down:

                mainCanvasFadeOutTarget = FadeOutMoveDown;
                mainCanvasFadeInStart = FadeInMoveDown;

                break;

            case MoveDirection.Left:

                mainCanvasFadeOutTarget = FadeOutMoveLeft;
                mainCanvasFadeInStart = FadeInMoveLeft;

                break;

            case MoveDirection.Right:

                mainCanvasFadeOutTarget = FadeOutMoveRight;
                mainCanvasFadeInStart = FadeInMoveRight;

                break;

        }
    }

    /// <summary>
    /// Masks are switched off before the game frame sprites fade out and back on before they fade
    /// in.
    /// </summary>
    private void ActivateSpriteMasks(bool activate)
    {
        SpriteMask[] spriteMasks = GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentsInChildren<SpriteMask>();

        for (int i = 0; i < spriteMasks.Length; i++)
        {
            spriteMasks[i].enabled = activate;
        }
    }

    /// <summary>
    /// Starts one alpha lerp per renderer, all in parallel, and ends after one end-of-frame wait
    /// without waiting for the lerps.
    /// </summary>
    IEnumerator FadeOutSpriteRenderers(SpriteRenderer[] sprenderers)
    {
        for (int i = 0; i < sprenderers.Length; i++)
        {
            StartCoroutine(GUIUtilities.LerpSpriteAlpha(1.0f, 0.0f, fadeSprite, sprenderers[i]));
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Waits for the end of the frame first, then starts the parallel lerps and returns at once.
    /// </summary>
    IEnumerator FadeInSpriteRenderers(SpriteRenderer[] sprenderers)
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < sprenderers.Length; i++)
        {
            StartCoroutine(GUIUtilities.LerpSpriteAlpha(0.0f, 1.0f, fadeSprite, sprenderers[i]));
        }
    }

    /// <summary>
    /// Input is locked before any visual step, so nothing on the game frame can be clicked
    /// mid-transition, and it stays locked even when DevOptions.OverrideAutomatedWeekRoutine skips
    /// the visuals. Only the outer canvas group fade is awaited. The left text panel and sprite
    /// fades run alongside it. The next-turn button stays disabled afterwards until
    /// FadeInGameFrameCanvas runs.
    /// </summary>
    public IEnumerator FadeOutGameFrameCanvas()
    {
        GameGUI gGui = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
        gGui.isNextAnimationInProgress = true;
        gGui.BtnNextTurn.interactable = false;
        gGui.CanvasBtnNext.enabled = false;

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().interactable = false;
        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;


        if (!DevOptions.OverrideAutomatedWeekRoutine)
        { 
            CanvasGroup cg = GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentInChildren<GameGUI>().LeftPanelTextCanvasGroup;
            StartCoroutine(GUIUtilities.FadeCanvasGroup(1, 0, cg, fadeGameFrame));
            StartCoroutine(FadeOutSpriteRenderers(GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentsInChildren<SpriteRenderer>()));
            ActivateSpriteMasks(false);

            yield return GUIUtilities.FadeCanvasGroup(1, 0, GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>(), fadeGameFrame);
        }

        gGui.isNextAnimationInProgress = false;
    }

    /// <summary>
    /// Masks come back before the sprites fade in. Only after the outer fade are interactivity,
    /// raycasts and the next-turn button restored and the match-day owner's IsMatchInProgress
    /// cleared, with or without the visuals.
    /// </summary>
    public IEnumerator FadeInGameFrameCanvas()
    {
        GameGUI gGui = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
        gGui.isNextAnimationInProgress = true;


        if (!DevOptions.OverrideAutomatedWeekRoutine)
        { 
            CanvasGroup cg = GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentInChildren<GameGUI>().LeftPanelTextCanvasGroup;
            StartCoroutine(GUIUtilities.FadeCanvasGroup(0, 1, cg, fadeGameFrame));
        
            ActivateSpriteMasks(true);
            StartCoroutine(FadeInSpriteRenderers(GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentsInChildren<SpriteRenderer>()));
        
            yield return GUIUtilities.FadeCanvasGroup(0, 1, GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>(), fadeGameFrame);
        }

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().interactable = true;
        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        gGui.isNextAnimationInProgress = false;
        gGui.BtnNextTurn.interactable = true;
        gGui.CanvasBtnNext.enabled = true;

        SMUtils.Select<MatchDayGUIProcessor>().Owner.IsMatchInProgress = false;
    }


    /// <summary>
    /// Game frame raycasts go off whether or not the visuals run. Only the main canvas group fade
    /// is awaited. The anchor then jumps to the entry start for the coming fade-in.
    /// </summary>
    public IEnumerator FadeOutMainCanvasSub(MoveDirection moveDirection)
    {
        SelectVectors(moveDirection);

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;

        if (IsPreseasonPreparationActive == false)
        { 
            StartCoroutine(GUIUtilities.LerpObject(GUIManager.Instance.RefLib.MainCanvasAnchor, fadeTranslation, mainCanvasFadeOutTarget, GUIUtilities.LerpStyle.easeOut));
            StartCoroutine(FadeOutSpriteRenderers(GUIManager.Instance.RefLib.MainCanvas.GetComponentsInChildren<SpriteRenderer>()));
            StartCoroutine(GUIUtilities.FadeCanvasGroup(1, 0, GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>(), fadeContent));

            yield return GUIUtilities.FadeCanvasGroup(1, 0, GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>(), fadeContent);
        }

        GUIManager.Instance.RefLib.MainCanvasAnchor.transform.localPosition = mainCanvasFadeInStart;
    }

    /// <summary>
    /// Game frame raycasts return only when the preseason preparation owner has no GUI reference,
    /// so an open preseason screen keeps the game frame blocked.
    /// </summary>
    public IEnumerator FadeInMainCanvasSub(MoveDirection moveDirection)
    {
        SelectVectors(moveDirection);

        if (IsPreseasonPreparationActive == false)
        { 
            StartCoroutine(GUIUtilities.LerpObject(GUIManager.Instance.RefLib.MainCanvasAnchor, fadeTranslation, mainCanvasOriginalVector, GUIUtilities.LerpStyle.easeIn));
            StartCoroutine(FadeInSpriteRenderers(GUIManager.Instance.RefLib.MainCanvas.GetComponentsInChildren<SpriteRenderer>()));
            StartCoroutine(GUIUtilities.FadeCanvasGroup(0, 1, GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>(), fadeContent));
            yield return GUIUtilities.FadeCanvasGroup(0, 1, GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>(), fadeContent);
        }

        if (SMUtils.Select<PreseasonPreparationProcessor>().Owner.GUIRef == null)
        {
            GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            Debug.Log("Do not reactivate GameFrameCanvas if in Preseason Preparation!");
        }
    }

    /// <summary>
    /// Same sequence as FadeOutMainCanvasSub without the IsPreseasonPreparationActive check, so the
    /// visuals always run.
    /// </summary>
    public IEnumerator FadeOutMainCanvas(MoveDirection moveDirection)
    {
        SelectVectors(moveDirection);

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;

        StartCoroutine(GUIUtilities.LerpObject(GUIManager.Instance.RefLib.MainCanvasAnchor, fadeTranslation, mainCanvasFadeOutTarget, GUIUtilities.LerpStyle.easeOut));
        StartCoroutine(FadeOutSpriteRenderers(GUIManager.Instance.RefLib.MainCanvas.GetComponentsInChildren<SpriteRenderer>()));
        StartCoroutine(GUIUtilities.FadeCanvasGroup(1, 0, GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>(), fadeContent));

        yield return GUIUtilities.FadeCanvasGroup(1, 0, GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>(), fadeContent);

        GUIManager.Instance.RefLib.MainCanvasAnchor.transform.localPosition = mainCanvasFadeInStart;
    }

    /// <summary>
    /// Always animates and always restores game frame raycasts, unlike FadeInMainCanvasSub.
    /// </summary>
    public IEnumerator FadeInMainCanvas(MoveDirection moveDirection)
    {
        SelectVectors(moveDirection);

        StartCoroutine(GUIUtilities.LerpObject(GUIManager.Instance.RefLib.MainCanvasAnchor, fadeTranslation, mainCanvasOriginalVector, GUIUtilities.LerpStyle.easeIn));
        StartCoroutine(FadeInSpriteRenderers(GUIManager.Instance.RefLib.MainCanvas.GetComponentsInChildren<SpriteRenderer>()));
        StartCoroutine(GUIUtilities.FadeCanvasGroup(0, 1, GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<CanvasGroup>(), fadeContent));
        yield return GUIUtilities.FadeCanvasGroup(0, 1, GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>(), fadeContent);

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public enum MoveDirection
    {
        None,
        Up,
        Down,
        Left,
        Right

    }

    private Vector3 fadeVectorX(Vector3 localPos, float XOffset)
    {
        Vector3 output = new Vector3(localPos.x + XOffset, localPos.y, localPos.z);

        return output;
    }

    private Vector3 fadeVectorY(Vector3 localPos, float YOffset)
    {
        Vector3 output = new Vector3(localPos.x, localPos.y + YOffset, localPos.z);

        return output;
    }

    /// <summary>
    /// Relies on the declaration order of SMID: a lower target slides Down, and an equal or higher
    /// one slides Up.
    /// </summary>
    public MoveDirection SelectDirection(SMID From, SMID To)
    {

        if (From > To)
        {
            return MoveDirection.Down;
        }

        return MoveDirection.Up;
    }

    /// <summary>
    /// Same ordering rule for StateIDs on the horizontal axis: a lower target gives Left, and an
    /// equal or higher one gives Right.
    /// </summary>
    public MoveDirection SelectDirection(StateIDs From, StateIDs To)
    {

        if (From > To)
        {
            return MoveDirection.Left;
        }

        return MoveDirection.Right;
    }

    /// <summary>
    /// Fade-out, then buttonAction and the active-button switch while the canvas is hidden, then
    /// fade-in, each awaited in turn. Both fades get the same From and To, so they share one
    /// direction and one vector pair.
    /// </summary>
    public IEnumerator SubMenuButtonAction(SubMenuButtonControl control, Button button, Action buttonAction, StateIDs From, StateIDs To)
    {
        if (From != To)
        {
            // Read once. If game navigation is already running, both fades are skipped but the
            // action and button switch still happen.
            bool GameNavInProcess = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.isNavigationInProcess;

            if (GameNavInProcess == false)
            {
                Coroutine<int> fadeOut = this.StartCoroutine<int>(GUIManager.Instance.MainCanvasAnim.FadeOutMainCanvasSub(GUIManager.Instance.MainCanvasAnim.SelectDirection(From, To)));
                yield return fadeOut.coroutine;
            }

            buttonAction();
            control.SetActiveButton(button);

            if (GameNavInProcess == false)
            {
                Coroutine<int> fadeIn = this.StartCoroutine<int>(GUIManager.Instance.MainCanvasAnim.FadeInMainCanvasSub(GUIManager.Instance.MainCanvasAnim.SelectDirection(From, To)));
                yield return fadeIn.coroutine;
            }
        }
        else
        {
            Debug.Log("<color=white> nothing to do: " + From.ToString() + "  -> " + To.ToString() + " </color>");
        }

        // Cleared on every path, including From == To, so the control's navigation flag is
        // released whenever this coroutine ends.
        control.SetNavigationProcess(false);
    }
}
