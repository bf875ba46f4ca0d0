/*
 * Loan length range term where lower is better, opening at the base. maxPossibleDuration holds the
 * cap set by the buy-option holder and defaults to 0.
 */
namespace MELVIREN.Negotiations.LeaseWithBuyOption
{
	public class DurationNegotiationData : NegotiationData
	{
		public int maxPossibleDuration = 0;
		
		public DurationNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			LowerIsBetter = true;
			Identifier = Info.Range;
		}

	}
}
