/*
 * Buy-option transfer sum term negotiated as a range, with demand and offer both opening at the
 * base.
 */
namespace MELVIREN.Negotiations.LeaseWithBuyOption
{
	public class TransferSumNegotiationData : NegotiationData
	{
		public TransferSumNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			Identifier = Info.Range;
		}
	}
}
