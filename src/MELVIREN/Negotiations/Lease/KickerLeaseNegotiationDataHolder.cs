/*
 * Builds a loan negotiation with two terms, Duration then LeaseSum. They are added to
 * NegotiationDataLibrary in that order, each with an ID equal to the library size before its add.
 * The kicker must have a current contract and a club in a league.
 */
namespace MELVIREN.Negotiations.Lease
{
	public class KickerLeaseNegotiationDataHolder : NegotiationDataHolder
	{
		public DurationNegotiationData Duration;

		public LeaseSumNegotiationData LeaseSum;

		public KickerLeaseNegotiationDataHolder(NegotiationConfigContainer configs, Kicker kicker, CalDate currentDay)
		{
			KickerContract kickerContract = kicker.GetCurrentContract();

			// Counts six-month steps after the first six months: 30 remaining months gives (30 -
			// 6) / 6 = 4. When the calendar check is false, 12 months are assumed, which gives 1.
			int maxDuration = ((((bool)GameManager.Instance.Calendar) ? kickerContract.GetRemainingContractDurationInMonths() : 12) - 6) / 6;
			UnityEngine.Debug.LogWarning("currDay: " + currentDay.ToString("d") + " | ContractEnd: " + kicker.GetCurrentContract().GetEndDate().ToString("d") + " | maxDur: " + maxDuration);
			Duration = new DurationNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerDurationWeight, 1);
			Duration.maxPossibleDuration = maxDuration;
			NegotiationDataLibrary.Add(Duration.ID, Duration);

			decimal transferSum = decimal.Round(kicker.MarketWorth * (decimal)configs.ClubNegotiationConfig.GetTransferSumModifier(kicker.Strength));
			decimal baseValueLeaseSum = decimal.Round(CalculateLeaseSum(transferSum, kicker) * (decimal)configs.ClubNegotiationConfig.LeaseSumLowerModifier);
			LeaseSum = new LeaseSumNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.LeaseSumWeight, baseValueLeaseSum);
			NegotiationDataLibrary.Add(LeaseSum.ID, LeaseSum);
		}

		private decimal CalculateLeaseSum(decimal transferSum, Kicker kicker)
		{
			int currentMatchDayCount = kicker.CurrentClub.CurrentLeague.GetCurrentMatchDayCount();
			int seasonMatchDayCount = kicker.CurrentClub.CurrentLeague.Schedule.PairingsPerDay.Count;
			// One percent of the transfer sum per remaining match day, counting at least one day,
			// with a floor of 100. For example, 50,000 with 24 days left gives 12,000.
			decimal leaseSum = transferSum / 100 * UnityEngine.Mathf.Clamp(seasonMatchDayCount - currentMatchDayCount, 1, seasonMatchDayCount);
			return leaseSum > 100 ? leaseSum : 100;
		}
	}
}
