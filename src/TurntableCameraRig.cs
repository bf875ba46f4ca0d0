/*
 * While Rotate is set, the rig turns its own transform around the local Y axis by RotationSpeed
 * degrees per second; the socket setters place the camera locally but rotate it in world space.
 */
using UnityEngine;

public class TurntableCameraRig : MonoBehaviour
{
    public Transform CameraSocket;
    public bool Rotate;
    public float RotationSpeed = 1;

    public void SetCameraSocketPosition(Vector3 Position)
    {
        CameraSocket.localPosition = Position;
    }

    public void SetCameraSocketRotation(Vector3 EulerRotation)
    {
        CameraSocket.eulerAngles = EulerRotation;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Rotate)
        {
            transform.Rotate(new Vector3(0, Time.deltaTime * RotationSpeed, 0));
        }
    }
}
