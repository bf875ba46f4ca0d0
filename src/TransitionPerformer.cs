/*
 * Moves and turns its own transform to a target over time in a coroutine, following separate
 * curves for distance and rotation and pulling back along the view direction mid-way to zoom out.
 * A new MoveTo stops any running transition and starts from wherever the transform is now.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionPerformer : MonoBehaviour
{
    [SerializeField] private float duration = 2.0f;
    [SerializeField] private AnimationCurve distanceOverTime = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
    [SerializeField] private AnimationCurve rotationOverTime = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));

    /// <summary>
    /// Zoom-out distance per unit of travel; at 0.25, a 20-unit move backs off 5 units at the
    /// curve's peak.
    /// </summary>
    [SerializeField] private float DistanceToZoomFactor = .25f;

    protected float zoomOutFactor = 1.0f;
    /// <summary>
    /// Rises from 0 to 1 at the midpoint and falls back to 0, so the pull-back vanishes at both
    /// ends.
    /// </summary>
    [SerializeField] private AnimationCurve zoomOutOverTime = new AnimationCurve(new Keyframe(0,0), new Keyframe(.5f,1), new Keyframe(1,0));

    private Coroutine animationCoroutine;

    public float ZoomOutFactor
    {
        get
        {
            return zoomOutFactor;
        }

        set
        {
            zoomOutFactor = value;
        }
    }

    public bool IsRunning { get; private set; }

    public void MoveTo(Transform target)
    {
        MoveTo(target.position, target.rotation, duration);
    }
    public void MoveTo(Transform target, float durationOverride)
    {
        MoveTo(target.position, target.rotation, durationOverride);
    }
    public void MoveTo(Vector3 targetPosition, Quaternion targetRotation)
    {
        MoveTo(targetPosition, targetRotation, duration);
    }
    public void MoveTo(Vector3 targetPosition, Quaternion targetRotation, float durationOverride)
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
        }

        animationCoroutine = StartCoroutine(PerformTransition(targetPosition, targetRotation, durationOverride));
    }

    private IEnumerator PerformTransition(Vector3 targetPosition, Quaternion targetRotation, float durationOverride)
    {
        IsRunning = true;
        // Measured once at the start, so the size of the pull-back stays fixed for the whole move.
        float zoomOutBasedOnDistance = Vector3.Distance(transform.position, targetPosition) * DistanceToZoomFactor;
        Vector3 startPosition = transform.position;
        Quaternion startRotation = transform.rotation;
        float transitionProgress = 0;

        // A zero or negative duration skips the loop and jumps straight to the target.
        if (durationOverride > 0)
        {
            while (transitionProgress < 1)
            {
                Vector3 lerpedPosition = Vector3.Lerp(startPosition, targetPosition, distanceOverTime.Evaluate(transitionProgress));
                // Rotation is set before position because the pull-back uses the new forward
                // direction.
                transform.rotation = Quaternion.Lerp(startRotation, targetRotation, rotationOverTime.Evaluate(transitionProgress));
                float zoomOutFactorValue = zoomOutOverTime.Evaluate(transitionProgress);

                transform.position = lerpedPosition - transform.forward * zoomOutBasedOnDistance * zoomOutFactor * zoomOutFactorValue;

                transitionProgress += Time.deltaTime / durationOverride;
                yield return new WaitForEndOfFrame();
            }
        }

        // The final snap removes any overshoot from the last step and the remaining zoom offset.
        transform.position = targetPosition;
        transform.rotation = targetRotation;

        IsRunning = false;

    }

}
