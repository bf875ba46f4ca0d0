/*
 * Exposes the badge GameObject of one draw pair element so that other code can reach it.
 */
using UnityEngine;

public class KoDrawPairLib : MonoBehaviour
{
    public GameObject Badge;
}
