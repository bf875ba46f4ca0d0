/*
 * League bonus term negotiated as a range, with demand and offer both opening at valueBase.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class LeagueBonusNegotiationData : NegotiationData
	{
		public LeagueBonusNegotiationData(int id, int weight, decimal valueBase = 0m, decimal increment = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = DemandValue;
			Identifier = Info.Range;
		}
	}
}
