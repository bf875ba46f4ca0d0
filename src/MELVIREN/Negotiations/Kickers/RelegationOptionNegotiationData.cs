/*
 * Relegation option term: PositiveBoolAndRange and created inactive, with demand and offer opening
 * at the base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class RelegationOptionNegotiationData : NegotiationData
	{
		public RelegationOptionNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = DemandValue;
			ActiveForNegotiation = false;
			Identifier = Info.PositiveBoolAndRange;
		}
	}
}
