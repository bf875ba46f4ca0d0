/*
 * Animates a RectTransform's sizeDelta between StartSize and EndSize along followCurve, and
 * optionally fades a CanvasGroup alongside it. Blend-in and blend-out each stop any running
 * animation first. GetDuration lets callers time their own follow-up work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIAnim_TransformTo : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGrp;
    public Vector2 StartSize;
    public Vector2 EndSize;
    [SerializeField] private AnimationCurve followCurve;

    [SerializeField] private float duration;
    private Coroutine activeAnimation;
    private RectTransform rect;

    private void Awake()
    {
        Debug.Log("AWAKE");
        // Caches the RectTransform in Awake, so the animation coroutines need Awake to have run
        // before they start.
        rect = transform.GetComponent<RectTransform>();
    }

    public void StartBlendInAnimation()
    {
        if (activeAnimation != null)
        {
            StopCoroutine(activeAnimation);
        }
        // The animation always restarts from StartSize, not from the current size, so interrupting
        // a blend-out makes the size jump.
        activeAnimation = StartCoroutine(AnimScaleTo(StartSize, EndSize, 0, 1, duration));
    }

    public void StartBlendOutAnimation()
    {
        if (activeAnimation != null)
        {
            StopCoroutine(activeAnimation);
        }
        activeAnimation = StartCoroutine(AnimScaleTo(EndSize, StartSize, 1, 0, duration));
    }

    private IEnumerator AnimScaleTo(Vector2 start, Vector2 end, int alphaStartValue, int alphaEndValue, float duration)
    {
        float time = 0;

        // With a duration of zero or less, the loop body never runs and nothing changes.
        while (time < duration)
        {
            time += Time.deltaTime;
            // relTime is not clamped and can slightly exceed 1 on the last step. Mathf.Lerp clamps
            // the alpha, while the size takes whatever the curve returns there, passed through
            // LerpUnclamped.
            float relTime = (1f / duration) * time;

            rect.sizeDelta = Vector2.LerpUnclamped(start, end, followCurve.Evaluate(relTime));
            if (canvasGrp != null)
            {
                canvasGrp.alpha = Mathf.Lerp(alphaStartValue, alphaEndValue, relTime);
            }

            yield return new WaitForEndOfFrame();
        }

        // Cleared only on normal completion. A stopped coroutine leaves the old handle, which the
        // next StopCoroutine call handles harmlessly.
        activeAnimation = null;
    }

    public float GetDuration()
    {
        return duration;
    }
}
