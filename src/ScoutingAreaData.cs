using System;
using UnityEngine;

/// <summary>
/// Contains all scouting areas
/// </summary>
[CreateAssetMenu(fileName = "ScoutingAreaData", menuName = "Anstoss/Scouting/ScoutingAreaData")]
public class ScoutingAreaData : ScriptableObject
{
    public ScoutingArea.Area Region; // area name
    public float MonthlyCost; // monthly upkeep of the region, 0 for minor areas
    /// <summary>
    /// The Inspector limits these modifiers to between 0.5 and 1.5.
    /// </summary>
    [Range(0.5f, 1.5f)] public float Worship; // kicker worship modifier for the region
    [Range(0.5f, 1.5f)] public float Potential; // potential growth modifier for the ragion
    [Range(0.5f, 1.5f)] public float Size; // size of the region, in relation to scoutingarea.SmallmKickerDistribution
}
