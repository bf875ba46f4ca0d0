/*
 * Builds a loan-with-buy-option negotiation. Duration, TransferSum and LeaseSum are added to
 * NegotiationDataLibrary in that order, each ID being the library size before its add. Unlike the
 * plain lease, the remaining contract months are always read from the current contract.
 */
namespace MELVIREN.Negotiations.LeaseWithBuyOption
{
	public class KickerLeaseWithBuyOptionNegotiationDataHolder : NegotiationDataHolder
	{
		public DurationNegotiationData Duration;

		public LeaseSumNegotiationData LeaseSum;

		public TransferSumNegotiationData TransferSum;

		public KickerLeaseWithBuyOptionNegotiationDataHolder(NegotiationConfigContainer configs, Kicker kicker, CalDate currentDay)
		{
			UnityEngine.Debug.LogWarning("Remaining Contract Months: " + kicker.GetCurrentContract().GetRemainingContractDurationInMonths());
			// Integer division: 8 remaining months gives (8 - 6) / 6 = 0, and 30 months gives 4.
			int maxDuration = (kicker.GetCurrentContract().GetRemainingContractDurationInMonths() - 6) / 6;
			UnityEngine.Debug.LogWarning("currDay: " + currentDay.ToString("d") + " | ContractEnd: " + kicker.GetCurrentContract().GetEndDate().ToString("d") + " | maxDur: " + maxDuration);
			Duration = new DurationNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerDurationWeight, 1);
			Duration.maxPossibleDuration = maxDuration;
			NegotiationDataLibrary.Add(Duration.ID, Duration);

			decimal transferSum = decimal.Round(kicker.MarketWorth * (decimal)configs.ClubNegotiationConfig.GetTransferSumModifier(kicker.Strength));
			UnityEngine.Debug.LogWarning("transferSum: " + transferSum);
			decimal transferBase = decimal.Round(transferSum * (decimal)configs.ClubNegotiationConfig.TransferSumLowerModifier);
			UnityEngine.Debug.LogWarning("transferBase: " + transferBase);
			TransferSum = new TransferSumNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.TransferSumWeight, transferBase);
			NegotiationDataLibrary.Add(TransferSum.ID, TransferSum);

			// The lease sum starts from the full transfer sum, not the lowered transferBase. It is
			// then scaled by LeaseSumLowerModifier and rounded.
			decimal baseValueLeaseSum = decimal.Round(CalculateLeaseSum(transferSum, kicker) * (decimal)configs.ClubNegotiationConfig.LeaseSumLowerModifier);
			LeaseSum = new LeaseSumNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.LeaseSumWeight, baseValueLeaseSum);
			NegotiationDataLibrary.Add(LeaseSum.ID, LeaseSum);
		}

		private decimal CalculateLeaseSum(decimal transferSum, Kicker kicker)
		{
			int currentMatchDayCount = kicker.CurrentClub.CurrentLeague.GetCurrentMatchDayCount();
			int seasonMatchDayCount = kicker.CurrentClub.CurrentLeague.Schedule.PairingsPerDay.Count;
			// Remaining match days are clamped to at least 1, so a finished season still yields 1%
			// of the transfer sum. Any result of 100 or less becomes 100.
			decimal leaseSum = transferSum / 100 * UnityEngine.Mathf.Clamp(seasonMatchDayCount - currentMatchDayCount, 1, seasonMatchDayCount);
			return leaseSum > 100 ? leaseSum : 100;
		}

	}
}
