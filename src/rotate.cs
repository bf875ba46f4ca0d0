/*
 * Spins the referenced object every frame, 40 degrees per second around up and -60 around right.
 */
using UnityEngine;

public class rotate : MonoBehaviour
{
    public GameObject refObject;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        refObject.transform.Rotate((Vector3.up * Time.deltaTime) * 40f);
        refObject.transform.Rotate((Vector3.right * Time.deltaTime) * -60f);
    }
}
