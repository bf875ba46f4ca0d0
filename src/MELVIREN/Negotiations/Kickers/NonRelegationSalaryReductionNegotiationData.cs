/*
 * Non-relegation salary reduction term: NegativeBoolAndRange, lower is better, with demand and
 * offer opening at the base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class NonRelegationSalaryReductionNegotiationData : NegotiationData
	{
		public NonRelegationSalaryReductionNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = DemandValue;
			LowerIsBetter = true;
			Identifier = Info.NegativeBoolAndRange;
		}

	}
}
