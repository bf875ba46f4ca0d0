using UnityEngine;

[RequireComponent(typeof(TransitionPerformer))]
[RequireComponent(typeof(Turntable))]
public class CameraMovementPerformer : MonoBehaviour
{
    [SerializeField]
    private bool NoRotation = false;

    private TransitionPerformer _thisTransitionPerformer;
    private Turntable _thisTurntable;

    private Vector3? _turntablePivot;
    private Vector3 _lastTargetPosition;
    private Quaternion _lastTargetRotation;

    private void Awake()
    {
        // Caching
        _thisTransitionPerformer = GetComponent<TransitionPerformer>();
        _thisTurntable = GetComponent<Turntable>();

        // Enable turntable.
        if (!NoRotation)
        {
            // With NoRotation set, the turntable never starts, either here or in Update.
            _thisTurntable.StartTurntable();
        }

        // Remember current transform as last target
        _lastTargetPosition = transform.position;
        _lastTargetRotation = transform.rotation;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Always run turntable if nothing is running
        if (!_thisTurntable.IsRunning && !_thisTransitionPerformer.IsRunning && !NoRotation)
        {
            if (_turntablePivot != null)
            {
                _thisTurntable.StartTurntable(_turntablePivot.Value);
            }
            else
            {
                _thisTurntable.StartTurntable();
            }
        }
    }

    /// <summary>
    /// Transitions to target position and rotation.
    /// </summary>
    /// <param name="target">A transform to take position and rotation from.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Transform target, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(target.position, target.rotation, null, null, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation along the designated turntable pivot, at default transition duration.
    /// </summary>
    /// <param name="target">A transform to take position and rotation from.</param>
    /// <param name="turntablePivot">Turntable pivot.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Transform target, Vector3 turntablePivot, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(target.position, target.rotation, turntablePivot, null, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation within the designated duration.
    /// </summary>
    /// <param name="target">A transform to take position and rotation from.</param>
    /// <param name="duration">Transition duration.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Transform target, float duration, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(target.position, target.rotation, null, duration, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation along the designated turntable pivot, within the designated duration.
    /// </summary>
    /// <param name="target">A transform to take position and rotation from.</param>
    /// <param name="turntablePivot">Turntable pivot.</param>
    /// <param name="duration">Transition duration.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Transform target, Vector3 turntablePivot, float duration, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(target.position, target.rotation, turntablePivot, duration, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation, at default transition duration.
    /// </summary>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="targetRotation">Target rotation.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Vector3 targetPosition, Quaternion targetRotation, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(targetPosition, targetRotation, null, null, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation along the designated turntable pivot, at default transition duration.
    /// </summary>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="targetRotation">Target rotation.</param>
    /// <param name="turntablePivot">Turntable pivot.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Vector3 targetPosition, Quaternion targetRotation, Vector3 turntablePivot, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(targetPosition, targetRotation, turntablePivot, null, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation within the designated duration.
    /// </summary>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="targetRotation">Target rotation.</param>
    /// <param name="duration">Transition duration.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Vector3 targetPosition, Quaternion targetRotation, float duration, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(targetPosition, targetRotation, null, duration, ignoreIdenticalTarget);
    }

    /// <summary>
    /// Transitions to target position and rotation along the designated turntable pivot, within the designated duration.
    /// </summary>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="targetRotation">Target rotation.</param>
    /// <param name="turntablePivot">Turntable pivot.</param>
    /// <param name="duration">Transition duration.</param>
    /// <param name="ignoreIdenticalTarget">If this flag is true, does not make a transition if the new target is identical with the last one.</param>
    public void MoveTo(Vector3 targetPosition, Quaternion targetRotation, Vector3 turntablePivot, float duration, bool ignoreIdenticalTarget = true)
    {
        PrivateMoveTo(targetPosition, targetRotation, turntablePivot, duration, ignoreIdenticalTarget);
    }

    /// <summary>
    /// A helper method that does the actual job of "MoveTo" method group.
    /// </summary>
    private void PrivateMoveTo(Vector3 targetPosition, Quaternion targetRotation, Vector3? turntablePivot, float? duration, bool ignoreIdenticalTarget)
    {
        // Enter the scope only if we don't have an identical target an the one before or forcing flag is set
        if (!ignoreIdenticalTarget || !IsNewTargetIdenticalWithLastTarget(targetPosition, targetRotation))
        {
            // Set turntable pivot at first place
            _turntablePivot = turntablePivot;

            // Stop turntable
            if (_thisTurntable.IsRunning)
            {
                // The turntable is stopped first so it cannot fight the transition over the
                // transform.
                _thisTurntable.StopTurntable(false);
            }

            // Store target as last target
            _lastTargetPosition = targetPosition;
            _lastTargetRotation = targetRotation;

            // Launch transition
            if (duration != null)
            {
                _thisTransitionPerformer.MoveTo(targetPosition, targetRotation, duration.Value);
            }
            else
            {
                _thisTransitionPerformer.MoveTo(targetPosition, targetRotation);
            }
        }
    }

    private bool IsNewTargetIdenticalWithLastTarget(Vector3 newTargetPosition, Quaternion newTargetRotation)
    {
        return _lastTargetPosition == newTargetPosition && _lastTargetRotation == newTargetRotation;
    }
}
