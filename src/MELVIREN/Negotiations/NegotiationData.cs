using UnityEngine;

namespace MELVIREN.Negotiations
{
	public class NegotiationData
	{
		public int ID;
		public bool ActiveForNegotiation = true;
		public bool BypassActiveForNegotiation;
        public bool EditedByUser;

        //if true, lower espected value will travel to the higher expected value
        public bool LowerIsBetter;
        
        //if true, will not be tampered by balancing methods but will be counted for negotiation scores
        public bool IgnoreForDistribution;
        public Info Identifier;

        #region Dynamic Contract Parameters
        public int Weight;

        private decimal _demandValue;
        private decimal _offerValue;
		public decimal DemandValue {
			get
			{
				return _demandValue;
			}
			set
			{
				_demandValue = value;
			}
		}

		public decimal OfferValue
		{
			get
			{
				return _offerValue;
			}
			set
			{
				_offerValue = value;
			}
		}
        #endregion

        public int NegotiationScore { get { return CalculateNegotiationScore(); } }
        float scorePercentage = 0.0f;

		private int CalculateNegotiationScore()
		{
			if (Identifier == Info.OnlyBool)
			{
				// Bool items score full weight when active and zero otherwise.
				scorePercentage = (ActiveForNegotiation || BypassActiveForNegotiation) ? 1 : 0;
			}
			else
			{
                // If lower is better, calculating the score needs to be slighlty different and reverted
				scorePercentage = LowerIsBetter ?
                    1 + (1 - NormalizeValue(OfferValue, DemandValue)) :
                    NormalizeValue(OfferValue, DemandValue);
			}

			// Truncated toward zero, e.g. 0.82 × 30 = 24.6 gives 24.
			return (int)(scorePercentage * (float)Weight);
		}

		/// <summary>
		/// Retrieve the slider value by its score
		/// </summary>
		/// <param name="score"></param>
		/// <returns></returns>
        public decimal GetNegotiationScoreAsValue(int score)
		{
			return decimal.Round(DeNormalizeValue(score, OfferValue, DemandValue));
		}

		public decimal GetScoreAsDemandValue(float score)
		{
			// Converts points to demand units proportionally, rounded up, e.g. 5 of weight 20 on
			// demand 1000 gives 250. A weight of zero gives zero.
			decimal value = decimal.Ceiling((decimal)((Weight != 0 ? score / Weight : 0f) * (float)DemandValue));

			// A zero result, e.g. from a zero demand, falls back to scaling by the offer.
			if(value == 0)
			{
				return GetScoreAsOfferValue(score);
			}

			return value;
		}

        public decimal GetScoreAsOfferValue(float score)
        {
            return decimal.Round((decimal)((Weight != 0 ? score / Weight : 0f) * (float)OfferValue));
        }

        /// <summary>
        /// Normalization based on min-max: Offer == 0, higher better, Deamand = Max, hence if offer is zero, you can get:
        /// 0: very poor
        /// 1: Perfect
        /// over 1: more than perfect
        /// </summary>
        /// <param name="currentValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        /// <returns></returns>
        private float NormalizeValue(decimal currentValue, decimal maxValue, decimal minValue = 0)
        {
            //Case: Offering is higher even though the user negotiates for lower prices (with max at 0). Providing a score of 0 would be unfair as the ki effectively does the same thing. 
            //This value is arbitrarily picked such that we can get scores between 0 and 1.
            if (maxValue == 0 && currentValue > 0)
			{
                // With a zero demand, a positive offer scores by its digit count, e.g. 250 gives
                // 3/4 = 0.75.
                return currentValue.ToString().Length / 4.0f;
			}
			else if(maxValue == 0)
			{
				return 1.0f;
			}

			return ((float)currentValue - (float)minValue) / ((float)maxValue - (float)minValue);
        }

        /// <summary>
        /// Normalization based on min-max: Offer == 0, higher better, Deamand = Max
        /// </summary>
        /// <param name="score"></param>
        /// <param name="offer"></param>
        /// <param name="demand"></param>
        /// <returns></returns>
        private decimal DeNormalizeValue(int score, decimal offer, decimal demand)
        {
            // score / Weight is the proportion between offer and demand, so a score of zero gives
            // the offer itself, and equal to the weight gives the demand.
            return (Weight > 0 ? ((decimal)score / Weight) : 0) * (demand - offer) + offer;
        }

		/// <summary>
		/// Does not update the demand value! Only the direction the higher value is update.
		/// </summary>
		public virtual void InvertValueCalculation()
		{
			// Only the direction flips; demand and offer stay as they are.
			LowerIsBetter = !LowerIsBetter;
		}

		public virtual decimal GetOfferValue()
		{
			return OfferValue;
		}

		public virtual decimal GetDemandValue()
		{
			return DemandValue;
		}

		public virtual string GetOfferString()
		{
			return GUIUtilities.ConvertDecimalToStringNoCents(OfferValue);
		}

		public virtual string GetDemandString()
		{
            return GUIUtilities.ConvertDecimalToStringNoCents(DemandValue);
		}
    }
}
