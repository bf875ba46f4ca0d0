using UnityEngine;

public class rotate2d : MonoBehaviour
{
    public GameObject ObjectToRotate;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // -360 degrees per second around the z axis, which is one full turn per second.
        ObjectToRotate.transform.Rotate((Vector3.forward * Time.deltaTime) * -360f);
    }
}
