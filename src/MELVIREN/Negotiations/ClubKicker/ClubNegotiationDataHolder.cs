/*
 * Builds the negotiation state for a club-to-club transfer. The full constructor records the start
 * date and adds a single transfer-sum term to NegotiationDataLibrary under an ID equal to the
 * library size at creation. The empty constructor adds nothing.
 */
using System.Linq;

namespace MELVIREN.Negotiations.ClubKicker
{
	public class ClubNegotiationDataHolder : NegotiationDataHolder
	{
		public TransferSumNegotiationData TransferSum;

		public ClubNegotiationDataHolder()
		{

		}

		public ClubNegotiationDataHolder(NegotiationConfigContainer configs, Kicker kicker, CalDate currentDay)
		{
			StartDate = currentDay.GetTimeStamp();
			decimal transferSum = decimal.Round(kicker.MarketWorth * (decimal)configs.ClubNegotiationConfig.GetTransferSumModifier(kicker.Strength));
			UnityEngine.Debug.LogWarning("transferSum: " + transferSum);
			// Opening value, for example: worth 1,000,000 with a transfer modifier of 1.2 gives
			// 1,200,000, and a lower modifier of 0.9 then gives a base of 1,080,000.
			decimal transferBase = decimal.Round(transferSum * (decimal)configs.ClubNegotiationConfig.TransferSumLowerModifier);
			UnityEngine.Debug.LogWarning("transferBase: " + transferBase);
			TransferSum = new TransferSumNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.TransferSumWeight, transferBase);
			NegotiationDataLibrary.Add(TransferSum.ID, TransferSum);
		}

	}
}
