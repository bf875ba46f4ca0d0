/*
 * Moves the world map camera in its parent's local space from mouse and joystick input. Each
 * Update raycasts the mouse onto the "WorldMap" layer and checks that the pointer is inside the
 * camera's viewport and not over a graphic of the UI canvas. It then builds one new position from
 * three steps in order: scroll or right-button zoom toward the hit point with z kept between
 * _minZDistance and the start z, joystick panning scaled by zoom level, and dragging by the shift
 * of the hit point since the press. Last, x and y are clamped to borders that grow as the camera
 * moves in from its start z, and the position is written once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;


public class WorldMapJoystickCameraControl: MonoBehaviour
{
    [SerializeField] Camera _mapCamera;
    [SerializeField] Canvas _uiCanvas;

    [SerializeField]
    AnimationCurve _moveSpeedModifier = new AnimationCurve(new Keyframe(0,0,1,1), new Keyframe(1,1,1,1));

    [Space]
    [Header("Joystick Controls")]
    [SerializeField]
    bool _isJoystickControlEnabled;

    [SerializeField]
    MouseJoystickConrols _joystickControls;

    [SerializeField]
    Texture2D _cursorDragTexture;

    [Space]
    [Header("Drag Controls")]
    [SerializeField]
    bool _isDragControlEnabled = true;

    [HideInInspector]
    public bool MapIsBeingDragged;

    [Space]
    [Header("Zoom")]
    [SerializeField] float _zoomSpeedFactor = 5;
    [SerializeField] float _zoomedInMoveSpeedFactor = 5;
    [SerializeField] float _zoomedOutMoveSpeedFactor = 50;
    [Space]
    [SerializeField] float _minZDistance = 3;
    float _maxZDistance;
    Vector3 _cameraStartPosition;
    [Space]
    [SerializeField] float _upperBorder = 10;
    [SerializeField] float _lowerBorder = -10;
    [SerializeField] float _rightBorder = 10;
    [SerializeField] float _leftBorder = -10;

    [SerializeField]
    Texture2D _cursorDefaultTexture;

    /// <summary>
    /// Scroll input accumulates here and is halved every zooming frame, so a scroll tick eases out
    /// over several frames instead of jumping.
    /// </summary>
    float _carriedOverZoomAmount;

    bool _isMouseInCanvas;
    bool _isMouseOnOverlayUI;
    bool _isMouseInCanvasAndNotOnOverlayUI;
    bool _wasLastClickValidOnValidPosition;

    int _layer;
    bool _doesRayCastHit;
    RaycastHit _hitInfo;
    RaycastHit? _hitInfoOnMouseButtonDown;

    GraphicRaycaster _graphicRaycaster;
    EventSystem _eventSystem;
    PointerEventData _pointerEventData;


    void Awake()
    {
        _cameraStartPosition = _mapCamera.transform.localPosition;
        // The start z is the farthest the camera may go; zooming only moves it toward
        // _minZDistance.
        _maxZDistance = _cameraStartPosition.z;

        // Turns the layer index into a bit mask so the raycast hits only WorldMap colliders.
        _layer = 1 << LayerMask.NameToLayer("WorldMap");

        if (_uiCanvas == null)
        {
            _uiCanvas = GUIManager.Instance.RefLib.MainCanvas.GetComponent<Canvas>();
        }

        _graphicRaycaster = _uiCanvas.GetComponent<GraphicRaycaster>();
        _eventSystem = this.GetComponent<EventSystem>();
    }


    void Update()
    {
        _doesRayCastHit = Physics.Raycast(_mapCamera.ScreenPointToRay(Input.mousePosition), out _hitInfo, float.MaxValue, _layer);

        _isMouseOnOverlayUI = IsMouseOnOverlayUI();
        // The viewport corners (0,0) and (1,1) become pixel bounds; z is 0 on both sides, so only
        // x and y decide.
        _isMouseInCanvas =  LiesWithinBounds(Input.mousePosition, _mapCamera.ViewportToScreenPoint(new Vector3(0,0,0)), _mapCamera.ViewportToScreenPoint(new Vector3(1,1,0)) );
        _isMouseInCanvasAndNotOnOverlayUI = _isMouseInCanvas && !_isMouseOnOverlayUI;

        if (Input.GetMouseButtonDown(0))
        {
            // A press counts as a map click only if it starts inside the viewport and off the UI,
            // and it is cleared on release, so a drag begun over the UI never moves the map.
            _wasLastClickValidOnValidPosition = _isMouseInCanvasAndNotOnOverlayUI;
        }

        if ( !Input.GetMouseButton(0) )
        {
            _wasLastClickValidOnValidPosition = false;
        }


        Vector3 newMapCamPosition = _mapCamera.transform.localPosition;

        //zoom behaviour
        if (_doesRayCastHit && _isMouseInCanvasAndNotOnOverlayUI)
        {
            // Points from the camera toward the map point under the mouse, so scrolling zooms
            // toward the cursor.
            Vector3 newMapCamDir = (_mapCamera.transform.parent.InverseTransformPoint(_hitInfo.point) - newMapCamPosition).normalized;

            _carriedOverZoomAmount += Input.mouseScrollDelta.y * _zoomSpeedFactor * Time.deltaTime;

            //zoom out
            if(Input.GetMouseButton(1))
            {
                 // Holding the right button replaces the scroll zoom with a step back toward the
                 // start position whose size shrinks as z nears the start z.
                 newMapCamDir = (newMapCamPosition - _cameraStartPosition).normalized;
                _carriedOverZoomAmount = -(_maxZDistance + 0.1f) + newMapCamPosition.z;
            }

            // Example: one scroll adding 1 moves the camera 0.5 this frame, 0.25 the next and so
            // on.
            _carriedOverZoomAmount *= 0.5f;

            newMapCamPosition += newMapCamDir * _carriedOverZoomAmount;
            newMapCamPosition.z = Mathf.Clamp(newMapCamPosition.z, _minZDistance, _maxZDistance);
        }


        // A joystick drag already in progress stays enabled after the pointer leaves the map or
        // moves onto the UI.
        _joystickControls.enabled = _isJoystickControlEnabled && ( _isMouseInCanvasAndNotOnOverlayUI || _joystickControls.IsInputActive );


        //joystick behaviour
        if (_isJoystickControlEnabled && _joystickControls.IsInputActive)
        {
            Vector3 inputVec = new Vector3(-_joystickControls.InputValue.x, _joystickControls.InputValue.y,0);

            //speedup based on zoom level
            float zoomLevel = Mathf.Lerp(_zoomedInMoveSpeedFactor, _zoomedOutMoveSpeedFactor, (newMapCamPosition.z - _minZDistance)/ (_maxZDistance - _minZDistance));
            Vector3 directionMove = (inputVec * _moveSpeedModifier.Evaluate(inputVec.magnitude) * zoomLevel * Time.deltaTime);

            newMapCamPosition += directionMove;
        }


        //dragging behaviour
        if (_isDragControlEnabled && _doesRayCastHit)
        {
            // Reads mouse button 0, the same button that sets the click check above.
            bool isRMBPressed = Input.GetMouseButton(0);
            // On the first frame of a valid press the current hit point becomes the anchor and the
            // drag cursor is set with its hotspot at (10,10).
            if ( isRMBPressed && _wasLastClickValidOnValidPosition && _isMouseInCanvasAndNotOnOverlayUI && !_hitInfoOnMouseButtonDown.HasValue )
            {
                _hitInfoOnMouseButtonDown = _hitInfo;
                Cursor.SetCursor(_cursorDragTexture, new Vector2(10,10), CursorMode.Auto);
            }
            else if (isRMBPressed && _hitInfoOnMouseButtonDown.HasValue )
            {
                // The offset between the current hit point and the anchor moves the camera, with y
                // negated; the anchor stays fixed for the whole drag.
                Vector3 rayMovement = new Vector3(_hitInfo.point.x - _hitInfoOnMouseButtonDown.Value.point.x, -(_hitInfo.point.y - _hitInfoOnMouseButtonDown.Value.point.y), 0);

                // A press without movement gives a zero offset and leaves MapIsBeingDragged false.
                if (newMapCamPosition != newMapCamPosition + rayMovement)
                {
                    MapIsBeingDragged = true;
                }

                newMapCamPosition += rayMovement;
            }
            else
            {
                // The default cursor is restored only if a drag had started; this branch also ends
                // the drag once the button is released.
                if(_hitInfoOnMouseButtonDown.HasValue)
                {
                    Cursor.SetCursor(_cursorDefaultTexture, Vector2.zero, CursorMode.Auto);
                }

                _hitInfoOnMouseButtonDown = null;
                MapIsBeingDragged = false;
            }
        }


        // Example: with a start z of 20 and z = 10, t = 0.5, so x may range from the start x - 5
        // to the start x + 5 with the default borders; at the start z the borders collapse onto
        // the start position.
        float t = (_maxZDistance - newMapCamPosition.z)/ _maxZDistance;
        float clampedX = Mathf.Clamp(newMapCamPosition.x, _leftBorder  * t + _cameraStartPosition.x,  _rightBorder  * t + _cameraStartPosition.x);
        float clampedY = Mathf.Clamp(newMapCamPosition.y, _lowerBorder * t + _cameraStartPosition.y,  _upperBorder  * t + _cameraStartPosition.y);

        newMapCamPosition = new Vector3(clampedX, clampedY, newMapCamPosition.z);

        _mapCamera.transform.localPosition = newMapCamPosition;
    }


    bool IsMouseOnOverlayUI()
    {
        // True when any graphic of the canvas is under the mouse; this works by a fresh UI raycast
        // on every call.
        _pointerEventData = new PointerEventData(_eventSystem);
        _pointerEventData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        _graphicRaycaster.Raycast(_pointerEventData, results);

        return results.Count > 0;
    }


    bool LiesWithinBounds(Vector3 point, Vector3 lowerBound, Vector3 upperBound)
    {
        return  point.x >= lowerBound.x && point.y >= lowerBound.y && point.z >= lowerBound.z &&
                point.x <= upperBound.x && point.y <= upperBound.y && point.z <= upperBound.z;
    }


    /// <summary>
    /// Draws the mouse ray and lines from the camera to each border offset, then 100 units forward
    /// from each, to show the pan limits in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        //ray
        Gizmos.DrawLine(_hitInfo.point, _mapCamera.transform.position);

        //camera bounds
        Transform camTransform = _mapCamera.transform;

        Vector3 upperBound = camTransform.position + camTransform.parent.TransformVector(camTransform.up * _upperBorder);
        Vector3 lowerBound = camTransform.position + camTransform.parent.TransformVector(camTransform.up * _lowerBorder);

        Vector3 rightBound = camTransform.position + camTransform.parent.TransformVector(camTransform.right * _leftBorder);
        Vector3 leftBound  = camTransform.position + camTransform.parent.TransformVector(camTransform.right * _rightBorder);

        //up
        Gizmos.DrawLine(camTransform.position, upperBound);
        Gizmos.DrawLine(upperBound, upperBound + camTransform.forward * 100);
        //down
        Gizmos.DrawLine(camTransform.position, lowerBound);
        Gizmos.DrawLine(lowerBound, lowerBound + camTransform.forward * 100);
        //right
        Gizmos.DrawLine(camTransform.position, rightBound);
        Gizmos.DrawLine(rightBound, rightBound + camTransform.forward * 100);
        //left
        Gizmos.DrawLine(camTransform.position, leftBound);
        Gizmos.DrawLine(leftBound, leftBound + camTransform.forward * 100);
    }
}
