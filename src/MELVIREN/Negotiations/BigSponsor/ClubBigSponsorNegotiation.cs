/*
 * Runs a contract negotiation with a big sponsor that the user's club starts. The constructor
 * builds a BigSponsorNegotiationDataHolder with seven NegotiationData entries: base pay, duration,
 * league mastery, international cup qualification, national cup win, international cup win and
 * relegation fine. Each entry carries an offer and a demand value. Each round, WasProposalAccepted
 * scores the offer against the ideal and GenerateCounterProposal moves demands towards offers.
 * GenerateCounterProposal always snapshots the offers into PreviousNegotiationValues,
 * WasProposalAccepted only on acceptance, and both raise OnContractUpdate. On success the demand
 * values are written into the sponsor's BigSponsorContract and the initial pay is booked; on
 * decline the offer is removed, and either outcome queues a result popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

namespace MELVIREN.Negotiations.BigSponsor
{
    public class ClubBigSponsorNegotiation : Negotiation
    {
        /// <summary>
        /// The sponsor under negotiation; its Contract supplies the starting values and receives
        /// the agreed ones on success.
        /// </summary>
        Sponsor negotiationObject;

        /// <summary>
        /// Offer values from the last snapshot, truncated to int and keyed by the data library key.
        /// CheckForOriginalContractValues indexes it by every library key, so it must be filled
        /// first; the constructor does this.
        /// </summary>
        private Dictionary<int, int> PreviousNegotiationValues = new Dictionary<int, int>();
        /// <summary>
        /// Set by UpdateContractValues: true after SetAndUpdateNegotiationValue, false after any
        /// evaluation or counter proposal.
        /// </summary>
        public bool UserChangedValues = false;
        /// <summary>
        /// Set by CheckForOriginalContractValues to true only when no current offer differs from
        /// its snapshot value.
        /// </summary>
        public bool AreSameSettings = false;

        public ClubBigSponsorNegotiation(Club initiator, Sponsor sponsor)
            : base()
        {
            // Starting mood, patience and time for the base Negotiation. The user's club is always
            // the initiator here.
            Mood = 100;
            Patience = 120;
            Time = 120;

            Initiator = initiator;
            isInitiatorUser = true;
            negotiationObject = sponsor;

            // The holder must exist before SaveNegotiationValues reads it, so the first snapshot
            // already holds the offers after the 20 percent distribution.
            SetupNegotiationDataHolder();
            SaveNegotiationValues();
        }

        /// <summary>
        /// Builds the seven entries from the sponsor's contract. It then calls the base
        /// DistributePercentageOfContractValueToOffer with 0.2 on them and logs the amount that
        /// call reports through its out parameter.
        /// </summary>
        void SetupNegotiationDataHolder()
        {
            dataHolder = new BigSponsorNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject);
            DistributePercentageOfContractValueToOffer(((BigSponsorNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out int distributed);
            Debug.Log("Distributed points over offer: " + distributed);
        }

        /// <summary>
        /// Accepts when the current score sum, as a percentage of the ideal sum, is at least 50; with
        /// an ideal of zero the percentage is taken as 100.
        /// </summary>
        public override bool WasProposalAccepted(Club evaluator)
        {
            bool Bool = false;

            BigSponsorNegotiationDataHolder dataHolder = GetNegotiationData<BigSponsorNegotiationDataHolder>();
            decimal current = (decimal)GetCurrentSumOfNegotiationScores(dataHolder.NegotiationDataLibrary);
            decimal ideal = (decimal)GetIdealSumOfNegotiationScores(dataHolder.NegotiationDataLibrary);
            decimal FinalDecider = current;

            // Example: current 30 against ideal 80 gives 37.5, a rejection; current 40 against
            // ideal 80 gives exactly 50, an acceptance.
            if (ideal != 0)
                FinalDecider = current / ideal * 100;
            else
                FinalDecider = 100;

            // The threshold compares a percentage, so current must be at least half the ideal
            // for this to pass.
            if (FinalDecider >= 50)
            {
                Bool = true;
                // Only an accepted offer becomes the new snapshot; a rejected one leaves the
                // previous values in place.
                SaveNegotiationValues();
            }

            Debug.LogWarning("BigSponsor: was proposal Accepted? = " + Bool + " || FinalDecider: " + FinalDecider);

            // Raised after every evaluation with userUpdate false, which clears UserChangedValues.
            UpdateContractValues();
            return Bool;
        }

        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            bool Bool = false;

            BigSponsorNegotiationDataHolder dataHolder = GetNegotiationData<BigSponsorNegotiationDataHolder>();
            // The base method adjusts each demand towards its offer and reports a value through
            // percentValue; 0.05 or below counts as the AI side accepting.
            AdjustDemandTowardsOffer(dataHolder.NegotiationDataLibrary, out float percentValue);

            if (percentValue <= 0.05f)
            {
                // Both outcomes snapshot the offers, so the next comparison starts from this
                // proposal.
                SaveNegotiationValues();
                Debug.LogWarning("Current AI is happy with offer");
                Bool = true;
            }
            else
            {
                SaveNegotiationValues();
                Bool = false;
            }

            // Clearing the flags lets the next round tell which entries the user edits anew.
            foreach (var item in dataHolder.NegotiationDataLibrary)
                item.Value.EditedByUser = false;

            UpdateContractValues();
            return Bool;
        }

        public override void HandleDeclinedNegotiation()
        {
            // The offer is removed from the sponsor manager before the failure popup is pushed.
            GameManager.Instance.SponsorMgr.RemoveSponsorOffer(negotiationObject);

            // PushPopUp receives a builder lambda that spawns and fills the popup; its accept
            // button only forwards to the close button.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GetOutroString(false);

                popup.BtnAccept.onClick.AddListener(delegate
                {
                    popup.CloseButton.onClick.Invoke();
                });

                popup.Success = false;
            });

            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public override void HandleSuccessfulNegotiations()
        {
            BigSponsorNegotiationDataHolder dataHolder = GetNegotiationData<BigSponsorNegotiationDataHolder>();
            SponsorManager sponsorManager = GameManager.Instance.SponsorMgr;
            // The as cast gives null for any other contract type, and the lines below need a
            // non-null contract.
            BigSponsorContract contract = negotiationObject.Contract as BigSponsorContract;

            contract.Accepted = true;
            contract.StartDate = GameManager.Instance.Calendar.GetCurrentDate();

            // Agreed terms are taken from the demand side of each entry, not from the offer side.
            contract.BasePay = dataHolder.BasePay.DemandValue;
            // Duration is negotiated in years and stored in months: a demand of 2 gives 24 months.
            // The inbox call below converts back with integer division.
            contract.DurationMonths = (int)(dataHolder.Duration.DemandValue * 12);
            contract.LeagueMasteryBonus = dataHolder.LeagueMastery.DemandValue;
            contract.IntCupQualification = dataHolder.IntCupQualification.DemandValue;
            contract.NationalCupBonus = dataHolder.NatCupWin.DemandValue;
            contract.InternationalCupBonus = dataHolder.IntCupWin.DemandValue;
            // The fine is negotiated as a percentage of base pay, as set up in the holder
            // constructor, and is turned back into an amount here. A demand of 25 with base pay
            // 400000 gives 100000; both values are decimal, so the division keeps fractions.
            contract.RelegationFine = dataHolder.BasePay.DemandValue * (dataHolder.RelegationFine.DemandValue / 100);

            negotiationObject.Contract = contract;
            GameManager.Instance.InboxMgr.AddSponsorAcceptedNotificationToInbox(negotiationObject.Sponsortype, negotiationObject.Name, contract.StartDate, contract.DurationMonths / 12);

            GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckClubAndFinancesSponsoringQuest(GameManager.Instance.GetCurrentUser().userID);
            // The initial pay comes from SponsorManager and is booked dated at the contract start.
            // The booking sits between StartDBCollectQueries and StopDBCollectAndExecuteQueries.
            GameManager.Instance.StartDBCollectQueries();
            GameManager.Instance.Finances.ExecuteGain(new LocalizableWordWithParameter(negotiationObject.Sponsortype.GetLocalizationKey()), sponsorManager.GetSponsorInitialPayValue(negotiationObject), FinanceManager.BookingType.Sponsors, contract.StartDate.GetTimeStamp());
            GameManager.Instance.StopDBCollectAndExecuteQueries();

            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GetOutroString(true);

                popup.BtnAccept.onClick.AddListener(delegate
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
        /// Path for user edits: it stores the new offer, flags the entry as edited and raises the
        /// update with UserChangedValues true.
        /// </summary>
        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            value.OfferValue = setValue;
            value.EditedByUser = true;
            UpdateContractValues(userUpdate: true);
        }

        /// <summary>
        /// Single place that raises OnContractUpdate; listeners can read UserChangedValues to tell
        /// user edits from evaluation results.
        /// </summary>
        void UpdateContractValues(bool userUpdate = false)
        {
            UserChangedValues = userUpdate;
            OnContractUpdate?.Invoke();
        }

        /// <summary>
        /// Sets AreSameSettings when every current offer equals its snapshot. In that case, unless
        /// the state is DeclineProposal, the side that is not the user is marked as accepted: the
        /// contractor when the user initiated, otherwise the initiator when the contractor is the
        /// user.
        /// </summary>
        void CheckForOriginalContractValues()
        {
            AreSameSettings = true;

            BigSponsorNegotiationDataHolder dataHolder = GetNegotiationData<BigSponsorNegotiationDataHolder>();

            foreach (var item in dataHolder.NegotiationDataLibrary)
            {
                // A decimal offer with a fraction is compared with its truncated snapshot, so it
                // counts as changed.
                if (PreviousNegotiationValues[item.Key] != item.Value.OfferValue)
                {
                    AreSameSettings = false;
                    break;
                }
            }

            if (AreSameSettings == true)
            {
                if(currentState != NegotiationState.DeclineProposal)
                {
                    if (isInitiatorUser)
                        contractorAccepted = true;
                    else if (isContractorUser)
                        initiatorAccepted = true;
                }

                UserChangedValues = false;
            }
        }

        /// <summary>
        /// Adds any missing key, then overwrites every entry with the current offer truncated to
        /// int; for example, 120000.75 is stored as 120000.
        /// </summary>
        void SaveNegotiationValues()
        {
            BigSponsorNegotiationDataHolder dataHolder = GetNegotiationData<BigSponsorNegotiationDataHolder>();

            foreach (var item in dataHolder.NegotiationDataLibrary)
            {
                if (!PreviousNegotiationValues.ContainsKey(item.Value.ID))
                    PreviousNegotiationValues.Add(item.Key, (int)item.Value.OfferValue);

                PreviousNegotiationValues[item.Key] = (int)item.Value.OfferValue;
            }
        }

        public string GetReactionString()
        {
            // The feedback text follows the base class's CurrentMoodState.
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(global::Enums.Negotiation.UI.NegotiationType.Sponsor, CurrentMoodState);
        }

        public string GetOutroString(bool negotiationIsSuccessul)
        {
            var negotiationType = global::Enums.Negotiation.UI.NegotiationType.Sponsor;
            // Both outro texts come from the sponsor entry of the negotiation configs.
            return GameDesignData.NewNegotiationConfigs.GetOutroString(negotiationType, negotiationIsSuccessul);
        }
    }

    //BigSponsor
    public class BigSponsorNegotiationDataHolder : NegotiationDataHolder
    {
        public IntCupQualificationNegotiationData IntCupQualification;
        public BasePayNegotiationData BasePay;
        public DurationNegotiationData Duration;
        public LeagueMasteryNegotiationData LeagueMastery;
        public NatCupWinNegotiationData NatCupWin;
        public IntCupWinNegotiationData IntCupWin;
        public RelegationFineNegotiationData RelegationFine;

        /// <summary>
        /// Each entry takes the current library count as its ID before it is added. IDs therefore
        /// run 0 to 6 in the order built here and equal their dictionary keys.
        /// </summary>
        public BigSponsorNegotiationDataHolder(NegotiationConfigContainer configs, Sponsor sponsor)
        {
            BigSponsorContract contract = sponsor.Contract as BigSponsorContract;
            // Every money entry except the relegation fine is scaled by this multiplicator after
            // construction, passed through RoundToSignificantDigits with 2 and truncated to int.
            // Offer and demand are scaled separately but start equal.
            float multiplicator = ClubCalculator.GetSponsorLeagueMultiplicator();

            this.BasePay = new BasePayNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.BasePayWeight, GUIUtilities.GetCustomRoundedDecimal(decimal.Round(contract.BasePay)));
            this.BasePay.DemandValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.BasePay.DemandValue * multiplicator, 2);
            this.BasePay.OfferValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.BasePay.OfferValue * multiplicator, 2);

            this.NegotiationDataLibrary.Add(this.BasePay.ID, this.BasePay);

            // Contract months become whole years, with at least one: 30 months gives 2, and 6
            // months gives 0, which is raised to 1.
            int years = contract.DurationMonths / 12;
            years = years <= 0 ? 1 : years;
            this.Duration = new DurationNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.DurationWeight, years);
            this.NegotiationDataLibrary.Add(this.Duration.ID, this.Duration);

            this.LeagueMastery = new LeagueMasteryNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.LeagueMasteryWeight, GUIUtilities.GetCustomRoundedDecimal(decimal.Round(contract.LeagueMasteryBonus)));
            this.LeagueMastery.OfferValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.LeagueMastery.OfferValue * multiplicator, 2);
            this.LeagueMastery.DemandValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.LeagueMastery.DemandValue * multiplicator, 2);

            this.NegotiationDataLibrary.Add(this.LeagueMastery.ID, this.LeagueMastery);

            this.IntCupQualification = new IntCupQualificationNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.IntCupQualificationWeight, GUIUtilities.GetCustomRoundedDecimal(decimal.Round(contract.IntCupQualification)));
            this.IntCupQualification.OfferValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.IntCupQualification.OfferValue * multiplicator, 2);
            this.IntCupQualification.DemandValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.IntCupQualification.DemandValue * multiplicator, 2);

            this.NegotiationDataLibrary.Add(this.IntCupQualification.ID, this.IntCupQualification);

            this.NatCupWin = new NatCupWinNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.NationalCupWinWeight, GUIUtilities.GetCustomRoundedDecimal(decimal.Round(contract.NationalCupBonus)));
            this.NatCupWin.OfferValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.NatCupWin.OfferValue * multiplicator, 2);
            this.NatCupWin.DemandValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.NatCupWin.DemandValue * multiplicator, 2);

            this.NegotiationDataLibrary.Add(this.NatCupWin.ID, this.NatCupWin);

            this.IntCupWin = new IntCupWinNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.InternationalCupWinWeight, GUIUtilities.GetCustomRoundedDecimal(decimal.Round(contract.InternationalCupBonus)));
            this.IntCupWin.OfferValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.IntCupWin.OfferValue * multiplicator, 2);
            this.IntCupWin.DemandValue = (int)KickerCalculator.RoundToSignificantDigits((float)this.IntCupWin.DemandValue * multiplicator, 2);

            this.NegotiationDataLibrary.Add(this.IntCupWin.ID, this.IntCupWin);

            // The fine is stored as a whole percentage of base pay: 100000 against 400000 gives
            // 0.25, so 25. InverseLerp clamps, so a fine above base pay gives 100, and a base pay
            // of zero gives 0.
            this.RelegationFine = new RelegationFineNegotiationData(this.NegotiationDataLibrary.Count, configs.BigSponsorConfig.RelegationFineWeight, Mathf.RoundToInt(Mathf.InverseLerp(0f, (float)contract.BasePay, (float)contract.RelegationFine) * 100));

            this.NegotiationDataLibrary.Add(this.RelegationFine.ID, this.RelegationFine);
        }
    }

    /// <summary>
    /// Every entry type below starts with offer equal to demand and uses Info.Range. All except
    /// DurationNegotiationData set LowerIsBetter.
    /// </summary>
    public class BasePayNegotiationData : NegotiationData
    {
        public BasePayNegotiationData(int id, int weight , decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = weight;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }

    public class DurationNegotiationData : NegotiationData
    {
        /// <summary>
        /// The starting year count, truncated to int at construction.
        /// </summary>
        int initialDuration;

        public DurationNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = weight;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            initialDuration = (int)valueBase;
        }
    }
    public class LeagueMasteryNegotiationData : NegotiationData
    {
        public LeagueMasteryNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = weight;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }

    public class IntCupQualificationNegotiationData : NegotiationData
    {
        /// <summary>
        /// The multiplicator parameter is stored as Weight, the same as the weight parameter of the
        /// other entry types.
        /// </summary>
        public IntCupQualificationNegotiationData(int id, int multiplicator, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = multiplicator;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }

    public class NatCupWinNegotiationData : NegotiationData
    {
        public NatCupWinNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = weight;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }

    public class IntCupWinNegotiationData : NegotiationData
    {
        public IntCupWinNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = weight;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }

    public class RelegationFineNegotiationData : NegotiationData
    {
        public RelegationFineNegotiationData(int id, int multiplicator, decimal valueBase = 0)
        {
            this.ID = id;
            this.Weight = multiplicator;
            this.OfferValue = valueBase;
            this.DemandValue = this.OfferValue;
            this.Identifier = Info.Range;
            this.LowerIsBetter = true;
        }
    }
}
