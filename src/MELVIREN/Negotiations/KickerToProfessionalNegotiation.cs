/*
 * Runs a contract negotiation that moves a kicker into the current user's professional squad, on
 * top of the shared Negotiation base. The constructor and LoadFromSaveString build the same state
 * in the same order. They create a KickerPurchaseNegotiationDataHolder, spread part of the
 * contract value into the offer and, when the bidder setting is on, draw random rival clubs. Then
 * they group entries by score and snapshot every offer value. User edits are compared against that
 * snapshot to flag entries as edited, and each edit raises OnContractUpdate. WasProposalAccepted
 * turns the offer into a percentage in currentBidPercentage, which IsBidderOfferHigher and
 * InterpretAndSetState then read. A success writes a new contract and moves the kicker; a decline
 * records the failure and may book an exit clause gain.
 */
using System;
using System.Collections.Generic;
using static EventDefinitions;
using UnityEngine;

namespace MELVIREN.Negotiations
{
    public class KickerToProfessionalNegotiation : Negotiation
    {
        /// <summary>
        /// The kicker under negotiation. Its ID is the only link to it in saved data.
        /// </summary>
        public Kicker negotiationObject;

        /// <summary>
        /// Snapshot of each library entry's offer value and active flag, keyed by library key,
        /// taken at construction and again after each evaluation. Edits are marked as user edits
        /// only when they differ from this snapshot.
        /// </summary>
        private Dictionary<int, Tuple<decimal, bool>> PreviousNegotiationValues = new Dictionary<int, Tuple<decimal, bool>>();

        /// <summary>
        /// True after an edit made through UpdateNegotiationValue or SetAndUpdateNegotiationValue,
        /// reset to false by WasProposalAccepted and by UpdateContractValues calls without the
        /// flag.
        /// </summary>
        public bool UserChangedValues;

        /// <summary>
        /// Written to and read from the save string so the data holder can be rebuilt for the same
        /// date on load.
        /// </summary>
        private CalDate creationDate { get; set; }

        private Difficulty selectedDifficulty;

        /// <summary>
        /// The last evaluated offer as a whole percent of the ideal score. It stays 0 until
        /// WasProposalAccepted runs, so any bidder with a positive percentage counts as higher
        /// before the first evaluation.
        /// </summary>
        public int currentBidPercentage;

        /// <summary>
        /// Library entries grouped by their negotiation score. Entries sharing a score end up in
        /// one list.
        /// </summary>
        private Dictionary<decimal, List<NegotiationData>> dataByPointValue = new Dictionary<decimal, List<NegotiationData>>();

        /// <summary>
        /// Rival clubs with the percentage they bid. It stays empty unless the new bidder system is
        /// enabled.
        /// </summary>
        public List<Bidder> Bidders = new List<Bidder>();

        public bool wasExitClausePaid;

        public KickerToProfessionalNegotiation() : base()
        {

        }

        /// <summary>
        /// The steps run in a required order: negotiationObject must be set before the data holder
        /// is built from it, and the holder must exist before the score grouping and the value
        /// snapshot read its library.
        /// </summary>
        public KickerToProfessionalNegotiation(Club initiator, Kicker negotiationObj, Club contractor, Difficulty difficulty,
            bool userInitiator = false, bool userContractor = false, bool asRenegotiation = false, bool wasExitClausePaid = false) : base()
        {
            Initiator = initiator;
            Contractor = contractor;
            selectedDifficulty = difficulty;
            isInitiatorUser = userInitiator;
            isContractorUser = userContractor;
            isRenegotiation = asRenegotiation;
            this.wasExitClausePaid = wasExitClausePaid;
            Mood = GameDesignData.NewNegotiationConfigs.CalculateInitialMood(negotiationObj, initiator, false);
            Patience = GameDesignData.Negotiation.NegotiationConfig.TimeLimit;
            // The remaining time starts equal to the patience limit; it is reset the same way on
            // load.
            Time = Patience;
            negotiationObject = negotiationObj;
            creationDate = GameManager.Instance.Calendar.GetCurrentDate();
            SetupNegotiationContractAndCompareContracts();

            if (SettingsService.Instance.usingNewNegotiationSystemBidderSystem)
            {
                Bidders = GetBiddersForKicker(negotiationObject);
            }

            FillPointValueDataList();
            SaveBonusValues();
        }

        private void FillPointValueDataList()
        {
            // Scores 2, 2 and 5, for example, give a key 2 holding two entries and a key 5 holding
            // one. The dictionary is never cleared, so a second call would add every entry again.
            foreach (var kvp in GetNegotiationData<Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (!dataByPointValue.ContainsKey((decimal)kvp.Value.NegotiationScore))
                {
                    dataByPointValue.Add((decimal)kvp.Value.NegotiationScore, new List<NegotiationData>());
                }
                dataByPointValue[(decimal)kvp.Value.NegotiationScore].Add(kvp.Value);
            }
        }

        /// <summary>
        /// Returns an empty list half of the time. Otherwise it asks the transfer system for one to
        /// three clubs, passing the IDs picked so far so it can exclude them.
        /// </summary>
        private List<Bidder> GetBiddersForKicker(Kicker kicker)
        {
            TransferSystem transferSystem = GameManager.Instance.TransferSys;

            List<Bidder> resultBidders = new List<Bidder>();

            int amountOfBidders = 0;
            // Unity's integer Random.Range excludes its upper bound, so this is 0 or 1 and the
            // next call yields 1, 2 or 3.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                amountOfBidders = UnityEngine.Random.Range(1, 4);
                List<int> selectedClubs = new List<int>();
                for (int i = 0; i < amountOfBidders; i++)
                {
                    Club interestingClub = transferSystem.GetRequestingClubForKicker(kicker, selectedClubs);
                    // A null club adds no bidder, so the list can hold fewer clubs than
                    // amountOfBidders.
                    if (interestingClub != null)
                    {
                        selectedClubs.Add(interestingClub.ID);
                        resultBidders.Add(new Bidder(interestingClub, GetBidderPercentage()));
                    }
                }
            }

            int GetBidderPercentage()
            {
                // The random term is 0 to 6, giving 50, 55, … up to 80; a roll of 4 gives 50 + 20
                // = 70.
                return 50 + (5 * UnityEngine.Random.Range(0, 7));
            }

            return resultBidders;
        }

        private void SetupNegotiationContractAndCompareContracts(CalDate curDate = null, CoreData data = null)
        {
            // The current calendar date is used when no date is passed, which is how the
            // constructor calls it. Loading passes the saved creation date and the temporary core
            // data instead.
            dataHolder = new Negotiations.Kickers.KickerPurchaseNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject, curDate == null ? GameManager.Instance.Calendar.GetCurrentDate() : curDate, data);
            // The base method spreads a 0.4 share of the contract value across the offer entries
            // and reports the points it distributed, which are only logged.
            DistributePercentageOfContractValueToOffer(((Negotiations.Kickers.KickerPurchaseNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.4f, out int distributedPointVal);
            Debug.Log("Distributed points over offer: " + distributedPointVal);
        }

        /// <summary>
        /// Overwrites the snapshot with the current offer value and active flag of every entry, so
        /// later edits are measured against the most recent evaluation.
        /// </summary>
        private void SaveBonusValues()
        {
            foreach (var kvp in GetNegotiationData<Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>().NegotiationDataLibrary)
            {
                // Later lookups by NegotiationData.ID find these entries only where the ID equals
                // the library key.
                if (!PreviousNegotiationValues.ContainsKey(kvp.Value.ID))
                {
                    PreviousNegotiationValues.Add(kvp.Key, new Tuple<decimal, bool>(kvp.Value.OfferValue, kvp.Value.ActiveForNegotiation));
                }
                PreviousNegotiationValues[kvp.Key] = new Tuple<decimal, bool>(kvp.Value.OfferValue, kvp.Value.ActiveForNegotiation);
            }
        }

        /// <summary>
        /// Totals the score and weight of entries that are active or bypass the active check. The
        /// totals stay in locals.
        /// </summary>
        private void DebugCheckProposal()
        {
            int currentScore = 0;
            int currentWeight = 0;
            foreach (var kvp in GetNegotiationData<Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>().NegotiationDataLibrary)
            {
                if (kvp.Value.ActiveForNegotiation || kvp.Value.BypassActiveForNegotiation)
                {
                    currentScore += kvp.Value.NegotiationScore;
                    currentWeight += kvp.Value.Weight;
                }
            }
        }

        /// <summary>
        /// The offer is accepted at 50 percent of the ideal score or more, unless any bidder bids a
        /// strictly higher percentage. Either way the snapshot is refreshed.
        /// </summary>
        public override bool WasProposalAccepted(Club evaluator)
        {
            bool WasProposalAccepted = false;
            Negotiations.Kickers.KickerPurchaseNegotiationDataHolder dataHolder = GetNegotiationData<Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();
            Debug.LogWarning("Checking Proposal for Acceptance.");

            // Score is relative to the ideal sum, e.g. 60 current over an ideal of 100 gives 60 percent.
            // With an ideal of zero the raw current score is used instead.
            decimal currentScore = (decimal)GetCurrentSumOfNegotiationScores(dataHolder.NegotiationDataLibrary);
            int idealScore = GetIdealSumOfNegotiationScores(dataHolder.NegotiationDataLibrary);
            decimal relativeScore = currentScore;
            string debugString1 = "";
            // This text is assembled for debugging and has no effect on the decision.
            debugString1 += "Duration: " + dataHolder.Duration.NegotiationScore + " * " + dataHolder.Duration.Weight + Environment.NewLine;
            debugString1 += "Salary " + dataHolder.Salary.NegotiationScore + " * " + dataHolder.Salary.Weight + Environment.NewLine;
            debugString1 += " GoalBonus " + dataHolder.GoalBonus.NegotiationScore + "* " + dataHolder.GoalBonus.Weight + Environment.NewLine;
            debugString1 += "Pointbonus " + dataHolder.PointBonus.NegotiationScore + " * " + dataHolder.PointBonus.Weight + Environment.NewLine;
            debugString1 += "LeagueBonus " + dataHolder.LeagueBonus.NegotiationScore + " * " + dataHolder.LeagueBonus.Weight + Environment.NewLine;
            debugString1 += "InternationalBonus " + dataHolder.InternationalBonus.NegotiationScore + " * " + dataHolder.InternationalBonus.Weight + Environment.NewLine;
            debugString1 += "GameBonus " + dataHolder.GameBonus.NegotiationScore + " * " + dataHolder.GameBonus.Weight + Environment.NewLine;
            debugString1 += "ChampionBonus " + dataHolder.ChampionBonus.NegotiationScore + " * " + dataHolder.ChampionBonus.Weight + Environment.NewLine;
            debugString1 += "SigningBonus " + dataHolder.SigningBonus.NegotiationScore + " * " + dataHolder.SigningBonus.Weight + Environment.NewLine;
            debugString1 += "ClubOptionOneYear " + dataHolder.ClubOptionOneYear.NegotiationScore + " * " + dataHolder.ClubOptionOneYear.Weight + Environment.NewLine;
            debugString1 += "PlayerOptionOneYear " + dataHolder.PlayerOptionOneYear.NegotiationScore + " * " + dataHolder.PlayerOptionOneYear.Weight + Environment.NewLine;
            debugString1 += "AutoRenewalNonRelegation " + dataHolder.AutoRenewalNonRelegation.NegotiationScore + " * " + dataHolder.AutoRenewalNonRelegation.Weight + Environment.NewLine;
            // Optional clauses print " INACTIVE " instead of score and weight when they are not
            // part of the offer.
            debugString1 += "AutoRenewalAfterGames " + (dataHolder.AutoRenewalAfterGames.ActiveForNegotiation ? dataHolder.AutoRenewalAfterGames.NegotiationScore + " * " + dataHolder.AutoRenewalAfterGames.Weight : " INACTIVE ") + Environment.NewLine;
            debugString1 += "ExitClause " + (dataHolder.ExitClause.ActiveForNegotiation ? dataHolder.ExitClause.NegotiationScore + " * " + dataHolder.ExitClause.Weight : " INACTIVE ") + Environment.NewLine;
            debugString1 += "NonRelegationSalaryReduction " + (dataHolder.NonRelegationSalaryReduction.ActiveForNegotiation ? dataHolder.NonRelegationSalaryReduction.NegotiationScore + " * " + dataHolder.NonRelegationSalaryReduction.Weight : " INACTIVE ") + Environment.NewLine;
            debugString1 += "RelegationOption " + (dataHolder.RelegationOption.ActiveForNegotiation ? dataHolder.RelegationOption.NegotiationScore + " * " + dataHolder.RelegationOption.Weight : " INACTIVE ") + Environment.NewLine;
            if (idealScore != 0)
            {
                relativeScore = currentScore * 100 / idealScore;
            }
            // Clamps to int.MaxValue, and the cast truncates, so 74.9 becomes 74. With a current
            // score of 45 over an ideal of 60 this stores 75.
            currentBidPercentage = relativeScore > int.MaxValue ? int.MaxValue : (int)relativeScore;
            if (relativeScore >= 50)
            {
                Debug.LogWarning("User offer is better than bidder.");
                WasProposalAccepted = true;
                SaveBonusValues();
            }
            UserChangedValues = false;

            // This check runs after acceptance and overrides it. With currentBidPercentage at 75,
            // a bidder at 80 wins, while a bidder at exactly 75 does not.
            if (IsBidderOfferHigher())
            {
                Debug.LogWarning("Bidder offer higher than user.");
                SaveBonusValues();
                WasProposalAccepted = false;
            }
            return WasProposalAccepted;
        }

        /// <summary>
        /// Compares every bidder against currentBidPercentage, so it is only meaningful after
        /// WasProposalAccepted has set that value.
        /// </summary>
        private bool IsBidderOfferHigher()
        {
            for (int i = 0; i < Bidders.Count; ++i)
            {
                if (Bidders[i].NegotiationPercentage > currentBidPercentage)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When a bidder outbids the user, the AI makes no counter move: it only notifies listeners
        /// and returns false.
        /// </summary>
        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            bool WasProposalAccepted = false;
            if (IsBidderOfferHigher())
            {
                UpdateContractValues();
                return WasProposalAccepted;
            }

            Negotiations.Kickers.KickerPurchaseNegotiationDataHolder negotiationData = GetNegotiationData<Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

            // Takes a snapshot before the base method moves demands, so offer values and active
            // flags are recorded as they stood when the user submitted.
            SaveBonusValues();
            AdjustDemandTowardsOffer(negotiationData.NegotiationDataLibrary, out float totalDistance);
            // The AI accepts when the summed distance between demand and offer is at most 0.05
            // after the adjustment.
            if (totalDistance <= 0.05f)
            {
                SaveBonusValues();
                Debug.LogWarning("Current AI is happy with offer");
                WasProposalAccepted = true;
            }
            else
            {
                SaveBonusValues();
                WasProposalAccepted = false;
            }

            // Clears the edit markers so the next round starts with no entry flagged as changed by
            // the user.
            foreach (KeyValuePair<int, NegotiationData> kvp in negotiationData.NegotiationDataLibrary)
            {
                kvp.Value.EditedByUser = false;
            }

            UpdateContractValues();
            return WasProposalAccepted;
        }

        /// <summary>
        /// Builds the contract from the AI's demand values, not the user's offer values. Optional
        /// clauses contribute their value or true only while active; otherwise they contribute 0 or
        /// false.
        /// </summary>
        void SuccessfulNegotiationAction()
        {
            Negotiations.Kickers.KickerPurchaseNegotiationDataHolder dataHolder = GetNegotiationData<Negotiations.Kickers.KickerPurchaseNegotiationDataHolder>();

            KickerContract newContract = KickerContract.MakeKickerContract(Initiator,
                (int)dataHolder.Duration.DemandValue * 12,
                dataHolder.Salary.DemandValue,
                new CalDate(dataHolder.StartDate),
                Kicker.TransferOption.Purchase,
                0, 0, dataHolder.ChampionBonus.DemandValue, dataHolder.GameBonus.DemandValue, dataHolder.GoalBonus.DemandValue,
                dataHolder.InternationalBonus.DemandValue, dataHolder.LeagueBonus.DemandValue, dataHolder.PointBonus.DemandValue,
                false, false, dataHolder.SigningBonus.DemandValue,
                dataHolder.ExitClause.ActiveForNegotiation ? dataHolder.ExitClause.DemandValue : 0,
                dataHolder.RelegationOption.ActiveForNegotiation ? dataHolder.RelegationOption.DemandValue : 0,
                false,
                dataHolder.NonRelegationSalaryReduction.ActiveForNegotiation ? (int)dataHolder.NonRelegationSalaryReduction.DemandValue : 0,
                dataHolder.ClubOptionOneYear.ActiveForNegotiation ? true : false,
                dataHolder.PlayerOptionOneYear.ActiveForNegotiation ? true : false,
                dataHolder.AutoRenewalNonRelegation.ActiveForNegotiation ? true : false,
                dataHolder.AutoRenewalAfterGames.ActiveForNegotiation ? (int)dataHolder.AutoRenewalAfterGames.DemandValue : 0,
                false,
                KickerContract.ExpiringReason.None);

            newContract.IsAmateur = false;

            negotiationObject.currentlyBuying = false;
            // Old contracts are expired before the new one is added, so the new contract does not
            // sit beside a still-running one.
            negotiationObject.ExpireAllContracts();
            negotiationObject.AddNewContract(newContract);
            User user = GameManager.Instance.GetCurrentUser();

            // A kicker found in a squad other than the professional one is removed from it before
            // being added to the professional squad. A kicker with no squad is only added.
            if (negotiationObject.TryGetSquadType(out Club.SquadType squadType) && squadType != Club.SquadType.Professional)
            {
                user.currentClub.RemoveKicker(negotiationObject, squadType);
            }

            user.currentClub.AddKicker(negotiationObject, null, Club.SquadType.Professional);

            // The result popup is queued as a callback that spawns it and fills in the localized
            // title and the outro text with the kicker's name.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful", LocalizationManager.Category.Phrases);
                popup.TxtWarningText.text = GameDesignData.NewNegotiationConfigs.GetOutroString(Enums.Negotiation.UI.NegotiationType.KickerPurchaseLease, true).Replace("XXX", negotiationObject.GetFullFormattedName());
                popup.BtnAccept.onClick.AddListener(() => { popup.CloseButton.onClick.Invoke(); });
                popup.Success = true;
            }
            );
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
            // Sets the kicker's training intensity entry to Normal once they join the professional
            // squad.
            GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[negotiationObject.ID] = Enums.Training.TrainingEnums.TrainingIntensities.Normal;
            negotiationObject.Transfer = Kicker.TransferOption.None;
            // A second callback is queued to let the user pick a squad number for the kicker.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                SquadNumberSelectorPopUp popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SquadNumberSelectorPopUp).GetComponent<SquadNumberSelectorPopUp>();
                popUp.InitializePopUp(negotiationObject);
            }
            );
        }

        /// <summary>
        /// The failed kicker is recorded with the transfer system, made to wait for a transfer
        /// window, and the state is set to FailedOutro before the popup is queued.
        /// </summary>
        public override void HandleDeclinedNegotiation()
        {
            GameManager.Instance.TransferSys.FailedNegotiationKickers.Add(negotiationObject.ID);
            negotiationObject.SetWaitingDaysToTransferWindow();
            UpdateContractValues();
            InterpretAndSetState(NegotiationState.FailedOutro);
            negotiationObject.currentlyBuying = false;
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed", LocalizationManager.Category.Phrases);
                // Renegotiations use the contract-renewal outro text; other negotiations use
                // GetOutroString, which also fills in the club name.
                if (isRenegotiation)
                {
                    popup.TxtWarningText.text = GameDesignData.NewNegotiationConfigs.GetOutroString(Enums.Negotiation.UI.NegotiationType.KickerContractRenewal, false).Replace("XXX", negotiationObject.GetFullFormattedName());
                }
                else
                {
                    popup.TxtWarningText.text = GetOutroString(false, false);
                }
                popup.BtnAccept.onClick.AddListener(() => { popup.CloseButton.onClick.Invoke(); });
                popup.Success = false;
            }
            );
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
            // The gain is booked from the exit clause of the kicker's current contract. On a
            // decline that is still the old contract, because no new contract is added.
            if (wasExitClausePaid)
            {
                GameManager.Instance.Finances.ExecuteGain("Exitclause", negotiationObject.GetCurrentContract().ExitClause, FinanceManager.BookingType.KickerTransfers,
                    GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
            }
        }

        public override void HandleSuccessfulNegotiations()
        {
            SuccessfulNegotiationAction();
        }

        public override object GetNegotiationObject() => negotiationObject;

        /// <summary>
        /// Adds addValue to the offer and compares the result with the snapshot, so an edit that
        /// returns to the snapshot value and flag clears the edited marker. The entry's ID must be
        /// in the snapshot, or the dictionary lookup throws.
        /// </summary>
        public void UpdateNegotiationValue(NegotiationData value, int addValue)
        {
            value.OfferValue += addValue;
            if (value.OfferValue == PreviousNegotiationValues[value.ID].Item1 && value.ActiveForNegotiation == PreviousNegotiationValues[value.ID].Item2)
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
        /// Same as UpdateNegotiationValue but sets an absolute value. An entry missing from the
        /// snapshot keeps its previous edited marker instead of throwing.
        /// </summary>
        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            DebugCheckProposal();
            value.OfferValue = setValue;
            if (PreviousNegotiationValues.ContainsKey(value.ID))
            {
                if (value.OfferValue == PreviousNegotiationValues[value.ID].Item1 && value.ActiveForNegotiation == PreviousNegotiationValues[value.ID].Item2)
                {
                    value.EditedByUser = false;
                }
                else
                {
                    value.EditedByUser = true;
                }
            }
            UpdateContractValues(true);
        }

        /// <summary>
        /// Every path that changes the contract ends here, so OnContractUpdate listeners see each
        /// change. The argument tells them whether the user caused it.
        /// </summary>
        public void UpdateContractValues(bool userUpdate = false)
        {
            DebugCheckProposal();
            UserChangedValues = userUpdate;
            OnContractUpdate?.Invoke();

        }

        /// <summary>
        /// States not listed in the switch leave currentState unchanged.
        /// </summary>
        protected override void InterpretAndSetState(NegotiationState state)
        {
            switch (state)
            {
                case NegotiationState.None:
                case NegotiationState.Intro:
                case NegotiationState.AcceptProposal:
                    currentState = state;
                    break;
                case NegotiationState.CounterProposal:
                    // At a mood of 15 or lower a counter proposal is escalated to the last counter
                    // proposal.
                    if (Mood <= 15) { currentState = NegotiationState.LastCounterProposal; }
                    else currentState = state;
                    break;
                case NegotiationState.DeclineProposal:
                    // Order decides the outcome: a mood of 0 or less wins over running out of
                    // time, which wins over being outbid. For example, with mood 0 and time left
                    // the state is MoodOutro.
                    if (Mood <= 0) { currentState = NegotiationState.MoodOutro; }
                    else if (Time <= 0) { currentState = NegotiationState.TimeOutOutro; }
                    else if (IsBidderOfferHigher()) { currentState = NegotiationState.OutbiddedProposal; }
                    else currentState = state;
                    break;
                case NegotiationState.FailedOutro:
                case NegotiationState.LastCounterProposal:
                case NegotiationState.OutbiddedProposal:
                    currentState = state;
                    break;
            }
        }

        public string GetReactionString()
        {
            // Always uses the contract-renewal feedback texts, chosen by the current mood state.
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(Enums.Negotiation.UI.NegotiationType.KickerContractRenewal, CurrentMoodState);
        }

        public string GetOutroString(bool negotiationIsSuccessul, bool isClubNegotiation)
        {
            var negType = isClubNegotiation ? Enums.Negotiation.UI.NegotiationType.ClubSelling
                : Enums.Negotiation.UI.NegotiationType.KickerContractRenewal;
            // XXX becomes the kicker's name; YYY becomes the contractor's name, else the
            // initiator's, else "Undefined".
            return GameDesignData.NewNegotiationConfigs.GetOutroString(negType, negotiationIsSuccessul).Replace("XXX", negotiationObject.GetFullFormattedName(false))
                .Replace("YYY", Contractor != null ? Contractor.Name : Initiator != null ? Initiator.Name : "Undefined");
        }

        /// <summary>
        /// Reads values in the exact order SaveToSaveString writes them: int, bool, bool, int, int,
        /// long. Then it rebuilds the rest of the state as the constructor does.
        /// </summary>
        protected override bool LoadFromSaveString(ISaveStringReader blobReader, CoreData tempCoreData)
        {
            int kickerID = blobReader.ReadInt();
            // An ID missing from the core data leaves negotiationObject as it was, which is null
            // for an instance made with the default constructor.
            if (tempCoreData.Kickers.ContainsKey(kickerID))
            {
                negotiationObject = tempCoreData.Kickers[kickerID];
            }

            isRenegotiation = blobReader.ReadBool();
            wasExitClausePaid = blobReader.ReadBool();
            Mood = blobReader.ReadInt();
            Patience = blobReader.ReadInt();
            // Only patience is stored, so the remaining time starts full again after loading.
            Time = Patience;
            creationDate = new CalDate(blobReader.ReadLong());

            SetupNegotiationContractAndCompareContracts(creationDate, tempCoreData);

            // Bidders are not in the saved data; a fresh random set is drawn on every load, so
            // rivals and their percentages can differ from before saving.
            if (SettingsService.Instance.usingNewNegotiationSystemBidderSystem)
            {
                Bidders = GetBiddersForKicker(negotiationObject);
            }

            FillPointValueDataList();
            SaveBonusValues();

            return true;
        }

        protected override void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            // Sets the type tag to KickerToProfessionalNegotiation. Any change to the field order
            // below must be mirrored in LoadFromSaveString.
            negotiationType = NegotiationType.KickerToProfessionalNegotiation;
            blobWriter.WriteInt(negotiationObject.ID);
            blobWriter.WriteBool(isRenegotiation);
            blobWriter.WriteBool(wasExitClausePaid);
            blobWriter.WriteInt(Mood);
            blobWriter.WriteInt(Patience);
            blobWriter.WriteLong(creationDate.GetTimeStamp());
        }
    }
}
