/*
 * Runs one negotiation to buy a kicker, or to renew the kicker's current contract, as a per-frame
 * coroutine that alternates turns between the AI and the user. It ends when both sides accept or
 * one side declines. Construction builds the data holder of contract terms and may roll rival
 * bidders. It also groups the terms by score and snapshots every term's offer value and active
 * flag; later edits are compared against that snapshot to decide whether the user changed
 * anything. Acceptance converts the weighted score into a percentage, which must reach 50 and must
 * not be beaten by any bidder. On success a contract is built from the demand values and merged,
 * applied at once or stored for the next transfer window. Saving writes only the kicker ID and a
 * few scalars, and loading rebuilds everything else.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using MELVIREN.Negotiations.Kickers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using UINegotiationType = Enums.Negotiation.UI.NegotiationType;

#endregion

namespace MELVIREN.Negotiations
{
    /// <summary>
    /// Specialises the base negotiation for one kicker; the inherited Initiator is the buying club
    /// and Contractor the selling club, or null when no club is selling.
    /// </summary>
    public class KickerPurchaseNegotiation : Negotiation
    {
        /// <summary>
        /// The kicker under negotiation. It feeds the data holder, the bidder lookup and the final
        /// contract, and is saved by ID.
        /// </summary>
        public Kicker negotiationObject;
        /// <summary>
        /// Set by UpdateContractValues(true) after a user edit. WasProposalAccepted clears it, and
        /// so does CheckForOriginalContractValues once every term is back at the snapshot.
        /// </summary>
        public bool UserChangedValues;

        /// <summary>
        /// Snapshot of each term's (OfferValue, ActiveForNegotiation), keyed by library key.
        /// UpdateNegotiationValue looks it up by value.ID without checking, so an ID missing from
        /// the snapshot throws KeyNotFoundException there.
        /// </summary>
        private Dictionary<int, Tuple<decimal, bool>> PreviousNegotiationValues =
            new Dictionary<int, Tuple<decimal, bool>>();

        private Difficulty _selectedDifficulty;

        /// <summary>
        /// Reads the current user's difficulty afresh on every access rather than caching it.
        /// </summary>
        private Difficulty selectedDifficulty => GameManager.Instance.GetCurrentUser().difficulty;

        /// <summary>
        /// Score as a whole percentage of the ideal score, written by WasProposalAccepted and
        /// compared against each bidder's percentage. It stays 0 until the first evaluation.
        /// </summary>
        public int currentBidPercentage;
        /// <summary>
        /// Terms grouped by their NegotiationScore at the moment FillPointValueDataList ran. The
        /// lists share the same NegotiationData instances as the library, but the keys are not
        /// refreshed when scores change later.
        /// </summary>
        private Dictionary<decimal, List<NegotiationData>> dataByPointValue = new Dictionary<decimal, List<NegotiationData>>();
        public bool hasExitClause;
        /// <summary>
        /// Rival clubs, each with its own percentage. The list stays empty unless the bidder
        /// setting is on, in which case IsBidderOfferHigher can never report a higher bidder.
        /// </summary>
        public List<Bidder> Bidders = new List<Bidder>();
        /// <summary>
        /// Date the negotiation started. It is saved as a timestamp so loading can rebuild the data
        /// holder for that same date.
        /// </summary>
        private CalDate creationDate;
        /// <summary>
        /// Used only in renegotiation mode, where it alternates the AI turn and the user turn in
        /// ProcessNegotiation.
        /// </summary>
        private bool userTurn;
        public KickerPurchaseNegotiation() { }

        /// <summary>
        /// The order matters here: negotiationObject must be set before
        /// SetupNegotiationContractAndCompareContracts reads it. The data holder must exist before
        /// FillPointValueDataList and SaveBonusValues walk its library.
        /// </summary>
        public KickerPurchaseNegotiation(Club initiator, Kicker negotiationObj, Club contractor,bool userInitiator = false, bool userContractor = false, bool asRenegotiation = false, bool hasExitClause = false)
        {
            Initiator = initiator;
            Contractor = contractor;
            isInitiatorUser = userInitiator;
            isContractorUser = userContractor;
            isRenegotiation = asRenegotiation;
            this.hasExitClause = hasExitClause;

            // Initial mood comes from the kicker and the initiating club. It is saved and restored
            // as a plain int rather than recomputed on load.
            Mood = GameDesignData.NewNegotiationConfigs.CalculateInitialMood(negotiationObj, initiator, false);

            // Time starts equal to Patience. When Time is at or below 0 and mood is still
            // positive, a decline becomes the timeout outro in InterpretAndSetState.
            Patience = GameDesignData.Negotiation.NegotiationConfig.TimeLimit;
            Time = Patience;
            negotiationObject = negotiationObj;
            creationDate = GameManager.Instance.Calendar.GetCurrentDate();
            // Builds dataHolder for the current date with no core data, and seeds the offer from
            // the contract value.
            SetupNegotiationContractAndCompareContracts();

            // Bidders are random, so two negotiations for the same kicker can face different
            // rivals.
            if (SettingsService.Instance.usingNewNegotiationSystemBidderSystem)
            {
                Bidders = GetBiddersForKicker(negotiationObject);
            }
            
            // Grouping by score must come after the data holder exists, because it reads that
            // holder's library.
            FillPointValueDataList();
            // Takes the first snapshot, so an unchanged offer counts as not edited by the user.
            SaveBonusValues();
        }
        
        /// <summary>
        /// One loop iteration runs per frame because of the yield at the end. The first evaluator
        /// is Initiator when the user initiated, otherwise Contractor. Accept and decline are
        /// checked before any turn, so a flag set during a turn ends the loop on the next frame.
        /// </summary>
        public override IEnumerator ProcessNegotiation()
        {
            bool negotiationFinished = false;
            Club evaluator = isInitiatorUser ? Initiator : Contractor;

            // Clears stale acceptance flags so a renegotiation cannot end on its first frame from
            // an earlier accept.
            if (isRenegotiation)
            {
                contractorAccepted = false;
                initiatorAccepted = false;
            }


            while (!negotiationFinished)
            {
                // Mutual acceptance is checked before decline, so if both flags and declined are
                // set, the negotiation succeeds.
                if (contractorAccepted && initiatorAccepted)
                {
                    LOG.PrintSingle("In ProcessNegotiation Accepted", LOG.COLOR.none, "#LOG ");
                    negotiationFinished = true;
                    InterpretAndSetState(NegotiationState.AcceptProposal);
                    HandleSuccessfulNegotiations();
                }
                else if (declined)
                {
                    negotiationFinished = true;
                    LOG.PrintSingle("in ProcessNegotiation Declined", LOG.COLOR.none, "#LOG ");
                    InterpretAndSetState(NegotiationState.DeclineProposal);
                    HandleDeclinedNegotiation();
                }
                else if (!isRenegotiation)
                {
                    if (!EvaluatorIsUser(evaluator))
                    {
                        // The AI turn evaluates or counters, updates mood from the term library,
                        // passes the turn and notifies listeners such as the UI.
                        PerformKINegotiations(evaluator);
                        AdjustMood(dataHolder.NegotiationDataLibrary);
                        evaluator = GetNextEvaluator(evaluator);
                        OnContractUpdate?.Invoke();
                    }
                    else if (isUserInputVerified)
                    {
                        LOG.PrintSingle("ProcessNegotiation -> isUserInputVerified", LOG.COLOR.none, "#LOG ");
                        evaluator = GetNextEvaluator(evaluator);
                        // Clears the verification flag so a single user submission yields exactly
                        // one turn hand-off.
                        isUserInputVerified = false;
                    }
                }
                else
                {
                    // In renegotiation the evaluator never changes; userTurn alone alternates an
                    // AI response with waiting for the user's verified input.
                    if (!userTurn)
                    {
                        PerformKINegotiations(evaluator);
                        AdjustMood(dataHolder.NegotiationDataLibrary);
                        OnContractUpdate?.Invoke();
                        userTurn = true;
                    }
                    else if (isUserInputVerified)
                    {
                        isUserInputVerified = false;
                        userTurn = false;
                    }
                }

                yield return null;
            }
        }


        /// <summary>
        /// A normal negotiation defers to the base logic. A renegotiation counters while Mood is
        /// above 0 and declines once mood has run out.
        /// </summary>
        public override void PerformKINegotiations(Club evaluator)
        {
            if (!isRenegotiation)
            {
                base.PerformKINegotiations(evaluator);
            }
            else
            {
                if (Mood > 0)
                {
                    GenerateCounterProposal(dataHolder, evaluator);
                    // InterpretAndSetState turns this into LastCounterProposal when Mood is 15 or
                    // lower.
                    InterpretAndSetState(NegotiationState.CounterProposal);
                }
                else
                {
                    InterpretAndSetState(NegotiationState.DeclineProposal);
                    DeclinedContractBy(evaluator);
                }
            }
        }


        /// <summary>
        /// Appends every library term to the list for its score; for example, two terms scoring 3
        /// share the list under key 3. Lists are never cleared, so the method expects to run once
        /// per instance.
        /// </summary>
        private void FillPointValueDataList()
        {
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
            foreach (KeyValuePair<int, NegotiationData> element in data.NegotiationDataLibrary)
            {
                if (!dataByPointValue.ContainsKey(element.Value.NegotiationScore))
                    dataByPointValue.Add(element.Value.NegotiationScore, new List<NegotiationData>());

                dataByPointValue[element.Value.NegotiationScore].Add(element.Value);
            }
        }

        /// <summary>
        /// There is a 50% chance of any rivals at all. Random.Range(1, 4) with int arguments
        /// excludes the upper bound, giving 1 to 3 lookup attempts. Each found club is blocked from
        /// later lookups, so no club bids twice. A null result just skips that slot, so fewer
        /// bidders than attempts is possible.
        /// </summary>
        List<Bidder> GetBiddersForKicker(Kicker kicker)
        {
            TransferSystem transferSystem = GameManager.Instance.TransferSys;
            List<Bidder> negotiatingBidders = new List<Bidder>();
            int amount = 0;
            if (Random.Range(0, 2) == 0)
            {
                amount = Random.Range(1, 4);
                List<int> blockedClubIDs = new List<int>();
                for (int i = 0; i < amount; i++)
                {
                    Club foundBidder = transferSystem.GetRequestingClubForKicker(kicker, blockedClubIDs);
                    if (foundBidder != null)
                    {
                        blockedClubIDs.Add(foundBidder.ID);
                        negotiatingBidders.Add(new Bidder(foundBidder, GetBidderPercentage()));
                    }
                }
            }

            // Range(0, 7) gives 0 to 6, so the percentage is 50 to 80 in steps of 5; a roll of 3
            // gives 65. Any bidder therefore beats a user offer sitting at exactly 50.
            int GetBidderPercentage()
            {
                const int absoluteMinimum = 50;
                return absoluteMinimum + 5 * (Random.Range(0, 7));
            }

            return negotiatingBidders;
        }
        /// <summary>
        /// With no date it uses today's date; loading passes creationDate and the loaded core data
        /// instead.
        /// </summary>
        private void SetupNegotiationContractAndCompareContracts(CalDate curDate = null, CoreData data = null)
        {
#pragma warning disable 618
            // Warning 618 is the obsolete-member warning, silenced just for this constructor call.
            dataHolder = new KickerPurchaseNegotiationDataHolder(GameDesignData.Negotiation, negotiationObject, curDate == null ? GameManager.Instance.Calendar.GetCurrentDate() : curDate, data);
#pragma warning restore 618
            // Passes 0.4f as the share of contract value to spread over the offer terms; the
            // points actually distributed come back through the out parameter and are logged.
            DistributePercentageOfContractValueToOffer(((KickerPurchaseNegotiationDataHolder) dataHolder).NegotiationDataLibrary, 0.4f, out int distributedPoints);
            Debug.Log("Distributed points over offer: " + distributedPoints);
        }
        
        /// <summary>
        /// Adds the entry if it is missing, then assigns it unconditionally, so every call
        /// overwrites each stored pair with the current offer and active state.
        /// </summary>
        private void SaveBonusValues()
        {
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
            foreach (KeyValuePair<int, NegotiationData> element in data.NegotiationDataLibrary)
            {
                if (!PreviousNegotiationValues.ContainsKey(element.Value.ID))
                    PreviousNegotiationValues.Add(element.Key, new Tuple<decimal, bool>(element.Value.OfferValue, element.Value.ActiveForNegotiation));

                PreviousNegotiationValues[element.Key] = new Tuple<decimal, bool>(element.Value.OfferValue, element.Value.ActiveForNegotiation);
            }
        }

        /// <summary>
        /// Sums NegotiationScore and Weight over the terms that are active or that bypass the
        /// active flag.
        /// </summary>
        private void DebugCheckProposal()
        {
            int score = 0;
            int weight = 0;
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
            foreach (KeyValuePair<int, NegotiationData> kvp in data.NegotiationDataLibrary)
            {
                if (kvp.Value.ActiveForNegotiation || kvp.Value.BypassActiveForNegotiation)
                {
                    score += kvp.Value.NegotiationScore;
                    weight += kvp.Value.Weight;
                }
            }
        }
        

        /// <summary>
        /// Turns the score percentage into currentBidPercentage. The offer is accepted when the
        /// percentage is 50 or more and no bidder is higher. A bidder above the current
        /// percentage always overrides acceptance.
        /// </summary>
        public override bool WasProposalAccepted(Club evaluator)
        {
            bool accepted = false;
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
           

            Debug.LogWarning("Checking Proposal for Acceptance.");

            // currentSum is the achieved score and idealSum the best reachable score; their ratio
            // drives acceptance.
            decimal currentSum = (decimal)GetCurrentSumOfNegotiationScores(data.NegotiationDataLibrary);

            int idealSum = GetIdealSumOfNegotiationScores(data.NegotiationDataLibrary);

            // If idealSum is 0, the raw sum is used unscaled as the percentage.
            decimal currentPunctuality = currentSum;
            
            // One line per term shows score times weight; optional terms print INACTIVE when
            // switched off.
            string debugString = "";
            debugString += "Duration: " + data.Duration.NegotiationScore + " * " + data.Duration.Weight + Environment.NewLine;
            debugString += "Salary " + data.Salary.NegotiationScore + " * " + data.Salary.Weight + Environment.NewLine;
            debugString += " GoalBonus " + data.GoalBonus.NegotiationScore + "* " + data.GoalBonus.Weight + Environment.NewLine;
            debugString += "Pointbonus " + data.PointBonus.NegotiationScore + " * " + data.PointBonus.Weight + Environment.NewLine;
            debugString += "LeagueBonus " + data.LeagueBonus.NegotiationScore + " * " + data.LeagueBonus.Weight + Environment.NewLine;
            debugString += "InternationalBonus " + data.InternationalBonus.NegotiationScore + " * " + data.InternationalBonus.Weight + Environment.NewLine;
            debugString += "GameBonus " + data.GameBonus.NegotiationScore + " * " + data.GameBonus.Weight + Environment.NewLine;
            debugString += "ChampionBonus " + data.ChampionBonus.NegotiationScore + " * " + data.ChampionBonus.Weight + Environment.NewLine;
            debugString += "SigningBonus " + data.SigningBonus.NegotiationScore + " * " + data.SigningBonus.Weight + Environment.NewLine;
            debugString += "ClubOptionOneYear " + data.ClubOptionOneYear.NegotiationScore + " * " + data.ClubOptionOneYear.Weight + Environment.NewLine;
            debugString += "PlayerOptionOneYear " + data.PlayerOptionOneYear.NegotiationScore + " * " + data.PlayerOptionOneYear.Weight + Environment.NewLine;
            debugString += "AutoRenewalNonRelegation " + data.AutoRenewalNonRelegation.NegotiationScore + " * " + data.AutoRenewalNonRelegation.Weight + Environment.NewLine;
            debugString += "AutoRenewalAfterGames " + (data.AutoRenewalAfterGames.ActiveForNegotiation ? data.AutoRenewalAfterGames.NegotiationScore + " * " + data.AutoRenewalAfterGames.Weight : " INACTIVE ") + Environment.NewLine;
            debugString += "ExitClause " + (data.ExitClause.ActiveForNegotiation ? data.ExitClause.NegotiationScore + " * " + data.ExitClause.Weight : " INACTIVE ") + Environment.NewLine;
            debugString += "NonRelegationSalaryReduction " + (data.NonRelegationSalaryReduction.ActiveForNegotiation ? data.NonRelegationSalaryReduction.NegotiationScore + " * " + data.NonRelegationSalaryReduction.Weight : " INACTIVE ") + Environment.NewLine;
            debugString += "RelegationOption " + (data.RelegationOption.ActiveForNegotiation ? data.RelegationOption.NegotiationScore + " * " + data.RelegationOption.Weight : " INACTIVE ") + Environment.NewLine;
            // Example: currentSum 30 and idealSum 50 give 30 * 100 / 50 = 60, which is accepted
            // unless some bidder sits above 60.
            if (idealSum != 0)
            {
                currentPunctuality = currentSum * 100 / idealSum;
            }

            // Clamped to int.MaxValue before the cast; the cast truncates, so 59.9 becomes 59.
            currentBidPercentage = currentPunctuality > int.MaxValue ? int.MaxValue : (int)currentPunctuality;

            // On acceptance the snapshot is refreshed so the accepted offer becomes the new
            // baseline.
            if (currentPunctuality >= 50)
            {
                Debug.LogWarning("User offer is better than bidder.");
                accepted = true;
                SaveBonusValues();
            }

            UserChangedValues = false;

            // Runs after the 50% check and overrides it, using the currentBidPercentage just
            // computed.
            if (IsBidderOfferHigher())
            {
                Debug.LogWarning("Bidder offer higher than user.");
                SaveBonusValues();
                accepted = false;
            }

            return accepted;
        }

        /// <summary>
        /// Strictly greater: a bidder equal to currentBidPercentage does not win. Returns false
        /// when there are no bidders.
        /// </summary>
        bool IsBidderOfferHigher()
        {
            for (int i = 0; i < Bidders.Count; i++)
            {
                if (Bidders[i].NegotiationPercentage > currentBidPercentage)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the score groups and keeps the editable terms of the group whose key is nearest
        /// missingPoints. Groups with nothing editable are skipped without changing the best
        /// distance. With missingPoints 4 and keys 1, 3, 6 all editable, the distances are 3, 1 and
        /// 2, so group 3 wins; ties keep the earlier group. Returns a random term of that group, or
        /// null if no group had editable terms.
        /// </summary>
        NegotiationData GetEditableNegotiationDataWithHighestPointDifference(decimal missingPoints)
        {
            decimal difference = -1;
            List<NegotiationData> fittingData = new List<NegotiationData>();
            void GatherFittingData(KeyValuePair<decimal, List<NegotiationData>> entry)
            {
                // The first group with editable terms always sets the baseline distance, since
                // difference stays -1 until then.
                List<NegotiationData> result = GetNegotiationDataThatIsEditable(entry.Value);
                if (result.Count > 0)
                {
                    fittingData.Clear();
                    fittingData = result;
                    difference = Math.Abs(missingPoints - entry.Key);
                }
            }

            foreach (KeyValuePair<decimal, List<NegotiationData>> item in dataByPointValue)
            {
                if (difference == -1)
                {
                    GatherFittingData(item);
                }
                else if (Math.Abs(missingPoints - item.Key) < difference)
                {
                    GatherFittingData(item);
                }
            }

            if (fittingData.Count == 0)
            {
                return null;
            }
            return fittingData[Random.Range(0, fittingData.Count)];
        }

        /// <summary>
        /// Keeps terms the user has not touched whose offer has not yet reached the demand in the
        /// term's favourable direction. For example, a higher-is-better term with demand 100 and
        /// offer 80 qualifies; a lower-is-better term with offer 80 and demand 100 does not.
        /// </summary>
        List<NegotiationData> GetNegotiationDataThatIsEditable(List<NegotiationData> checklist)
        {
            List<NegotiationData> result = new List<NegotiationData>();
            for (int i = 0; i < checklist.Count; i++)
            {
                NegotiationData data = checklist[i];
                if (!data.EditedByUser)
                {
                    if (data.LowerIsBetter && data.OfferValue > data.DemandValue)
                    {
                        result.Add(data);
                    }
                    else if (!data.LowerIsBetter && data.OfferValue < data.DemandValue)
                    {
                        result.Add(data);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// When a bidder is higher, the AI makes no adjustment and only notifies listeners,
        /// returning false. Otherwise the demand moves toward the offer, and 0.05 or fewer missing
        /// points counts as accepted.
        /// </summary>
        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            bool accepted = false;
            if (IsBidderOfferHigher())
            {
                UpdateContractValues(userUpdate: false);
                return accepted;
            }
            float MissingPoints;
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
            // Snapshots before the adjustment, then again in both branches, so later user edits
            // are judged against the values left by the AI's turn.
            SaveBonusValues();
            AdjustDemandTowardsOffer(data.NegotiationDataLibrary,out MissingPoints);
            
            if (MissingPoints <= 0.05f)
            {
                SaveBonusValues();
                Debug.LogWarning("Current AI is happy with offer");
                accepted = true;
            }
            else
            {
                SaveBonusValues();
                accepted = false;
            }

            // Clears every user-edit flag so the next user turn starts unmarked.
            foreach (KeyValuePair<int,NegotiationData> keyValuePair in data.NegotiationDataLibrary)
            {
                keyValuePair.Value.EditedByUser = false;
            }
            UpdateContractValues(userUpdate: false);
            return accepted;
        }

        /// <summary>
        /// Applies the lower-is-better rule by term kind. OnlyBool is switched off.
        /// NegativeBoolAndRange is switched off only when its demand is 0. PositiveBoolAndRange is
        /// switched on. Range is left alone, and an unset identifier throws.
        /// </summary>
        private void HandleLowerIsBetterValue(NegotiationData data, int missingPoints)
        {
            switch (data.Identifier)
            {
                case Info.None:
                    throw new Exception("Identifier not set for NegotiationData");

                case Info.OnlyBool:

                    if (data.ActiveForNegotiation)
                    {
                        data.ActiveForNegotiation = false;
                    }

                    break;

                case Info.NegativeBoolAndRange:

                    if (data.DemandValue == 0 && data.ActiveForNegotiation)
                    {
                        data.ActiveForNegotiation = false;
                    }

                    break;

                case Info.PositiveBoolAndRange:
                    if (!data.ActiveForNegotiation)
                    {
                        data.ActiveForNegotiation = true;
                    }

                    break;

                case Info.Range:
                    break;
            }
        }

        /// <summary>
        /// Every boolean kind is switched on; Range is left alone, and an unset identifier throws.
        /// </summary>
        private void HandleHigherisbetterValue(NegotiationData data, int missingPoints)
        {
            switch (data.Identifier)
            {
                case Info.None:
                    throw new Exception("Identifier not set for NegotiationData");

                case Info.OnlyBool:

                    if (!data.ActiveForNegotiation)
                    {
                        data.ActiveForNegotiation = true;
                    }

                    break;

                case Info.NegativeBoolAndRange:

                    if (!data.ActiveForNegotiation)
                    {
                        data.ActiveForNegotiation = true;
                    }

                    break;

                case Info.PositiveBoolAndRange:

                    if (!data.ActiveForNegotiation)
                    {
                        data.ActiveForNegotiation = true;
                    }

                    break;

                case Info.Range:
                    break;
            }
        }

        /// <summary>
        /// Without an exit clause, the purchase also needs the selling club, so a club negotiation
        /// is set up with a callback that completes the transfer and closes the popup. With an exit
        /// clause, the transfer completes immediately.
        /// </summary>
        private void ExitClausePopUpCheck()
        {
            if (!hasExitClause)
            {
                GameManager.Instance.NegotiationMgr.SetupClubKickerNegotiation
                (
                    Initiator,
                    Contractor,
                    negotiationObject,
                    GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(),
                    () =>
                    {
                        SuccessfulNegotiationAction(true);
                        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
                    },
                    GetNegotiationData<KickerPurchaseNegotiationDataHolder>()
                );
            }
            else
            {
                SuccessfulNegotiationAction(true);
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
            }
        }

        /// <summary>
        /// Whole-year difference with a floor of 1: an end date in the same year as the start gives
        /// 0, which becomes 1.
        /// </summary>
        private int GetDurationInYears(CalDate endDate, CalDate startDate = null)
        {
            int duration = 1;
            if (startDate == null)
            {
                startDate = GameManager.Instance.Calendar.GetCurrentDate();
            }

            duration = Mathf.RoundToInt(endDate.GetYear() - startDate.GetYear());
            return duration > 1 ? duration : 1;
        }

        /// <summary>
        /// Builds the contract from demand values. Duration is in years times 12, so 3 becomes 36
        /// months. Optional terms that are inactive become 0 or false, and the transfer sum comes
        /// from the kicker's TempTransferSum.
        /// </summary>
        private void SuccessfulNegotiationAction(bool clubNegotiation)
        {
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
            var newContract = KickerContract.MakeKickerContract
            (
                Initiator,
                (int)data.Duration.DemandValue * 12,
                data.Salary.DemandValue,
                new CalDate(data.StartDate),
                Kicker.TransferOption.Purchase,
                negotiationObject.TempTransferSum,
                0,
                data.ChampionBonus.DemandValue,
                data.GameBonus.DemandValue,
                data.GoalBonus.DemandValue,
                data.InternationalBonus.DemandValue,
                data.LeagueBonus.DemandValue,
                data.PointBonus.DemandValue,
                false,
                false,
                data.SigningBonus.DemandValue,
                data.ExitClause.ActiveForNegotiation ? data.ExitClause.DemandValue : 0.0m,
                data.RelegationOption.ActiveForNegotiation ? data.RelegationOption.DemandValue : 0.0m,
                data.RelegationOption.ActiveForNegotiation && data.RelegationOption.DemandValue > 0,
                data.NonRelegationSalaryReduction.ActiveForNegotiation ? (int)data.NonRelegationSalaryReduction.DemandValue : 0,
                data.ClubOptionOneYear.ActiveForNegotiation,
                data.PlayerOptionOneYear.ActiveForNegotiation,
                data.AutoRenewalNonRelegation.ActiveForNegotiation,
                data.AutoRenewalAfterGames.ActiveForNegotiation ? (int)data.AutoRenewalAfterGames.DemandValue : 0
            );
            negotiationObject.currentlyBuying = false;
            // A renegotiation merges into the existing contract, keeps U23 players amateur,
            // notifies and shows a popup with the added years. It returns before any squad changes
            // or transfer handling.
            if (isRenegotiation)
            {
                if(GameManager.Instance.GetClubOfCurrentUser().GetSquad(Club.SquadType.U23).kickers.Contains(negotiationObject))
                    newContract.IsAmateur = true;
                UpdateCurrentContract(newContract);
                GameManager.Instance.InboxMgr.AddSuccessfulRenegotiationNotificationToInbox(negotiationObject);
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr
                        .SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp)
                        .GetComponent<WarningView_Negotiation>();

                    popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful");
                    popup.TxtWarningText.text = GameDesignData.NewNegotiationConfigs.GetOutroString(UINegotiationType.KickerContractRenewal, true)
                        .Replace("XXX", negotiationObject.GetFullFormattedName(true))
                        .Replace("YYY",(newContract.Duration/12).ToString());

                    popup.BtnAccept.onClick.AddListener(delegate { popup.CloseButton.onClick.Invoke(); });
                    popup.Success = true;
                });
                negotiationObject.Transfer = Kicker.TransferOption.None;
                negotiationObject.TempTransferSum = 0;
                return;
            }
            // With the transfer market open the kicker moves at once. When Contractor is null,
            // removal is from the user's club and only if the kicker is found in one of its
            // squads.
            if (TransferPeriodHelper.IsTransferMarketAvailable(GameManager.Instance.Calendar.GetCurrentDate()))
            {
                if (Contractor == null)
                {
                    if (negotiationObject.TryGetSquadType(out Club.SquadType squadType, GameManager.Instance.GetClubOfCurrentUser()))
                    {
                        GameManager.Instance.GetClubOfCurrentUser().RemoveKicker(negotiationObject, squadType);
                    }
                }
                else
                {
                    negotiationObject.TryGetSquadType(out Club.SquadType squadType);
                    Contractor.RemoveKicker(negotiationObject, squadType);
                }

                // Old contracts are expired before the new one is added, and only then is the
                // kicker added to the buying club.
                negotiationObject.ExpireAllContracts();
                negotiationObject.AddNewContract(newContract);
                Initiator.AddKicker(negotiationObject);

                if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
                {
                    negotiationObject.Favorited = false;
                }

                GameManager.Instance.TransferSys.RemoveKickerFromTransferrableList(negotiationObject);


                // Only the user's side is notified: an acquisition notice when the user bought, a
                // leaving notice when the previous contract belonged to the user. Both report
                // TransferSum plus SigningBonus.
                if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
                {
                    GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferAcquisitionNotification(
                        negotiationObject,
                        Contractor,
                        negotiationObject.GetCurrentContract().GetEndDate(), Kicker.TransferOption.Purchase,
                        newContract.TransferSum + newContract.SigningBonus);
                }
                else if (negotiationObject.GetPreviousContract().CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
                {
                    GameManager.Instance.InboxMgr.AddSuccessfulKickerTransferLeavingNotification(negotiationObject, Initiator, Kicker.TransferOption.Purchase, newContract.TransferSum + newContract.SigningBonus);
                }
            }
            else if (negotiationObject.CurrentClub == null && !TransferPeriodHelper.IsWinterBreak(GameManager.Instance.Calendar.GetCurrentDate()))
            {
                negotiationObject.ExpireAllContracts();
                negotiationObject.AddNewContract(newContract);
                Initiator.AddKicker(negotiationObject);
                if (Initiator == GameManager.Instance.GetClubOfCurrentUser())
                {
                    negotiationObject.Favorited = false;
                }
            }
            else
            {
                negotiationObject.AddContractAsFutureContract(newContract);
                AddKickerNextTransferWindowPopup();
            }

            negotiationObject.Transfer = Kicker.TransferOption.None;

            // The squad-number popup is pushed on every non-renegotiation path, including the
            // deferred one.
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                GUIManager.Instance.PopUpMgr
                    .SpawnPopUp(GUIManager.Instance.PopUpMgr.SquadNumberSelectorPopUp)
                    .GetComponent<SquadNumberSelectorPopUp>()
                    .InitializePopUp(negotiationObject);
            });

            // Cleared last, because MakeKickerContract read TempTransferSum above.
            negotiationObject.TempTransferSum = 0;
        }

        /// <summary>
        /// Duration is added rather than replaced, so 24 remaining months plus a 36-month renewal
        /// give 60. All the other terms are overwritten from the new contract.
        /// </summary>
        private void UpdateCurrentContract(KickerContract newContract)
        {
            KickerContract currentContract = negotiationObject.GetCurrentContract();
            currentContract.Duration += newContract.Duration;
            currentContract.Salary = newContract.Salary;
            currentContract.Option = newContract.Option;
            currentContract.MasteryBonus = newContract.MasteryBonus;
            currentContract.ParticipationBonus = newContract.ParticipationBonus;
            currentContract.GoalBonus = newContract.GoalBonus;
            currentContract.InternationalBonus = newContract.InternationalBonus;
            currentContract.NonRelegationBonus = newContract.NonRelegationBonus;
            currentContract.PointBonus = newContract.PointBonus;
            currentContract.TransferSum = newContract.TransferSum;
            currentContract.LeaseSum = newContract.LeaseSum;
            currentContract.IsExpired = newContract.IsExpired;
            currentContract.ExpiringType = newContract.ExpiringType;
            currentContract.IsFutureContract = newContract.IsFutureContract;
            currentContract.SigningBonus = newContract.SigningBonus;
            currentContract.ExitClause = newContract.ExitClause;
            currentContract.ReleaseOnRelegation = newContract.ReleaseOnRelegation;
            currentContract.SalaryReductionNonRelegation = newContract.SalaryReductionNonRelegation;
            currentContract.ClubOptionOneYear = newContract.ClubOptionOneYear;
            currentContract.PlayerOptionOneYear = newContract.PlayerOptionOneYear;
            currentContract.AutomaticRenewalOnNonRelegation = newContract.AutomaticRenewalOnNonRelegation;
            currentContract.AutomaticRenewalAfterGames = newContract.AutomaticRenewalAfterGames;
        }

        /// <summary>
        /// Shows the deferred-join message with the kicker's first and last name in place of XXX.
        /// </summary>
        private void AddKickerNextTransferWindowPopup()
        {
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr
                    .SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp)
                    .GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful");
                popup.TxtWarningText.text = SettingsService.GetLocalizedText("Negotiation_Join_Next_Transfer_Window")
                    .Replace("XXX", negotiationObject.FirstName + " " + negotiationObject.LastName);

                popup.BtnAccept.onClick.AddListener(delegate { popup.CloseButton.onClick.Invoke(); });
                popup.Success = true;
            });
        }

        #region Negotiation Outcomes

        /// <summary>
        /// For a purchase, the kicker ID is recorded as failed and a waiting period is set. It then
        /// notifies listeners, forces the FailedOutro state over the decline substate and shows the
        /// failure popup. The despawn call follows the push.
        /// </summary>
        public override void HandleDeclinedNegotiation()
        {
            if (!isRenegotiation)
            {
                GameManager.Instance.TransferSys.FailedNegotiationKickers.Add(negotiationObject.ID);
                negotiationObject.SetWaitingDaysToTransferWindow();
            }
            UpdateContractValues(userUpdate: false);

            InterpretAndSetState(NegotiationState.FailedOutro);

            negotiationObject.currentlyBuying = false;

            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr
                    .SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp)
                    .GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed");
                if (isRenegotiation)
                {
                    popup.TxtWarningText.text = GameDesignData.NewNegotiationConfigs
                        .GetOutroString(UINegotiationType.KickerContractRenewal, false).Replace("XXX",
                            negotiationObject.GetFullFormattedName(true));
                }
                else
                {
                    popup.TxtWarningText.text = GetOutroString(false, false);
                }

                popup.BtnAccept.onClick.AddListener(delegate { popup.CloseButton.onClick.Invoke(); });
                popup.Success = false;
            });

            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        /// <summary>
        /// A renegotiation, a kicker without a club, or a missing selling club completes at once.
        /// Otherwise a popup waits for the user.
        /// </summary>
        public override void HandleSuccessfulNegotiations()
        {
            if (isRenegotiation || negotiationObject.CurrentClub == null || Contractor == null)
            {
                SuccessfulNegotiationAction(false);

                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
                return;
            }

            Debug.LogWarning("Handling KickerNegotiation with Club Negotiation.");
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr
                    .SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp)
                    .GetComponent<WarningView_Negotiation>();

                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful");
                popup.TxtWarningText.text = GetOutroString(true, false);

                popup.BtnAccept.onClick.AddListener(delegate
                {
                    ExitClausePopUpCheck();
                    GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
                });

                // Existing close listeners are removed so closing cannot dismiss the popup without
                // running ExitClausePopUpCheck. Close is routed through the accept button instead.
                popup.CloseButton.onClick.RemoveAllListeners();

                popup.CloseButton.onClick.AddListener(delegate { popup.BtnAccept.onClick.Invoke(); });

                popup.Success = true;
            });
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        #endregion

        public override object GetNegotiationObject()
        {
            return negotiationObject;
        }

        /// <summary>
        /// Steps the offer by addValue. EditedByUser ends up false only when both offer and active
        /// flag match the snapshot, so +5 then -5 clears it again.
        /// </summary>
        public void UpdateNegotiationValue(NegotiationData value, int addValue)
        {
            value.OfferValue += addValue;

            if (value.OfferValue == PreviousNegotiationValues[value.ID].Item1 &&
                value.ActiveForNegotiation == PreviousNegotiationValues[value.ID].Item2)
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
        /// Sets the offer directly. EditedByUser is recomputed only for terms present in the
        /// snapshot and is otherwise left as it was.
        /// </summary>
        public void SetAndUpdateNegotiationValue(NegotiationData value, decimal setValue)
        {
            DebugCheckProposal();
            value.OfferValue = setValue;
            if (PreviousNegotiationValues.ContainsKey(value.ID))
            {
                if (value.OfferValue == PreviousNegotiationValues[value.ID].Item1 &&
                    value.ActiveForNegotiation == PreviousNegotiationValues[value.ID].Item2)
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
        /// Records whether the user caused the change, then notifies listeners.
        /// </summary>
        public void UpdateContractValues(bool userUpdate = false)
        {
            DebugCheckProposal();
            UserChangedValues = userUpdate;
            OnContractUpdate?.Invoke();
        }

        /// <summary>
        /// When every term matches the snapshot and the state is not DeclineProposal, the AI side
        /// is marked accepted: contractorAccepted if the user initiated, else initiatorAccepted if
        /// the user is the contractor. UserChangedValues is cleared even in the DeclineProposal
        /// state.
        /// </summary>
        private void CheckForOriginalContractValues()
        {
            bool backToOriginalValues = true;
            KickerPurchaseNegotiationDataHolder data = GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
            foreach (KeyValuePair<int, NegotiationData> kvp in data.NegotiationDataLibrary)
            {
                if (PreviousNegotiationValues[kvp.Key].Item1 != kvp.Value.OfferValue ||
                    PreviousNegotiationValues[kvp.Key].Item2 != kvp.Value.ActiveForNegotiation)
                {
                    backToOriginalValues = false;
                    break;
                }
            }

            if (backToOriginalValues)
            {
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

        /// <summary>
        /// States without a case here leave currentState unchanged.
        /// </summary>
        protected override void InterpretAndSetState(NegotiationState state)
        {
            switch (state)
            {
                case NegotiationState.None:
                    currentState = NegotiationState.None;
                    break;
                case NegotiationState.Intro:
                    currentState = NegotiationState.Intro;
                    break;
                case NegotiationState.CounterProposal:
                    // Example: Mood 10 turns a counter into LastCounterProposal, while Mood 16
                    // keeps it a plain counter.
                    if (Mood <= 15)
                    {
                        currentState = NegotiationState.LastCounterProposal;
                    }
                    else
                    {
                        currentState = NegotiationState.CounterProposal;
                    }

                    break;
                case NegotiationState.AcceptProposal:
                    currentState = NegotiationState.AcceptProposal;
                    break;
                // The precedence is exhausted mood, then timeout, then being outbid, then a plain
                // decline.
                case NegotiationState.DeclineProposal:
                    if (Mood <= 0)
                    {
                        currentState = NegotiationState.MoodOutro;
                    }
                    else if (Time <= 0)
                    {
                        currentState = NegotiationState.TimeOutOutro;
                    }
                    else if (IsBidderOfferHigher())
                    {
                        currentState = NegotiationState.OutbiddedProposal;
                    }
                    else
                    {
                        currentState = NegotiationState.DeclineProposal;
                    }

                    break;
                case NegotiationState.FailedOutro:
                    currentState = NegotiationState.FailedOutro;
                    break;
            }
        }

        /// <summary>
        /// Feedback text is chosen by the current mood state from the purchase/lease text set.
        /// </summary>
        public string GetReactionString()
        {
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(UINegotiationType.KickerPurchaseLease,
                CurrentMoodState);
        }

        /// <summary>
        /// XXX becomes the kicker's name; YYY becomes the Contractor's name, falling back to the
        /// Initiator's name and then to "Undefined".
        /// </summary>
        public string GetOutroString(bool negotiationIsSuccessul, bool isClubNegotiation)
        {
            UINegotiationType negotiationType = isClubNegotiation ? UINegotiationType.ClubSelling : UINegotiationType.KickerPurchaseLease;
            return GameDesignData.NewNegotiationConfigs.GetOutroString(negotiationType, negotiationIsSuccessul)
                .Replace("XXX", negotiationObject.GetFullFormattedName(false))
                .Replace("YYY", Contractor != null ? Contractor.Name : Initiator != null ? Initiator.Name : "Undefined");
        }

        #region SaveSystem

        /// <summary>
        /// The read order must mirror SaveToSaveString. An unknown kicker ID leaves
        /// negotiationObject as it was. Time restarts at Patience, so elapsed time is not restored.
        /// Bidders are rolled again at random, so they can differ from those before saving.
        /// </summary>
        protected override bool LoadFromSaveString(ISaveStringReader blobReader, CoreData tempCoreData)
        {
            int ID = blobReader.ReadInt();
            if (tempCoreData.Kickers.ContainsKey(ID))
            {
                negotiationObject = tempCoreData.Kickers[ID];
            }

            isRenegotiation = blobReader.ReadBool();
            hasExitClause = blobReader.ReadBool();
            Mood = blobReader.ReadInt();
            Patience = blobReader.ReadInt();
            Time = Patience;

            var timestamp = blobReader.ReadLong();
            creationDate = new CalDate(timestamp);
            SetupNegotiationContractAndCompareContracts(creationDate, tempCoreData);
            
            if (SettingsService.Instance.usingNewNegotiationSystemBidderSystem)
            {
                Bidders = GetBiddersForKicker(negotiationObject);
            }

            FillPointValueDataList();
            SaveBonusValues();
            return true;
        }

        /// <summary>
        /// Writes exactly six values in the order LoadFromSaveString reads them. Terms, bidders and
        /// the snapshot are not written and are rebuilt on load.
        /// </summary>
        protected override void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            negotiationType = NegotiationType.KickerPurchaseNegotiation;
            blobWriter.WriteInt(negotiationObject.ID);
            blobWriter.WriteBool(isRenegotiation);
            blobWriter.WriteBool(hasExitClause);
            blobWriter.WriteInt(Mood);
            blobWriter.WriteInt(Patience);
            blobWriter.WriteLong(creationDate.GetTimeStamp());
        }

        #endregion
    }
}
