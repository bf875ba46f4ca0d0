/*
 * Salary term negotiated as a range, with demand and offer both opening at the base.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class SalaryNegotiationData : NegotiationData
	{
		public SalaryNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			Identifier = Info.Range;
		}
	}
}
