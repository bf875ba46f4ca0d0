/*
 * Bundles the tuning for one difficulty level: a localization key, economic and sponsor factors
 * and finance settings held in FloatVariable assets, plus a plain integer manager start capital.
 * Each getter reads its field's Value on every call rather than caching it, and the finance
 * getters convert the result to decimal.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Difficulty.asset", menuName = "Anstoss/New Difficulty")]
public class Difficulty : ScriptableObject, IDifficulty
{
	public string difficultyLocalization;

	/// <summary>
	/// Read by CheckSponsorBonusFactor, while SideSponsorFactor below is read by
	/// GetSideSponsorBonusFactor.
	/// </summary>
	public FloatVariable sponsorBoni;

	public FloatVariable merchandiseFactor;

	public FloatVariable friendlyMatchFactor;

	public FloatVariable vipSeatCostFactor;

	public FloatVariable blockCostFactor;

    public FloatVariable MainSponsorFactor;

    public FloatVariable SideSponsorFactor;

    public FloatVariable KickerNegotiationFactor;

    [Header("Finances")]
    public FloatVariable SeedCapital;
    public FloatVariable CreditRate;
    public FloatVariable DispoRate;
    public FloatVariable DispoFactor;
    public FloatVariable MinimumDispo;

    /// <summary>
    /// Unlike the other settings this is a plain int rather than a FloatVariable, so
    /// GetPrivateManagerStartCapital converts it to decimal without any loss.
    /// </summary>
    [Header("PrivateLife")]
    public int ManagerStartCapital;

    public float GetKickerNegotiationFactor()
    {
        return KickerNegotiationFactor.Value;
    }

    public float GetSideSponsorBonusFactor()
    {
        return SideSponsorFactor.Value;
    }

    public float GetMainSponsorFactor()
    {
        return MainSponsorFactor.Value;
    }

    public float GetMerchandiseFactor()
	{
		return merchandiseFactor.Value;
	}

	public float CheckSponsorBonusFactor()
	{
		return sponsorBoni.Value;
	}

	public float GetFriendlyMatchFactor()
	{
		return friendlyMatchFactor.Value;
	}

	public float GetVIPSeatCostFactor()
	{
		return vipSeatCostFactor.Value;
	}

	public float GetBlockCostFactor()
	{
		return blockCostFactor.Value;
	}

    /// <summary>
    /// The explicit float-to-decimal cast keeps about seven significant digits and throws
    /// OverflowException for NaN, infinity or values beyond decimal's range.
    /// </summary>
    public decimal GetSeedCapital()
    {
        return (decimal)SeedCapital.Value;
    }

    public decimal GetCreditRate()
    {
        return (decimal)CreditRate.Value;
    }

    public decimal GetDispoRate()
    {
        return (decimal)DispoRate.Value;
    }
    
    public decimal GetMinimumDispo()
    {
        return (decimal)MinimumDispo.Value;
    }
    
    public decimal GetDispoFactor()
    {
        return (decimal)DispoFactor.Value;
    }

    public decimal GetPrivateManagerStartCapital()
    {
        return (decimal)ManagerStartCapital;
    }
}
