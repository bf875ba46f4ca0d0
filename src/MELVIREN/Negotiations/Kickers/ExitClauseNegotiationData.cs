/*
 * Exit clause term: PositiveBoolAndRange, lower is better and created inactive, with demand and
 * offer opening at the base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class ExitClauseNegotiationData : NegotiationData
	{
		public ExitClauseNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			ActiveForNegotiation = false;
			LowerIsBetter = true;
			Identifier = Info.PositiveBoolAndRange;
		}

	}
}
