using System.Collections.Generic;
using Enums;
using UnityEngine;

/// <summary>
/// Age span with inclusive bounds, plus a talent weighting used to roll talent for players inside
/// it.
/// </summary>
[CreateAssetMenu(fileName = "Agegroup", menuName = "Anstoss/KickerGeneration/AgeGroups")]
public class AgeGroup : ScriptableObject
{
    /// <summary>
    /// Inclusive lower bound. The upper bound MaxAge is inclusive as well.
    /// </summary>
    public int MinAge;
    public int MaxAge;

    // list of relative talent frequency for this agegroup
    public List<int> TalentRelativeFrequency = new List<int>();
}
