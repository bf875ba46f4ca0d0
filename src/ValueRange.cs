/*
 * Asset that holds one float minimum and maximum pair.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ValueRange.asset", menuName = ("Anstoss/new ValueRange"))]
public class ValueRange : ScriptableObject
{
    public float minValue;
    public float maxValue;
}
