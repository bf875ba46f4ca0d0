/*
 * Holds four scene Transform references for other code to read.
 */
using UnityEngine;

public class CamPosRef : MonoBehaviour
{
    public Transform CamPos02;
    public Transform CamPos03;
    public Transform CamPos04;
    public Transform CamPos05;
}
