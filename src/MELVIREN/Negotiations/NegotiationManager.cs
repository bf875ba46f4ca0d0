/*
 * Keeps a schedule of pending negotiations and opens the matching popup for each one. The schedule
 * is a dictionary keyed by calendar timestamp and lives in GameManager's shared data, next to a
 * list of kicker IDs that have a negotiation pending. The Setup methods add a negotiation under
 * its start date and, for kicker deals, record the kicker ID. On turn start, if today's key
 * exists, StartNegotiations hands each user negotiation to InitializeNegotiation and then drops
 * the whole day. InitializeNegotiation picks a popup by the negotiation's concrete type and queues
 * an action that spawns that popup and starts the ProcessNegotiation coroutine. The
 * SetupAndInitialize methods skip the schedule and queue a popup at once. ShowNegotiationScheduler
 * opens a date picker, and picking a date routes to a Setup method chosen by the kicker's transfer
 * option.
 */
using System.Collections.Generic;
using MELVIREN.Negotiations.ClubNegotiation;
using MELVIREN.Negotiations.StaffNegotiation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MELVIREN.Negotiations.BigSponsor;
using TMPro;

namespace MELVIREN.Negotiations
{
    public class NegotiationManager : MonoBehaviour
    {
        /// <summary>
        /// Reads straight through to GameManager.Instance.Data, so every change made here lands in
        /// the shared game data. Each key is a CalDate timestamp, and its list holds the
        /// negotiations that start on that day.
        /// </summary>
        public Dictionary<long, List<Negotiation>> Negotiations => GameManager.Instance.Data.Negotiations;
        /// <summary>
        /// A plain List, so duplicates are allowed: each kicker Setup call adds the ID again, and
        /// each Remove in InitializeNegotiation takes out only one occurrence.
        /// </summary>
        public List<int> KickerIDWithScheduledNegotiations => GameManager.Instance.Data.KickerIDWithScheduledNegotiations;

        /// <summary>
        /// Only a key exactly equal to today's timestamp triggers anything. Entries stored under
        /// dates that have already passed are not picked up here.
        /// </summary>
        public void OnTurnStart()
        {
            long currentDate = GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp();
            if (this.Negotiations.ContainsKey(currentDate))
            {
                Debug.LogWarning("NegotiationManager StartNegotiations");
                StartNegotiations();
            }
        }

        /// <summary>
        /// Returns true only when the date's Event is one of the sixteen match, qualifier or
        /// tournament events listed. Any other event, including a default one, gives false.
        /// </summary>
        private bool IsTodayMatchDay(CalDate date)
        {
            if(date.Event == EventDefinitions.Season.MatchAmCup ||
               date.Event == EventDefinitions.Season.MatchClCup ||
               date.Event == EventDefinitions.Season.MatchDCup ||
               date.Event == EventDefinitions.Season.MatchEmCup ||
               date.Event == EventDefinitions.Season.MatchEuCup ||
               date.Event == EventDefinitions.Season.MatchFriendly ||
               date.Event == EventDefinitions.Season.MatchLeague ||
               date.Event == EventDefinitions.Season.MatchNatCup ||
               date.Event == EventDefinitions.Season.MatchWmCup ||
               date.Event == EventDefinitions.Season.QualiEmCup ||
               date.Event == EventDefinitions.Season.QualiEUCLDayOne ||
               date.Event == EventDefinitions.Season.QualiEUCLDayTwo ||
               date.Event == EventDefinitions.Season.QualiWmCup ||
               date.Event == EventDefinitions.Season.MatchRelegation ||
               date.Event == EventDefinitions.Season.TournamentExecute ||
               date.Event == EventDefinitions.Season.TournamentSetup)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Checks the key again so the method can also be called directly, not only from
        /// OnTurnStart.
        /// </summary>
        public void StartNegotiations()
        {
            long currentDate = GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp();
            if (!this.Negotiations.ContainsKey(currentDate))
                return;

            // The loop reads from this list, while InitializeNegotiation only changes
            // KickerIDWithScheduledNegotiations, so the count stays stable during iteration.
            List<Negotiation> todaysNegotiations = this.Negotiations[currentDate];
            
            for (int i = 0; i < todaysNegotiations.Count; i++)
            {
                // check if you want to see negotiation in GUI
                if (todaysNegotiations[i].IsUserNegotiation())
                {
                    LOG.PrintSingle("InitializeNegotiation of User", LOG.COLOR.lime, "#WEEKSTOP");
                    InitializeNegotiation(todaysNegotiations[i]);
                }
            }

            // Removing the key after the loop discards the non-user negotiations of this date as
            // well. It also means a second call on the same day finds no key and returns early.
            this.Negotiations.Remove(currentDate);
        }

        /// <summary>
        /// Sums the list sizes of every key at or after today's timestamp, so today's negotiations
        /// count until StartNegotiations removes them. For example, keys yesterday (1 item), today
        /// (2) and tomorrow (3) give 5.
        /// </summary>
        public int GetCountOfScheduledNegotiations()
        {
            CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();

            int count = 0;

            foreach (KeyValuePair<long, List<Negotiation>> item in this.Negotiations)
            {
                if (item.Key >= currentDate.GetTimeStamp())
                {
                    count += item.Value.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Dispatches on the exact runtime type through GetType() ==, so a subclass of one of these
        /// types matches no branch and nothing happens for it. Each branch queues a popup action
        /// and returns. The kicker branches also remove the kicker ID right away, when the action
        /// is queued rather than when the popup opens.
        /// </summary>
        private void InitializeNegotiation(Negotiation negotiation)
        {
            var negotiationType = negotiation.GetType();
            if (negotiationType == typeof(KickerPurchaseNegotiation))
            {
                KickerPurchaseNegotiation realNegotiation = negotiation as KickerPurchaseNegotiation;
                // A kicker with no current contract gets 0 here, which is then treated as having
                // no exit clause.
                decimal exitClause = realNegotiation.negotiationObject.GetCurrentContract()?.ExitClause ?? 0;
                bool hasExitClause = exitClause > 0;
                string KickerName = realNegotiation.negotiationObject.GetFullFormattedName();

                if (hasExitClause)
                {
                    // The club can afford at most balance + credit limit − credit already used.
                    // Example: balance 1,000,000, limit 500,000 and used 200,000 give 1,300,000,
                    // so an exit clause of 1,500,000 is declined.
                    if (exitClause > (GameManager.Instance.Finances.Balance + GameManager.Instance.Finances.GetCreditLimit() - GameManager.Instance.Finances.GetCurrentCredit()))
                    {
                        this.DeclineContractBecauseCreditLimitReached(negotiation);
                        // On refusal the kicker is unmarked here, because the early return
                        // skips the removal below.
                        realNegotiation.negotiationObject.currentlyBuying = false;
                        this.KickerIDWithScheduledNegotiations.Remove(realNegotiation.negotiationObject.ID);
                        return;
                    }
                }

                Debug.LogWarning("Adding PurchaseNegotiation to PopUp");
                // The lambda captures negotiation and hasExitClause, and runs only when the popup
                // manager executes the queued action.
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    Debug.LogWarning("Starting Kicker Purchase Negotiation PopUP");
                    KickerNegotiationsPopUp popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KickerPurchaseNegotiation).GetComponent<KickerNegotiationsPopUp>();
                    KickerPurchaseNegotiation KickerPurchaseNegotiation = negotiation as KickerPurchaseNegotiation;
                    // This can only raise the flag. A value of true set when the negotiation was
                    // scheduled is never cleared here.
                    if (hasExitClause)
                    {
                        KickerPurchaseNegotiation.hasExitClause = true;
                    }
                    popUp.InitializeNegotiation(negotiation, KickerPurchaseNegotiation.isRenegotiation);
                    StartCoroutine(negotiation.ProcessNegotiation());
                });

                

                KickerPurchaseNegotiation KickerPurchaseNegotiation2 = negotiation as KickerPurchaseNegotiation;

                // This runs as soon as the popup is queued, so CheckIfKickerIsAlreadyScheduled
                // returns false for this kicker from this point on, unless the ID was added more
                // than once.
                this.KickerIDWithScheduledNegotiations.Remove(KickerPurchaseNegotiation2.negotiationObject.ID);
                return;
            }
            if (negotiationType == typeof(KickerLeaseNegotiation))
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    // A reference comparison decides the view: the _In popup when the user's club
                    // started the lease, the _Out popup otherwise.
                    var type = negotiation.Initiator == GameManager.Instance.GetClubOfCurrentUser() ? GUIManager.Instance.PopUpMgr.KickerLeaseNegotiation_In : GUIManager.Instance.PopUpMgr.KickerLeaseNegotiation_Out;
                    GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(type);
                    LeaseNegotiationsPopUp ui = negotiationPopUp.GetComponent<LeaseNegotiationsPopUp>();
                    ui.InitializeNegotiation(negotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });

                KickerLeaseNegotiation KickerLeaseNegotiation = negotiation as KickerLeaseNegotiation;

                this.KickerIDWithScheduledNegotiations.Remove(KickerLeaseNegotiation.negotiationObject.ID);
                return;
            }
            if (negotiationType == typeof(KickerLeaseWithBuyOptionNegotiation))
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    var type = negotiation.Initiator == GameManager.Instance.GetClubOfCurrentUser() ? GUIManager.Instance.PopUpMgr.KickerLeaseWithBuyOptionNegotiation_In : GUIManager.Instance.PopUpMgr.KickerLeaseWithBuyOptionNegotiation_Out;
                    GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(type);
                    LeaseWithOptionNegotiationsPopUp ui = negotiationPopUp.GetComponent<LeaseWithOptionNegotiationsPopUp>();
                    ui.InitializeNegotiation(negotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });

                KickerLeaseWithBuyOptionNegotiation KickerPurchaseNegotiation = negotiation as KickerLeaseWithBuyOptionNegotiation;

                this.KickerIDWithScheduledNegotiations.Remove(KickerPurchaseNegotiation.negotiationObject.ID);
                return;
            }
            if (negotiationType == typeof(ClubKickerNegotiation))
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    LOG.PrintSingle("ClubKickerNegotiation InitializeNegotiation", LOG.COLOR.lime, "#Weekstop");

                    // The Buying popup is used when the user's club is the initiator, and the
                    // Selling popup otherwise.
                    var type = negotiation.Initiator == GameManager.Instance.GetClubOfCurrentUser() ? GUIManager.Instance.PopUpMgr.ClubKickerNegotiation_Buying : GUIManager.Instance.PopUpMgr.ClubKickerNegotiation_Selling;
                    GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(type);
                    ClubNegotiationsPopUp ui = negotiationPopUp.GetComponent<ClubNegotiationsPopUp>();
                    ui.InitializeNegotiation(negotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });

                ClubKickerNegotiation KickerPurchaseNegotiation = negotiation as ClubKickerNegotiation;

                this.KickerIDWithScheduledNegotiations.Remove(KickerPurchaseNegotiation.negotiationObject.ID);
                return;
            }
            // Staff and sponsor negotiations never add a kicker ID when they are scheduled, so
            // these branches have no ID to remove.
            if (negotiationType == typeof(ClubStaffNegotiation))
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ClubStaffNegotiation);
                    StaffNegotiationsPopUp ui = negotiationPopUp.GetComponent<StaffNegotiationsPopUp>();
                    ui.InitializeNegotiation(negotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });
                return;
            }
            if (negotiationType == typeof(ClubSmallSponsorNegotiation))
            {

                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SmallSponsorNegotiation);
                    SmallSponsorNegotiationsPopUp ui = negotiationPopUp.GetComponent<SmallSponsorNegotiationsPopUp>();
                    ui.InitializeNegotiation(negotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });
                return;
            }
            if (negotiationType == typeof(ClubBigSponsorNegotiation))
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    GameObject bigSponsorNegotiationPopup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BigSponsorNegotiation);
                    BigSponsorNegotiationsPopUp ui = bigSponsorNegotiationPopup.GetComponent<BigSponsorNegotiationsPopUp>();
                    ui.InitializeNegotiation(negotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });
                return;
            }
            if (negotiationType == typeof(KickerToProfessionalNegotiation))
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    KickerToProfessionalNegotiationsPopUp negotiationManager = GUIManager.Instance.PopUpMgr.SpawnPopUp
                        (GUIManager.Instance.PopUpMgr.KickerToProfessionalNegotiation).GetComponent<KickerToProfessionalNegotiationsPopUp>();

                    KickerToProfessionalNegotiation K2PNego = negotiation as KickerToProfessionalNegotiation;

                    // isRenegotiation is read inside the lambda, so the popup gets its value at
                    // the moment the action runs.
                    negotiationManager.InitializeNegotiation(negotiation,K2PNego.isRenegotiation);
                    this.StartCoroutine(negotiation.ProcessNegotiation());
                });

                // This branch is last and has no return, so control simply falls out of the method
                // after the removal.
                KickerToProfessionalNegotiation KickerPurchaseNegotiation = negotiation as KickerToProfessionalNegotiation;

                this.KickerIDWithScheduledNegotiations.Remove(KickerPurchaseNegotiation.negotiationObject.ID);
            }
        }

        /// <summary>
        /// Queues a failure popup with localized title and text whose accept button triggers the
        /// popup's own close button. DespawnPopUp with OverrideDisplayBlock is then called
        /// immediately, outside the queued action.
        /// </summary>
        public void DeclineContractBecauseCreditLimitReached(Negotiation negotiation)
        {

            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed");
                popup.TxtWarningText.text = SettingsService.GetLocalizedText("Negotiation_Transfer_Kicker_Credit_Limit_exeeded");
                popup.BtnAccept.onClick.AddListener(() =>
                {
                    popup.CloseButton.onClick.Invoke();
                });
                // Marks the result as a failure for the warning view.
                popup.Success = false;
            });
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        }

        public bool CheckIfKickerIsAlreadyScheduled(int kickerID)
        {
            return this.KickerIDWithScheduledNegotiations.Contains(kickerID);
        }

        /// <summary>
        /// Returns the date of the first negotiation whose object is exactly of type Kicker with a
        /// matching ID, or null if there is none. Dictionary enumeration order is not defined, so
        /// when one kicker appears under several dates, this code does not determine which date
        /// comes back.
        /// </summary>
        public CalDate GetKickerNegotiationScheduledDate(int kickerID)
        {
            foreach (KeyValuePair<long, List<Negotiation>> item in Negotiations)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i].GetNegotiationObject().GetType() == typeof(Kicker))
                    {
                        Kicker kicker = item.Value[i].GetNegotiationObject() as Kicker;
                        if (kicker.ID == kickerID)
                        {
                            return new CalDate(item.Key);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// All the scheduling Setup methods share this pattern: create the date's list if it is
        /// missing, then append. Adding the kicker ID lets CheckIfKickerIsAlreadyScheduled report
        /// the kicker until the negotiation starts.
        /// </summary>
        public void SetupKickerLeaseNegotiation(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, bool isUserInitiator = false, bool isUserContractor = false)
        {
            Debug.LogWarning("Setting up LeaseNegotiation");
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            this.Negotiations[negotiationStartDate].Add(new KickerLeaseNegotiation(initiator, negotiationObject, contractor, isUserInitiator, isUserContractor));

            this.KickerIDWithScheduledNegotiations.Add(negotiationObject.ID);
        }

        public void SetupKickerLeaseWithBuyOptionNegotiation(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, bool isUserInitiator = false, bool isUserContractor = false)
        {
            Debug.LogWarning("Setting up LeaseWithBuyOptionNegotiation");
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            this.Negotiations[negotiationStartDate].Add(new KickerLeaseWithBuyOptionNegotiation(initiator, negotiationObject, contractor, isUserInitiator, isUserContractor));

            this.KickerIDWithScheduledNegotiations.Add(negotiationObject.ID);
        }

        /// <summary>
        /// This scheduling overload is the only one that accepts the two user flags. A call that
        /// passes exactly the six arguments of the other overload binds to that overload instead.
        /// </summary>
        public void SetupClubKickerNegotiation(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, System.Action successfulAction = null, NegotiationDataHolder prevData = null, bool isUserInitiator = false, bool isUserContractor = false)
        {
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            this.Negotiations[negotiationStartDate].Add(new ClubKickerNegotiation(initiator, negotiationObject, contractor, isUserInitiator, isUserContractor, successfulAction, prevData));

            this.KickerIDWithScheduledNegotiations.Add(negotiationObject.ID);
        }

        /// <summary>
        /// Builds the negotiation with the user as initiator and queues its popup at once, without
        /// adding it to Negotiations. It then removes one occurrence of the kicker's ID, which is
        /// only present if something added it before.
        /// </summary>
        public void SetupClubKickerNegotiation(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, System.Action successfulAction = null, NegotiationDataHolder prevData = null)
        {
            ClubKickerNegotiation negotiation = new ClubKickerNegotiation(initiator, negotiationObject, contractor, true, false, successfulAction, prevData);

            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                var type = negotiation.Initiator == GameManager.Instance.GetClubOfCurrentUser() ? GUIManager.Instance.PopUpMgr.ClubKickerNegotiation_Buying : GUIManager.Instance.PopUpMgr.ClubKickerNegotiation_Selling;
                GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(type);
                ClubNegotiationsPopUp ui = negotiationPopUp.GetComponent<ClubNegotiationsPopUp>();
                ui.InitializeNegotiation(negotiation);
                this.StartCoroutine(negotiation.ProcessNegotiation());
            });

            this.KickerIDWithScheduledNegotiations.Remove(negotiation.negotiationObject.ID);
        }

        /// <summary>
        /// Staff negotiations go only into the dated dictionary. No ID is added to the kicker list.
        /// </summary>
        public void SetupClubStaffNegotiation(Club initiator, Staff staffObj, long negotiationStartDate, bool extension)
        {
            Debug.LogWarning("SetupClubStaffNegotiation");
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            this.Negotiations[negotiationStartDate].Add(new ClubStaffNegotiation(initiator, staffObj, extension));
        }

        /// <summary>
        /// Uses PushAndPeekPopUp instead of PushPopUp and skips the schedule entirely. The
        /// initiator is always the current user's club.
        /// </summary>
        public void SetupAndInitializeBigSponsorNegotiation(Sponsor sponsor)
        {
            ClubBigSponsorNegotiation negotiation = new ClubBigSponsorNegotiation
                (GameManager.Instance.GetClubOfCurrentUser(), sponsor);

            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BigSponsorNegotiation);
                BigSponsorNegotiationsPopUp ui = negotiationPopUp.GetComponent<BigSponsorNegotiationsPopUp>();
                ui.InitializeNegotiation(negotiation);
                this.StartCoroutine(negotiation.ProcessNegotiation());
            });
        }

        public void SetupAndInitializeCoachNegotiation(Club club ,Coach coach, ClubOffer initialOffer, InterestedClubsView interestedClubView, bool renegotiation)
        {
            // renegotiation goes both into the negotiation's constructor and into the popup's
            // InitializeNegotiation.
            ClubCoachNegotiation negotiation = new ClubCoachNegotiation (club, coach, initialOffer, interestedClubView, renegotiation);

            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ClubCoachNegotiation);
                CoachNegotiationsPopUp ui = negotiationPopUp.GetComponent<CoachNegotiationsPopUp>();
                ui.InitializeNegotiation(negotiation, renegotiation);
                this.StartCoroutine(negotiation.ProcessNegotiation());
            });
        }

        public void SetupAndInitializeClubStaffNegotiation(Staff staff, bool extension)
        {
            ClubStaffNegotiation negotiation = new ClubStaffNegotiation (GameManager.Instance.GetClubOfCurrentUser(), staff, extension);

            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GameObject negotiationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ClubStaffNegotiation);
                StaffNegotiationsPopUp ui = negotiationPopUp.GetComponent<StaffNegotiationsPopUp>();
                ui.InitializeNegotiation(negotiation, extension);
                this.StartCoroutine(negotiation.ProcessNegotiation());
            });
        }

        public void SetupAndInitializeSmallSponsorNegotiation(Sponsor sponsor)
        {
            ClubSmallSponsorNegotiation negotiation = new ClubSmallSponsorNegotiation
                (GameManager.Instance.GetClubOfCurrentUser(), sponsor);

            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GameObject smallSponsorNegotiationPopup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SmallSponsorNegotiation);
                SmallSponsorNegotiationsPopUp ui = smallSponsorNegotiationPopup.GetComponent<SmallSponsorNegotiationsPopUp>();
                ui.InitializeNegotiation(negotiation);
                this.StartCoroutine(negotiation.ProcessNegotiation());
            });
        }

        /// <summary>
        /// The initiator is read when this method runs, not when the negotiation later starts.
        /// </summary>
        public void SetupBigSponsorNegotiation(long negotiationStartDate, Sponsor sponsor)
        {
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            this.Negotiations[negotiationStartDate].Add(new ClubBigSponsorNegotiation(GameManager.Instance.GetClubOfCurrentUser(), sponsor));
        }

        public void SetupSmallSponsorNegotiation(long negotiationStartDate, Sponsor sponsor)
        {
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            this.Negotiations[negotiationStartDate].Add(new ClubSmallSponsorNegotiation(GameManager.Instance.GetClubOfCurrentUser(), sponsor));
        }

        /// <summary>
        /// Marks the kicker as currentlyBuying before scheduling. In the shown code,
        /// InitializeNegotiation clears that mark only on the credit-limit refusal path. The user
        /// side is always the initiator (true, false).
        /// </summary>
        public void SetupKickerBuyNegotiation(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, bool isRenegotiation = false, bool asRenegotiation = false, bool hasExitClause = false)
        {

            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            negotiationObject.currentlyBuying = true;
            this.Negotiations[negotiationStartDate].Add(new KickerPurchaseNegotiation(initiator, negotiationObject, contractor, true, false, asRenegotiation, hasExitClause));

            this.KickerIDWithScheduledNegotiations.Add(negotiationObject.ID);
        }

        /// <summary>
        /// Uses the same KickerPurchaseNegotiation as a purchase, but asRenegotiation defaults to
        /// true, and wasExitClausePaid fills the constructor slot that SetupKickerBuyNegotiation
        /// fills with hasExitClause.
        /// </summary>
        public void SetupKickerExtendContract(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, bool isRenegotiation = false, bool asRenegotiation = true, bool wasExitClausePaid = false)
        {
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            negotiationObject.currentlyBuying = true;
            this.Negotiations[negotiationStartDate].Add(new KickerPurchaseNegotiation(initiator, negotiationObject, contractor, true, false, asRenegotiation, wasExitClausePaid));

            this.KickerIDWithScheduledNegotiations.Add(negotiationObject.ID);
        }

        public void SetupU23ToProfessionalNegotiation(Club initiator, Club contractor, Kicker negotiationObject, long negotiationStartDate, bool asRenegotiation = false)
        {
            if (!this.Negotiations.ContainsKey(negotiationStartDate))
            {
                this.Negotiations.Add(negotiationStartDate, new List<Negotiation>());
            }

            negotiationObject.currentlyBuying = true;
            // The current user's difficulty is captured when the negotiation is scheduled.
            this.Negotiations[negotiationStartDate].Add(new KickerToProfessionalNegotiation(initiator, negotiationObject, contractor, GameManager.Instance.GetCurrentUser().difficulty, true, false, asRenegotiation));

            this.KickerIDWithScheduledNegotiations.Add(negotiationObject.ID);
        }

        /// <summary>
        /// Returns the spawned popup, so the caller can hold on to it. The chosen date only takes
        /// effect through the listeners added at the end.
        /// </summary>
        public GameObject ShowNegotiationScheduler(Kicker kicker, bool wasExitClausePaid = false)
        {
            GameObject datePickerPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.DatePickerPopUp);
            DatePicker datePicker = datePickerPopUp.transform.GetComponentInChildren<DatePicker>();
            datePicker.Init(Vector2.zero, false);
            datePicker.kicker = kicker;

            CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();
            int currentMonth = currentDate.GetMonth();
            int currentYear = currentDate.GetYear();
            int currentDay = currentDate.GetDay();

            int maxDaysInMonth = CalDate.DaysInMonth(currentYear, currentMonth);
            // Days left in the month. When there are 4 or fewer, the calendar opens on next month:
            // in a 31-day month, day 27 gives 4 and shows next month, while day 26 gives 5 and
            // shows the current month.
            int dayOffset = maxDaysInMonth - currentDay;

            if (dayOffset <= 4)
            {
                CalDate currentDateNextMonth = new CalDate(currentDate.AddMonth(1));
                datePicker.ShowCalendar(currentDateNextMonth);
            }
            else
            {
                datePicker.ShowCalendar(currentDate);
            }

            // Both calls use today as the reference, even when the calendar shows next month.
            datePicker.SetMatchDaysAsInactive(currentDate);
            datePicker.SetPastDaysAsInactive(currentDate);

            AddListenersToDatePickerForNegotiationScheduler(kicker, datePicker, wasExitClausePaid);

            return datePickerPopUp;
        }

        private void AddListenersToDatePickerForNegotiationScheduler(Kicker kicker, DatePicker datePicker, bool hasExitClause)
        {
            // Each case adds one listener that schedules the chosen negotiation type for the
            // picked date and then despawns the top popup. None and Purchase share the purchase
            // path. For an unknown option, only an error is logged and no listener is added.
            switch (kicker.Transfer)
            {
                case Kicker.TransferOption.None:
                case Kicker.TransferOption.Purchase:
                    datePicker.onDatePicked.AddListener((x) =>
                    {
                        // Whatever the date picker produced is forwarded as hasExitClause and
                        // stored on the purchase negotiation.
                        GameManager.Instance.NegotiationMgr.SetupKickerBuyNegotiation(GameManager.Instance.GetClubOfCurrentUser(), kicker.CurrentClub, kicker, x.GetTimeStamp(), asRenegotiation: false, hasExitClause: hasExitClause);
                        GUIManager.Instance.PopUpMgr.DespawnPopUp();
                    });
                    break;
                case Kicker.TransferOption.Loan:
                    datePicker.onDatePicked.AddListener((x) =>
                    {
                        GameManager.Instance.NegotiationMgr.SetupKickerLeaseNegotiation(GameManager.Instance.GetClubOfCurrentUser(), kicker.CurrentClub, kicker, x.GetTimeStamp(), isUserInitiator: true);
                        GUIManager.Instance.PopUpMgr.DespawnPopUp();
                    });
                    break;
                case Kicker.TransferOption.LoanWithPossiblePurchase:
                    datePicker.onDatePicked.AddListener((x) =>
                    {
                        GameManager.Instance.NegotiationMgr.SetupKickerLeaseWithBuyOptionNegotiation(GameManager.Instance.GetClubOfCurrentUser(), kicker.CurrentClub, kicker, x.GetTimeStamp(), isUserInitiator: true);
                        GUIManager.Instance.PopUpMgr.DespawnPopUp();
                    });
                    break;
                case Kicker.TransferOption.ExtendContract:
                    datePicker.onDatePicked.AddListener((x) =>
                    {
                        GameManager.Instance.NegotiationMgr.SetupKickerExtendContract(GameManager.Instance.GetClubOfCurrentUser(), kicker.CurrentClub, kicker, x.GetTimeStamp(), asRenegotiation: true, wasExitClausePaid: hasExitClause);
                        GUIManager.Instance.PopUpMgr.DespawnPopUp();
                    });
                    break;
                case Kicker.TransferOption.ConvertToLicenseKicker:
                    datePicker.onDatePicked.AddListener((x) =>
                    {
                        // ConvertToLicenseKicker passes a freshly constructed Club as the
                        // contractor instead of the kicker's current club.
                        GameManager.Instance.NegotiationMgr.SetupU23ToProfessionalNegotiation(GameManager.Instance.GetClubOfCurrentUser(), new Club(), kicker, x.GetTimeStamp());
                        GUIManager.Instance.PopUpMgr.DespawnPopUp();
                    });
                    break;
                default:
                    Debug.LogError("TransferOption in negotiation Manager couldn't be identified");
                    break;
            }
        }
    }
}
