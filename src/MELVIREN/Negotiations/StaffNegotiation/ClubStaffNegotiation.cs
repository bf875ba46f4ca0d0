// External classes to this namespace
using Enums.Negotiation.UI;
using UnityEngine;
using System.Collections.Generic;

namespace MELVIREN.Negotiations.StaffNegotiation
{
    /// <summary>
    /// Negotiation in which the user's club, as initiator, hires a staff member or extends that
    /// member's contract over two terms, salary and duration.
    /// </summary>
    public class ClubStaffNegotiation : Negotiation
    {
        #region Fields

        /// <summary>
        /// The staff member whose Contract fields are overwritten on success and who is removed
        /// from the candidate list when the negotiation ends either way.
        /// </summary>
        private Staff negotiationObject;
        /// <summary>
        /// True only after SetAndUpdateNegotiationValue; every other UpdateContractValues call
        /// resets it to false, and so does CheckForOriginalContractValues when nothing differs from
        /// the snapshot.
        /// </summary>
        public bool UserChangedValues;
        public bool AreSameSettings;
        /// <summary>
        /// Chooses the 5% salary demand in the data holder, how ContractEnd is computed, the
        /// failed-extension duration and which text type is looked up.
        /// </summary>
        private bool extension;

        #endregion
        #region Private Fields

        /// <summary>
        /// Snapshot of each term's OfferValue, truncated to int and keyed by library key;
        /// CheckForOriginalContractValues compares current offers against it.
        /// </summary>
        private Dictionary<int, int> PreviousNegotiationValues = new Dictionary<int, int>();

        #endregion
        #region Constructors

        /// <summary>
        /// Club - Staff Negotiation
        /// </summary>
        /// <param name="initiator"> Club initiating the Negotiation </param>
        /// <param name="staff"> Staff member you want to negotiate with </param>
        /// <param name="extension"> 
        /// Wether contract extension or not, if true, current Staff Contract gets extended, else the Staff gets a new Contract </param>
        public ClubStaffNegotiation(Club initiator, Staff staff, bool extension)
        {
            Mood = 100;
            Patience = 120;
            Time = 120;
            Initiator = initiator;
            isInitiatorUser = true;
            this.negotiationObject = staff;
            this.extension = extension;

            // The data holder must exist before SaveNegotiationValues runs, because saving reads
            // it; the snapshot therefore records the offers after distribution has changed them.
            SetupNegotiationDataHolder();

            SaveNegotiationValues();
        }

        #endregion
        #region Core Logic

        private void SetupNegotiationDataHolder()
        {
            dataHolder = new StaffNegotiationDataHolder(negotiationObject, extension);

            int dummy;
            // The out value only feeds the log line below and is discarded afterwards.
            DistributePercentageOfContractValueToOffer(((StaffNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out dummy);
            Debug.Log($"Distributed points over offer: {dummy}");
        }

        /// <summary>
        /// Evaluates Negotiation
        /// </summary>
        /// <returns> whether the proposal has been accepted or not </returns>
        public override bool WasProposalAccepted(Club evaluator)
        {
            // Check the range between maximum and current offer
            bool proposalWasAccepted = false;

            StaffNegotiationDataHolder data = GetNegotiationData<StaffNegotiationDataHolder>();

            // Both sums are converted to decimal so the ratio below is computed in decimal; for
            // example, a sum of 30 against an ideal of 80 gives 0.375, which is below 0.5 and is
            // rejected.
            decimal sum = (decimal)GetCurrentSumOfNegotiationScores(data.NegotiationDataLibrary);
            decimal sumIdeal = (decimal)GetIdealSumOfNegotiationScores(data.NegotiationDataLibrary);

            decimal percentageGotOfIdeal = sum;
            if (sumIdeal != 0)
            {
                percentageGotOfIdeal = sum / sumIdeal;
            }
            else
            {
                // With an ideal sum of 0 the ratio is forced to 1, so the proposal is accepted
                // instead of dividing by zero.
                percentageGotOfIdeal = 1;
            }

            // Accepted when the current sum reaches at least half the ideal sum.
            if (percentageGotOfIdeal >= new decimal(0.5))
            {
                proposalWasAccepted = true;
                // The snapshot is refreshed only on acceptance, so a rejected offer is still
                // compared against the last saved values.
                SaveNegotiationValues();
            }

            // Runs on both outcomes and fires OnContractUpdate with UserChangedValues reset to
            // false.
            UpdateContractValues();

            return proposalWasAccepted;
        }

        // Returns if AI accepts the current offer (true) or wants to propose a counter proposal (false)
        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            bool proposalAccepted = false;

            StaffNegotiationDataHolder data = GetNegotiationData<StaffNegotiationDataHolder>();
            // tell AI to adjust demand towards offer
            AdjustDemandTowardsOffer(data.NegotiationDataLibrary, out float distributedValue);

            // An adjustment of at most 0.05 counts as agreement; for example, 0.03 returns true,
            // while 0.4 means the demands moved and a counter proposal stands. Both branches save
            // the snapshot, so later comparisons use the post-adjustment offers.
            if (distributedValue <= 0.05f)
            {
                // ai accepted this offer
                SaveNegotiationValues();
                Debug.LogWarning($"Current AI is happy with offer");
                proposalAccepted = true;
            }
            else
            {
                // current a counter offer -> update the demand values of the AI
                SaveNegotiationValues();
                proposalAccepted = false;
            }

            // set contract data "back to the evaluator/current"
            foreach (var keyValuePair in data.NegotiationDataLibrary)
            {
                // Clearing EditedByUser on every term starts the next round with no user-edited
                // flags.
                keyValuePair.Value.EditedByUser = false;
            }

            UpdateContractValues();

            return proposalAccepted;
        }

        public override void HandleDeclinedNegotiation()
        {
            // Popup setup, the extension duration and the candidate removal all live inside the
            // pushed action, so they happen only when the popup manager runs it, not when this
            // method returns.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed");
                popup.TxtWarningText.text = GetOutroString(false);
                // The accept button only forwards to the close button's handlers, so both buttons
                // end the popup the same way.
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });

                popup.Success = false;
                if (extension == true)
                {
                    // ContractExtensionFailedDuration is set to 14 only when a failed negotiation
                    // was an extension; a failed new hire leaves the contract as it was.
                    negotiationObject.Contract.ContractExtensionFailedDuration = 14;
                }
                GameManager.Instance.StaffMgr.RemoveCandidate(negotiationObject);
            });
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        // after negotiation -> if state is success
        public override void HandleSuccessfulNegotiations()
        {

            // 1. generate contract by current data
            var data = GetNegotiationData<StaffNegotiationDataHolder>();

            // The start date becomes today for both new contracts and extensions.
            negotiationObject.Contract.ContractStart = GameManager.Instance.Calendar.GetCurrentDate();
            if (!extension)
            {
                // A new contract ends the agreed number of years after today; for example, a
                // duration demand of 3 gives today plus 3 years. The int cast drops any fraction.
                negotiationObject.Contract.ContractEnd = new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddYears((int)data.Duration.DemandValue), EventDefinitions.Season.None);
            }
            else
            {
                // An extension adds the years to the existing end date instead, so a contract
                // ending next year with a demand of 2 now ends three years from now.
                negotiationObject.Contract.ContractEnd = new CalDate(negotiationObject.Contract.ContractEnd.AddYears((int)data.Duration.DemandValue), EventDefinitions.Season.None);
            }
            // The stored salary is the AI's DemandValue, not the user's OfferValue, truncated to
            // int.
            negotiationObject.Contract.YearlySalary = (int)data.Salary.DemandValue;

            // 2. hire staff
            GameManager.Instance.StaffMgr.HireStaffMember(negotiationObject, false);

            // 4. give feedback!
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(
                    GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful");
                popup.TxtWarningText.text = GetOutroString(true);
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });
                popup.Success = true;

                GameManager.Instance.StaffMgr.RemoveCandidate(negotiationObject);

            });
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public override object GetNegotiationObject()
        {
            return this.negotiationObject;
        }

        #endregion

        #region Setter

        /// <summary>
        /// Applies one user edit and raises OnContractUpdate with UserChangedValues true, so
        /// listeners can tell a user edit from an evaluation refresh.
        /// </summary>
        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            value.OfferValue = setValue;
            value.EditedByUser = true;

            UpdateContractValues(true);
        }

        private void UpdateContractValues(bool userUpdate = false)
        {
            UserChangedValues = userUpdate;
            OnContractUpdate?.Invoke();
        }

        /// <summary>
        /// Any term whose offer differs from the snapshot marks the settings as changed. Because
        /// the snapshot holds ints, an offer of 1000.5 against a stored 1000 counts as changed.
        /// Every key exists because the constructor's save covered each term.
        /// </summary>
        private void CheckForOriginalContractValues()
        {
            AreSameSettings = true;

            var data = GetNegotiationData<StaffNegotiationDataHolder>();

            foreach (var pair in data.NegotiationDataLibrary)
            {
                if (this.PreviousNegotiationValues[pair.Key] != pair.Value.OfferValue)
                {
                    AreSameSettings = false;
                    break;
                }
            }

            if (AreSameSettings == true)
            {
                // was original intention for game sign to be "if uncomplicated settings are same, because there is no point in discussing, simply sign the contract"
                if (currentState != NegotiationState.DeclineProposal)
                {
                    if (isInitiatorUser) contractorAccepted = true;
                    else if (isContractorUser) initiatorAccepted = true;
                }

                UserChangedValues = false;
            }
        }

        private void SaveNegotiationValues()
        {
            var data = GetNegotiationData<StaffNegotiationDataHolder>();

            foreach (var pair in data.NegotiationDataLibrary)
            {
                // The ID check and the key write agree only because the holder adds each term
                // under its own ID.
                if (!this.PreviousNegotiationValues.ContainsKey(pair.Value.ID))
                {
                    this.PreviousNegotiationValues.Add(pair.Key, (int)pair.Value.OfferValue);
                }
                this.PreviousNegotiationValues[pair.Key] = (int)pair.Value.OfferValue;
            }
        }

        public string GetReactionString()
        {
            Enums.Negotiation.UI.NegotiationType negotiationType = extension ? Enums.Negotiation.UI.NegotiationType.StaffContractRenewal : Enums.Negotiation.UI.NegotiationType.Staff;
            // Mood-dependent feedback text from the config, with XXX replaced by the staff
            // member's full name.
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(negotiationType, CurrentMoodState).Replace("XXX", negotiationObject.GetFullName(true));
        }
        public string GetOutroString(bool negotiationIsSuccessul)
        {
            var data = GetNegotiationData<StaffNegotiationDataHolder>();
            Enums.Negotiation.UI.NegotiationType negotiationType = extension ? Enums.Negotiation.UI.NegotiationType.StaffContractRenewal : Enums.Negotiation.UI.NegotiationType.Staff;
            // XXX becomes the staff member's name and YYY becomes the duration demand rendered
            // from its decimal value.
            string outro = GameDesignData.NewNegotiationConfigs.GetOutroString(negotiationType, negotiationIsSuccessul)
                .Replace("XXX", negotiationObject.GetFullName(true)).Replace("YYY", data.Duration.DemandValue.ToString());
            return outro;
        }
        #endregion
    }
}
