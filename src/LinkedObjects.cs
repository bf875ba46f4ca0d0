/*
 * Pairs one linked game object with one kicker and holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkedObjects : MonoBehaviour
{
    public GameObject LinkedObject;
    public Kicker kicker;
}
