/*
 * Runs a contract negotiation between the user's club and a small sponsor, with the user always as
 * the initiator. The constructor builds a SmallSponsorNegotiationDataHolder, seeds its offer and
 * copies the values into PreviousNegotiationValues. The sponsor answers through
 * WasProposalAccepted, a score ratio test, and GenerateCounterProposal, which moves its demands
 * towards the offer. On success the demanded base pay and duration are written into the sponsor's
 * contract and its payments are booked; on failure the offer is withdrawn. Both outcomes end with
 * a popup.
 */
using System.Collections.Generic;
using MELVIREN.Negotiations.SmallSponsor;
using UnityEngine;
using static MELVIREN.Negotiations.NegotiationData;

namespace MELVIREN.Negotiations
{
    public class ClubSmallSponsorNegotiation : Negotiation
    {
        /// <summary>
        /// The sponsor whose contract is negotiated and, on success, filled in and paid out.
        /// </summary>
        private Sponsor negotiationObject;

        /// <summary>
        /// Set true by user edits through SetAndUpdateNegotiationValue and false after each
        /// evaluation.
        /// </summary>
        public bool UserChangedValues;

        public bool AreSameSettings;

        /// <summary>
        /// Offer values keyed by data library key, truncated to int, refreshed after each
        /// evaluation.
        /// </summary>
        Dictionary<int, int> PreviousNegotiationValues = new Dictionary<int, int>();

        /// <summary>
        /// Only the initiator is assigned here, and the user always plays it.
        /// </summary>
        public ClubSmallSponsorNegotiation(Club initiator, Sponsor sponsor)
        {
            Mood = 100;
            Patience = 120;
            Time = 120;


            Initiator = initiator;
            isInitiatorUser = true;

            negotiationObject = sponsor;
            // The holder must exist before SaveNegotiationValues reads its library.
            SetupNegotiationDataHolder();
            SaveNegotiationValues();
        }


        /// <summary>
        /// Seeds the offer by handing a 0.2 share to DistributePercentageOfContractValueToOffer;
        /// the points it placed are only logged.
        /// </summary>
        void SetupNegotiationDataHolder()
        {
            dataHolder = new SmallSponsorNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject);
            int totalPoints;
            DistributePercentageOfContractValueToOffer(((SmallSponsorNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out totalPoints);
            Debug.Log("Distributed points over offer: " + totalPoints);
        }

        public override bool WasProposalAccepted(Club evaluator)
        {
            bool isOfferGood = false;

            SmallSponsorNegotiationDataHolder data = GetNegotiationData<SmallSponsorNegotiationDataHolder>();

            

            decimal currentScore = GetCurrentSumOfNegotiationScores(data.NegotiationDataLibrary);
            decimal idealScore = GetIdealSumOfNegotiationScores(data.NegotiationDataLibrary);
            decimal acceptanceVal = currentScore;
            // Unlike the kicker negotiation, an ideal score of 0 forces the value to 1, so such an
            // offer is always rejected.
            if (idealScore != 0)
            {
                acceptanceVal = acceptanceVal / idealScore * 100;
            }
            else
            {
                acceptanceVal = 1;
            }

            // For example, a current score of 300 against an ideal of 500 gives 60 and is
            // accepted, while 200 gives 40 and is rejected.
            if (acceptanceVal >= 50)
            {
                isOfferGood = true;
                SaveNegotiationValues();
            }
            Debug.Log("SmallSponsor: was proposal Accepted? = " + isOfferGood + " || FinalDecider: " + acceptanceVal);
            // Listeners are told after every evaluation, accepted or not, with UserChangedValues
            // false.
            UpdateContractValues();
            return isOfferGood;
        }

        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            bool isAccepted = false;

            SmallSponsorNegotiationDataHolder data = GetNegotiationData<SmallSponsorNegotiationDataHolder>();

            
            float moveAmount;
            // A shift of 0.05 or less counts as agreement; both branches then save the moved
            // values as the new comparison point.
            AdjustDemandTowardsOffer(data.NegotiationDataLibrary, out moveAmount);
            if (moveAmount <= 0.05f)
            {
                SaveNegotiationValues();
                Debug.LogWarning("Current AI is happy with offer");
                isAccepted = true;
            }
            else
            {
                SaveNegotiationValues();
                isAccepted = false;
            }

            // Every entry is reset to unedited so the UI shows the counter proposal as fresh
            // values.
            foreach (var nData in data.NegotiationDataLibrary)
            {
                nData.Value.EditedByUser = false;
            }

            UpdateContractValues();
            return isAccepted;
        }

        public override void HandleDeclinedNegotiation()
        {
            // The offer is removed before the failure popup is queued, so it can't be reopened.
            GameManager.Instance.SponsorMgr.RemoveSponsorOffer(this.negotiationObject);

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
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public override void HandleSuccessfulNegotiations()
        {
            SmallSponsorNegotiationDataHolder data = GetNegotiationData<SmallSponsorNegotiationDataHolder>();

            // The agreed demand values, not the user's offer values, become the contract terms.
            negotiationObject.Contract.Accepted = true;
            negotiationObject.Contract.StartDate = GameManager.Instance.Calendar.GetCurrentDate();
            negotiationObject.Contract.BasePay = data.BasePay.DemandValue;
            // Duration is in years and is truncated to whole months, so 2.5 becomes 30 and 1.3
            // becomes 15.
            negotiationObject.Contract.DurationMonths = (int)(data.Duration.DemandValue * 12);

            // Integer division turns 30 months into 2 years for the notification.
            GameManager.Instance.InboxMgr.AddSponsorAcceptedNotificationToInbox(negotiationObject.Sponsortype, negotiationObject.Name, negotiationObject.Contract.GetEndDate(), negotiationObject.Contract.DurationMonths / 12);

            // Set up after the contract terms are written, since it takes the sponsor with its
            // updated contract.
            GameManager.Instance.SponsorMgr.SetupMonthlySponsorPayment(negotiationObject);

            // The initial payment and the standing order are collected in one query batch and
            // executed together.
            GameManager.Instance.StartDBCollectQueries();
            GameManager.Instance.Finances.ExecuteGain(new LocalizableWordWithParameter(LocalizationEnumExtensions.GetLocalizationKey(negotiationObject.Sponsortype)), GameManager.Instance.SponsorMgr.GetSponsorInitialPayValue(negotiationObject), FinanceManager.BookingType.Sponsors, negotiationObject.Contract.StartDate.GetTimeStamp());
            // The order runs from today to the contract's end date for BasePay / 12, so a base pay
            // of 120,000 gives 10,000.
            GameManager.Instance.Finances.CreateStandingOrder(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), negotiationObject.Contract.GetEndDate().GetTimeStamp(), new LocalizableWordWithParameter(LocalizationEnumExtensions.GetLocalizationKey(negotiationObject.Sponsortype)), negotiationObject.Contract.BasePay / 12, FinanceManager.BookingType.Sponsors, FinanceManager.BookingManner.Gain, negotiationObject.SponsorID);
            GameManager.Instance.StopDBCollectAndExecuteQueries();


            // The popup is filled in when spawned, and its accept button just triggers the close
            // button.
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

            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public override object GetNegotiationObject()
        {
            return negotiationObject;
        }

        /// <summary>
        /// Unlike the kicker negotiation, every call marks the value as edited, even if it equals
        /// the saved one.
        /// </summary>
        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            value.OfferValue = setValue;
            value.EditedByUser = true;
            UpdateContractValues(true);
        }

        /// <summary>
        /// The flag is written before OnContractUpdate fires so that handlers read the new value.
        /// </summary>
        void UpdateContractValues(bool userUpdate = false)
        {
            UserChangedValues = userUpdate;

            if (OnContractUpdate != null)
            {
                OnContractUpdate();
            }
        }

        void CheckForOriginalContractValues()
        {
            AreSameSettings = true;
            foreach (var data in GetNegotiationData<SmallSponsorNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (PreviousNegotiationValues[data.Key] != data.Value.OfferValue)
                {
                    AreSameSettings = false;
                    break;
                }
            }
            if (AreSameSettings)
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

        /// <summary>
        /// Overwrites each saved value with the current OfferValue cast to int, adding keys on
        /// first use.
        /// </summary>
        void SaveNegotiationValues()
        {
            foreach (var data in GetNegotiationData<SmallSponsorNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (!PreviousNegotiationValues.ContainsKey(data.Value.ID))
                {
                    PreviousNegotiationValues.Add(data.Key, (int)data.Value.OfferValue);
                }
                PreviousNegotiationValues[data.Key] = (int)data.Value.OfferValue;
            }
        }

        public string GetReactionString()
        {
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(Enums.Negotiation.UI.NegotiationType.Sponsor, CurrentMoodState);
        }

        /// <summary>
        /// The sponsor outro text is returned without placeholder replacement.
        /// </summary>
        public string GetOutroString(bool negotiationIsSuccessul)
        {
            Enums.Negotiation.UI.NegotiationType output = Enums.Negotiation.UI.NegotiationType.Sponsor;
            return GameDesignData.NewNegotiationConfigs.GetOutroString(output, negotiationIsSuccessul);
        }
    }
}
