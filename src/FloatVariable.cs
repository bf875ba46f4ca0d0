/*
 * An asset holding one float that several objects can reference and share.
 */
using UnityEngine;

[CreateAssetMenu]
[System.Serializable]
public class FloatVariable : ScriptableObject
{
    public float Value;
}
