/*
 * Moves the flag by setting the cloth's external acceleration every frame: a constant push along
 * x, plus y and z sine waves of opposite sign.
 */
using UnityEngine;

public class ClothFlag : MonoBehaviour
{
    public Cloth FlagCloth;

    public float X;
    public float Z;

    float frequency = 2;
    float amplitude = 1;

    private void Start ()
    {
        // Discards pending transform movement so the cloth does not react to its starting
        // placement.
        FlagCloth.ClearTransformMotion();
    }

    private void Update ()
    {
        var x = 1;
        var y = (-1 * Mathf.Sin(Time.time * frequency)) * amplitude;
        var z = (Mathf.Sin(Time.time * frequency)) * amplitude;
        FlagCloth.externalAcceleration = new Vector3(x, y, z);
    }

}
