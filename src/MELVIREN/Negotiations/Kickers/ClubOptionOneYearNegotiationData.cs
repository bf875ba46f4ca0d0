/*
 * One-year club option as an OnlyBool term, created inactive and lower-is-better.
 * GetIsActiveForNegotiation turns the active flag into 1 or 0, and wasActiveInPreviousContract
 * keeps the old contract's setting.
 */
namespace MELVIREN.Negotiations.Kickers
{
	public class ClubOptionOneYearNegotiationData : NegotiationData
	{
		public bool wasActiveInPreviousContract;
		
		public ClubOptionOneYearNegotiationData(int id, int weight, decimal valueBase = 0m)
		{
			ID = id;
			Weight = weight;
			DemandValue = valueBase;
			OfferValue = valueBase;
			LowerIsBetter = true;
			ActiveForNegotiation = false;
			Identifier = Info.OnlyBool;
		}

		public int GetIsActiveForNegotiation()
		{
			return ActiveForNegotiation == true ? 1 : 0;
		}
	}
}
