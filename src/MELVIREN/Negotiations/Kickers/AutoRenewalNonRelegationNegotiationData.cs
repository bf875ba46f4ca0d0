/*
 * Yes/no non-relegation auto renewal term, created inactive. wasActiveInPreviousContract holds
 * whether the old contract had it, as set by the purchase holder.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class AutoRenewalNonRelegationNegotiationData : NegotiationData
	{
		public bool wasActiveInPreviousContract;
		
		public AutoRenewalNonRelegationNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			ActiveForNegotiation = false;
			Identifier = Info.OnlyBool;
		}
	}
}
