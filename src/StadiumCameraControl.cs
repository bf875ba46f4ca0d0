using UnityEngine;

/// <summary>
/// Places the stadium camera for the view of the club grounds.
/// </summary>
public class StadiumCameraControl : MonoBehaviour
{
    [SerializeField] private Camera stadiumCamera;
    [SerializeField] private Vector3 environmentPosition;

    /// <summary>
    /// Moves the camera to the position that shows the surroundings of the stadium.
    /// </summary>
    public void SetEnvironmentPosition()
    {
        stadiumCamera.transform.localPosition = environmentPosition;
    }
}
