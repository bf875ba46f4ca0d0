/*
 * Signing bonus range term whose demand and offer open at the base. The purchase holder stores the
 * validator's willingness result in isKickerWillingToNegotiate.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class SigningBonusNegotiationData : NegotiationData
	{
		public decimal ValueOffset;
		
		public bool isKickerWillingToNegotiate = true;
		
		public SigningBonusNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			Identifier = Info.Range;
		}
	}
}
