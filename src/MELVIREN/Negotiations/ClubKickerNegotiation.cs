/*
 * Runs a transfer negotiation between two clubs over one kicker, where either club may be the user
 * and the other side's answers come from WasProposalAccepted and GenerateCounterProposal. The
 * constructor builds a ClubNegotiationDataHolder, seeds its offer values and copies them into
 * PreviousNegotiationValues. When the user is the contractor, it also lets the initiator answer at
 * once. User edits go through SetAndUpdateNegotiationValue, which compares each value against that
 * copy and raises OnContractUpdate; each evaluation refreshes the copy. On success, a user buyer's
 * purchase is first checked against the club's finances, while a user seller hands the kicker to
 * the initiator with a new contract and books the transfer sum as a gain.
 */
using System;
using System.Collections.Generic;
using MELVIREN.Negotiations.ClubKicker;
using MELVIREN.Negotiations.Kickers;
using UnityEngine;
using static MELVIREN.Negotiations.NegotiationData;

namespace MELVIREN.Negotiations
{
    public class ClubKickerNegotiation : Negotiation
    {
        /// <summary>
        /// The kicker being traded. Its name fills the outro text, and on a sale it moves to the
        /// initiator with a freshly made contract.
        /// </summary>
        public Kicker negotiationObject;

        /// <summary>
        /// Set true by SetAndUpdateNegotiationValue and cleared by both evaluation methods, so it
        /// only stays true between a user edit and the next answer.
        /// </summary>
        public bool UserChangedValues;

        /// <summary>
        /// Offer values from the last evaluation, keyed by the data library key and truncated to
        /// int, so 1500.75 is stored as 1500.
        /// </summary>
        Dictionary<int, int> PreviousNegotiationValues = new Dictionary<int, int>();
        /// <summary>
        /// Optional callback run by NegotiationSuccessAction. When it is null, that method despawns
        /// the current popup itself.
        /// </summary>
        Action successAction;
        /// <summary>
        /// Only read on a purchase by the user: if it is a KickerPurchaseNegotiationDataHolder, its
        /// signing bonus is added to the cost that is checked.
        /// </summary>
        NegotiationDataHolder previousNegotiationData;
        int nextCounterProposalValue;

        /// <summary>
        /// Both user flags default to false, and then neither branch in
        /// HandleSuccessfulNegotiations runs. The constructor reads isContractorUser, so it must
        /// assign that flag before SetupNegotiationHolder.
        /// </summary>
        public ClubKickerNegotiation(Club initiator, Kicker negotiationObj, Club contractor, bool userInitiator = false, bool userContractor = false, Action successfulAction = null, NegotiationDataHolder prevNegotiationData = null)
        {
            Initiator = initiator;
            Contractor = contractor;
            isInitiatorUser = userInitiator;
            isContractorUser = userContractor;
            successAction = successfulAction;
            previousNegotiationData = prevNegotiationData;
            Mood = 100;
            Patience = 120;
            Time = 120;

            negotiationObject = negotiationObj;
            var gameDesignNegotiationData = GameDesignData.Negotiation.ClubNegotiationConfig;
            // The holder has to exist before SaveCurrentNegotiationValues reads its library, so
            // these two calls can't swap places.
            SetupNegotiationHolder();
            Debug.LogWarning("Calculating initial Proposal");
            SaveCurrentNegotiationValues();
            // With the user selling, the initiator answers the seeded offer straight away; if its
            // demands barely move, the initiator counts as having accepted.
            if (isContractorUser)
            {
                if (GenerateCounterProposal(dataHolder, Contractor))
                    initiatorAccepted = true;
            }
        }

        void CalculateNextCounterProposalValue()
        {
            var gameDesignNegotiationData = GameDesignData.Negotiation.ClubNegotiationConfig;
            nextCounterProposalValue = 3;
            Debug.LogWarning("New Counterproposal Step: " + nextCounterProposalValue);
        }

        /// <summary>
        /// Returns the value stored for the given data, and 0 when nothing is saved for it.
        /// </summary>
        public decimal GetPreviouslySetNegotiationValue(NegotiationData data)
        {
            // Fills the copy lazily on the first call when nothing has been saved yet, so the
            // first read returns the seeded offer values.
            if (PreviousNegotiationValues.Count == 0)
            {
                SaveCurrentNegotiationValues();
            }
            int previousValue;
            // Values come back as the truncated int held in the dictionary, widened to decimal.
            return PreviousNegotiationValues.TryGetValue(data.ID, out previousValue) ? previousValue : 0;
        }

        void SaveCurrentNegotiationValues()
        {
            // Copies every entry's current OfferValue, replacing any value saved earlier, so the
            // copy always matches the latest evaluated offer.
            foreach (var data in GetNegotiationData<ClubNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (!PreviousNegotiationValues.ContainsKey(data.Value.ID))
                {
                    PreviousNegotiationValues.Add(data.Key, (int)data.Value.OfferValue);
                }
                PreviousNegotiationValues[data.Key] = (int)data.Value.OfferValue;
            }
        }

        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            value.OfferValue = setValue;
            // The key must already be in the copy, or the indexer throws. Setting a value back to
            // its saved amount clears EditedByUser again; for example, a saved 1500 and a new
            // 1500.00 compare as equal.
            if (value.OfferValue == PreviousNegotiationValues[value.ID])
            {
                value.EditedByUser = false;
            }
            else
            {
                value.EditedByUser = true;
            }
            // Passing true marks this update as coming from the user before listeners are told.
            UpdateContractValues(true);
        }

        void UpdateContractValues(bool userUpdate = false)
        {
            // The flag is written before the event fires, so handlers of OnContractUpdate read the
            // new value.
            UserChangedValues = userUpdate;

            if (OnContractUpdate != null)
            {
                OnContractUpdate();
            }
        }

        void CheckForOriginalContractValues()
        {
            bool originalValues = true;
            foreach (var data in GetNegotiationData<ClubNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (PreviousNegotiationValues[data.Key] != data.Value.OfferValue)
                {
                    originalValues = false;
                    break;
                }
            }
            if (originalValues)
            {
                if (this.currentState != NegotiationState.DeclineProposal)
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

        public bool GetKIAcceptedStatus()
        {
            // Reports the acceptance flag of the side that isn't the user, and false when neither
            // side is the user.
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

        public string GetReactionString()
        {
            // A user contractor is selling, so the ClubSelling texts are used; any other case gets
            // ClubBuying. The pick also depends on CurrentMoodState.
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(isContractorUser? Enums.Negotiation.UI.NegotiationType.ClubSelling : Enums.Negotiation.UI.NegotiationType.ClubBuying, CurrentMoodState);
        }

        public string GetOutroString(bool negotiationIsSuccessul)
        {
            // XXX becomes the kicker's full name; YYY becomes the initiator's name on success and
            // the contractor's name on failure.
            return GameDesignData.NewNegotiationConfigs.GetOutroString(isContractorUser ? Enums.Negotiation.UI.NegotiationType.ClubSelling : Enums.Negotiation.UI.NegotiationType.ClubBuying, negotiationIsSuccessul).Replace("XXX", negotiationObject.GetFullFormattedName(false)).Replace("YYY", negotiationIsSuccessul ? Initiator.Name : Contractor.Name);
        }

        void SetupNegotiationHolder()
        {
            dataHolder = new ClubNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject, GameManager.Instance.Calendar.GetCurrentDate());
            // When the user is the seller, each entry has its value calculation inverted before
            // the offer is seeded.
            if (isContractorUser)
            {
                foreach (var data in GetNegotiationData<ClubNegotiationDataHolder>().NegotiationDataLibrary)
                {
                    data.Value.InvertValueCalculation();
                }
            }
            int totalPoints;
            // The 0.2 share is passed to DistributePercentageOfContractValueToOffer over the whole
            // library; the points it placed come back in totalPoints, which is only logged.
            DistributePercentageOfContractValueToOffer(((ClubNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out totalPoints);
            Debug.Log("Distributed points over offer: " + totalPoints);
        }


        public override bool WasProposalAccepted(Club evaluator)
        {
            bool isAccepted = false;

            
            ClubNegotiationDataHolder currDataHolder = GetNegotiationData<ClubNegotiationDataHolder>();
            decimal currentScore = GetCurrentSumOfNegotiationScores(currDataHolder.NegotiationDataLibrary);
            decimal idealScore = GetIdealSumOfNegotiationScores(currDataHolder.NegotiationDataLibrary);
            decimal acceptanceVal = currentScore;
            // With an ideal of 0 the raw current score is compared directly, so a current score of
            // 60 would pass the check below.
            if (idealScore != 0)
            {
                acceptanceVal = acceptanceVal / idealScore * 100;
            }

            Debug.LogWarning("currentScore: " + currentScore + " | idealScore: " + idealScore + " | result: " + acceptanceVal);
            // The ratio, as a percentage, is compared against 50, so, for example, a current score
            // of 400 against an ideal of 500 gives 80 and is accepted.
            if (acceptanceVal >= 50)
            {
                isAccepted = true;
                // The copy is refreshed only on acceptance, so after a rejection later edits are
                // still compared against the earlier values.
                SaveCurrentNegotiationValues();
            }
            // Cleared without raising OnContractUpdate, unlike in GenerateCounterProposal.
            UserChangedValues = false;

            Debug.LogWarning("WasProposalAccepted? " + isAccepted);
            return isAccepted;
        }

        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            Debug.LogWarning("Generating Counter Proposal. AcceptStatus: " + contractorAccepted);
            ClubNegotiationDataHolder data = GetNegotiationData<ClubNegotiationDataHolder>();

            bool isAccepted = false;

            
            float moveAmount;
            // moveAmount reports how far the demands were shifted towards the offer. A shift of
            // 0.05 or less counts as agreement, so 0.04 accepts and 0.06 answers with a counter
            // proposal.
            AdjustDemandTowardsOffer(data.NegotiationDataLibrary, out moveAmount);
            if (moveAmount <= 0.05f)
            {
                // Both branches save the adjusted values, so the next user edit is compared
                // against the counter proposal.
                SaveCurrentNegotiationValues();
                Debug.LogWarning("Current AI is happy with offer");
                isAccepted = true;
            }
            else
            {
                SaveCurrentNegotiationValues();
                isAccepted = false;
            }

            // These point totals are only logged and don't affect the result.
            int currPoints = GetCurrentSumOfNegotiationScores(data.NegotiationDataLibrary);
            int maxPoints = GetIdealSumOfNegotiationScores(data.NegotiationDataLibrary);
            int missingPoints = maxPoints - currPoints;
            Debug.LogWarning("Generating Counter Proposal Lease. currPoints: " + currPoints + " | maxPoints: " + maxPoints + " | missingPoints: " + missingPoints);
            // Every entry is reset to unedited so the UI shows the counter proposal as fresh
            // values.
            foreach (var nData in data.NegotiationDataLibrary)
            {
                nData.Value.EditedByUser = false;
            }

            // Listeners are told with UserChangedValues false, marking the change as coming from
            // the AI side.
            UpdateContractValues(false);
            return isAccepted;
        }

        /// <summary>
        /// Checks the user as initiator first. When the user is neither initiator nor contractor,
        /// this method does nothing.
        /// </summary>
        public override void HandleSuccessfulNegotiations()
        {
            //initiator purchased kicker
            if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
            {
                var data = GetNegotiationData<ClubNegotiationDataHolder>();
                // Both callbacks end with StopDBCollectAndExecuteQueries, closing the query batch
                // that is started before the purchase check, whichever way the check goes.
                Action successfulAction = () =>
                {

                        NegotiationSuccessAction();
                        GameManager.Instance.StopDBCollectAndExecuteQueries();
                };

                // Used for the credit, overdraft and overdraft-violation outcomes; the plain
                // Possible outcome registers no failure callback.
                Action failureAction = () =>
                {

                    HandleDeclinedNegotiation();
                    GameManager.Instance.StopDBCollectAndExecuteQueries();
                };

                // The cost is the transfer demand plus any signing bonus, for example 2,000,000 +
                // 300,000 = 2,300,000.
                decimal totalCost = data.TransferSum.DemandValue;

                KickerPurchaseNegotiationDataHolder kickerPurchaseData = previousNegotiationData as KickerPurchaseNegotiationDataHolder;
                if(kickerPurchaseData != null)
                {
                    totalCost += kickerPurchaseData.SigningBonus.DemandValue;
                }

                FinancesPurchaseCheckData purchaseData = new FinancesPurchaseCheckData(new LocalizableWordWithParameter("TransferCost"), totalCost, FinanceManager.BookingType.KickerTransfers);
                // Each purchase outcome maps to the success callback, so completion depends on the
                // popup's choice rather than on this method.
                purchaseData.AddData(FinanceManager.Purchase.Possible, successfulAction, null);
                purchaseData.AddData(FinanceManager.Purchase.WithCredit, successfulAction, failureAction);
                purchaseData.AddData(FinanceManager.Purchase.WithOverdraft, successfulAction, failureAction);
                purchaseData.AddData(FinanceManager.Purchase.ViolateOverdraft, successfulAction, failureAction);
                // Query collection must start before the check, because the success or failure
                // callback is what executes the batch.
                GameManager.Instance.StartDBCollectQueries();

                GameManager.Instance.Finances.CheckPurchaseWithPopUp(totalCost, purchaseData, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.DespawnThenAct);
            }
            
            // Contractor sold kicker
            else if (Contractor == GameManager.Instance.GetClubOfCurrentUser())
            {

                GameManager.Instance.StartDBCollectQueries();
                // The seller stops paying this kicker's salary order before the kicker leaves.
                GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.SalariesKicker, negotiationObject.ID, GameManager.Instance.Calendar.GetCurrentDate(), 0, true);

                var data = GetNegotiationData<ClubNegotiationDataHolder>();

                // A kicker without a current club skips the removal and is still added to the
                // initiator below.
                if (negotiationObject.CurrentClub != null)
                {
                    negotiationObject.CurrentClub.RemoveKicker(negotiationObject, Club.SquadType.Professional);
                }

                // The salary is read before ExpireAllContracts, taking the current contract's
                // salary or, if none exists, the base salary for the kicker's strength.
                decimal salary = negotiationObject.GetCurrentContract() != null ? negotiationObject.GetCurrentContract().Salary : (decimal)GameDesignData.Negotiation.KickerTransactionValues.GetBaseKickerSalary(negotiationObject.Strength);
                negotiationObject.ExpireAllContracts();
                // Unity's integer Random.Range excludes its upper bound, so the second argument is
                // 12, 24 or 36.
                KickerContract newKickerContract = KickerContract.MakeKickerContract(
                    Initiator,
                    UnityEngine.Random.Range(1, 4) * 12,
                    salary,
                    GameManager.Instance.Calendar.GetCurrentDate(),
                    Kicker.TransferOption.Purchase,
                    data.TransferSum.DemandValue,
                    0,
                    0,
                    0,
                    0,
                    0,
                    0,
                    0,
                    false,
                    false,
                    0,
                    0,
                    0,
                    false,
                    0,
                    false,
                    false,
                    false,
                    0,
                    false,
                    KickerContract.ExpiringReason.None);
                negotiationObject.AddNewContract(newKickerContract);
                // The kicker joins the initiator's professional squad once its new contract is
                // attached.
                Initiator.AddKicker(negotiationObject, null, Club.SquadType.Professional);

                // The user's club books the transfer demand as a gain dated today, inside the same
                // query batch.
                GameManager.Instance.Finances.ExecuteGain(new LocalizableWordWithParameter("TransferProfit"), data.TransferSum.DemandValue, FinanceManager.BookingType.KickerTransfers, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());

                // The success popup and callback run before the batch is executed and the inbox
                // notice is added.
                NegotiationSuccessAction();
                GameManager.Instance.StopDBCollectAndExecuteQueries();

                GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferLeavingNotification(negotiationObject, Initiator, Kicker.TransferOption.Purchase, data.TransferSum.DemandValue);
            }
        }

        /// <summary>
        /// Queues the success popup, runs the callback, then writes the agreed transfer sum onto
        /// the kicker's current contract.
        /// </summary>
        void NegotiationSuccessAction()
        {
            Debug.LogWarning("SuccessACtion!!");

            // PushPopUp receives a builder lambda, so the popup is filled in when the manager
            // spawns it, not here.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GetOutroString(true);
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });
                popup.Success = true;
            });

            // Runs before the transfer sum is written, so the sum lands on whichever contract is
            // current once this callback returns.
            if (successAction != null)
            {
                successAction();
            }

            ClubNegotiationDataHolder cndh = GetNegotiationData<ClubNegotiationDataHolder>();

            
            // In the sale branch this is the contract created just before, which already carries
            // the same sum.
            negotiationObject.GetCurrentContract().TransferSum = cndh.TransferSum.DemandValue;

            // Only without a callback does this method despawn the current popup.
            if (successAction == null)
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
            }
        }


        public override void HandleDeclinedNegotiation()
        {
            // The state is set first, marking the negotiation as in its failed outro before the
            // popup is queued.
            this.currentState = NegotiationState.FailedOutro;

            // Like the success popup, it is filled in when spawned, and its accept button just
            // triggers the close button.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GetOutroString(false);
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });
                popup.Success = false;
            }
            );
            
            // Despawns the popup that is showing, which lets the queued failure popup come up.
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public override object GetNegotiationObject()
        {
            return negotiationObject;
        }
    }
}
