/*
 * Coroutine that moves, rotates and scales a transform from the given start values to the target
 * values over a duration. An optional animation curve reshapes the progress, and a callback runs
 * at the end.
 */
using System;
using System.Collections;
using UnityEngine;

public static class TransformInterpolationCoroutine
{
    public static IEnumerator InterpolationCoroutine(Transform interpolationTransform, float interpolationDuration,
        AnimationCurve animationCurve, System.Action onEndCallback, Vector3 startPosition, Quaternion startRotation,
        Vector3 startLocalScale, Vector3 targetPosition, Quaternion targetRotation, Vector3 targetLocalScale)
    {
        float timer = 0;
        // Progress is elapsed time over duration, so 0.5 s into a 2 s run gives 0.25 before the
        // curve. The last step can exceed 1, which Lerp clamps. A duration of zero or less skips
        // the loop and sets the targets at once.
        while (timer < interpolationDuration)
        {
            timer += Time.deltaTime;
            float progress = timer / interpolationDuration;
            if (animationCurve != null)
            {
                progress = animationCurve.Evaluate(progress);
            }
            interpolationTransform.position = Vector3.Lerp(startPosition, targetPosition, progress);
            interpolationTransform.rotation = Quaternion.Lerp(startRotation, targetRotation, progress);
            interpolationTransform.localScale = Vector3.Lerp(startLocalScale, targetLocalScale, progress);
            // Steps once per frame, after that frame has rendered.
            yield return new WaitForEndOfFrame();
        }

        // Ensure that target values are set in the end
        interpolationTransform.position = targetPosition;
        interpolationTransform.rotation = targetRotation;
        interpolationTransform.localScale = targetLocalScale;

        if (onEndCallback != null)
        {
            onEndCallback();
        }
    }
}
