/*
 * Builds a duration negotiation item whose demand and offer both start at the given base value,
 * with a Range identifier and LowerIsBetter set to true.
 */
using UnityEngine;
using MELVIREN.Negotiations;

namespace MELVIREN.Negotiations.SmallSponsor
{
    [System.Serializable]
    public class DurationNegotiationData : NegotiationData
    {
        public DurationNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = weight;
            this.DemandValue = valueBase;
            this.OfferValue = this.DemandValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }
}
