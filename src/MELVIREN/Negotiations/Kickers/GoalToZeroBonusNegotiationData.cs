/*
 * GoalToZero bonus term negotiated as a range, with demand and offer both opening at the given
 * base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class GoalToZeroBonusNegotiationData : NegotiationData
	{
		public GoalToZeroBonusNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = DemandValue;
			Identifier = Info.Range;
		}
	}
}
