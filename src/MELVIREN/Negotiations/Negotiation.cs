using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using MELVIREN.Negotiations.SmallSponsor;
using MELVIREN.Negotiations.BigSponsor;
using MELVIREN.Negotiations.LeaseWithBuyOption;
using MELVIREN.Negotiations.Kickers;
using MELVIREN.Negotiations.Lease;
using MELVIREN.Negotiations.StaffNegotiation;
using Enums.Negotiation.Mood;

namespace MELVIREN.Negotiations
{
	/// <summary>
	/// Base class for Negotiations
	/// </summary>
	public class Negotiation : ISaveGame
	{
		public delegate void NegotiationUpdate();

		public enum NegotiationType
		{
			None,
			KickerPurchaseNegotiation,
			KickerLeaseNegotiation,
			KickerLeaseWithBuyOptionNegotiation,
			KickerToProfessionalNegotiation
		}

        public long ScheduledDate;

        protected bool isInitiatorUser;
        protected bool isContractorUser;

        public Club Initiator;
        public Club Contractor;

		protected float valueModifier = 1f;

		protected NegotiationDataHolder dataHolder;

		public int Mood;
		public int Patience;
		public float Time;

		//what is the state of the contract between initiator and contractor that is made in a Negotiation
		public MoodState CurrentMoodState = MoodState.Interested;
		public MoodState LastMoodState { get { return lastMoodState; } set { lastMoodState = value; } }
		private MoodState lastMoodState = MoodState.Interested;

		public bool initiatorAccepted;
		public bool contractorAccepted;
		public bool declined;
		public bool isRenegotiation;
		public bool isUserInputVerified;

		//Use this to update the UI
		public NegotiationUpdate OnContractUpdate;
		public string ExtraData;

		public Negotiation realNegotiation;
		public NegotiationType negotiationType;

		protected enum NegotiationState
		{
			None,
			Intro,
			AcceptProposal,
			CounterProposal,
			LastCounterProposal,
			DeclineProposal,
			OutbiddedProposal,
			FailedOutro,
			TimeOutOutro,
			MoodOutro
		}

		protected NegotiationState currentState = NegotiationState.Intro;

		/// <summary>
		/// Base constructor
		/// </summary>
		public Negotiation()
		{
			
		}

		/// <summary>
		/// Basic Constructor
		/// </summary>
		/// <param name="initiator"></param>
		/// <param name="contractor"></param>
		/// <param name="userInitiator"></param>
		/// <param name="userContractor"></param>
		public Negotiation(Club initiator, Club contractor = null, bool userInitiator = false, bool userContractor = false)
		{
			Initiator = initiator;
			Contractor = contractor;
			isInitiatorUser = userInitiator;
			isContractorUser = userContractor;

			Mood = 100;
			Patience = 120;
		}

		public bool IsNegotiationFinished()
		{
			if (contractorAccepted && initiatorAccepted)
			{
				return true;
			}

			return false;
		}

		public bool IsUserNegotiation()
		{
			if (isInitiatorUser || isContractorUser)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Handles a Negotiation from start to finish for each participant. if one participant is a user,
		/// the logic is slightly different.
		/// </summary>
		/// <returns>Coroutine</returns>
		public virtual IEnumerator ProcessNegotiation()
		{
			//record a negotiation evaluator so we don't call an initiator again once hes done making a decision.
			bool negotiationFinished = false;
			// The loop starts with the user side when the initiator is a user, otherwise with the
			// contractor.
			Club evaluator = isInitiatorUser ? Initiator : Contractor;


            //Run this process as long as negotiation is NOT finished
            while (!negotiationFinished)
			{

                //if the initiator as well as contractor consented
                if (contractorAccepted && initiatorAccepted)
				{
                    Debug.LogWarning("In ProcessNegotiation Accepted");
					negotiationFinished = true;
					InterpretAndSetState(NegotiationState.AcceptProposal);
					HandleSuccessfulNegotiations();
				}
				else if (declined)
				{
					negotiationFinished = true;
                    Debug.LogWarning("in ProcessNegotiation Declined");
					InterpretAndSetState(NegotiationState.DeclineProposal);
					HandleDeclinedNegotiation();
				}
				//if the next evaluator is not a user, we evaluate the KI responses for it.
				else if (!EvaluatorIsUser(evaluator))
				{
					PerformKINegotiations(evaluator);

                    //render all mood changes. 
					AdjustMood(dataHolder.NegotiationDataLibrary);

					//switch to the next evaluator so the next KI can be evaluated. if none is left, exit loop unless negotiation is finished.
					evaluator = GetNextEvaluator(evaluator);

					OnContractUpdate?.Invoke();
				}
				else if (isUserInputVerified)
				{
					LOG.PrintSingle("ProcessNegotiation -> isUserInputVerified", LOG.COLOR.none);
                    //the user decided and made his decision. switch the evaluator to the next KI for consideration.
                    evaluator = GetNextEvaluator(evaluator);
					// Reset so the next user turn waits for fresh input.
					isUserInputVerified = false;
				}
				//update per frame
                yield return null;
                
            }
		}

		/// <summary>
		/// main KI behavior for a single evaluator. will furthermore only be called if the evaluator is not a user. If its
		/// a realistic negotiation scenario, evaluator is the negotiation partner of the user.
		/// </summary>
		/// <param name="evaluator"></param>
		public virtual void PerformKINegotiations(Club evaluator)
		{
            Debug.LogWarning("KI Evaluates Contract");

            //KI accepted given proposal
            if (WasProposalAccepted(evaluator))
            {
                Debug.LogWarning("KI Accepted Proposal");
                InterpretAndSetState(NegotiationState.AcceptProposal);

                //we count the positive consent via KI
                AcceptedContractBy(evaluator);

                //swap evaluator, NOTE: evaluator should be user if it's a realistic negotiation scenario
                evaluator = GetNextEvaluator(evaluator);
            }
			else
			{
                Debug.LogWarning("KI did not accept Proposal");
				// Any earlier consent by either side is revoked, so both must agree again on the
				// new terms.
				contractorAccepted = false;
				initiatorAccepted = false;

                //we analyze the KI's intention and punish mood based on STATE of negotiation
                InterpretAndSetState(NegotiationState.CounterProposal);


                //KI mood is still above critical threshold.
                if (Mood > 0)
				{
                    Debug.LogWarning("KI generates counter proposal");
					//KI generates a counter proposal.
					if (GenerateCounterProposal(dataHolder, evaluator))
					{
						//by design, if KIs generate a counter proposal, they always accept their own.
						AcceptedContractBy(evaluator);
					}
					else
					{
						// A failed counter proposal still marks consent by the evaluator; only the
						// displayed state changes to a decline.
						AcceptedContractBy(evaluator);
						InterpretAndSetState(NegotiationState.DeclineProposal);
					}
				}
				//critical mood
				else
				{
                    Debug.LogWarning("KI declines proposal.");
					InterpretAndSetState(NegotiationState.DeclineProposal);
					DeclinedContractBy(evaluator);
				}
			}
		}

		/// <summary>
		/// Used to give used a choice to extend their negotiation or not instead of
		/// simply failing the negotiation straight away
		/// </summary>
		/// <param name="resultingContract"></param>
		/// <param name="evaluator"></param>
		/// <returns></returns>

		public virtual bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
		{
			Debug.LogWarning("BASENEGOTIATION: Generating Counter Proposal.");
            // Range(0,2) returns 0 or 1, so this is a 50/50 choice.
            if (UnityEngine.Random.Range(0,2) != 0)
            {
				return false;
            }

			return true;
		}
		/// <summary>
		/// Gets the Opponent of the Evaluator. Negotiations are setup this way for flexibility reasons.
		/// </summary>
		/// <param name="currentEvaluator"></param>
		/// <returns></returns>
		protected Club GetNextEvaluator(Club currentEvaluator)
		{
			// Any club other than the initiator, including null, hands the turn back to the
			// initiator.
			if(currentEvaluator != Initiator)
			{
				return Initiator;
			}
			else
			{
				return Contractor;
			}
		}

		protected bool EvaluatorIsUser(Club evaluator)
		{
			// Reference comparison; if Initiator and Contractor are the same club, the initiator
			// flag wins.
			if (evaluator == Initiator && isInitiatorUser)
			{
				return true;
			}
			else if (evaluator == Contractor && isContractorUser)
			{
				return true;
			}

			return false;
		}

		private Club GetKINegotiationPartner()
		{
			// Returns null only when both sides are users.
			if (isInitiatorUser && !isContractorUser)
			{
				return Contractor;
			}
			else if (!isInitiatorUser)
			{
				return Initiator;
			}

			//else, we have a duel-like negotiation and hence we don't need a KI evaluator.
			return null;
		}

		/// <summary>
		/// unlock the state of negotiation to make moods change and other listeners aligned.
		/// </summary>
		public void UserAcceptContract()
		{
			// Accepting as user records consent for both sides, so the next loop pass finishes the
			// negotiation.
			if (isInitiatorUser)
			{
				AcceptedContractBy(Initiator);
				AcceptedContractBy(Contractor);
			}
			else
			{
				AcceptedContractBy(Contractor);
				AcceptedContractBy(Initiator);
            }

			isUserInputVerified = true;
		}

		public void UserDeclineContract()
		{
			//only one of them declines, hence we just pass the evaluator.
			if (isInitiatorUser)
			{
				DeclinedContractBy(Initiator);
			}
			else
			{
				DeclinedContractBy(Contractor);
			}

            //determines output message
			InterpretAndSetState(NegotiationState.FailedOutro);
			isUserInputVerified = true;
		}

		/// <summary>
		/// Handles evaluation by other clubs if the proposal was accepted.
		/// </summary>
		/// <param name="evaluator"></param>

		public virtual void AcceptedContractBy(Club evaluator)
		{
			// A club negotiating with itself finishes on a single consent.
			if (Initiator == Contractor)
			{
				initiatorAccepted = true;
				contractorAccepted = true;
				return;
			}

			if (evaluator == Initiator)
			{
				initiatorAccepted = true;
			}
			else
			{
				contractorAccepted = true;
			}
		}

		/// <summary>
		/// Refuses a contract by another club.
		/// </summary>
		/// <param name="evaluator"></param>

		public virtual void DeclinedContractBy(Club evaluator)
		{
			// Any decline ends the negotiation for both sides, regardless of which club declined.
			declined = true;
		}

		/// <summary>
		/// Evaluating parameters of the offerings and check if contract has been accepted. use extra logic here to give
		/// additional incentives to a KI player to accept the proposal.
		/// </summary>
		/// <param name="evaluator"></param>
		/// <returns></returns>

		public virtual bool WasProposalAccepted(Club evaluator)
		{
			
			// Range(0,2) on ints excludes 2, giving an even chance of acceptance.
			bool didAccept = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

			Debug.LogWarning("BASENEGOTIATION: Was Proposal Accepted? " + didAccept.ToString());
			return didAccept;
		}

		/// <summary>
		/// Method to adjust mood depending on the percentage difference between demand and offer
		/// </summary>
		protected void AdjustMood(Dictionary<int, NegotiationData> NegotiationDataLibrary)
		{
			int currentNegotiationScore = GetCurrentSumOfNegotiationScores(NegotiationDataLibrary);
			int idealNegotiationScore = GetIdealSumOfNegotiationScores(NegotiationDataLibrary);

			// Ratio of offered points to ideal points, e.g. 41 of 50 gives 0.82. An empty or
			// all-ignored library gives a zero divisor: 0/0 is NaN and falls through to the last
			// band, a positive sum over zero is infinity.
			float percent = (float)currentNegotiationScore / idealNegotiationScore;

			int moodChange = 0;

			// Below 52 % or once angry, 500 is subtracted, which drives Mood far below zero and
			// keeps the state Angry.
			if (percent < 0.52f || CurrentMoodState == MoodState.Angry)
			{
				//MoodChange equals the mood state.
				moodChange = 500;
			}
			else if (percent >= 0.52f && percent < 0.68f)
			{
				// Int Range excludes the upper bound, so 91 yields 60 to 90 inclusive; the same
				// applies to the bands below.
				moodChange = UnityEngine.Random.Range(60, 91);
			}
			else if (percent >= 0.68f && percent < 0.72f)
			{
				moodChange = UnityEngine.Random.Range(50, 81);
			}
			else if (percent >= 0.72f && percent < 0.78f)
			{
				moodChange = UnityEngine.Random.Range(40, 71);
			}
			else if (percent >= 0.78f && percent < 0.82f)
			{
				moodChange = UnityEngine.Random.Range(30, 61);
			}
			else if (percent >= 0.82f && percent < 0.88f)
			{
				moodChange = UnityEngine.Random.Range(20, 51);
			}
			else if (percent >= 0.88f && percent < 0.92f)
			{
				moodChange = UnityEngine.Random.Range(10, 41);
			}
			else if (percent >= 0.92f && percent < 0.98f)
			{
				moodChange = UnityEngine.Random.Range(0, 31);
			}
			else
			{
				moodChange = UnityEngine.Random.Range(0, 21);
			}

			Mood -= moodChange;
			// The previous state is kept so listeners can compare before and after.
			LastMoodState = CurrentMoodState;
			CurrentMoodState = GetMoodState();

			Debug.Log(this.GetType() + " | Adjusted Mood by: " + moodChange + " | MoodState: " + CurrentMoodState +
				" | Difference between Demand and Offer: " + (100.0f - percent * 100.0f) + " %");
		}

		private MoodState GetMoodState()
		{
			MoodState newMood = MoodState.Neutral;

			// Ten-point bands; anything above 80 counts as Happy, 20 or below as Angry.
			if (Mood <= 20)
			{
				newMood = MoodState.Angry;
			}
			else if (Mood > 20 && Mood <= 30)
			{
				newMood = MoodState.Annoyed;
			}
			else if (Mood > 30 && Mood <= 40)
			{
				newMood = MoodState.Dismissive;
			}
			else if (Mood > 40 && Mood <= 50)
			{
				newMood = MoodState.Negative;
			}
			else if (Mood > 50 && Mood <= 60)
			{
				newMood = MoodState.SlightlyNegative;
			}
			else if (Mood > 60 && Mood <= 70)
			{
				newMood = MoodState.Neutral;
			}
			else if (Mood > 70 && Mood <= 80)
			{
				newMood = MoodState.Interested;
			}
			else
			{
				newMood = MoodState.Happy;
			}

			return newMood;
		}

		public virtual void HandleSuccessfulNegotiations()
		{
			Debug.LogWarning("BASENEGOTIATION: Successful negotiation");
		}

		public virtual void HandleDeclinedNegotiation()
		{
			Debug.LogWarning("BASENEGOTIATION: Declined negotiation");
		}

		public T GetNegotiationData<T>() where T : NegotiationDataHolder
		{
			return dataHolder as T;
		}

		public virtual object GetNegotiationObject()
		{
			return null;
		}

		protected void SetNegotiationContract<T>(T contract) where T : NegotiationDataHolder
		{
			dataHolder = contract;
		}


		/// <summary>
		/// adjusts patience of negotiation and clamps it. also check if negotiation has failed since time is out.
		/// </summary>
		public void CountDownTime(float deltaTime = 1.0f)
		{
			Time -= deltaTime;
			// Time is kept between 0 and the configured limit, so a negative deltaTime cannot
			// exceed the limit.
			Time = Mathf.Clamp(Time, 0.0f, GameDesignData.Negotiation.NegotiationConfig.TimeLimit);

			// Running out of time is treated as a decline, which ends the loop on its next pass.
			if(Time <= 0.0f)
            {
				declined = true;
            }
		}

		public float GetPassedTimePercentage()
		{
			// Divides by 120 rather than NegotiationConfig.TimeLimit, so the two must be kept
			// equal for this to reach 1.0 at full time.
			return Time / 120.0f; //Time Limit is hardcoded to 120 
		}

		protected virtual void InterpretAndSetState(NegotiationState state)
		{
			switch (state)
			{
				default:
					return;

				case NegotiationState.None:
				case NegotiationState.Intro:
				case NegotiationState.AcceptProposal:
					//no states need to be altered
					currentState = state;
					return;

				case NegotiationState.CounterProposal:
					// At mood 50 or lower a counter becomes the last counter proposal.
					if (Mood <= 50)
					{
						currentState = NegotiationState.LastCounterProposal;
						return;
					}

					currentState = state; 
					return;

				case NegotiationState.DeclineProposal:
					// A low mood takes precedence over a timeout when choosing the outro.
					if (Mood <= 45)
					{
						currentState = NegotiationState.MoodOutro;
						return;
					}
					else if ( Time <= 0.0f)
                    {
						currentState = NegotiationState.TimeOutOutro;
						return;
					}

					currentState = state;
					return;

				case NegotiationState.FailedOutro:
					//no states need to be altered
					currentState = state;
					return;

				case NegotiationState.LastCounterProposal:
				case NegotiationState.OutbiddedProposal:
					//no states need to be altered
					currentState = state;
					return;
			}

			
		}

		protected int GetCurrentSumOfNegotiationScores(Dictionary<int, NegotiationData> dataLib)
		{
			int negotiationPoints = 0;

			foreach(KeyValuePair<int, NegotiationData> pair in dataLib)
			{
				// Bypass counts an item as active even when ActiveForNegotiation is false.
				if(pair.Value.ActiveForNegotiation || pair.Value.BypassActiveForNegotiation)
				{
					negotiationPoints += pair.Value.NegotiationScore;
				}
				
			}

			return negotiationPoints;
		}

		protected int GetIdealSumOfNegotiationScores(Dictionary<int, NegotiationData> dataLib)
		{
			int idealNegotiationPoints = 0;

			foreach (KeyValuePair<int, NegotiationData> pair in dataLib)
			{
				if (pair.Value.ActiveForNegotiation || pair.Value.BypassActiveForNegotiation)
				{
                    // Ignored items add score to the current sum but not weight to the ideal, so
                    // they can push the ratio above 1.
                    if (!pair.Value.IgnoreForDistribution)
                    {
						idealNegotiationPoints += pair.Value.Weight;
                    }
				}
			}

			return idealNegotiationPoints;
		}
         
		protected decimal GetCurrentScoreAsMonetaryValue(Dictionary<int, NegotiationData> dataLib)
		{
			decimal wornValue = 0;

			foreach (KeyValuePair<int, NegotiationData> pair in dataLib)
			{
				if (pair.Value.ActiveForNegotiation || pair.Value.BypassActiveForNegotiation)
				{
					wornValue += pair.Value.GetNegotiationScoreAsValue(pair.Value.NegotiationScore);
				}
			}

			return wornValue;
		}

		/// <summary>
		/// makes up a percentage worth of NegotiationPoints and distributes it equally.
		/// </summary>
		/// <param name="NegotiationDataLibrary"></param>
		/// <param name="scorePercentage"></param>
		protected void AdjustDemandTowardsOffer(Dictionary<int, NegotiationData> NegotiationDataLibrary, out float scorePercentage)
		{
            int currentNegotiationScore = GetCurrentSumOfNegotiationScores(NegotiationDataLibrary);
            int idealNegotiationScore = GetIdealSumOfNegotiationScores(NegotiationDataLibrary);
			// Positive when the offer falls short of the demand; zero or negative means nothing is
			// adjusted.
			int missingNegotiationPoints = idealNegotiationScore - currentNegotiationScore;
			Debug.Log("<color=yellow>Negotiation Before Adjustment | CurrPoints: " + currentNegotiationScore + " | idealPoints: " + idealNegotiationScore +
				" | missingPoints: " + missingNegotiationPoints +
				" | Current Contract worth: " + GUIUtilities.ConvertDecimalToStringNoCents(GetCurrentScoreAsMonetaryValue(NegotiationDataLibrary)) + "</color>");

            // Demands only move when the offer reaches more than 15 % of the ideal score, e.g.
            // more than 7.5 points of 50.
            if (currentNegotiationScore > idealNegotiationScore * 0.15f)
            {
                foreach (KeyValuePair<int, NegotiationData> pair in NegotiationDataLibrary)
                {
                	NegotiationData currentData = pair.Value;

                	bool isDuration = currentData.GetType() == typeof(MELVIREN.Negotiations.SmallSponsor.DurationNegotiationData) ||
                		currentData.GetType() == typeof(MELVIREN.Negotiations.BigSponsor.DurationNegotiationData) ||
                		currentData.GetType() == typeof(MELVIREN.Negotiations.Lease.DurationNegotiationData) ||
                		currentData.GetType() == typeof(MELVIREN.Negotiations.LeaseWithBuyOption.DurationNegotiationData) ||
                		currentData.GetType() == typeof(MELVIREN.Negotiations.Kickers.DurationNegotiationData) ||
                		currentData.GetType() == typeof(MELVIREN.Negotiations.Kickers.DurationNegotiationData) ||
                		currentData.GetType() == typeof(MELVIREN.Negotiations.StaffNegotiation.DurationNegotiationData);

                	// Stops as soon as the shortfall is covered, so later items keep their demand.
                	if (missingNegotiationPoints <= 0)
                	{
                		break;
                	}

                	decimal cachedBaseUnit = currentData.DemandValue;

                	//the distance to the demand depends on the missing points and the AI trailing percentage
                	decimal distance = currentData.GetScoreAsDemandValue(missingNegotiationPoints * GameDesignData.Negotiation.NegotiationConfig.AITrailingPercentage);
                	// The step is capped at 125 % of the current demand and rounded to a whole
                	// unit.
                	distance = decimal.Round((decimal)Mathf.Clamp((float)distance, 0.0f, (float)currentData.DemandValue * 1.25f));

                	bool isActive = currentData.ActiveForNegotiation || currentData.BypassActiveForNegotiation;

                	// Values within 0.5 % of each other snap the demand straight to the offer
                	// instead of stepping.
                	if (isActive && !ApproximateDecimal(currentData.DemandValue, currentData.OfferValue, 0.005f))
                	{
                		if (!currentData.LowerIsBetter)
                		{
                			// Moves the demand toward the offer: down when higher-is-better and
                			// demand exceeds offer, otherwise up.
                			int direction = currentData.DemandValue > currentData.OfferValue ? 1 : -1;
                			currentData.DemandValue -= direction * distance;
                		}
                		else
                		{
                			int direction = currentData.DemandValue > currentData.OfferValue ? -1 : 1;
                			currentData.DemandValue += direction * distance;
                		}
                	}
                	else if (isActive)
                	{
                		currentData.DemandValue = currentData.OfferValue;
                	}

                	//durations must not drop below one, every other value not below zero
                	if (currentData.DemandValue < (isDuration ? 1 : 0))
                	{
                		currentData.DemandValue = isDuration ? 1 : 0;
                	}

                	// Recomputed after each item so the remaining shortfall shrinks as demands
                	// move.
                	currentNegotiationScore = GetCurrentSumOfNegotiationScores(NegotiationDataLibrary);
                	missingNegotiationPoints = idealNegotiationScore - currentNegotiationScore;

                	if (cachedBaseUnit != currentData.DemandValue)
                	{
                		Debug.Log("Negotiation Point Distribution | Put points in: " + currentData.GetType() +
                		" | Weight: " + currentData.Weight + " | CurrentScore: " + currentData.NegotiationScore +
                			" | Added or Substracted Value: " + distance + " (" + (missingNegotiationPoints * 0.1f) + " Points)"
                		);
                	}
                	else
                	{
                		Debug.Log("Negotiation Point Distribution | Didn't touch: " + currentData.GetType() + " | Difference is: " +
                          (currentData.OfferValue > currentData.DemandValue ? currentData.OfferValue - currentData.DemandValue : currentData.DemandValue -  currentData.OfferValue) +
                          " | Only affected if diff is NOT between: " + 0.995f + " and " + 1.05f + 
                          (currentData.OfferValue == 0 || currentData.DemandValue == 0 ? "" : 
                          " (Current: " + (currentData.OfferValue > currentData.DemandValue ? (currentData.OfferValue / currentData.DemandValue) : (currentData.DemandValue / currentData.OfferValue)) + ")"));
                	}

                	// Demands are always stored as whole units.
                	currentData.DemandValue = decimal.Round(currentData.DemandValue);
                }
            }

		    // Share of the ideal score still missing, e.g. 40 of 50 gives 0.2; zero ideal yields
		    // 0.
		    scorePercentage = idealNegotiationScore != 0 ? 1.0f - (float)currentNegotiationScore / (float)idealNegotiationScore : 0.0f;

			Debug.Log("<color=green>Negotiation After Adjustment | CurrPoints: " + currentNegotiationScore + " | idealPoints: " + idealNegotiationScore +
				" | missingPoints: " + missingNegotiationPoints +
				" | Current Contract worth: " + GUIUtilities.ConvertDecimalToStringNoCents(GetCurrentScoreAsMonetaryValue(NegotiationDataLibrary)) + "</color>");
        }

		/// <summary>
		/// expands a specific NegotiationPoint to the extend of receiving the desired percentage.
		/// </summary>
		/// <param name="dataLib"></param>
		/// <param name="percentage"></param>
		/// <param name="pointsToDistribute"></param>
		protected void DistributePercentageOfContractValueToOffer(Dictionary<int, NegotiationData> dataLib, float percentage, out int pointsToDistribute)
		{
			int idealNegotiationScore = GetIdealSumOfNegotiationScores(dataLib);

			// E.g. ideal 50 at 10 % gives 5 points.
			pointsToDistribute = Mathf.RoundToInt(idealNegotiationScore * percentage);

			int blockedContracts = 0;

			//determine how much points were asked to distribute equally
			foreach (KeyValuePair<int, NegotiationData> pair in dataLib)
			{
				if (pair.Value.IgnoreForDistribution)
				{
					blockedContracts++;
				}
            }

			// Integer division happens before rounding, e.g. 5 points over 2 items gives 2 each. A
			// library where every item is ignored divides by zero.
			int evenDistribution = Mathf.RoundToInt(pointsToDistribute / (dataLib.Count - blockedContracts));

			foreach (KeyValuePair<int, NegotiationData> pair in dataLib)
			{
				if (pointsToDistribute <= 0)
				{
					break;
				}

				if (pair.Value.IgnoreForDistribution)
				{
					continue;
				}

				//post clamping
				if ((pair.Value.ActiveForNegotiation || pair.Value.BypassActiveForNegotiation) && !pair.Value.LowerIsBetter)
				{
					// Higher-is-better items have their offer reduced, lower-is-better items
					// raised.
					pair.Value.OfferValue -= pair.Value.GetScoreAsDemandValue(evenDistribution);
				}
				else if (pair.Value.ActiveForNegotiation || pair.Value.BypassActiveForNegotiation)
				{
					if (pair.Value.LowerIsBetter)
					{
						pair.Value.OfferValue += pair.Value.GetScoreAsDemandValue(evenDistribution);
					}
				}

				// Deducted even for inactive items, so they use up a share without changing
				// anything.
				pointsToDistribute -= evenDistribution;
			}
		}

		protected bool ApproximateDecimal(decimal a, decimal b, float percentage = 0.005f)
		{
			if(a == b)
			{
                return true;
			}

			decimal max = a > b ? a : b;
			decimal min = a > b ? b : a;

			// With min zero, 1/max is used as the ratio, so zero only matches values at or below
			// about 1.005.
			float ratio = (min == 0 ? 1.0f : (float)min) / (float)max;

			if (ratio < 1.0f)
			{
				if (ratio <= 1.0f - percentage)
				{
					return false;
				}
			}
			else
			{
				// Ratio is never above 1 here since min is never above max.
				if (ratio <= 1.0f + percentage)
				{
					return false;
				}
			}

			return true;
		}

        #region Saving

        public bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
        {
			int initiatorId = Convert.ToInt32(dataRow["InitiatorID"]);
			int contractorId = Convert.ToInt32(dataRow["ContractorID"]);
			// The stored type decides which concrete negotiation is created and filled from
			// ExtraData.
			negotiationType = (NegotiationType)Convert.ToInt32(dataRow["NegotiationType"]);
			ExtraData = Convert.ToString(dataRow["ExtraData"]);

			if(negotiationType == NegotiationType.KickerPurchaseNegotiation)
			{
				KickerPurchaseNegotiation kpn = new KickerPurchaseNegotiation();

				using (SaveStringReader saveStringReader = new SaveStringReader(ExtraData))
				{
					kpn.LoadFromSaveString(saveStringReader, tempCoreData);
				}

				realNegotiation = kpn;
			}
			else if(negotiationType == NegotiationType.KickerLeaseNegotiation)
			{
				KickerLeaseNegotiation kln = new KickerLeaseNegotiation();

				using (SaveStringReader saveStringReader = new SaveStringReader(ExtraData))
				{
					kln.LoadFromSaveString(saveStringReader, tempCoreData);
				}

				realNegotiation = kln;
			}
			else if(negotiationType == NegotiationType.KickerLeaseWithBuyOptionNegotiation)
			{
				KickerLeaseWithBuyOptionNegotiation klwbon = new KickerLeaseWithBuyOptionNegotiation();

				using (SaveStringReader saveStringReader = new SaveStringReader(ExtraData))
				{
					klwbon.LoadFromSaveString(saveStringReader, tempCoreData);
				}

				realNegotiation = klwbon;
			}
			else if(negotiationType == NegotiationType.KickerToProfessionalNegotiation)
			{
				KickerToProfessionalNegotiation ktpn = new KickerToProfessionalNegotiation();

				using (SaveStringReader saveStringReader = new SaveStringReader(ExtraData))
				{
					ktpn.LoadFromSaveString(saveStringReader, tempCoreData);
				}

				realNegotiation = ktpn;
			}
			else
			{
				// Unknown or None types load into this instance itself with no extra state.
				realNegotiation = this;
			}


			realNegotiation.ScheduledDate = Convert.ToInt64(dataRow["ScheduledDate"]);
			// An ID of -1 or one not present among the loaded clubs yields a null club.
			realNegotiation.Initiator = initiatorId > -1 && tempCoreData.Clubs.ContainsKey(initiatorId) ? tempCoreData.Clubs[initiatorId] : null;
			realNegotiation.Contractor = contractorId > -1 && tempCoreData.Clubs.ContainsKey(contractorId) ? tempCoreData.Clubs[contractorId] : null;
			realNegotiation.isInitiatorUser = Convert.ToInt32(dataRow["IsInitiatorUser"]) == 1 ? true : false;
			realNegotiation.isContractorUser = Convert.ToInt32(dataRow["IsContractorUser"]) == 1 ? true : false;

			return true;
        }

        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
			// The scheduled date is taken from the manager key holding this instance; if it
			// appears under several keys, the last one wins.
			foreach (KeyValuePair<long, List<Negotiation>> negPair in GameManager.Instance.NegotiationMgr.Negotiations)
			{
				foreach (Negotiation neg in negPair.Value)
				{
					if (neg == this)
					{
						ScheduledDate = negPair.Key;
					}
				}
			}

			DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.ScheduledDate], ScheduledDate);
			DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.InitiatorClubID], (Initiator != null) ? Initiator.ID : -1);
			DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.ContractorClubID], (Contractor != null) ? Contractor.ID : -1);
			DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.IsInitiatorUser], isInitiatorUser ? 1 : 0);
			DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.IsContractorUser], isContractorUser ? 1 : 0);

			// Subclass state goes into one save string, read back by LoadFromSaveString.
			using (SaveStringWriter saveStringWriter = new SaveStringWriter())
			{
				SaveToSaveString(saveStringWriter);

				DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.SaveString], saveStringWriter.GetString());
			}

			DBBase.SetParameterValue(parameters[(int)Negotiations.ParameterName.NegotiationType], ((int)negotiationType));

			dbcmd.ExecuteNonQuery();
		}

		protected virtual bool LoadFromSaveString(ISaveStringReader blobReader, CoreData tempCoreData)
        {
			return true;
        }

		protected virtual void SaveToSaveString(ISaveStringWriter blobWriter)
        {

        }

		#endregion
	}

}
