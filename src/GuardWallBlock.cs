/*
 * Holds one sector's six guard-wall pieces: a left and a right piece for each of tiers 1 to 3.
 */
using UnityEngine;

public class GuardWallBlock : MonoBehaviour
{
    public GameObject T1_Left;
    public GameObject T1_Right;
    public GameObject T2_Left;
    public GameObject T2_Right;
    public GameObject T3_Left;
    public GameObject T3_Right;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
