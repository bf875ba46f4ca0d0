/*
 * Holds designer-set integer weights and percentages for negotiating with a big sponsor, created
 * as an asset from the editor menu; it has no logic, so callers read the public fields directly.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "BigSponsorNegotiationConfig", menuName = "Anstoss/Negotiations/BigSponsorNegotiationConfig")]
public class BigSponsorNegotiationConfig : ScriptableObject
{
	public int BasePayWeight;

	public int DurationWeight;

	public int LeagueMasteryWeight;

	public int IntCupQualificationWeight;

	public int NationalCupWinWeight;

	public int InternationalCupWinWeight;

	public int RelegationFineWeight;

	public int BasePayPercentage;

	public int LeagueMasteryPercentage;

	public int IntCupQualificationPercentage;

	public int NatCupPercentage;

	public int IntCupPercentage;

	public int RelegationFinePercentage;

}
