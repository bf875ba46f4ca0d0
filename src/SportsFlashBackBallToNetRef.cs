/*
 * Makes the assigned cloth collide with the object named Ball by handing the cloth that object's
 * SphereCollider. The lookup is retried every frame until such an object exists.
 */
using UnityEngine;

public class SportsFlashBackBallToNetRef : MonoBehaviour
{
    private GameObject Ball;

    [SerializeField]
    private Cloth ClothScript;

    // Use this for initialization
    private void Start()
    {
        Ball = GameObject.Find("Ball");

        if (Ball != null)
        {
            ClothSphereColliderPair[] ClothSpheres = new ClothSphereColliderPair[1];
            ClothSpheres[0] = new ClothSphereColliderPair(Ball.GetComponent<SphereCollider>());
            ClothScript.sphereColliders = ClothSpheres;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Ball == null)
        {
            Ball = GameObject.Find("Ball");
        }

        // Reassigns when the cloth has no sphere pair or the first pair's collider is null, as it
        // is after the ball object is destroyed and replaced.
        if (Ball != null && (ClothScript.sphereColliders.Length == 0 || ClothScript.sphereColliders[0].first == null))
        {
            ClothSphereColliderPair[] ClothSpheres = new ClothSphereColliderPair[1];
            ClothSpheres[0] = new ClothSphereColliderPair(Ball.GetComponent<SphereCollider>());
            ClothScript.sphereColliders = ClothSpheres;
        }
    }
}
