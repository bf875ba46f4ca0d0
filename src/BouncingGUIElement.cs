/*
 * Bounces a UI element along a direction in a loop. Each cycle plays a fixed number of parabolic
 * hops whose heights and durations shrink by the factor one minus damping, and the durations are
 * scaled so the hops fill the total bounce duration. The element then rests at its start position
 * for the pause, and the cycle restarts. Update advances a timer, the current hop index and that
 * hop's start time, and uses the two helpers to size and shape the current hop.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class BouncingGUIElement : MonoBehaviour
{
    [Header("Bounce Parameters")]
    [SerializeField] private Vector3 _bounceDirection = Vector3.up;
    [SerializeField] private float _firstBounceHeight = 10f;
    [Range(0f, 1f)]
    [SerializeField] private float _dampingFactor = 0.4f;
    [Range(0f, 10f)]
    [SerializeField] private int _bounceCount = 5;

    [Header("Duration Parameters")]
    [SerializeField] private float _allBouncesDuration = 3f;
    [SerializeField] private float _pauseDuration = 1f;


    RectTransform _thisRectTransform;
    Vector3 _startPosition;
    float _timer;
    int _bounceCounter;
    float _currentBounceStartTime;

    float invertedDampingFactor => 1f - _dampingFactor;



    void Start()
    {
        _thisRectTransform = GetComponent<RectTransform>();
        // The world position is captured once, and every frame offsets from it, so while this runs
        // it overrides any later move of the element.
        _startPosition = _thisRectTransform.position;
        _timer = 0f;
        _bounceCounter = 0;
        _currentBounceStartTime = 0f;
    }


    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer < _allBouncesDuration)
        {
            var currentBounceDuration = GetSingleBounceDuration(_bounceCounter, _bounceCount, invertedDampingFactor, _allBouncesDuration);
            // Once the timer passes the current hop's end, move on to the next hop; its start time
            // is the sum of all earlier hop durations.
            if (_timer > _currentBounceStartTime + currentBounceDuration)
            {
                _currentBounceStartTime += currentBounceDuration;
                _bounceCounter++;
                currentBounceDuration = GetSingleBounceDuration(_bounceCounter, _bounceCount, invertedDampingFactor, _allBouncesDuration);
            }
            var tBounceTime = (_timer - _currentBounceStartTime) / currentBounceDuration;
            // Hop n peaks at firstHeight * (1 - damping)^n, so with height 10 and damping 0.4 the
            // hops reach 10, 6, 3.6 and so on.
            _thisRectTransform.position = _startPosition + _bounceDirection.normalized * BounceLerp(_firstBounceHeight * Mathf.Pow(invertedDampingFactor, _bounceCounter), tBounceTime);
        }
        else if (_timer <= _allBouncesDuration + _pauseDuration)
        {
            _thisRectTransform.position = _startPosition;
        }
        else
        {
            // Clearing all three values restarts the cycle from the first hop.
            _timer = 0f;
            _bounceCounter = 0;
            _currentBounceStartTime = 0f;
        }
    }

    float GetSingleBounceDuration(int currentIterationIndex, int totalIterationCount, float invertedDampingFactor, float allBouncesDuration)
    {
        // Durations form a geometric series. With damping 0.4 and 5 hops the divisor is
        // 1+0.6+0.36+0.216+0.1296 = 2.3056, so over 3 s the first hop lasts about 1.30 s and the
        // second about 0.78 s, and all five sum to 3 s.
        float divisor = 0f;
        for (int i = 0; i < totalIterationCount; i++)
        {
            divisor += Mathf.Pow(invertedDampingFactor, i);
        }

        float value = allBouncesDuration / divisor;

        return value * Mathf.Pow(invertedDampingFactor, currentIterationIndex);
    }

    /// <summary>
    /// Maps t in 0..1 to a downward parabola that is 0 at both ends and maxHeight at t = 0.5; for
    /// example t = 0.25 becomes -0.5 and gives 0.75 * maxHeight.
    /// </summary>
    float BounceLerp(float maxHeight, float t)
    {
        //Range between -1 and 1 needed for Power 2 Function
        t = 2f*t - 1f; 

        //Power 2 Function
        return (-(t*t) + 1f) * maxHeight;       
    }
}
