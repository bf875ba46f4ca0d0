/*
 * Turns the transform each physics step by one tenth of each serialized axis speed, in degrees,
 * skipping the call when all three are zero.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField] private float XRotationSpeed;
    [SerializeField] private float YRotationSpeed;
    [SerializeField] private float ZRotationSpeed;

    private void Start()
    {

    }

    private void FixedUpdate()
    {
        if (XRotationSpeed != 0 || YRotationSpeed != 0 || ZRotationSpeed != 0)
        { 
            RotateTurntable();
        }
    }

    private void RotateTurntable()
    {
        // A speed of 10 turns 1 degree per FixedUpdate.
        transform.Rotate(new Vector3(XRotationSpeed / 10.0f, YRotationSpeed / 10.0f, ZRotationSpeed / 10.0f));
    }
}
