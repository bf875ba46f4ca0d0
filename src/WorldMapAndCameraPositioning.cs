/*
 * Reads developer keyboard checks each frame and drives three controls: rotating the map about its
 * up axis through its TransitionPerformer, changing the camera's orthographic size, and sliding
 * the camera along its up direction. Every camera move ends by clamping world y between the
 * borders, inset by half the orthographic size, and zooming reapplies this clamp with a zero move
 * so that a new size cannot leave the view outside the borders.
 */
using UnityEngine;

public class WorldMapAndCameraPositioning : MonoBehaviour
{

    [SerializeField] private float _minZoomOrthographic = 1.0f;
    [SerializeField] private float _maxZoomOrthographic = 20.0f;
    /// <summary>
    /// World-y limits for the camera; its centre stays orthographicSize / 2 inside each border, so
    /// size 4 with borders ±10 allows y from -8 to 8.
    /// </summary>
    [SerializeField] private float _cameraUpperBorder = 10f;
    [SerializeField] private float _cameraLowerBorder = -10f;

    [SerializeField] private Camera _camera;
    [SerializeField] private TransitionPerformer _map;
    private TransitionPerformer _cameraTransitionPerformer;

    /// <summary>
    /// The angle, zoom and move amounts are applied once per frame while a key is held, with no
    /// Time.deltaTime scaling.
    /// </summary>
    [SerializeField] private float angle = 5;
    [SerializeField] private float zoomSpeed = 0.00001f;
    [SerializeField] private float moveSpeed = 0.01f;


    void Awake()
    {
        _cameraTransitionPerformer = _camera.GetComponent<TransitionPerformer>();
    }

    void Update()
    {

        if (DevKeyBoardChecks.WorldMapLeft())
        {
            RotateMap(this.angle, 0f);
        }
        if (DevKeyBoardChecks.WorldMapRight())
        {
            RotateMap(-this.angle, 0f);
        }
        if (DevKeyBoardChecks.WorldMapZoomIn())
        {
            // A negative change shrinks orthographicSize, which shows less of the map (zoom in).
            Zoom(-this.zoomSpeed, 0f);
        }
        if (DevKeyBoardChecks.WorldMapZoomOut())
        {
            Zoom(this.zoomSpeed, 0f);
        }
        if (DevKeyBoardChecks.WorldMapUp())
        {
            MoveCamera(this.moveSpeed);
        }
        if (DevKeyBoardChecks.WorldMapDown())
        {
            MoveCamera(-this.moveSpeed);
        }
    }

    private void MoveCamera(float distance)
    {
        _camera.transform.position += distance * _camera.transform.up;
        // Only y is clamped after the move along transform.up; any x or z part of that move stays.
        _camera.transform.position = new Vector3(_camera.transform.position.x
            , Mathf.Clamp(_camera.transform.position.y, this._cameraLowerBorder + _camera.orthographicSize / 2, this._cameraUpperBorder - _camera.orthographicSize / 2)
            , _camera.transform.position.z);

    }

    private void Zoom(float signedDistance, float? duration = null)
    {
        // Does nothing for a perspective camera.
        if (_camera.orthographic)
        {
            // Example: size 19.99 plus 0.05 is clamped to the maximum of 20.
            _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize + signedDistance, _minZoomOrthographic, _maxZoomOrthographic);
            MoveCamera(0f);
        }
    }

    private Vector3 GetNearestPointOnMapCenterAxis(Vector3 cameraPosition)
    {
        Vector3 pointOnCenterLine = _map.transform.position;
        Vector3 mapCenterAxisDirectionVector = _map.transform.up; // at this moment assume that worldmap is vertical orientated, like a wheel
        return pointOnCenterLine + Vector3.Dot(cameraPosition - pointOnCenterLine, mapCenterAxisDirectionVector) * mapCenterAxisDirectionVector;
    }

    private void RotateMap(float angleInDegree, float? duration = null)
    {
        Transform focusPointOnMap = _map.transform;
        // Rotates the live transform, reads the resulting rotation and then rotates back by the
        // same angle about the same axis. The map keeps its pose, and the computed rotation is
        // passed to MoveTo as the target.
        focusPointOnMap.Rotate(focusPointOnMap.up, angleInDegree, Space.World);

        var target = _map.transform.rotation;

        focusPointOnMap.Rotate(focusPointOnMap.up, -angleInDegree, Space.World);

        // Update passes 0f, which is not null, so key-driven rotations use the overload with an
        // explicit duration of 0.
        if (duration != null)
            _map.MoveTo(focusPointOnMap.position, target, (float)duration);
        else
            _map.MoveTo(focusPointOnMap.position, target);
    }


    private void RotatePointOnMapTowardsCamera(Vector3 pointOnMap)
    {
        Vector3 P2CMapCenterVctor = _camera.transform.position - GetNearestPointOnMapCenterAxis(_camera.transform.position);
        Vector3 Point2MapCenterVector = pointOnMap - GetNearestPointOnMapCenterAxis(pointOnMap);
        float angleBetween = Vector3.Angle(P2CMapCenterVctor, Point2MapCenterVector);
        RotateMap(angleBetween);
    }

}
