/*
 * Shows a live-match arrow bar whose two sides scroll their textures and fade to point at the team
 * currently in action. Static flags let other code start, stop or reset the bar without a
 * reference, and Update polls them each frame. Update shows or hides the whole group, restarts the
 * pressure coroutine whenever it finishes, and runs a reset coroutine that hides, reshows and
 * pauses before animating again. Which side is shown depends on whether the action team is the
 * home team and whether text mode is active.
 */
using System.Collections;
using StateMachines;
using StateMachines.MatchViewStates;
using UnityEngine;
using UnityEngine.UI;

public class LiveMatchArrowVisualization : MonoBehaviour
{
    public RectTransform Middle;
    public RectTransform LeftSide;
    public RectTransform RightSide;
    public CanvasGroup LeftCanvasGroup;
    public CanvasGroup RightCanvasGroup;
    public Image LeftImage;
    public Image RightImage;
    public CanvasGroup CanvasGroup;
    public float MaxWidth = 2030f;
    public bool DebugStart;
    public float FillPercentage = 50f;

    private float _leftSidePercentage;
    private bool isShowing = true;

    [Header("DebugValues")]
    [SerializeField] private float pressure;
    [SerializeField] private float threshold;

    private Coroutine<int> _animationCoroutine;
    private Coroutine<int> _resetRoutine;
    /// <summary>
    /// Static, so every instance reads the same start, stop and reset requests.
    /// </summary>
    static bool _shouldAnimate = false;
    public static bool _resetForKickOff = false;

    public static void StartLiveArrowVisualization()
    {
        _shouldAnimate = true;
    }

    public static void StopLiveArrowVisualization()
    {
        _shouldAnimate = false;
    }

    public static void ResetForKickoff()
    {
        Debug.Log("VISUALIZATION: RESETTING FOR KICKOFF");
        _resetForKickOff = true;
    }
    public bool ResetForKickOffDebug = false;

    IEnumerator Hide()
    {
        yield return GUIUtilities.FadeCanvasGroup(CanvasGroup.alpha, 0f, CanvasGroup, 1f);
        isShowing = false;
        yield return null;
    }

    IEnumerator Show()
    {
        yield return GUIUtilities.FadeCanvasGroup(CanvasGroup.alpha, 1f, CanvasGroup, 1f);
        isShowing = true;
        yield return null;

    }

    void Start()
    {
        threshold = MaxWidth / 4f;
        // Each image gets its own material built from the same shader, so scrolling the texture
        // offset below changes only this instance's materials.
        LeftImage.material = new Material(LeftImage.material.shader);
        RightImage.material = new Material(RightImage.material.shader);
    }

    private void SetFillPercentageForSides(float fillPercentage)
    {
        FillPercentage = fillPercentage;
        _leftSidePercentage = FillPercentage;
    }

    void Update()
    {
        // The inspector debug toggles feed the same paths as the static calls.
        if(ResetForKickOffDebug)
        {
            _resetForKickOff = true;
        }
        if (DebugStart && !_shouldAnimate)
        {
            StartLiveArrowVisualization();
        }

        if(_resetForKickOff)
        {
            // A reset request is consumed only when no reset is running. Otherwise the flag stays
            // set and is handled once the current reset clears _resetRoutine.
            if(_resetRoutine == null)
            {
                _resetRoutine = this.StartCoroutine<int>(Reset());
                _resetForKickOff = false;
                ResetForKickOffDebug = false;
            }
        }

        if (_shouldAnimate)
        {
            if (!isShowing)
            {
                this.StartCoroutine<int>(Show());
            }

            // AnimatePressure ends after one pass, so a finished coroutine is replaced by a fresh
            // one that reads the action team again.
            if (_animationCoroutine == null)
            {
                _animationCoroutine = this.StartCoroutine<int>(AnimatePressure());
            }

            if(_animationCoroutine != null)
            {
                if (_animationCoroutine.Finished)
                {
                    _animationCoroutine = this.StartCoroutine<int>(AnimatePressure());
                }
            }

            AnimateTexture();
        }
        else
        {
            // Hiding is skipped while a reset runs, because Reset clears the animate flag but
            // plays its own hide and show.
            if(_resetRoutine == null)
            {
                if(isShowing)
                {
                    this.StartCoroutine<int>(Hide());
                }
            }
        }
    }

    private void AnimateTexture()
    {
        // The x offset moves 0.25 per second, with the left and right sides going in opposite
        // directions; for example it reaches 1.0 after 4 s. The y offset is kept.
        var scrollFactor = Time.time * 0.25f;

        LeftImage.material.SetTextureOffset("_MainTex", new Vector2(-scrollFactor, LeftImage.material.mainTextureOffset.y));
        RightImage.material.SetTextureOffset("_MainTex", new Vector2(scrollFactor, RightImage.material.mainTextureOffset.y));
    }

    IEnumerator Reset()
    {
        Debug.Log("Resetting");
        StopLiveArrowVisualization();

        // The running pressure animation is stopped and dropped, so Update starts a fresh one once
        // animating resumes.
        if (_animationCoroutine != null && _animationCoroutine.coroutine != null)
        {
            this.StopCoroutine<int>(_animationCoroutine);
            _animationCoroutine.Kill();
            _animationCoroutine = null;
        }

        yield return Hide();
        yield return Show();
        yield return new WaitForSeconds(0.5f);
        Debug.Log("ResetRoutine Finished");
        StartLiveArrowVisualization();
        // Cleared last, so until this reset is done Update neither starts another reset nor hides
        // the group.
        _resetRoutine = null;
    }

    IEnumerator AnimatePressure()
    {
        // Both sides are set back to full width, so only the alpha of their canvas groups decides
        // which side is seen.
        LeftSide.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, MaxWidth);
        RightSide.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, MaxWidth);

        // With no action team the coroutine ends at once, and Update restarts it on the next
        // frame.
        if (UpdateLiveFeed.Instance.ActionTeam != null)
        {
            var isHome = UpdateLiveFeed.Instance.ActionTeam.IsHomeTeam;
            pressure = isHome ? 100 : 0;

            // The home team shows the right side and the away team the left; text mode swaps this.
            // The side being hidden fades out before the other fades in, each over 1 s.
            if (isHome)
            {
                var matchEngineProcessor = SMUtils.Select<MatchEngineProcessor>();
                if (matchEngineProcessor.Owner.CacheContainer.IsTextModeActive)
                {
                    yield return GUIUtilities.FadeCanvasGroup(RightCanvasGroup.alpha, 0f, RightCanvasGroup, 1f);
                    yield return GUIUtilities.FadeCanvasGroup(LeftCanvasGroup.alpha, 1f, LeftCanvasGroup, 1f);
                }
                else
                {
                    yield return GUIUtilities.FadeCanvasGroup(LeftCanvasGroup.alpha, 0f, LeftCanvasGroup, 1f);
                    yield return GUIUtilities.FadeCanvasGroup(RightCanvasGroup.alpha, 1f, RightCanvasGroup, 1f);
                }
            }

            else
            {
                var matchEngineProcessor = SMUtils.Select<MatchEngineProcessor>();
                if (matchEngineProcessor.Owner.CacheContainer.IsTextModeActive)
                {
                    yield return GUIUtilities.FadeCanvasGroup(LeftCanvasGroup.alpha, 0f, LeftCanvasGroup, 1f);
                    yield return GUIUtilities.FadeCanvasGroup(RightCanvasGroup.alpha, 1f, RightCanvasGroup, 1f);
                }
                else
                {
                    yield return GUIUtilities.FadeCanvasGroup(RightCanvasGroup.alpha, 0f, RightCanvasGroup, 1f);
                    yield return GUIUtilities.FadeCanvasGroup(LeftCanvasGroup.alpha, 1f, LeftCanvasGroup, 1f);
                }
            }


            yield return null;

        }
    }

    /// <summary>
    /// Resizes two rects from their current widths to the target widths over the given duration,
    /// using smootherstep easing.
    /// </summary>
    IEnumerator AdjustSize(float toLeft, float toRight, RectTransform rectLeft, RectTransform rectRight,
        float duration)
    {
        var lerpTime = duration;
        float currentLerpTime = 0;

        var perc = 0f;

        var StartLeft = rectLeft.rect.width;
        var StartRight = rectRight.rect.width;

        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            // Clamping the time makes the last frame land exactly on the target widths; a duration
            // of 0 skips the loop and leaves the widths unchanged.
            currentLerpTime = currentLerpTime > lerpTime ? lerpTime : currentLerpTime;
            perc = currentLerpTime / lerpTime;
            // Smootherstep 6p^5 - 15p^4 + 10p^3 has zero slope at both ends: p = 0.5 gives 0.5,
            // and p = 0.25 gives about 0.104.
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);

            rectLeft.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Lerp(StartLeft, toLeft, perc));
            rectRight.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                Mathf.Lerp(StartRight, toRight, perc));
            yield return null;
        }
    }
}
