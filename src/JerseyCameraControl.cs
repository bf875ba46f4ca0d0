/*
 * Spins the object it sits on around its up axis until manual rotation takes over.
 * BeginRotateCamera must be called at the start of a gesture to store the starting rotation.
 * RotateCamera then sets the rotation to that start turned by the scaled gesture angle.
 */
using UnityEngine;

public class JerseyCameraControl : MonoBehaviour
{
    public bool Turntable = true;
    public float TurnSpeed = 100.0f;

    public float ManualRotationSensitivity = 0.1f;

    Quaternion initialRotation;
    Quaternion lastRotation;

    private float currentVelocity = 0.0f;

    void Update()
    {
        if (Turntable)
        {
            // TurnSpeed is in degrees per second: a value of 100 gives a full turn in 3.6 seconds.
            transform.Rotate(Vector3.up, TurnSpeed * Time.deltaTime);
        }
    }

    public void BeginRotateCamera()
    {
        initialRotation = transform.localRotation;
        lastRotation = transform.localRotation;
    }

    public void RotateCamera(float angle)
    {
        StopAllCoroutines();
        // Nothing in this class sets Turntable back to true, so the first manual turn ends the
        // spin.
        Turntable = false;

        // The angle is measured from the gesture start, not added to the previous frame: with
        // sensitivity 0.1, an angle of 300 turns the object 30 degrees from initialRotation.
        transform.localRotation = initialRotation * Quaternion.AngleAxis(angle * ManualRotationSensitivity, Vector3.up);
        lastRotation = transform.localRotation;
    }
}
