/*
 * Runs one loan negotiation for a kicker between two clubs, where either side may be the user. The
 * constructor or the save loader builds a data holder of negotiable values, seeds the offer, and
 * snapshots the offer values so later edits can be flagged against them. Counter proposals move
 * the AI demand toward the offer and accept when that move is small, while WasProposalAccepted
 * scores the current sum against the ideal sum. On success the kicker goes on loan to the
 * initiator, through a finance check when the user is the initiator or at once when the user is
 * the contractor, and a failed negotiation shows an outro popup. Listeners on OnContractUpdate are
 * told after each value change.
 */
using System;
using System.Collections.Generic;
using MELVIREN.Negotiations.Lease;
using Newtonsoft.Json.Linq;

namespace MELVIREN.Negotiations
{
	public class KickerLeaseNegotiation : Negotiation
	{
		public Kicker negotiationObject;

		public bool UserChangedValues;

		/// <summary>
		/// Snapshot of each entry's OfferValue keyed by library key, refreshed by
		/// SaveCurrentNegotiationValues; the EditedByUser flags and CheckForOriginalContractValues
		/// compare against it.
		/// </summary>
		private Dictionary<int, decimal> PreviousNegotiationValues = new Dictionary<int, decimal>();

		/// <summary>
		/// Kept so SaveToSaveString can store it and the loader can rebuild the holder for this
		/// same date.
		/// </summary>
		private CalDate creationDate;


		
		public KickerLeaseNegotiation()
		{ }
		public KickerLeaseNegotiation(Club initiator, Kicker negotiationObj, Club contractor,
			bool userInitiator = false, bool userContractor = false)
		{
			// Order matters: the user flags and negotiationObject must be set before
			// SetupNegotiationHolder, which builds the holder from the kicker and inverts values
			// for a user contractor, and the snapshot must come after setup because it reads the
			// holder.
			Initiator = initiator;
			Contractor = contractor;

			isInitiatorUser = userInitiator;
			isContractorUser = userContractor;

			Mood = GameDesignData.NewNegotiationConfigs.CalculateInitialMood(negotiationObj, initiator);

			// Time starts equal to Patience, here 60.
			Patience = 60;
			Time = Patience;

			negotiationObject = negotiationObj;

			creationDate = GameManager.Instance.Calendar.GetCurrentDate();
			SetupNegotiationHolder();

			SaveCurrentNegotiationValues();

			//Initiator accepts per default
			if (isContractorUser)
				initiatorAccepted = true;
		}
		
		/// <summary>
		/// Copies each entry's current OfferValue into the snapshot, overwriting older values so
		/// the snapshot holds the last save point.
		/// </summary>
		private void SaveCurrentNegotiationValues()
		{
			foreach (KeyValuePair<int, NegotiationData> item in GetNegotiationData<KickerLeaseNegotiationDataHolder>().NegotiationDataLibrary)
			{
				if (!PreviousNegotiationValues.ContainsKey(item.Value.ID))
				{
					PreviousNegotiationValues.Add(item.Key, item.Value.OfferValue);
				}
				PreviousNegotiationValues[item.Key] = item.Value.OfferValue;
			}
		}

		private void SetupNegotiationHolder(CalDate date = null)
		{
			// A null date means the current date; the loader passes the saved creation date
			// instead.
			dataHolder = new KickerLeaseNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject,
				date == null ? GameManager.Instance.Calendar.GetCurrentDate() : date);
			
			// With the user as contractor, every entry's value calculation is inverted.
			if (isContractorUser)
			{
				foreach (KeyValuePair<int, NegotiationData> item in GetNegotiationData<KickerLeaseNegotiationDataHolder>().
					         NegotiationDataLibrary)
				{
					item.Value.InvertValueCalculation();
				}
			}

			// Seeds the offer with 20 percent (0.2) of the contract value; the points spent are
			// only logged.
			DistributePercentageOfContractValueToOffer(((KickerLeaseNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out int pointsSpend);

			UnityEngine.Debug.Log("Distributed points over offer: " + pointsSpend);
		}
		
		#region Counter Proposal
		public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
		{
			UnityEngine.Debug.LogWarning("Generating Counter Proposal. AcceptStatus: " + contractorAccepted);
			KickerLeaseNegotiationDataHolder holder = GetNegotiationData<KickerLeaseNegotiationDataHolder>();

			bool AIAccepted = false;

			// The AI accepts when the reported change is at most 0.05, so 0.03 accepts and 0.08
			// keeps negotiating; the snapshot is refreshed in both branches so later edits compare
			// to the new values.
			AdjustDemandTowardsOffer(holder.NegotiationDataLibrary, out float changePercent);
			if (changePercent <= 0.05f)
			{
				SaveCurrentNegotiationValues();
				UnityEngine.Debug.LogWarning("Current AI is happy with offer");
				AIAccepted = true;
			}
			else
			{
				SaveCurrentNegotiationValues();
				AIAccepted = false;
			}
			

			// These totals feed only the log line below.
			int currTotal = GetCurrentSumOfNegotiationScores(holder.NegotiationDataLibrary);
			int maxTotal = GetIdealSumOfNegotiationScores(holder.NegotiationDataLibrary);
			int missing = maxTotal - currTotal;

			UnityEngine.Debug.LogWarning("Generating Counter Proposal Lease. currPoints: " + currTotal + " | maxPoints: " + maxTotal + " | missingPoints: " + missing);

			// Edit flags are cleared because the counter proposal becomes the new baseline, and
			// listeners are then notified with userUpdate false.
			foreach (KeyValuePair<int, NegotiationData> item in holder.NegotiationDataLibrary)
			{
				item.Value.EditedByUser = false;
			}

			UpdateContractValues();

			return AIAccepted;
		}
		#endregion Counter Proposal

		#region Success Check
		public override bool WasProposalAccepted(Club evaluator)
		{
			bool accepted = false;
			
			KickerLeaseNegotiationDataHolder holder = GetNegotiationData<KickerLeaseNegotiationDataHolder>();

			decimal currScore = GetCurrentSumOfNegotiationScores(holder.NegotiationDataLibrary);
			decimal idealScore = GetIdealSumOfNegotiationScores(holder.NegotiationDataLibrary);

			decimal score = currScore;
			if (idealScore != 0)
			{
				score = currScore / idealScore * 100;
			}
			
			UnityEngine.Debug.LogWarning("currentScore: " + currScore + " | idealScore: " + idealScore + " | result: " + score);
			// score is the current sum as a percentage of the ideal sum, so it reaches 50 when the
			// current sum is at least half the ideal (e.g. 10 / 20 gives 50). When the ideal sum is
			// zero the raw current sum is compared instead.
			if (score >= 50)
			{
				accepted = true;
				// The accepted values become the snapshot.
				SaveCurrentNegotiationValues();
			}

			// Cleared whether or not the proposal was accepted.
			UserChangedValues = false;
			UnityEngine.Debug.LogWarning("WasProposalAccepted? " + accepted);
			return accepted;
		}
		#endregion Success Check

		#region Succeed / Fail Handling
		public override void HandleSuccessfulNegotiations()
		{
			//Show Successful PopUp directly
			GUIManager.Instance.PopUpMgr.PushPopUp(() =>
			{
				var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

				popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful",
					LocalizationManager.Category.Phrases);

				popup.TxtWarningText.text = GetOutroString(true);

				popup.BtnAccept.onClick.AddListener(() => { popup.CloseButton.onClick.Invoke(); });
				popup.Success = true;
			});
			
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);

			KickerLeaseNegotiationDataHolder holder = GetNegotiationData<KickerLeaseNegotiationDataHolder>();
			
			if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
			{
				// Both callbacks end the database query collection started before the purchase
				// check, so whichever one runs closes it.
				Action accept = () =>
				{
					NegotiationAcceptAction();
					GameManager.Instance.StopDBCollectAndExecuteQueries();
				};
				Action denial = () =>
				{
					HandleDeclinedNegotiation();
					GameManager.Instance.StopDBCollectAndExecuteQueries();
				};

				// The lease sum demand is checked as the cost; Possible registers only the accept
				// callback, while the credit and overdraft outcomes also get the denial.
				var checkData = new FinancesPurchaseCheckData(
					"TransferCost",
					holder.LeaseSum.DemandValue,
					FinanceManager.BookingType.KickerTransfers);
				
				checkData.AddData(FinanceManager.Purchase.Possible, accept);
				checkData.AddData(FinanceManager.Purchase.WithCredit, accept, denial);
				checkData.AddData(FinanceManager.Purchase.WithOverdraft, accept, denial);
				checkData.AddData(FinanceManager.Purchase.ViolateOverdraft, accept, denial);

				GameManager.Instance.StartDBCollectQueries();
				GameManager.Instance.Finances.CheckPurchaseWithPopUp(holder.LeaseSum.DemandValue, checkData);
			}
			else if(Contractor == GameManager.Instance.GetClubOfCurrentUser())
			{
				// With the user as contractor, the loan completes at once with no finance check,
				// the lease sum is booked as a gain and an inbox message is added.
				Contractor.RemoveKicker(negotiationObject);
				Contractor.LentKicker.Add(negotiationObject);
				
				// Contract length is the Duration demand times 12, so 2 becomes 24; the salary is
				// kept from the kicker's current contract.
				KickerContract con = KickerContract.MakeKickerContract(Initiator, (int)holder.Duration.DemandValue * 12,
					negotiationObject.GetCurrentContract().Salary, GameManager.Instance.Calendar.GetCurrentDate(),
					Kicker.TransferOption.Loan, 0, holder.LeaseSum.DemandValue);
				
				negotiationObject.AddNewContract(con);
				Initiator.AddKicker(negotiationObject);
				GameManager.Instance.Finances.ExecuteGain("TransferProfit", holder.LeaseSum.DemandValue,
					FinanceManager.BookingType.KickerTransfers, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
				GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferLeaseLeavingNotification(negotiationObject, Initiator, Kicker.TransferOption.Loan, holder.LeaseSum.DemandValue);

			}
		}
		/// <summary>
		/// Utility to put the buttonAction content of the success-notification into a method for convenience.
		/// </summary>
		private void NegotiationAcceptAction()
		{
			KickerLeaseNegotiationDataHolder holder = GetNegotiationData<KickerLeaseNegotiationDataHolder>();
			// Salary is read before AddNewContract, so it comes from the contract the kicker held
			// before the loan.
			decimal salary = negotiationObject.GetCurrentContract().Salary;

			// With the transfer market open the kicker moves now; otherwise the contract is
			// queued.
			if (TransferPeriodHelper.IsTransferMarketAvailable(GameManager.Instance.Calendar.GetCurrentDate()))
			{
				Contractor.RemoveKicker(negotiationObject);
				Contractor.LentKicker.Add(negotiationObject);

				KickerContract con = KickerContract.MakeKickerContract(Initiator,
					(int)holder.Duration.DemandValue * 12, salary,
					GameManager.Instance.Calendar.GetCurrentDate(),
					Kicker.TransferOption.Loan, 0, holder.LeaseSum.DemandValue);

				negotiationObject.AddNewContract(con);

				if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
				{
					negotiationObject.Favorited = false;
				}

				Initiator.AddKicker(negotiationObject);

				if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
				{
					// The end date is read after the new loan contract was added.
					GameManager.Instance.InboxMgr.AddSuccessfulKickerLeaseTransferAcquisitionNotification(
						negotiationObject, Contractor, negotiationObject.GetCurrentContract().GetEndDate(),
						Kicker.TransferOption.Loan, holder.LeaseSum.DemandValue);
				}
				else if (Contractor == GameManager.Instance.GetClubOfCurrentUser())
				{
					GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferLeaseLeavingNotification(negotiationObject,
						Initiator, Kicker.TransferOption.Loan, holder.LeaseSum.DemandValue);
				}
			}
			else
			{
				// queue contract
				KickerContract con = KickerContract.MakeKickerContract(Initiator, (int)holder.Duration.DemandValue * 12,
					salary, GameManager.Instance.TransferSys.GetTransferrabilityDay(), Kicker.TransferOption.Loan, 0,
					holder.LeaseSum.DemandValue);
				
				// The queued contract starts on the transferrability day, and the kicker stays
				// with the contractor until then.
				negotiationObject.AddContractAsFutureContract(con);
			}

			// In both branches the kicker's transfer option is cleared and it leaves the
			// transferable list.
			negotiationObject.Transfer = Kicker.TransferOption.None;
			GameManager.Instance.TransferSys.RemoveKickerFromTransferrableList(negotiationObject);
			
			// A squad number popup is queued for the arriving kicker.
			GUIManager.Instance.PopUpMgr.PushPopUp(() =>
			{
				GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance
						.PopUpMgr.SquadNumberSelectorPopUp).GetComponent<SquadNumberSelectorPopUp>()
					.InitializePopUp(negotiationObject);
			});
		}

		public override void HandleDeclinedNegotiation()
		{
			// Listeners are notified and the state is set to FailedOutro before the failure popup
			// is queued.
			UpdateContractValues();
			InterpretAndSetState(NegotiationState.FailedOutro);

			GUIManager.Instance.PopUpMgr.PushPopUp(() =>
			{
				var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.
					PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

				popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed",
					LocalizationManager.Category.Phrases);

				popup.TxtWarningText.text = GetOutroString(false);

				popup.BtnAccept.onClick.AddListener(() => { popup.CloseButton.onClick.Invoke(); });
				popup.Success = false;
			});

			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
		}
		#endregion Succeed / Fail Handling

		#region Values
		public void UpdateNegotiationValue(NegotiationData value, int addValue)
		{
			// The edit flag compares the new DemandValue with the snapshot entry keyed by the
			// value's ID; an ID missing from the snapshot throws KeyNotFoundException.
			value.DemandValue += addValue;

			if (value.DemandValue == PreviousNegotiationValues[value.ID])
			{
				value.EditedByUser = false;
			}
			else
			{
				value.EditedByUser = true;
			}

			// Notifies listeners with userUpdate true.
			UpdateContractValues(true);
		}

		public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
		{
			value.OfferValue = setValue;

			// With a snapshot of 100, setting 120 marks the entry edited and setting 100 again
			// clears the mark.
			if (value.OfferValue == PreviousNegotiationValues[value.ID])
			{
				value.EditedByUser = false;
			}
			else
			{
				value.EditedByUser = true;
			}

			UpdateContractValues(true);
		}



		private void UpdateContractValues(bool userUpdate = false)
		{
			UnityEngine.Debug.LogWarning("Updating Contract Values");
			// Set on every call, so an update that is not from the user clears the flag.
			UserChangedValues = userUpdate;

			if (OnContractUpdate != null)
			{
				UnityEngine.Debug.LogWarning("ContractUpdate is not null, should update.");
			}
			else
			{
				UnityEngine.Debug.LogWarning("ContractUpdate is null wtf.");
			}
			
			// Runs only when something is subscribed.
			OnContractUpdate?.Invoke();
		}
		

		#endregion Values

		public bool GetKIAcceptedStatus()
		{
			// Returns the acceptance of the side the user is not on; false when neither side is
			// the user.
			if (isContractorUser)
			{
				return initiatorAccepted;
			}
			else if (isInitiatorUser)
			{
				return contractorAccepted;
			}

			return false;
		}
		
		/// <summary>
		///   <para> Checks if all values have non-user changed values. If so, resets the the accept states of the AI's but not the player's. </para>
		/// </summary>
		private void CheckForOriginalContractValues()
		{
			bool sameValues = true;

			// The first offer that differs from the snapshot ends the scan.
			foreach (KeyValuePair<int,NegotiationData> item in GetNegotiationData<KickerLeaseNegotiationDataHolder>().NegotiationDataLibrary)
			{
				if (PreviousNegotiationValues[item.Key] != item.Value.OfferValue)
				{
					UnityEngine.Debug.LogWarning("Not same Values! BonusValDict: " + PreviousNegotiationValues[item.Key] + " | dataVal: " + item.Value.DemandValue);
					sameValues = false;
					break;
				}
			}

			if (sameValues)
			{
				UnityEngine.Debug.LogWarning("All Values are the same! I could reset the accept button");

				// Only when all values match and the state is not DeclineProposal does the AI side
				// become accepted again.
				if (currentState != NegotiationState.DeclineProposal)
				{
					if (isInitiatorUser)
					{
						contractorAccepted = true;
					}
					else if (isContractorUser)
					{
						initiatorAccepted = true;
					}
				}

				UserChangedValues = false;
			}
		}



		public string GetReactionString()
		{
			// ClubSelling when the user's club is the contractor, otherwise ClubBuying, combined
			// with the current mood state.
			return GameDesignData.NewNegotiationConfigs.GetFeedbackString(Contractor == GameManager.Instance.GetClubOfCurrentUser()  ? Enums.Negotiation.UI.NegotiationType.ClubSelling : Enums.Negotiation.UI.NegotiationType.ClubBuying, CurrentMoodState);
		}

		public string GetOutroString(bool negotiationIsSuccessul)
		{
			// The "XXX" placeholder in the outro text is replaced with the kicker's formatted
			// name.
			return  GameDesignData.NewNegotiationConfigs.GetOutroString(Contractor == GameManager.Instance.GetClubOfCurrentUser()  ? Enums.Negotiation.UI.NegotiationType.ClubSelling : Enums.Negotiation.UI.NegotiationType.ClubBuying, negotiationIsSuccessul).Replace("XXX", negotiationObject.GetFullFormattedName(false));
		}

		public override object GetNegotiationObject()
		{
			return negotiationObject;
		}

		#region Saving

		protected override bool LoadFromSaveString(ISaveStringReader blobReader, CoreData tempCoreData)
		{
			// Reads in the order SaveToSaveString writes: kicker ID, renegotiation flag, mood,
			// patience, creation timestamp; an unknown ID leaves negotiationObject as it was.
			int kickerID = blobReader.ReadInt();
			if (tempCoreData.Kickers.ContainsKey(kickerID))
			{
				negotiationObject = tempCoreData.Kickers[kickerID];
			}

			isRenegotiation = blobReader.ReadBool();

			Mood = blobReader.ReadInt();
			Patience = blobReader.ReadInt();
			// Remaining time restarts at the full Patience.
			Time = Patience;

			CalDate tempDate = new CalDate(blobReader.ReadLong(), EventDefinitions.Season.None);
			creationDate = tempDate;
			// The holder is rebuilt from the creation date, not from saved offers, and inversion
			// uses isContractorUser as it stands when this runs.
			SetupNegotiationHolder(tempDate);

			SaveCurrentNegotiationValues();

			//Initiator accepts per default
			if (isContractorUser)
				initiatorAccepted = true;
			


			// Returns true in every case.
			return true;
		}
		
		protected override void SaveToSaveString(ISaveStringWriter blobWriter)
		{
			// The type tag is set before writing, and the write order must stay in step with
			// LoadFromSaveString.
			negotiationType = NegotiationType.KickerLeaseNegotiation;

			blobWriter.WriteInt(negotiationObject.ID);

			blobWriter.WriteBool(isRenegotiation);

			blobWriter.WriteInt(Mood);
			blobWriter.WriteInt(Patience);

			//save creation date time stamp initializer uses
			blobWriter.WriteLong(creationDate.GetTimeStamp());
		}

		#endregion Saving
	}
}
