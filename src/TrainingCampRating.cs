/*
 * Assets holding a list of lower and upper float bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class RangeContainer : ScriptableObject
{
    public List<Ranges> Data;
}

public class Ranges : ScriptableObject
{
    public float lowerRange;
    public float higherRange;
}
