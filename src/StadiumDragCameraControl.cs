/*
 * Moves a map camera in its parent's local space every frame. It zooms with the mouse wheel toward
 * the point under the cursor, pans with an optional joystick, and pans by click-and-hold dragging,
 * then clamps the camera to borders around a start position and to a minimum world height. Update
 * raycasts the "WorldMap" layer to find the cursor point and checks that the cursor is inside the
 * camera viewport and not over "UI" or "ManagerBureau" layer elements. A StadiumTrigger
 * instantiated in Awake provides a dictionary from trigger colliders to upgradable items: hovering
 * shows a localized tooltip, and a short click opens the matching configurator. The zoom, joystick
 * and drag steps all add to one working position, tmpPosition, which is written to the camera only
 * in the final clamping step.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using StadiumSpace;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StadiumDragCameraControl : MonoBehaviour
{
	#region Editor

	/// <summary>
	/// Maps the joystick input magnitude to a speed multiplier. The default curve is linear, so an
	/// input of 0.5 gives 0.5.
	/// </summary>
	[SerializeField]
    private AnimationCurve _moveSpeedModifier = new AnimationCurve(
        new Keyframe(0f, 0f, 1f, 1f),
        new Keyframe(1f, 1f, 1f, 1f)
    );


	[Space]
	[Header("Joystick Controls")]
	#pragma warning disable 0414
	[SerializeField] private bool _isJoystickControlEnabled;
    [SerializeField] private MouseJoystickConrols _joystickControls;


	[Space]
	[Header("Drag Controls")]
	[SerializeField] private bool _isDragControlEnabled = true;
    /// <summary>
    /// Seconds the left button must stay down before movement counts as a drag. Until then, a
    /// release is treated as a click.
    /// </summary>
    [SerializeField] private float _minimumHeldDuration = 0.25f;
	[SerializeField] private Texture2D _cursorDragTexture;


	[Space]
	[Header("Zoom")]
    [SerializeField] private float _zoomSpeedFactor = 5f;
    /// <summary>
    /// The joystick base speed is lerped between these two values by how far the camera is zoomed
    /// out: the zoomed-in value applies at _minZDistance and the zoomed-out value at _maxZDistance.
    /// </summary>
    [SerializeField] private float _zoomedInMoveSpeedFactor = 5f;
    [SerializeField] private float _zoomedOutMoveSpeedFactor = 50f;

	/// <summary>
	/// Lower limit for the camera's local z. The upper limit, _maxZDistance, comes from the start
	/// position's z.
	/// </summary>
	[Space]
    [SerializeField] private float _minZDistance = 3f;


	/// <summary>
	/// Border values are offsets added to _cameraStartPosition's x and y, not absolute coordinates.
	/// </summary>
	[Space]
	[SerializeField] private float _upperBorder = 10f;
	[SerializeField] private float _lowerBorder = -10f;

	[SerializeField] private float _rightBorder = 10f;
	[SerializeField] private float _leftBorder = -10f;

    /// <summary>
    /// World-space y floor, enforced after the local border clamp.
    /// </summary>
    [SerializeField] private float _lowestCameraWorldPosition = 1160;



    /// <summary>
    /// timeSinceLevelLoad at the last left-button press; the hold duration is measured from here.
    /// </summary>
    private float _dragTime;

    /// <summary>
    /// Becomes true on the frames a drag moves the camera. While it is true, tooltips and
    /// click-to-configure are suppressed.
    /// </summary>
    private bool _dragging;

    [HideInInspector]
    public bool MapIsBeingDragged;
    //  Should it be used by other scripts, it indicated whether the map is in the process of panning; public but invisible in editor

    private float _maxZDistance;

    /// <summary>
    /// Centre of the pan borders; its z becomes the zoom-out limit. Set in Awake and overwritten by
    /// ResetStartPosition.
    /// </summary>
    private Vector3 _cameraStartPosition;


    [SerializeField] private Texture2D _cursorDefaultTexture;

    /// <summary>
    /// Scroll input accumulates here and is halved every frame before it is applied, so zoom eases
    /// out. One scroll step with factor 5 at deltaTime 0.02 adds 0.1, which moves the camera 0.05,
    /// then 0.025, and so on, for 0.1 in total.
    /// </summary>
    private float _carriedOverZoomAmount;

    private bool _isMouseInCanvas;
    private bool _isMouseOnOverlayUI;
    private bool _isMouseInCanvasAndNotOnOverlayUI;

    /// <summary>
    /// Records whether the current press began inside the viewport and off overlay UI. A drag can
    /// only start while this is true, and it is cleared whenever the button is up.
    /// </summary>
    private bool _wasLastClickValidOnValidPosition;

    #endregion Editor


    [SerializeField] private Camera _mapCamera;
    [SerializeField] private Canvas _uiCanvas;

    /// <summary>
    /// Bit mask for the "WorldMap" layer, used by the per-frame cursor raycast.
    /// </summary>
    private int _layer;

    // The result of the raycast.
    private bool _doesRayCastHit;

    private RaycastHit _hitInfo;

	/// <summary>
	/// World hit captured on the first drag frame and null when no drag is active. The drag offset
	/// is always measured against this point.
	/// </summary>
	private RaycastHit? _hitInfoOnMouseButtonDown;

    /// <summary>
    /// Maps trigger collider objects to their Building, Interior or Sector items. It is built once
    /// in Awake.
    /// </summary>
    private Dictionary<GameObject,IUpgradable> TriggerDict;
    [SerializeField] private ConfigurationControl configurationControl;
    [SerializeField] private StadiumTrigger stadiumTrigger;
    [SerializeField] private GameObject StadiumTriggerPrefab;


    // UI Elements

    private GraphicRaycaster _graphicRaycaster;
	private EventSystem _eventSystem;
	private PointerEventData _pointerEventData;

    

    /// <summary>
    /// The camera's initial local z becomes the zoom-out limit. The canvas falls back to the main
    /// canvas, and the trigger dictionary is built from the current user's club stadium.
    /// </summary>
    private void Awake()
    {
        _cameraStartPosition = _mapCamera.transform.localPosition;
        _maxZDistance = _cameraStartPosition.z;

        _layer = 1 << LayerMask.NameToLayer("WorldMap");

        if (_uiCanvas == null)
        {
            _uiCanvas = GUIManager.Instance.RefLib.MainCanvas.GetComponent<Canvas>();
        }

        _graphicRaycaster = _uiCanvas.GetComponent<GraphicRaycaster>();
		_eventSystem = EventSystem.current;

        stadiumTrigger = Instantiate(StadiumTriggerPrefab).GetComponent<StadiumTrigger>();

        TriggerDict = stadiumTrigger.GetTriggerDict(GameManager.Instance.GetClubOfCurrentUser().Stadium);
    }
    
    
    /// <summary>
    /// Changes only the border centre and the zoom-out limit; the camera itself is not moved here.
    /// </summary>
    public void ResetStartPosition()
    {
        _cameraStartPosition = new Vector3(0f, 0f, 500f);
        _maxZDistance = _cameraStartPosition.z;
    }

    
    /// <summary>
    /// The order matters: the raycast and UI checks feed zoom and clicks, then joystick and drag
    /// modify tmpPosition, and only the final block writes it to the camera.
    /// </summary>
    private void Update()
    {
        // Mouse hit position
        _doesRayCastHit = Physics.Raycast(_mapCamera.ScreenPointToRay(Input.mousePosition), out _hitInfo, float.MaxValue, _layer);


        // Input collisions
        _isMouseOnOverlayUI = IsMouseOnOverlayUI();
        _isMouseInCanvas = LiesWithinBounds(
            Input.mousePosition,
            _mapCamera.ViewportToScreenPoint(new Vector3(0f, 0f, 0f)),
            _mapCamera.ViewportToScreenPoint(new Vector3(1f, 1f, 0f))
        );

        _isMouseInCanvasAndNotOnOverlayUI = _isMouseInCanvas && !_isMouseOnOverlayUI;


        // Input release                zu clicken
        if (Input.GetMouseButtonDown(0))
        {
            // Validity is decided once, at press time, so a drag that later crosses UI keeps its
            // origin rule.
            _wasLastClickValidOnValidPosition = _isMouseInCanvasAndNotOnOverlayUI; 

            _dragging = false;
            _dragTime = Time.timeSinceLevelLoad;
        }
        if (!Input.GetMouseButton(0))
        {
            _wasLastClickValidOnValidPosition = false;
        }


        // Working copy, re-read from the camera every frame, so any change not written back at the
        // end is discarded.
        tmpPosition = _mapCamera.transform.localPosition;

        if (_doesRayCastHit && _isMouseInCanvasAndNotOnOverlayUI)
        {
            // Zoom moves along the line from the camera to the hit point in parent space, so the
            // camera zooms toward the cursor rather than along its forward axis.
            direction = (_mapCamera.transform.parent.InverseTransformPoint(_hitInfo.point) - tmpPosition).normalized;

            _carriedOverZoomAmount += Input.mouseScrollDelta.y * _zoomSpeedFactor * Time.deltaTime;

            // A StadiumTrigger hit that is missing from the dictionary leaves the current tooltip
            // as it is; only a complete miss hides it.
            if (!_dragging && !(GUIManager.Instance.RefLib.ManagerUI.activeInHierarchy))
            {
                RaycastHit _hitToolTipTrigger;

                if (Physics.Raycast(_mapCamera.ScreenPointToRay(Input.mousePosition), out _hitToolTipTrigger, float.MaxValue, (1 << LayerMask.NameToLayer("StadiumTrigger"))))
                {
                    if (TriggerDict.ContainsKey(_hitToolTipTrigger.collider.gameObject))
                    {
                        IUpgradable upgradable = TriggerDict[_hitToolTipTrigger.collider.gameObject];

                        if (upgradable is Building)
                        {
                            Building tempBuilding = upgradable as Building;
                            GUIManager.Instance.ToolTip.ShowToolTip_Alt(SettingsService.GetLocalizedWord(tempBuilding.BuildingID.GetLocalizationKey()));
                        }
                        else if (upgradable is Interior)
                        {
                            Interior tempInterior = upgradable as Interior;

                            GUIManager.Instance.ToolTip.ShowToolTip_Alt(SettingsService.GetLocalizedWord(tempInterior.InteriorID.GetLocalizationKey()));
                        }
                        else if (upgradable is Sector)
                        {
                            Sector tempSector = upgradable as Sector;

                            GUIManager.Instance.ToolTip.ShowToolTip_Alt(SettingsService.GetLocalizedWord(tempSector.SectorID.GetLocalizationKey()));
                        }
                    }
                }
                else
                {
                    GUIManager.Instance.ToolTip.HideToolTip();
                }
            }

            // A click only counts if the drag branch has not yet set _dragging for this press,
            // that is, a release before the hold threshold plus about a frame. Trigger types other
            // than the three known ones throw.
            if (Input.GetMouseButtonUp(0) && !_dragging && !(GUIManager.Instance.RefLib.ManagerUI.activeInHierarchy) && this.configurationControl != null)
            {
                RaycastHit hitinfo;
                if (Physics.Raycast(_mapCamera.ScreenPointToRay(Input.mousePosition), out hitinfo, float.MaxValue, (1 << LayerMask.NameToLayer("StadiumTrigger"))))
                {   
                    if(TriggerDict.ContainsKey(hitinfo.collider.gameObject))
                    {
                        IUpgradable upgradable = TriggerDict[hitinfo.collider.gameObject];

                        if(upgradable is Building)
                        {
                            this.configurationControl.SpawnBuildingConfigurator(upgradable as Building);
                        }

                        else if(upgradable is Interior)
                        {
                            this.configurationControl.SpawnInteriorConfigurator(upgradable as Interior);
                        }

                        else if(upgradable is Sector)
                        {
                            this.configurationControl.SpawnSectorConfigurator(upgradable as Sector);
                        }

                        else
                        {
                            throw new Exception("Unknown Triggertype");
                        }
                    }           
                }
                _dragging = false;
            }

            // Halving happens before the move, so only half the accumulated amount is applied this
            // frame and the rest carries over.
            _carriedOverZoomAmount *= 0.5f;

            // The whole step is applied only if it stays strictly between the limits; otherwise it
            // is dropped rather than shortened, and the clamp below is a guard.
            if (((tmpPosition + direction * _carriedOverZoomAmount).z < _maxZDistance) && ((tmpPosition + direction * _carriedOverZoomAmount).z > _minZDistance))
            {
                tmpPosition += (direction * _carriedOverZoomAmount);        // neue position der Kamera
                tmpPosition.z = Mathf.Clamp(tmpPosition.z, _minZDistance, _maxZDistance);       // Kameraposition wird beschränkt
            }
        }
        else
        {
            GUIManager.Instance.ToolTip.HideToolTip();
        }


        // Joystick control

        _joystickControls.enabled = (_isJoystickControlEnabled && (_isMouseInCanvasAndNotOnOverlayUI || _joystickControls.IsInputActive));
        if (_isJoystickControlEnabled && _joystickControls.IsInputActive)
        {
            // Joystick x is negated, so pushing right moves the camera toward negative local x.
            var   input           = new Vector3(-_joystickControls.InputValue.x, _joystickControls.InputValue.y, 0);

            // With min 3, max 500 and z 251.5, the fraction is 0.5, which gives a base speed of
            // 27.5 with the default factors.
            float zoomedInOutFraction  = (tmpPosition.z - _minZDistance) / (_maxZDistance - _minZDistance);
            var   baseMoveDistance     = Mathf.Lerp(_zoomedInMoveSpeedFactor, _zoomedOutMoveSpeedFactor, zoomedInOutFraction);

            var   moveDistance         = input * _moveSpeedModifier.Evaluate(input.magnitude) * baseMoveDistance * Time.deltaTime;

            tmpPosition                += (moveDistance);
        }


        // Drag control

        if (_isDragControlEnabled && _doesRayCastHit)
        {
            var isDragInput = Input.GetMouseButton(0) && Time.timeSinceLevelLoad - _dragTime > _minimumHeldDuration;
            // The first qualifying frame only records the anchor hit and sets the drag cursor;
            // movement starts on the next frame.
            if (isDragInput && _wasLastClickValidOnValidPosition && _isMouseInCanvasAndNotOnOverlayUI && !_hitInfoOnMouseButtonDown.HasValue)
            {
                _hitInfoOnMouseButtonDown = _hitInfo;

                Cursor.SetCursor(_cursorDragTexture, new Vector2(10, 10), CursorMode.Auto);
            }
            else if (isDragInput && _hitInfoOnMouseButtonDown.HasValue)
            {
                // World x and z differences become local x and y. For example, an anchor at (10,
                // _, 5) and a current hit at (12, _, 4) give (2, -1, 0).
                dragDistance = new Vector3(_hitInfo.point.x - _hitInfoOnMouseButtonDown.Value.point.x, _hitInfo.point.z - _hitInfoOnMouseButtonDown.Value.point.z, 0);

                rayHitPosition = _hitInfo.point;
                hitObject = _hitInfo.collider.gameObject;

                // Flagged only when the offset is non-zero, so a held but motionless drag leaves
                // MapIsBeingDragged false.
                if(tmpPosition != (tmpPosition + dragDistance))
                {
                    MapIsBeingDragged = true;
                }

                _dragging = true;
                tmpPosition += dragDistance;
            }
            else
            {
                // The default cursor is restored only if a drag had actually started.
                if (_hitInfoOnMouseButtonDown.HasValue)
                {
                    Cursor.SetCursor(_cursorDefaultTexture, Vector2.zero, CursorMode.Auto);
                }

                _hitInfoOnMouseButtonDown = null;
                MapIsBeingDragged = false;
                _dragging = false;
            }
        }

        

        // Nothing reaches the camera unless the cursor hits the map inside the viewport and off
        // UI, and drag control is enabled.
        if (_isDragControlEnabled && _doesRayCastHit && _isMouseInCanvasAndNotOnOverlayUI)
        {
            // With start x 0 and borders -10 and 10, a tmpPosition x of 14 becomes 10.
            clampedX = Mathf.Clamp(tmpPosition.x, _leftBorder + _cameraStartPosition.x, _rightBorder + _cameraStartPosition.x);
            clampedY = Mathf.Clamp(tmpPosition.y, _lowerBorder + _cameraStartPosition.y, _upperBorder + _cameraStartPosition.y);

            this.tmpPosition = new Vector3(clampedX, clampedY, tmpPosition.z);
            _mapCamera.transform.localPosition = this.tmpPosition;

            // Clamp if below minimum worldspace position
            worldPosition = _mapCamera.transform.position;

            if (worldPosition.y < this._lowestCameraWorldPosition) 
            {
                _mapCamera.transform.position = new Vector3(worldPosition.x, _lowestCameraWorldPosition, worldPosition.z);
            }
        }
    }

    /// <summary>
    /// Raycasts all event-system raycasters at the mouse and returns true on the first result on
    /// the "UI" or "ManagerBureau" layer. It logs each result it examines.
    /// </summary>
    private bool IsMouseOnOverlayUI()
    {
        _pointerEventData = new PointerEventData(_eventSystem);
		//Set the Pointer Event Position to that of the mouse
		_pointerEventData.position = Input.mousePosition;

		//Create a list of Raycast Results
		List<RaycastResult> results = new List<RaycastResult>();

		//Raycast using the event system and mouse position
        _eventSystem.RaycastAll(_pointerEventData, results);

		for (int i = 0; i < results.Count; i++)
		{
            Debug.Log("CanvasCheck: Start");

			RaycastResult curResult = results[i];
			if (curResult.gameObject.layer == LayerMask.NameToLayer("UI") || curResult.gameObject.layer == LayerMask.NameToLayer("ManagerBureau"))
            {
                Debug.Log("CanvasCheck: UI hitted: " + curResult.gameObject.name);
                return true;
            }
		}
		
		return false;
    }
    
    
    /// <summary>
    /// Removes the trigger object instantiated in Awake.
    /// </summary>
    private void OnDestroy()
    {
        if(stadiumTrigger && stadiumTrigger.gameObject)
        {
            Destroy(stadiumTrigger.gameObject);
        }
    }

    

    /// <summary>
    /// Inclusive per-axis test. Mouse and viewport-corner positions all have z 0 here, so the z
    /// comparison always passes.
    /// </summary>
    private bool LiesWithinBounds(Vector3 v1, Vector3 lowerBound, Vector3 upperBound)
    {
        return v1.x >= lowerBound.x &&
                v1.y >= lowerBound.y &&
                v1.z >= lowerBound.z &&

                v1.x <= upperBound.x &&
                v1.y <= upperBound.y &&
                v1.z <= upperBound.z;
    }



    /// <summary>
    /// Serialized only so Update's intermediate values can be watched in the inspector.
    /// </summary>
    [Header("Editor Check")]
    [SerializeField] private Vector3 tmpPosition;
    [SerializeField] private Vector3 dragDistance;
    [SerializeField] private float clampedX;
    [SerializeField] private float clampedY;
    [SerializeField] private Vector3 rayHitPosition;
    [SerializeField] private GameObject hitObject;
    [SerializeField] private Vector3 direction;
    [SerializeField] private Vector3 worldPosition;

    /// <summary>
    /// Draws the cursor ray, then four lines from the camera's current position along its up and
    /// right axes, scaled by the border values, each extended 100 units forward.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(_hitInfo.point, _mapCamera.transform.position);

        Transform camTransform = _mapCamera.transform;
        Vector3 upLimit = camTransform.position + camTransform.parent.TransformVector(camTransform.up * _upperBorder);
        Vector3 downLimit = camTransform.position + camTransform.parent.TransformVector(camTransform.up * _lowerBorder);
        Vector3 rightLimit = camTransform.position + camTransform.parent.TransformVector(camTransform.right * _leftBorder);
        Vector3 leftLimit = camTransform.position + camTransform.parent.TransformVector(camTransform.right * _rightBorder);

        Gizmos.DrawLine(camTransform.position, upLimit);
        Gizmos.DrawLine(upLimit, upLimit + camTransform.forward * 100);

        Gizmos.DrawLine(camTransform.position, downLimit);
        Gizmos.DrawLine(downLimit, downLimit + camTransform.forward * 100);

        Gizmos.DrawLine(camTransform.position, rightLimit);
        Gizmos.DrawLine(rightLimit, rightLimit + camTransform.forward * 100);

        Gizmos.DrawLine(camTransform.position, leftLimit);
        Gizmos.DrawLine(leftLimit, leftLimit + camTransform.forward * 100);
    }
}
