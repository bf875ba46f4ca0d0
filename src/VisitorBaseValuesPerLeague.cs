/*
 * Asset that holds a list of int visitor base values, read by index in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "VisitorBaseValuesPerLeague.asset", menuName = ("Anstoss/Tickets/New VisitorBaseValuesPerLeague"))]
public class VisitorBaseValuesPerLeague : ScriptableObject
{
    /// <summary>
    /// Index 0 = Value for Liga 1, etc.
    /// </summary>
    [Header("VisitorBaseValue per LeaguePosition 1 to 20")]
    [SerializeField]
    private List<int> BaseValues = new List<int>();

    public List<int> GetBaseValues()
    {
        // Returns the serialized list itself rather than a copy, so any edit a caller makes
        // changes the stored values.
        return BaseValues;
    }


}
