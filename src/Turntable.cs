/*
 * Swings its own transform around a pivot about the world up axis in a coroutine, either in full
 * turns or back and forth. Each frame restores the starting pose and applies an absolute angle
 * read from the mode's curve, so no rotation error builds up. Progress speeds up along a startup
 * curve, and stopping is either immediate or at the end of the current turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turntable : MonoBehaviour
{
    public enum TurntableMode { Orbit, Panning}

    [SerializeField] private TurntableMode _currentMode;
    [SerializeField] private AnimationCurve _startUpThrottling = new AnimationCurve( new Keyframe(0,0), new Keyframe(1,1));
    [SerializeField] private float _startUpDuration = 1.0f;
    [SerializeField] private float _amplitudeFactor = 1.0f;
    [SerializeField] private float _singleTurnDuration = 10.0f;
    public float SingleTurnDuration
    {
        get
        {
            return _singleTurnDuration;
        }

        set
        {
            _singleTurnDuration = value;
        }
    }

    private Dictionary<TurntableMode, AnimationCurve> _animationCurveLookUp = new Dictionary<TurntableMode, AnimationCurve>();
    private bool _stopTurntable;
    private bool _stopTurntableAfterCurrentTurn;

    private Coroutine _animationCoroutine;

    public bool IsRunning { get; private set; }

    private void Awake()
    {
        // Linear from 0 to 1, giving one full turn of 360 degrees times the amplitude per cycle.
        AnimationCurve orbitCurve = new AnimationCurve(new Keyframe(0,0,1,1), new Keyframe(1,1,1,1));

        _animationCurveLookUp.Add(TurntableMode.Orbit, orbitCurve);


        // Zero at both ends and in the middle, with tangents swinging it to one side in the first
        // half and to the other in the second.
        AnimationCurve panningCurve = new AnimationCurve(new Keyframe(0,0,1,1), new Keyframe(.5f,0,-1,-1), new Keyframe(1,0,1, 1));
        _animationCurveLookUp.Add(TurntableMode.Panning, panningCurve);
    }

    public void StartTurntable()
    {
        StartTurntable(_currentMode);
    }

    public void StartTurntable(TurntableMode mode)
    {
        // Pivots on the point the forward ray hits; with no hit, nothing starts.
        if(Physics.Raycast(transform.position, transform.forward, out RaycastHit hit))
        {
            StartTurntable(hit.point, mode);
        }
    }
    public void StartTurntable(Vector3 pivot)
    {
        StartTurntable(pivot, _currentMode);
    }

    public void StartTurntable(Vector3 pivot, TurntableMode mode)
    {
        if (_animationCoroutine != null)
        {
            StopCoroutine(_animationCoroutine);
        }
        _currentMode = mode;
        _stopTurntable = false;
        _stopTurntableAfterCurrentTurn = false;
        _animationCoroutine = StartCoroutine(PerformAnimation(pivot));
    }

    public void StopTurntable(bool finishCurrentTurn = false)
    {
        // Immediate stop and stop-after-turn are opposite flags read by the running loop.
        _stopTurntable = !finishCurrentTurn;
        _stopTurntableAfterCurrentTurn = finishCurrentTurn;
    }

    private IEnumerator PerformAnimation(Vector3 pivot)
    {
        IsRunning = true;
        float transitionProgress = 0;
        float passedTime = 0;
        Vector3 initialPosition = transform.position;
        Quaternion initialRotation = transform.rotation;

        while (!_stopTurntable)
        {
            transform.position = initialPosition;
            transform.rotation = initialRotation;

            transform.RotateAround(pivot, Vector3.up, _animationCurveLookUp[_currentMode].Evaluate(transitionProgress) * 360.0f * _amplitudeFactor);
            passedTime += Time.deltaTime;
            if(passedTime < _startUpDuration)
            {
                float throttling = _startUpThrottling.Evaluate(passedTime / _startUpDuration);
            }
            // Example: with the default throttling after startup, a 10-second turn and 0.02-second
            // frames advance progress by 0.002 per frame.
            transitionProgress += Time.deltaTime/ _singleTurnDuration * _startUpThrottling.Evaluate(passedTime / _startUpDuration);
            // Becomes true only when a finish-turn stop was requested and progress reached 1 this
            // frame.
            _stopTurntable = _stopTurntableAfterCurrentTurn && transitionProgress >= 1;
            transitionProgress %= 1;
            yield return new WaitForEndOfFrame();
        }
        // The flags are reset so a later start begins clean.
        _stopTurntable = false;
        _stopTurntableAfterCurrentTurn = false;
        IsRunning = false;
    }
}
