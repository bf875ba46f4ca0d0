/*
 * Each frame casts a ray from the camera through the mouse against all colliders, logs the name of
 * the object hit and draws debug lines to the hit point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldMapTestMouseRay : MonoBehaviour
{
    [SerializeField]
    private Camera _mapCamera;


    void Start()
    {
        _mapCamera = GetComponent<Camera>();
    }

    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(_mapCamera.ScreenPointToRay(Input.mousePosition), out hit))
        {
            Debug.Log("hit: " + hit.transform.gameObject.name);
            Debug.DrawLine(Input.mousePosition, hit.point, Color.red);
            Debug.DrawLine(this.transform.position, hit.point, Color.green);
        }
    }
}
