/*
 * Asset, creatable from the editor's Create menu, holding one VisitorBaseValuesPerLeague entry per
 * league in a list.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "AllVisitorBaseValues.asset" ,menuName = "Anstoss/Tickets/New AllVisitorBaseValuesContainer")]
public class AllVisitorBaseValues : ScriptableObject
{
    [Header("VisitorBaseValues for all Leagues 1 to 8")]
    public List<VisitorBaseValuesPerLeague> AllVisitorBaseValueList;
}
