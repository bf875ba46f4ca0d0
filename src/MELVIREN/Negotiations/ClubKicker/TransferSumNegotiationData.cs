/*
 * Club transfer sum term: demand and offer both open at the given base, and it is negotiated as a
 * range.
 */
namespace MELVIREN.Negotiations.ClubKicker
{
	public class TransferSumNegotiationData : NegotiationData
	{
		public TransferSumNegotiationData(int id, int multiplicator, decimal valueBase = 0m)
		{
			ID = id;
			Weight = multiplicator;
			DemandValue = valueBase;
			OfferValue = valueBase;
			Identifier = Info.Range;
		}

	}
}
