/*
 * Holds designer-set weights for base pay and duration, plus a base pay percentage, for small
 * sponsor negotiations; it has no logic.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SmallSponsorNegotiationConfig", menuName = "Anstoss/Negotiations/SmallSponsorNegotiationConfig")]
public class SmallSponsorNegotiationConfig : ScriptableObject
{
	public int BasePayWeight;

	public int DurationWeight;

	public int BasePayPercentage;
}
