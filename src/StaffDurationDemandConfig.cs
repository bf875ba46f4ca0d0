/*
 * Describes one age band for staff duration demands: ages up to MaxAge use
 * TalentBasedDurationRange, read at talent minus one.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "StaffDurationDemandConfig", menuName = "Anstoss/Negotiations/StaffDuratonDemandConfig")]
public class StaffDurationDemandConfig : ScriptableObject
{
    public int MaxAge;
    public List<DurationRange> TalentBasedDurationRange = new List<DurationRange>();
}
