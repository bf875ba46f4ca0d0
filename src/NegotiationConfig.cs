/*
 * Holds shared negotiation tuning: a time limit, exit clause and relegation option bounds, integer
 * weights for kicker contract terms and options, weights for transfer, lease and buy option sums,
 * a starting contract duration and an AI trailing percentage. It has no logic, so readers take the
 * public fields directly.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NegotiationConfig", menuName = "Anstoss/Negotiations/NegotiationConfig")]
public class NegotiationConfig : ScriptableObject
{

    [Space]
    public int TimeLimit;

    [Space]
    public float KickerExitClauseLowerLimitModifier;

    public float KickerExitClauseUpperLimitModifier;

    public float KickerRelegationOptionLowerLimitModifier;

    public float KickerRelegationOptionUpperLimitModifier;

	/// <summary>
	/// These initializers only seed a newly created asset; values saved in the asset replace them
	/// when it loads.
	/// </summary>
	public int KickerSalaryWeight = 40;
    public int KickerDurationWeight = 10;
    public int KickerGoalBonusWeight = 5;
    public int KickerPointBonusWeight = 5;
    public int KickerLeagueBonusWeight = 5;
    public int KickerInternationalBonusWeight = 5;
    public int KickerGameBonusWeight = 5;
    public int KickerChampionBonusWeight = 5;
    public int KickerSigningBonusWeight = 15;
    public int KickerSigningBonusWhenUnwillingWeight = 20;

    public int ClubOptionOneYearWeight = 10;
    public int PlayerOptionOneYearWeight = 10;
    public int AutoRenewalNonRelegationWeight = 10;
    public int AutoRenewalAfterGamesWeight = 10;

    public int ExitClauseWeight = 10;
    public int NonRelegationSalaryReductionWeight = 10;
    public int RelegationOptionWeight = 10;

    public int TransferSumWeight = 100;
    public int LeaseSumWeight= 20;
    public int BuyOptionSumWeight = 10;

    public int KickerContractStartDuration = 2;

    public float AITrailingPercentage = 0.1f;

}
