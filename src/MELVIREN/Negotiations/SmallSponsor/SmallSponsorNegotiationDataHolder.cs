/*
 * Builds a small sponsor's negotiable terms, base pay and duration, from the sponsor's current
 * contract. Each item takes the library's current count as its ID before it is added, so IDs
 * follow insertion order (0 and 1 if the library starts empty), and the add order must match. Base
 * pay is rounded and then scaled by the league multiplier. Duration is counted in whole years. The
 * parameterless constructor leaves both fields null.
 */
using UnityEngine;
using MELVIREN.Negotiations;

namespace MELVIREN.Negotiations.SmallSponsor
{
    [System.Serializable]
    public class SmallSponsorNegotiationDataHolder : NegotiationDataHolder
    {
        public BasePayNegotiationData BasePay;
        public DurationNegotiationData Duration;

        public SmallSponsorNegotiationDataHolder()
        {
        }

        public SmallSponsorNegotiationDataHolder(NegotiationConfigContainer configs, Sponsor sponsor)
        {
            SponsorContract contract = sponsor.Contract;

            // base pay
            this.BasePay = new BasePayNegotiationData
                (
                    id: NegotiationDataLibrary.Count,
                    weight: configs.SmallSponsorConfig.BasePayWeight,
                    valueBase: GUIUtilities.GetCustomRoundedDecimal(decimal.Round(contract.BasePay))
                );
            float leagueMultiplicator = ClubCalculator.GetSponsorLeagueMultiplicator();
            // Demand and offer go through the same computation, so they stay equal. The decimal
            // passes through float, which holds about seven significant digits, and the cast to
            // int then truncates the rounded result.
            this.BasePay.DemandValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.BasePay.DemandValue * leagueMultiplicator, 2);
            this.BasePay.OfferValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.BasePay.OfferValue * leagueMultiplicator, 2);
            // The add must follow the ID read above. Otherwise Duration would take the same count
            // as its ID and clash with this key.
            this.NegotiationDataLibrary.Add(this.BasePay.ID, this.BasePay);

            // duration
            int durationYears = contract.DurationMonths / 12;
            this.Duration = new DurationNegotiationData
                (
                    id: NegotiationDataLibrary.Count,
                    weight: configs.SmallSponsorConfig.DurationWeight,
                    valueBase: durationYears
                );
            this.NegotiationDataLibrary.Add(this.Duration.ID, this.Duration);
        }
    }
}
