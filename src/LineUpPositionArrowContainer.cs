/*
 * Holds one arrow rotation per fine position, indexed by the enum's integer value; a value past
 * the list end throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineUpPositionArrowContainer : ScriptableObject
{
    public List<float> Data = new List<float>();

    public float GetLineUpArrowRotation(Kicker.NewPositions position) => Data[(int)position];
}
