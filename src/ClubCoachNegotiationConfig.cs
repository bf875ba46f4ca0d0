/*
 * Holds designer-set integer weights for club coach negotiation terms, from salary and bonuses to
 * season goal, duration and club option; it has no logic, so callers read the fields directly.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ClubCoachNegotiationConfig", menuName = "Anstoss/Negotiations/ClubCoachNegotiationConfig")]
public class ClubCoachNegotiationConfig : ScriptableObject
{
	public int SalaryWeight;

	public int PointBonusWeight;

	public int CupRoundBonusWeight;

	public int TitlePromotionBonusWeight;

	public int SeasonGoalWeight;

	public int SeasonGoalBonusWeight;

	public int DurationWeight;

	public int OptionForClubWeight;

}
