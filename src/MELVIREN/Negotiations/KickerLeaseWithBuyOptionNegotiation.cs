/*
 * Runs one loan-with-purchase-option negotiation for a single player between an initiating and a
 * contracting club, with either side possibly played by the user. A data holder built from the
 * player and a date supplies the offer entries, and a truncated integer snapshot of their offers
 * is what user edits are compared against. Acceptance compares the current score sum with the
 * ideal sum, while counter-proposals move demands toward the offer and re-snapshot. On success it
 * either runs a finance check before moving the player or moves the player at once, depending on
 * which club the user owns. Save and load write and read the same five fields in one order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Security;
using UnityEngine.UI;
using TMPro;
using MELVIREN.Negotiations.LeaseWithBuyOption;
using static PopUpManager;

namespace MELVIREN.Negotiations
{
    [Serializable]
    public class KickerLeaseWithBuyOptionNegotiation : Negotiation
    {
        /// <summary>
        /// The player being loaned; it is also passed to the data holder to compute the offer
        /// entries.
        /// </summary>
        public Kicker negotiationObject;
        /// <summary>
        /// Offer snapshot keyed by data library key; each offer is cast to int, so 1500.75 is kept
        /// as 1500, and the snapshot is what edits are compared against.
        /// </summary>
        private Dictionary<int, int> PreviousNegotiationValues = new Dictionary<int, int>();
        /// <summary>
        /// Set by UpdateContractValues to its argument, so true after a user edit;
        /// WasProposalAccepted and counter-proposals reset it to false.
        /// </summary>
        public bool UserChangedValues;
        /// <summary>
        /// Written to the save and handed back to SetupNegotiationHolder on load, so the rebuilt
        /// offer entries are computed for the creation date rather than the load date.
        /// </summary>
        private CalDate creationDate;

        /// <summary>
        /// Empty constructor for reflections to work.
        /// </summary>
        public KickerLeaseWithBuyOptionNegotiation()
        {
        }

        /// <summary>
        /// Creates a new transfer negotiation instance.
        /// </summary>
        /// <param name="initiator"></param>
        /// <param name="negotiationObj"></param>
        /// <param name="contractor"></param>
        /// <param name="userInitiator"></param>
        /// <param name="userContractor"></param>
        public KickerLeaseWithBuyOptionNegotiation(Club initiator, Kicker negotiationObj, Club contractor, bool userInitiator = false, bool userContractor = false)
        {
            // The user flags must be set before SetupNegotiationHolder runs, because it reads
            // isContractorUser to decide whether to invert the value calculations.
            Initiator = initiator;
            Contractor = contractor;
            isInitiatorUser = userInitiator;
            isContractorUser = userContractor;

            Mood = GameDesignData.NewNegotiationConfigs.CalculateInitialMood(negotiationObj, initiator, false);
            // Both start at 60; on load Time is set equal to the saved Patience instead of being
            // stored on its own.
            Patience = 60;

            Time = 60f;

            negotiationObject = negotiationObj;
            creationDate = GameManager.Instance.Calendar.GetCurrentDate();
            // The holder must exist before the snapshot is taken, since
            // SaveCurrentNegotiationValues reads its data library.
            SetupNegotiationHolder();
            SaveCurrentNegotiationValues();

            // When the user is the contracting club, the AI initiator starts out as having
            // accepted.
            if (isContractorUser)
            {
                initiatorAccepted = true;
            }
        }

        /// <summary>
        /// Saves the Current NegotiationValues, for evaluation purpouse for useraccept aka comparison.
        /// </summary>
        private void SaveCurrentNegotiationValues()
        {
            // Walks every entry of the current holder and overwrites its snapshot slot with the
            // offer cast to int, so calling this again replaces earlier values.
            foreach (KeyValuePair<int, NegotiationData> kvPair in GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (!PreviousNegotiationValues.ContainsKey(kvPair.Value.ID))
                {
                    PreviousNegotiationValues.Add(kvPair.Key, (int)kvPair.Value.OfferValue);
                }
                PreviousNegotiationValues[kvPair.Key] = (int)kvPair.Value.OfferValue;
            }
        }

        /// <summary>
        /// Rebuilds the data holder from scratch for the given date, or for today when the date is
        /// null, replacing any earlier holder and its edited offers.
        /// </summary>
        private void SetupNegotiationHolder(CalDate date = null)
        {
            dataHolder = new KickerLeaseWithBuyOptionNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject, (date == null ? GameManager.Instance.Calendar.GetCurrentDate() : date));

            /// If the Negotiation is offered by the users club, than all calculations on the NegotiationObject(Kicker) should be inverted. Not much but it saves time to setup pre inverted values in the start.
            if (isContractorUser)
            {
                var dataLibrary = GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>().NegotiationDataLibrary;
                {
                    foreach (KeyValuePair<int, NegotiationData> kvPair in dataLibrary)
                    {
                        kvPair.Value.InvertValueCalculation();
                    }
                }
            }

            // Calls DistributePercentageOfContractValueToOffer with a factor of 0.2 after any
            // inversion, so it works on the values as seen from the user's side.
            DistributePercentageOfContractValueToOffer(((KickerLeaseWithBuyOptionNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out var pointsDistributed);

            Debug.Log("Distributed points over offer: " + pointsDistributed);
        }

        /// <summary>
        /// Scores the holder's current offers against the ideal sum; the evaluator argument is not
        /// read.
        /// </summary>
        public override bool WasProposalAccepted(Club evaluator)
        {
            var result = false;
            var data = GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();

            // The sums are cast to decimal so the percentage is exact, for example 30 of 80 gives
            // 37.5, which fails the threshold.
            var currentScore = (decimal)GetCurrentSumOfNegotiationScores(data.NegotiationDataLibrary);
            var idealScore = (decimal)GetIdealSumOfNegotiationScores(data.NegotiationDataLibrary);

            var finalResult = currentScore;

            if (idealScore != 0)
            {
                finalResult = currentScore / idealScore * 100;
            }

            Debug.LogWarning("currentScore: " + currentScore + " | idealScore: " + idealScore + " | result: " + finalResult);

            // Accepted when the current sum reaches at least 50 percent of the ideal. For example,
            // 60 of 100 passes and 40 of 100 fails. A zero ideal makes this compare the raw score.
            if (finalResult >= 50)
            {
                result = true;
                // Only an accepted proposal becomes the new baseline for edit detection; a
                // rejected one keeps the older snapshot.
                SaveCurrentNegotiationValues();
            }

            UserChangedValues = false;

            Debug.LogWarning("WasProposalAccepted? " + result);
            return result;
        }

        /// <summary>
        /// Lets the AI adjust its demands toward the offer and reports whether the remaining gap is
        /// small enough to accept.
        /// </summary>
        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            var data = GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();
            var result = false;
            
            // A conclusion of 0.05 or less counts as agreement, so 0.03 returns true and 0.1
            // returns false.
            AdjustDemandTowardsOffer(data.NegotiationDataLibrary, out var conclusion);

            if (conclusion <= 0.05f)
			{
                SaveCurrentNegotiationValues();
                Debug.LogWarning("Current AI is happy with offer");
                result = true;
            }
			else
            {
                // The snapshot is refreshed in both branches, so the next round's edits are
                // measured against the values after this adjustment.
                SaveCurrentNegotiationValues();
                result = false;
            }

            foreach (KeyValuePair<int, NegotiationData> kvPair in data.NegotiationDataLibrary)
            {
                // Clearing the per-entry edit marks together with UpdateContractValues(false)
                // leaves no entry or flag showing a user edit after the AI turn.
                kvPair.Value.EditedByUser = false;
            }

            UpdateContractValues();

            return result;
        }

        public override void HandleSuccessfulNegotiations()
        {
            // The popup is pushed as a deferred factory, so the localized title and outro text are
            // set only when the manager spawns it.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GetOutroString(true);


                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });

                popup.Success = true;
            });

            // Despawns the current popup with OverrideDisplayBlock; the success popup queued above
            // is shown by the manager, not here.
            GUIManager.Instance.PopUpMgr.DespawnPopUp(DisplayOption.OverrideDisplayBlock);

            var data = GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();

            // negotiation concluded, perform the club changes
            if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
            {
                // The accept and decline actions each end the database query collection that
                // StartDBCollectQueries opens below, so every finance outcome closes it.
                Action loanitem_Accept = () =>
                {
                    NegotiationAcceptAction();

                    GameManager.Instance.StopDBCollectAndExecuteQueries();
                };

                Action loanitem_Decline = () =>
                {
                    HandleDeclinedNegotiation();

                    GameManager.Instance.StopDBCollectAndExecuteQueries();
                };

                /// Create new Data with checks
                var checkData = new FinancesPurchaseCheckData("TransferCost", data.LeaseSum.DemandValue, FinanceManager.BookingType.KickerTransfers);

                // A plainly affordable purchase gets only the accept action; the credit, overdraft
                // and overdraft-violation outcomes also get the decline action.
                checkData.AddData(FinanceManager.Purchase.Possible, loanitem_Accept);
                checkData.AddData(FinanceManager.Purchase.WithCredit, loanitem_Accept, loanitem_Decline);
                checkData.AddData(FinanceManager.Purchase.WithOverdraft, loanitem_Accept, loanitem_Decline);
                checkData.AddData(FinanceManager.Purchase.ViolateOverdraft, loanitem_Accept, loanitem_Decline);

                // Query collection is started before the purchase check, so changes made by
                // whichever action runs are gathered and executed together when it finishes.
                GameManager.Instance.StartDBCollectQueries();
                GameManager.Instance.Finances.CheckPurchaseWithPopUp(data.LeaseSum.DemandValue, checkData);
            }
            else if (Contractor == GameManager.Instance.GetClubOfCurrentUser())
            {
                // Remove from squad and add to lending list
                Contractor.RemoveKicker(negotiationObject, Club.SquadType.Professional);
                // When the user is the contracting club, the move happens at once, without the
                // transfer-window check that NegotiationAcceptAction makes.
                Contractor.LentKicker.Add(negotiationObject);

                // Create new contract for the loan player
                var newContract = KickerContract.MakeKickerContract(
                    Initiator,
                    (int) data.Duration.DemandValue * 12,
                    negotiationObject.GetCurrentContract().Salary,
                    GameManager.Instance.Calendar.GetCurrentDate(),
                    Kicker.TransferOption.LoanWithPossiblePurchase,
                    data.TransferSum.DemandValue,
                    data.LeaseSum.DemandValue);

                negotiationObject.AddNewContract(newContract);

                // Add to incoming list
                Initiator.AddKicker(negotiationObject, null, Club.SquadType.Professional);

                // Add the license fee to the contractor
                GameManager.Instance.Finances.ExecuteGain("TransferProfit", data.LeaseSum.DemandValue, FinanceManager.BookingType.KickerTransfers, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());

                // Send success notifications
                GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferLeavingNotification(negotiationObject, Initiator, Kicker.TransferOption.LoanWithPossiblePurchase, data.LeaseSum.DemandValue);
            }
        }

        /// <summary>
        /// Carries out a finance-approved deal, moving the player now or scheduling the contract
        /// for later depending on the transfer window.
        /// </summary>
        private void NegotiationAcceptAction()
        {
            var data = GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();
            // The salary is read before any new contract is added, so it comes from the contract
            // in force at that moment.
            var loanWage = negotiationObject.GetCurrentContract().Salary;

            // With the window open, the player changes squads immediately; otherwise the player
            // stays put and the contract is stored as a future contract.
            if (TransferPeriodHelper.IsTransferMarketAvailable(GameManager.Instance.Calendar.GetCurrentDate()))
            {
                // loan now as the transfer window is open

                // Remove from squad and add to lending list
                Contractor.RemoveKicker(negotiationObject, Club.SquadType.Professional);
                Contractor.LentKicker.Add(negotiationObject);

                // Create new contract for the loan player
                var newContract = KickerContract.MakeKickerContract(
                    Initiator,
                    (int) data.Duration.DemandValue * 12,
                    loanWage,
                    GameManager.Instance.Calendar.GetCurrentDate(),
                    Kicker.TransferOption.LoanWithPossiblePurchase,
                    data.TransferSum.DemandValue,
                    data.LeaseSum.DemandValue);

                negotiationObject.AddNewContract(newContract);

                // if player got bought, remove the favorite flag
                if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
                {
                    negotiationObject.Favorited = false;
                }

                // Add to incoming list
                Initiator.AddKicker(negotiationObject, null, Club.SquadType.Professional);

                // Send success notifications based on the user's role
                if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
                {
                    GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferAcquisitionNotification(negotiationObject, Contractor, negotiationObject.GetCurrentContract().GetEndDate(), Kicker.TransferOption.LoanWithPossiblePurchase, data.LeaseSum.DemandValue);
                }
                else if (Contractor == GameManager.Instance.GetClubOfCurrentUser())
                {
                    GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferLeavingNotification(negotiationObject, Initiator, Kicker.TransferOption.LoanWithPossiblePurchase, data.LeaseSum.DemandValue);
                }
            }
            else
            {
                negotiationObject.AddContractAsFutureContract(
                    KickerContract.MakeKickerContract(
                        Initiator,
                        (int) data.Duration.DemandValue * 12,
                        loanWage,
                        GameManager.Instance.TransferSys.GetTransferrabilityDay(),
                        Kicker.TransferOption.LoanWithPossiblePurchase,
                        data.TransferSum.DemandValue,
                        data.LeaseSum.DemandValue
                    )
                );

            }

            //player boughten, so not transferable anymore
            negotiationObject.Transfer = Kicker.TransferOption.None;
            // Both branches end here, so the player is taken off the transfer list even when the
            // move itself is deferred.
            GameManager.Instance.TransferSys.RemoveKickerFromTransferrableList(negotiationObject);

            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                // The squad number popup is queued in both branches, including when the player has
                // not yet joined the initiator.
                GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SquadNumberSelectorPopUp).GetComponent<SquadNumberSelectorPopUp>().InitializePopUp(negotiationObject);
            });
        }

        /// <summary>
        /// Refreshes the contract view, sets the FailedOutro state and queues the failure popup; it
        /// is also the decline action of the purchase check.
        /// </summary>
        public override void HandleDeclinedNegotiation()
        {
            UpdateContractValues();
            InterpretAndSetState(NegotiationState.FailedOutro);

            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GetOutroString(false);


                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });

                popup.Success = false;
            });

            GUIManager.Instance.PopUpMgr.DespawnPopUp(DisplayOption.OverrideDisplayBlock);
        }

        /// <summary>
        /// Adds a delta to the offer and marks the entry as edited unless the result equals its
        /// snapshot; with a snapshot of 1000, adding 50 marks it and adding -50 afterwards clears
        /// it.
        /// </summary>
        public void UpdateNegotiationValue(NegotiationData value, int addValue)
        {
            value.OfferValue += addValue;
            // The entry's ID must be a key in the snapshot, or the indexer throws
            // KeyNotFoundException.
            if (value.OfferValue == PreviousNegotiationValues[value.ID])
            {
                value.EditedByUser = false;

            }
            else
            {
                value.EditedByUser = true;
            }

            // UserChangedValues becomes true even when the entry returns to its snapshot value.
            UpdateContractValues(true);
        }

        /// <summary>
        /// Same as UpdateNegotiationValue, but it sets the offer to an absolute value instead of
        /// adding a delta.
        /// </summary>
        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            value.OfferValue = setValue;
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

        /// <summary>
        /// Returns the acceptance flag of the side the user does not control, or false when the
        /// user controls neither club.
        /// </summary>
        public bool GetKIAcceptedStatus()
        {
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
        /// Sets UserChangedValues to the argument and notifies OnContractUpdate subscribers, if
        /// there are any.
        /// </summary>
        private void UpdateContractValues(bool userUpdate = false)
        {
            Debug.LogWarning("Updating ContractValues.");

            UserChangedValues = userUpdate;
            
            OnContractUpdate?.Invoke();
        }

        private void CheckForOriginalContractValues()
        {
            var allValuesAreOriginal = true;

            // Stops at the first entry whose offer differs from its snapshot.
            foreach (KeyValuePair<int, NegotiationData> kvPair in GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (PreviousNegotiationValues[kvPair.Key] != kvPair.Value.OfferValue)
                {
                    Debug.LogWarning("Not same Values! BonusValDict: " + PreviousNegotiationValues[kvPair.Key] + " | dataVal: " + kvPair.Value.OfferValue);
                    allValuesAreOriginal = false;
                    break;
                }
            }

            if (allValuesAreOriginal)
            {
                Debug.LogWarning("All Values are the same! I could reset the accept button");
                // When every offer matches the snapshot and the proposal was not declined, the AI
                // side's accepted flag is set again.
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
            // Uses the buying texts when the contracting club is not the user's club and the
            // selling texts otherwise, keyed by the current mood state.
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(Contractor != GameManager.Instance.GetClubOfCurrentUser() ? Enums.Negotiation.UI.NegotiationType.ClubBuying : Enums.Negotiation.UI.NegotiationType.ClubSelling, CurrentMoodState);
        }

        public string GetOutroString(bool negotiationIsSuccessul)
        {
            // Replaces the "XXX" placeholder in the outro text with the player's full formatted
            // name.
            return GameDesignData.NewNegotiationConfigs.GetOutroString(Contractor != GameManager.Instance.GetClubOfCurrentUser() ? Enums.Negotiation.UI.NegotiationType.ClubBuying : Enums.Negotiation.UI.NegotiationType.ClubSelling, negotiationIsSuccessul).Replace("XXX", negotiationObject.GetFullFormattedName(false));
        }

        /// <summary>
        /// Get the negotiation object of the negotiation.
        /// </summary>
        /// <returns></returns>
        public override object GetNegotiationObject()
        {
            return negotiationObject;
        }

        protected override bool LoadFromSaveString(ISaveStringReader blobReader, CoreData tempCoreData)
        {
            // Reads in the same order SaveToSaveString writes: player ID, renegotiation flag,
            // mood, patience, then creation timestamp.
            var negotiationObjectId = blobReader.ReadInt();

            // An ID missing from the loaded players leaves negotiationObject unchanged, and that
            // value is what the holder is then built from.
            if (tempCoreData.Kickers.ContainsKey(negotiationObjectId))
            {
                negotiationObject = tempCoreData.Kickers[negotiationObjectId];
            }

            isRenegotiation = blobReader.ReadBool();

            Mood = blobReader.ReadInt();
            Patience = blobReader.ReadInt();
            Time = Patience;

            // Offers are not part of the save, so the holder and snapshot are rebuilt from the
            // player and the saved creation date.
            SetupNegotiationHolder(new CalDate(blobReader.ReadLong()));
            SaveCurrentNegotiationValues();

            if (isContractorUser)
            {
                initiatorAccepted = true;
            }

            return true;
        }

        protected override void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            // Sets the type tag to this negotiation kind before writing its fields.
            negotiationType = NegotiationType.KickerLeaseWithBuyOptionNegotiation;
            blobWriter.WriteInt(negotiationObject.ID);

            blobWriter.WriteBool(isRenegotiation);
            blobWriter.WriteInt(Mood);
            blobWriter.WriteInt(Patience);

            blobWriter.WriteLong(creationDate.GetTimeStamp());
        }
    }
}
