/*
 * Builds a base-pay negotiation item whose offer starts equal to its demand, with the identifier
 * set to Range and LowerIsBetter set to true.
 */
using UnityEngine;
using MELVIREN.Negotiations;

namespace MELVIREN.Negotiations.SmallSponsor
{
    [System.Serializable]
    public class BasePayNegotiationData : NegotiationData
    {
        public BasePayNegotiationData(int id, int weight, decimal valueBase = 0)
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
