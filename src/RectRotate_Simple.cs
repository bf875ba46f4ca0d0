/*
 * Spins the transform about its forward axis at rotationSpeed degrees per second, independent of
 * frame rate.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RectRotate_Simple : MonoBehaviour
{
    public float rotationSpeed = 20f;
    void Update()
    {
        this.transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }
}
