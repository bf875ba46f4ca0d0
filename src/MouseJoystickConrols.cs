using UnityEngine;

/// <summary>
/// Turns a held mouse button into a virtual joystick. Pressing places the control circle at the
/// cursor, dragging sets InputValue as a direction of length at most 1, and releasing hides the
/// circle and shows the cursor again.
/// </summary>
public class MouseJoystickConrols : MonoBehaviour {

    [Header("Usage Settings:")]
    [SerializeField] private int _mouseButton = 1; // 0 == left button, 1 == right button, 2 == middle button
    [SerializeField] private bool _hideMouseCursor = true;

    [Header("Radius Settings:")]
    [SerializeField] private int _radiusInPixels = 50;
    [SerializeField] private int _deadZoneRadiusInPixels = 5;

    [Range(0, 1)] // inspector allows the value to only be between 0-1
    [Tooltip("This is only used when the override option is ticked")]
    [SerializeField] private float _deadZoneOverrideInPercent = 0.1f;

    [SerializeField] private Camera _mainCamera;
    [SerializeField] private RectTransform _controlElementCircle;
    [SerializeField] private RectTransform _arrow;
    [SerializeField] private bool _isUsingUICanvas;


    [Header("Radius Override Settings:")]
    [Tooltip("Ticking this option will override...\n1) ... RadiusInPixels with the ControlElementCircle's radius and" +
             "\n2) ... DeadZoneRadiusInPixels with the DeadZoneOverrideInPercent"
    )] 
    [SerializeField] private bool _isOverridingRadiusWithControlElementCircle;

    public Vector2 InputValue { get; private set; }
    public bool IsInputActive { get; private set; } // like pressing a button (only important for the toggle mode)

    private bool _isMouseInDeadZone = true;


    private void OnEnable() {
        if (_mainCamera == null) {
            _mainCamera = Camera.main;
        }

        // The circle stays hidden until the button is pressed, so it never shows at an old
        // position.
        _controlElementCircle.gameObject.SetActive(false);
    }


    // Note: For better accuracy during I/O input, FixedUpdate() could be used, but the lag() is negligible so Update() is used instead
    private void Update() {
        if (Input.GetMouseButtonDown(_mouseButton)) {
            IsInputActive = true;
            _controlElementCircle.gameObject.SetActive(true);
            // The circle is centred where the press happened, and every later offset is measured
            // from this point.
            _controlElementCircle.position = GetMousePositionFromCorrectCanvas();

            Cursor.visible = !_hideMouseCursor;
        }

        if (Input.GetMouseButtonUp(_mouseButton)) {
            IsInputActive = false;
            _controlElementCircle.gameObject.SetActive(false);
            Cursor.visible = true;
        }

        if (Input.GetMouseButton(_mouseButton)) {
            Vector3 worldMouseOffset = GetMousePositionFromCorrectCanvas() - _controlElementCircle.position;
            // Pointing the circle's up axis at the cursor rotates any child arrow along with it.
            _controlElementCircle.up = worldMouseOffset; // (eg used to rotate arrow for virtual joystick)

            if (_isOverridingRadiusWithControlElementCircle) {
                SetInputValueBasedOnControlCircleRadius(worldMouseOffset);

                // InputValue is already scaled to the circle radius here, so the dead zone is a
                // fraction of it. For example, 0.1 makes the inner 10% of the radius dead.
                bool isInDeadZone = InputValue.sqrMagnitude <= _deadZoneOverrideInPercent * _deadZoneOverrideInPercent;
                _isMouseInDeadZone = isInDeadZone;
            }
            else {
                // Max() prevents the InputValue from going over 1 when outside the radius
                InputValue = worldMouseOffset / Mathf.Max(_radiusInPixels, worldMouseOffset.magnitude);

                // Comparing squared lengths avoids a square root. With a dead zone of 5 pixels,
                // any offset whose sqrMagnitude is 25 or less counts as dead.
                bool isInDeadZone = worldMouseOffset.sqrMagnitude <= _deadZoneRadiusInPixels * _deadZoneRadiusInPixels;
                _isMouseInDeadZone = isInDeadZone;
            }


            // Inside the dead zone the output is forced to zero, so small jitter around the press
            // point gives no input.
            if (_isMouseInDeadZone) {
                InputValue = Vector2.zero;
            }


            // show/hide the arrow if mouse is inside/outside the deadzone
            if (_arrow.gameObject.activeSelf == _isMouseInDeadZone) {
                _arrow.gameObject.SetActive(!_isMouseInDeadZone);
            }
        }
    }

    // note: this is not how it should be to work with TransformVector correctly, but it works somehow :)
    private void SetInputValueBasedOnControlCircleRadius(Vector3 worldMouseOffset) {
        Vector3 localOffsetInsideCircle = transform.InverseTransformVector(worldMouseOffset); // converting world offset to local offset
        // The radius is half the rect height times the local y scale. For example, a height of 200
        // with a scale of 0.5 gives 50.
        float circleRadiusInLocalSpace = 0.5f * _controlElementCircle.rect.size.y * _controlElementCircle.localScale.y;
        // Dividing by the larger of the radius and the distance caps the length at 1. With a
        // radius of 50, an offset of 25 gives 0.5 and an offset of 100 gives 1.
        InputValue = localOffsetInsideCircle / Mathf.Max(circleRadiusInLocalSpace, localOffsetInsideCircle.magnitude);
    }

    /// <summary>
    /// With a UI canvas the screen position is used as it is. Otherwise it is projected into world
    /// space 100 units in front of the camera.
    /// </summary>
    private Vector3 GetMousePositionFromCorrectCanvas() {
        return _isUsingUICanvas
            ? new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100) // 100 is the z of my canvas for better/correct rotation
            : _mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }
}
