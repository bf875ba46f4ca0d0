/*
 * Supplies staff negotiation numbers: salary bounds and weights, a multiplier for each contract
 * duration, and a demanded duration chosen from age bands walked in list order.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "StaffNegotiationConfig", menuName = "Anstoss/Negotiations/StaffNegotiationConfig")]
public class StaffNegotiationConfig : ScriptableObject
{
    [SerializeField]
    private float[] ContractDurationBasedMultiplier = new float[5];

    [SerializeField]
    private List<StaffDurationDemandConfig> StaffDurationDemands = new List<StaffDurationDemandConfig>();


    public float SalaryLowerModifier;
    public float SalaryUpperModifier;

    public int DurationWeight;
    public int SalaryWeight;

    public decimal GetDurationModifier(int setDuration)
    {
        // Durations 1 to 5 read indices 0 to 4; any other value throws IndexOutOfRangeException.
        return (decimal)ContractDurationBasedMultiplier[setDuration - 1];
    }

	public int GetDurationDemand(int staffAge, int staffTalent)
	{
		Debug.LogWarning("Getting Duration Demand. StaffAge: " + staffAge + " | talent: " + staffTalent);
		for (int i = 0; i < StaffDurationDemands.Count; i++)
		{
			// The first band whose MaxAge covers the age wins, so bands belong in ascending MaxAge
			// order.
			if (staffAge <= StaffDurationDemands[i].MaxAge)
			{
				if (StaffDurationDemands[i].TalentBasedDurationRange[staffTalent - 1].minRange == StaffDurationDemands[i].TalentBasedDurationRange[staffTalent - 1].maxRange)
				{
                    return StaffDurationDemands[i].TalentBasedDurationRange[staffTalent - 1].minRange;
				} else
				{
                    // Int Random.Range excludes its maximum, hence the +1: a 2–4 range yields 2, 3
                    // or 4.
                    return Random.Range(StaffDurationDemands[i].TalentBasedDurationRange[staffTalent - 1].minRange, StaffDurationDemands[i].TalentBasedDurationRange[staffTalent - 1].maxRange + 1);
				}
				
			}
		}
		// When no band covers the age, the demand is one.
		return 1;
	}

}
