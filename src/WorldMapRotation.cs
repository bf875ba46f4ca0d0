/*
 * Turns the world map between a ring of stop transforms on mouse scroll: scrolling up picks the
 * previous stop and scrolling down the next, wrapping at both ends. While a stop is set, each
 * frame turns the map's forward toward that stop at the current speed, brakes inside
 * _breakStartAngle and ends the turn within _targetReachedAngle degrees. Scrolling again is
 * ignored until the turn ends, and ToggleWorldMapRotationStatus pauses all of it.
 */
using UnityEngine;

public class WorldMapRotation : MonoBehaviour
{
    [SerializeField]
    private Transform _worldMap;
    [SerializeField, Range(.1f, 5f)]
    private float _maxRotationSpeed = 1.5f;
    [SerializeField, Range(.1f, 5f)]
    private float _minRotationSpeed = .1f;
    [SerializeField, Range(90, 0)]
    private float _breakStartAngle = 25;
    [SerializeField, Range(0, 10)]
    private float _breakStrength = 1.5f;
    private float _targetReachedAngle = 5;

    [SerializeField]
    private Transform[] _MapRotationStops = new Transform[5];
    [Header("Stops")]
    [SerializeField]
    private Transform _startPosition;

    /// <summary>
    /// Starts at -1, so the first scroll down goes to stop 0 and the first scroll up to the last
    /// stop.
    /// </summary>
    private int _nextStop = -1;
    private Transform _currentStop;
    private bool _isRotationActive = true;
    private Vector3 _targetDir;

    private float _currentRotationSpeed;
    private bool _nextStopSet = false;

    public bool MapisRotating { get { return _nextStopSet; } }


    // Start is called before the first frame update
    void Start()
    {
        _currentRotationSpeed = _maxRotationSpeed;

        // A maximum step of 100 radians is more than a full turn, so the map faces the start
        // position at once.
        _worldMap.rotation = Quaternion.LookRotation(Vector3.RotateTowards(_worldMap.forward, (_startPosition.position - _worldMap.position).normalized, 100, 100));
    }




    // Update is called once per frame
    void Update()
    {
        if (_isRotationActive)
        {

            if (Input.mouseScrollDelta.y > 0 && !_nextStopSet)
            {
                _currentStop = CalcNextStop(-1);
                _targetDir = _currentStop.position - _worldMap.position;
                _currentRotationSpeed = _maxRotationSpeed;
            }
            if (Input.mouseScrollDelta.y < 0 && !_nextStopSet)
            {
                _currentStop = CalcNextStop(1);
                _targetDir = _currentStop.position - _worldMap.position;
                _currentRotationSpeed = _maxRotationSpeed;
            }

            if (_nextStopSet)
            {
                //break at the end
                Vector3 targetDirNormalized = (_currentStop.position - _worldMap.position).normalized;
                // Unsigned angle in degrees between the map's forward and the stop, used both for
                // braking and for ending the turn.
                float angle = Mathf.Abs(Vector3.SignedAngle(_worldMap.forward, targetDirNormalized, _worldMap.up));
                if (angle < _breakStartAngle)
                {
                    // The dot product nears 1 close to the target; with a strength of 1.5 and
                    // frames of 0.02 s the speed falls by about 0.03 each frame, never below the
                    // minimum.
                    _currentRotationSpeed -= Vector3.Dot(targetDirNormalized, _worldMap.forward) * _breakStrength * Time.deltaTime;
                    _currentRotationSpeed = Mathf.Clamp(_currentRotationSpeed, _minRotationSpeed, _maxRotationSpeed);
                }

                if (angle <= _targetReachedAngle)
                {
                    // The rotation below still runs in this frame, so the map takes one last step
                    // before stopping within about 5 degrees.
                    _nextStopSet = false;
                }

                // The speed is a turning rate in radians per second, and a magnitude change of 0
                // keeps the forward a unit vector.
                Vector3 newForward = Vector3.RotateTowards(_worldMap.forward, targetDirNormalized, _currentRotationSpeed * Time.deltaTime, 0.0f);
                _worldMap.rotation = Quaternion.LookRotation(newForward);
            }
        }
    }




    public void ToggleWorldMapRotationStatus(bool status)
    {
        _isRotationActive = status;
    }


    /// <summary>
    /// Example with 5 stops: from index 4, +1 gives 5 and wraps to 0; from 0, -1 gives -1 and wraps
    /// to 4.
    /// </summary>
    private Transform CalcNextStop(int _direction)
    {
        _nextStop += _direction;

        if (_nextStop > _MapRotationStops.Length - 1)
        {
            _nextStop = 0;
        }

        if (_nextStop < 0)
        {
            _nextStop = _MapRotationStops.Length - 1;
        }

        _nextStopSet = true;
        return _MapRotationStops[_nextStop];
    }
}
