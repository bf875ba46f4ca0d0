/*
 * Renewal-after-games term: lower is better, its identifier is PositiveBoolAndRange, and demand
 * and offer both open at the base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class AutoRenewalAfterGamesNegotiationData : NegotiationData
	{
		public AutoRenewalAfterGamesNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = DemandValue;
			LowerIsBetter = true;
			Identifier = Info.PositiveBoolAndRange;
		}
	}
}
