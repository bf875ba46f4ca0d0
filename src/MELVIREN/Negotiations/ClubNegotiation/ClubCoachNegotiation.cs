using Enums.Negotiation.UI;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using StateMachines;

namespace MELVIREN.Negotiations.ClubNegotiation
{
    /// <summary>
    /// Negotiation between a club and the user's coach over salary, bonuses, duration and club
    /// option; the club initiates and the user side is the initiator flag holder.
    /// </summary>
    public class ClubCoachNegotiation : Negotiation
    {
        #region Fields

        public Coach NegotiationObject;
        // bool true when user changed the contract proposal
        public bool UserChangedValues;
        public bool AreSameSettings;
        public ClubOffer ClubOffer;
        private bool renegotiation;
        private InterestedClubsView _interestedClubView;

        #endregion
        #region Private Fields

        /// <summary>
        /// Keyed by negotiation data ID; holds each offer value as last saved, truncated to int, so
        /// later comparisons against decimal offers see whole numbers only.
        /// </summary>
        private Dictionary<int, int> PreviousNegotiationValues = new Dictionary<int, int>();

        #endregion
        #region Constructors

        public ClubCoachNegotiation(Club initiator, Coach negotiationCoach, ClubOffer initialOffer, InterestedClubsView interestedClubView, bool renegotiaiton)
        {
            // Every negotiation starts from the same mood, patience and time budget, independent
            // of the coach or club.
            Mood = 100;
            Patience = 120;
            Time = 120;
            Initiator = initiator;
            isInitiatorUser = true;
            this.ClubOffer = initialOffer;
            this.NegotiationObject = negotiationCoach;
            _interestedClubView = interestedClubView;
            renegotiation = renegotiaiton;

            // The data holder must exist before SaveNegotiationValues, which reads its library to
            // seed the previous-value snapshot.
            SetupNegotiationDataHolder(initialOffer);

            SaveNegotiationValues();
        }

        #endregion

        #region UI & Config Logic

        #endregion

        #region Core Logic

        /// <summary>
        /// Builds the coach data holder from the config and the club offer, then moves 20% of the
        /// contract value into the offer so it starts off the demand.
        /// </summary>
        private void SetupNegotiationDataHolder(ClubOffer initialOffer)
        {
            dataHolder = new CoachNegotiationDataHolder(GameDesignData.Negotiation.CoachNegotiationConfig, initialOffer, renegotiation);

            int dummy;
            // The out value is only logged; nothing else reads it.
            DistributePercentageOfContractValueToOffer(((CoachNegotiationDataHolder)dataHolder).NegotiationDataLibrary, 0.2f, out dummy);
            Debug.Log($"Distributed points over offer: {dummy}");
        }

        public override bool WasProposalAccepted(Club evaluator)
        {
            // Check the range between maximum and current offer
            bool proposalWasAccepted = false;

            CoachNegotiationDataHolder data = GetNegotiationData<CoachNegotiationDataHolder>();

            // Scores are cast to decimal so the ratio below keeps decimal precision.
            decimal sum = (decimal)GetCurrentSumOfNegotiationScores(data.NegotiationDataLibrary);
            decimal sumIdeal = (decimal)GetIdealSumOfNegotiationScores(data.NegotiationDataLibrary);

            decimal percentageGotOfIdeal = sum;
            // With an ideal sum of zero the ratio is treated as 1 instead of dividing by zero.
            if (sumIdeal != 0)
            {
                percentageGotOfIdeal = sum / sumIdeal;
            }
            else
            {
                percentageGotOfIdeal = 1;
            }

            // Accepted when the current sum reaches at least half the ideal sum; with sum 40 and
            // ideal 80 the ratio is 0.5 and the proposal is accepted.
            if (percentageGotOfIdeal >= new decimal(0.5))
            {
                proposalWasAccepted = true;
                // Only an accepted proposal refreshes the snapshot; a rejected one keeps the
                // previous values for comparison.
                SaveNegotiationValues();
            }

            // Listeners are notified after every evaluation, with UserChangedValues reset to
            // false.
            UpdateContractValues();

            return proposalWasAccepted;
        }

        // Returns if AI accepts the current offer (true) or wants to propose a counter proposal (false)
        public override bool GenerateCounterProposal(NegotiationDataHolder resultingContract, Club evaluator)
        {
            bool proposalAccepted = false;

            CoachNegotiationDataHolder data = GetNegotiationData<CoachNegotiationDataHolder>();
            // tell AI to adjust demand towards offer
            AdjustDemandTowardsOffer(data.NegotiationDataLibrary, out float distributedValue);

            // A distributed value of at most 0.05 means the AI barely moved its demand, which
            // counts as acceptance.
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
                // Clearing the edit flags marks every value as the evaluator's current state
                // before the next user round.
                keyValuePair.Value.EditedByUser = false;
            }

            UpdateContractValues();

            return proposalAccepted;
        }

        public override object GetNegotiationObject()
        {
            return NegotiationObject;
        }

        #endregion

        #region Setter

        /// <summary>
        /// User edits go through here so the edit flag and the change notification stay in step
        /// with the offer value.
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
        /// Sets AreSameSettings when every offer still matches the saved snapshot and then marks
        /// the other side as accepted unless the proposal was declined.
        /// </summary>
        private void CheckForOriginalContractValues()
        {
            AreSameSettings = true;
            var data = GetNegotiationData<CoachNegotiationDataHolder>();
            foreach (var pair in data.NegotiationDataLibrary)
            {
                // Throws KeyNotFoundException for any library key not yet in the snapshot;
                // SaveNegotiationValues in the constructor adds every key.
                if (PreviousNegotiationValues[pair.Key] != pair.Value.OfferValue)
                {
                    AreSameSettings = false;
                    break;
                }
            }

            if (AreSameSettings == true)
            {
                if (currentState != NegotiationState.DeclineProposal)
                {
                    if (isInitiatorUser) contractorAccepted = true;
                    else if (isContractorUser) initiatorAccepted = true;
                }

                UserChangedValues = false;
            }
        }

        /// <summary>
        /// Copies every current offer value into the snapshot, truncating decimals to int; 12500.75
        /// is stored as 12500.
        /// </summary>
        private void SaveNegotiationValues()
        {
            var data = GetNegotiationData<CoachNegotiationDataHolder>();
            foreach (var pair in data.NegotiationDataLibrary)
            {
                // The check uses the data ID while the add and the write use the library key; the
                // holders add entries under their own ID, so both match.
                if (!PreviousNegotiationValues.ContainsKey(pair.Value.ID))
                {
                    PreviousNegotiationValues.Add(pair.Key, (int)pair.Value.OfferValue);
                }
                PreviousNegotiationValues[pair.Key] = (int)pair.Value.OfferValue;
            }
        }

        /// <summary>
        /// Queues the failure pop-up; its contents and all side effects run only when the pop-up
        /// manager executes the queued action.
        /// </summary>
        public override void HandleDeclinedNegotiation()
        {
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                // MissionClubsView specific!
                if (_interestedClubView != null)
                {
                    // The initiating club's column is marked failed before the end event fires, so
                    // listeners see the final column state.
                    _interestedClubView.DisableNegotiationButtonForColumn(Initiator, InterestedClubColumn.NegotiationState.Failed);
                    _interestedClubView.onNegotiationEnd.Invoke(false);
                }

                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed");
                popup.TxtWarningText.text = this.GetOutroString(false);
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });

                // turn-based!
                if (_interestedClubView != null && _interestedClubView.AreAllColumnsDeactivated() && _interestedClubView.CurrentNegotiationRound == 3)
                {
                    popup.BtnAccept.onClick.AddListener(() =>
                    {
                        _interestedClubView.ClickNextAutomated();
                    });
                    popup.BtnCancel.onClick.AddListener(() =>
                    {
                        _interestedClubView.ClickNextAutomated();
                    });
                    popup.CloseButton.onClick.AddListener(() =>
                     {
                         _interestedClubView.ClickNextAutomated();
                     });
                }

                // common behaviour
                popup.Success = false;
                // A failed renegotiation blocks another attempt for 14 and records today as the
                // last attempt.
                if (renegotiation == true)
                {
                    NegotiationObject.CurrentContract.ContractExtensionFailedDuration = 14;
                    NegotiationObject.CurrentContract.LastRenegotiationAttempt = GameManager.Instance.Calendar.GetCurrentDate();

                    // lose chairmen trust
                    if (GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust > 60)
                    {
                        GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust -= 10;
                        GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust = Mathf.Clamp(GameManager.Instance.GetClubOfCurrentUser().Chairmen.ChairmenTrust, 45, int.MaxValue);
                    }
                }
            });
            // Dismisses the current pop-up with the override option so the queued result pop-up
            // can be shown.
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        // after negotiation -> if state is success
        public override void HandleSuccessfulNegotiations()
        {
            // process new Club -> Coach contract! 
            var dt = SMUtils.Select<GameGUIProcessor>().Owner;

            // 1. generate contract by current data
            var data = dataHolder as CoachNegotiationDataHolder;

            // The season goal comes straight from the club offer; it is not negotiated.
            var questConfigOldCode = this.ClubOffer.SeasonGoal;

            // coach contract must work with 2 variants for selecting next seasonal goal: At the beginning of the season (but before initial time)
            // and in the middle of the season (which leads to current date of the user calendar)
            CoachContract contract = new CoachContract(
                1, 
                data.Salary.DemandValue, 
                data.PointBonus.DemandValue,
                data.CupRoundBonus.DemandValue,
                data.TitlePromotionBonus.DemandValue,
                questConfigOldCode,
                data.SeasonGoalBonus.DemandValue,
                (int)data.Duration.DemandValue,
                (int)data.OptionForClub.DemandValue,
                renegotiation ? GameManager.Instance.Calendar.GetCurrentDate() : new CalDate(data.StartDate, EventDefinitions.Season.None),
                Initiator,
                0);

            // Must run before IsUserClubSelected is set and before the pop-up, which reads
            // Initiator as the new club.
            OnClubChange(contract, dt, GameManager.Instance.LoadingCompleted);
            GameManager.Instance.IsUserClubSelected = true;
            // The calendar can return null before the game has started, so the attempt dates are
            // written only when a date exists.
            if (GameManager.Instance.Calendar.GetCurrentDate() != null)
            {
                NegotiationObject.CurrentContract.LastRenegotiationAttempt = GameManager.Instance.Calendar.GetCurrentDate();
                NegotiationObject.CurrentContract.LastCancellationAttempt = GameManager.Instance.Calendar.GetCurrentDate();
            }

            // 4. give feedback!
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful");
                // XXX in the outro text is replaced with the club name and YYY with the contract
                // duration.
                popup.TxtWarningText.text = this.GetOutroString(true).Replace("XXX", Initiator.Name).Replace("YYY", contract.Duration.ToString());
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });

                // Uses Unity's object truthiness, so a destroyed view counts as absent.
                if (_interestedClubView)
                {
                    popup.BtnAccept.onClick.AddListener(() =>
                    {
                        _interestedClubView.StartGameAfterNegotiation();
                        if (_interestedClubView.IsInWeekcycle)
                        {
                            var tProc = SMUtils.Select<TurnProcessor>().Owner;
                            tProc.TheTurn.ShouldWeekGUIUpdate = true;
                            // Inside the week cycle the weekly GUI is flagged for refresh and the
                            // pop-up is closed without override.
                            GameManager.Instance.GUIMgr.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                        }
                    });
                    popup.CloseButton.onClick.AddListener(() =>
                    {
                        _interestedClubView.StartGameAfterNegotiation();
                    });
                    _interestedClubView.DisableNegotiationButtonForColumn(Initiator, InterestedClubColumn.NegotiationState.Success);
                    _interestedClubView.onNegotiationEnd.Invoke(true);
                }
                popup.Success = true;
            });
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public string GetReactionString()
        {
            var type = renegotiation ? Enums.Negotiation.UI.NegotiationType.ManagerContractRenewal : Enums.Negotiation.UI.NegotiationType.Manager;
            return GameDesignData.NewNegotiationConfigs.GetFeedbackString(type, CurrentMoodState);
        }

        public string GetOutroString(bool negotiationIsSuccessul)
        {
            var type = renegotiation ? Enums.Negotiation.UI.NegotiationType.ManagerContractRenewal : Enums.Negotiation.UI.NegotiationType.Manager;
            return GameDesignData.NewNegotiationConfigs.GetOutroString(type, negotiationIsSuccessul);
        }

        private SeasonLeagueQuest GetQuestByID(int id, Club club)
        {
            return GameDesignData.QuestConfigurations.SeasonalQuestConfigurations.ReturnLeagueQuestByID(id, club);
        }

        /// <summary>
        /// Load the new club selection for the new User
        /// </summary>
        /// <param name="contract">Contract of the coach</param>
        /// <param name="guiProc">GUIProcessor of the current time game</param>
        /// <param name="isInitialLoadingCompleted">Whether the initial loading has been completed</param>
        private void OnClubChange(CoachContract contract, GameGUIProcessor guiProc, bool isInitialLoadingCompleted)
        {
            // Updates the user's contract and both club/coach IDs, then resets per-club data only
            // once initial loading is done.
            contract.DebugContractData();

            GameManager.Instance.Data.UserCoachContract = contract;
            //Set the coaches ids before saving
            NegotiationObject.ClubID = Initiator.ID;
            Initiator.CoachID = NegotiationObject.ID;
            Initiator.Chairmen.SetInitialTrustHistory(GameManager.Instance.LoadingCompleted ? GameManager.Instance.Calendar.GetCurrentMonth() : -1);
            // FormerClub must be read before currentClub is switched, otherwise it would record
            // the new club.
            NegotiationObject.FormerClub = GameManager.Instance.GetClubOfCurrentUser();
            GameManager.Instance.GetCurrentUser().currentClub = Initiator;
            
            // During initial loading the finance, club data and GUI reset is skipped; those
            // systems are not ready yet.
            if (isInitialLoadingCompleted == true)
            {
                GameManager.Instance.Finances.OnSeasonStart(Initiator);
                ResetClubDataOnClubChange();
                guiProc.GUIRef.UpdateFrameOnClubChange();
            }
        }

        /// <summary>
        /// Clears sponsors, staff, scout missions, line-ups, outgoing transfer requests and kicker
        /// transfer flags of the user's club, then rebuilds staff state.
        /// </summary>
        private static void ResetClubDataOnClubChange()
        {
            //Sponsors have been hardcoded for contract extension and saveday
            GameManager.Instance.SponsorMgr.ClearAllSponsors();
            //Shirtsponsor has been already updated
            //Set start balance for the current club, otherwise some cheating will occour if the user gets fired and gets another chance.
            //by starting another contract and doing backup because he accidentically did a save .
            GameManager.Instance.Finances.SetGameStartBalance();
            //Every staffdata has been stored even the squad for immediate saving in business logic, need to clean this a second time component in the current contract
            foreach (var staffMember in GameManager.Instance.StaffMgr.GetAllStaffMembers())
            {
                // Fires every staff member with true as the second argument, the same value given
                // to InitializeHiredStaff below.
                GameManager.Instance.StaffMgr.FireStaffMember(staffMember, true);
            }
            //Scout missions should already be cleared but it is hardcoded too
            GameManager.Instance.Data.ScoutData.RunningMissions.Clear();
            GameManager.Instance.Data.ScoutData.FinishedMissions.Clear();
            //Tactical changes don't need to be refreshed
            //Transfer system does require a full overhaul as well as for players
            GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle.SetSelectedLineUp(null);
            GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps.Clear();
            // Transfer requests are removed by the ID of the club now current, which is the new
            // club after OnClubChange.
            GameManager.Instance.TransferSys.TransferRequests.RemoveAll(c => c.FromClubID == GameManager.Instance.GetClubOfCurrentUser().ID);
            //Kickers don't need to be updated, but we should put the at deposit
            foreach (var kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
            {
                kicker.Transfer = Kicker.TransferOption.None;
            }
            //Staffland should be fine now since all staff members got fired, but update the candidates again.
            GameManager.Instance.StaffMgr.UpdateStaffCandidateList();
            GameManager.Instance.StaffMgr.InitializeHiredStaff(GameManager.Instance.Data, true);
        }
        #endregion
    }
}
