/*
 * Contract length term for purchases: a range where lower is better, with demand and offer opening
 * at the base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class DurationNegotiationData : NegotiationData
	{
		public DurationNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			Identifier = Info.Range;
			LowerIsBetter = true;
		}
	}
}
