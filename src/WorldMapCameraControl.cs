/*
 * Moves a map camera between its starting pose and a close-up of a clicked point, through the
 * camera's TransitionPerformer. A single helper transform, created in Start and destroyed with
 * this component, serves as the target for both moves. A flag tracks whether the camera is at the
 * default pose, so zoom-in is accepted only from the default pose and zoom-out only from the
 * zoomed state. DisableWorldMapZoom blocks only zoom-in.
 */
using UnityEngine;

public class WorldMapCameraControl : MonoBehaviour
{
    [SerializeField] private Camera _mapCamera;
    [SerializeField] private float _distance = 50f;

    private Transform _zoomTarget;
    private Vector3 _hitpoint;
    private Vector3 _cameraPosition;
    private Quaternion _cameraRotation;

    private bool _isZoomDisabled;
    private bool _isCameraInDefaultDistance = true;

    public Camera GetMapCamera()
    {
        return _mapCamera;
    }

    void Start()
    {
        // The helper is created at the scene root and reused as the move target for both
        // directions.
        _zoomTarget = new GameObject().transform;
        _zoomTarget.gameObject.name = "ZoomTarget";
        // The default pose is recorded once, so zoom-out returns here even if the camera has been
        // moved since.
        _cameraPosition = _mapCamera.transform.position;
        _cameraRotation = _mapCamera.transform.rotation;
    }

    void Update()
    {
        if (KeyBoardChecks.WorldMapControlZoomToMousePositionClick())
        {
            if (_isCameraInDefaultDistance && !_isZoomDisabled)
            {
                RaycastHit hit;
                Ray mouseRay = _mapCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(mouseRay, out hit))
                {
                    // Only hits on layer 14 count; any other hit leaves the state unchanged.
                    if (hit.transform.gameObject.layer == 14)
                    {
                        // The state flips when the move starts, not when it finishes.
                        _isCameraInDefaultDistance = !_isCameraInDefaultDistance;

                        _zoomTarget.position = hit.point;
                        // Example: hit point (0,0,0) with normal (0,1,0) and distance 50 places
                        // the target at (0,50,0), looking back down at the point.
                        _zoomTarget.position += hit.normal * _distance;
                        _zoomTarget.LookAt(hit.point);

                        _mapCamera.GetComponent<TransitionPerformer>().MoveTo(_zoomTarget, 1);
                    }
                }
            }
        }

        if (KeyBoardChecks.WorldMapControlZoomToDefaultClick())
        {
            if (!_isCameraInDefaultDistance)
            {              
                // The helper is overwritten with the saved start pose before moving back.
                _zoomTarget.rotation = _cameraRotation;
                _zoomTarget.position = _cameraPosition;

                _mapCamera.GetComponent<TransitionPerformer>().MoveTo(_zoomTarget, 1);

                _isCameraInDefaultDistance = !_isCameraInDefaultDistance;
            }
        }
    }

    public void DisableWorldMapZoom(bool disable)
    {
        // Zoom-out is still allowed while this is true.
        _isZoomDisabled = disable;
    }

    private void OnDestroy()
    {
        if (_zoomTarget != null)
        { Destroy(_zoomTarget.gameObject); }
    }
}
