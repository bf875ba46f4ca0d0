/*
 * Moves kickers between clubs and rewrites their contracts at fixed points of the simulation
 * calendar. These points are future contracts starting today, loans ending at a transfer period,
 * contracts expiring at the transfer market end, and season-end renewals, releases or salary cuts
 * that depend on relegation results. Most methods read and change the shared CoreData club and
 * kicker tables and call GameManager singletons for finances, inbox and calendar, while the user's
 * club gets popups instead of automatic decisions. A contract change either marks the current
 * contract expired with a reason and adds a new one, or extends its Duration in place. Loans with
 * a buy option at the user's club pass through the BorrowBuyKickers queue, and
 * BalanceCheckForAccept charges the transfer fee when the user accepts.
 */
using UnityEngine;

using System.Collections.Generic;

public class TransferContractHandler
{
    /// <summary>
    /// Source of the Clubs and Kickers dictionaries that every scan iterates. The dictionaries
    /// themselves are mutated, not copies.
    /// </summary>
    private readonly CoreData DataRef;
    /// <summary>
    /// Its currentClub decides which club gets the interactive path in CheckKickerTransferrability.
    /// Other methods compare against GameManager.Instance.GetClubOfCurrentUser() instead.
    /// </summary>
    private readonly User CurrentUserRef;
    /// <summary>
    /// Supplies the dictionary of loans to resolve (LeasedKickersReturningToTheirClubs) and random
    /// contract durations for new purchase contracts.
    /// </summary>
    private readonly TransferSystem Sys;

    /// <summary>
    /// Only stores the three references; nothing is validated or copied here.
    /// </summary>
    public TransferContractHandler(CoreData dataRef, User currUserRef, TransferSystem system)
    {
        DataRef = dataRef;
        CurrentUserRef = currUserRef;
        Sys = system;
    }

    /// <summary>
    /// Only a working reference: RemoveLentKickerFromList points it at a club's own LentKicker
    /// list, so removals through it change that club's list directly.
    /// </summary>
    private List<Kicker> reusableKickerList = new List<Kicker>();
    /// <summary>
    /// Buy-option loan kickers of the user's club waiting for a decision. Each popup's accept or
    /// reject path dequeues one entry, so the head is always the kicker the visible popup refers
    /// to.
    /// </summary>
    private Queue<Kicker> BorrowBuyKickers = new Queue<Kicker>();

    /// <summary>
    /// Checks all clubs's futurecontracts if day id startdate and if so moves Kickers to their new clubs. This must be done because the simulation only instantiates contracts and doesnt move kickers
    /// </summary>
    public void CheckKickerFutureContracts(CalDate currentDay)
    {
        // Scans every club for future contracts starting on currentDay and applies them, then
        // scans the global kicker table for purchases. A purchase moves the kicker to the
        // contract's club, opens a monthly salary standing order and closes the old contract as
        // Sold. A loan moves the kicker but leaves it in the lending club's LentKicker list, which
        // RemoveLentKickerFromList reads when the loan ends.
        KickerContract futureContract; 
        List<Kicker> kickers; 
        Kicker kicker;

        foreach (KeyValuePair<int, Club> club in DataRef.Clubs)
        {
            kickers = club.Value.Kickers;
            for (int i = 0; i < kickers.Count; i++)
            {
                futureContract = kickers[i].GetFutureContract();
                // StartDate must equal currentDay exactly, so this method has to run every
                // simulated day or a start date can be passed over.
                if (futureContract != null && futureContract.StartDate == currentDay)
                {
                    if (futureContract.Option == Kicker.TransferOption.Purchase)
                    {
                        kicker = kickers[i];
                        // The kicker leaves the selling club's professional squad before joining
                        // futureContract.CurrentClub, so it is never in two squads at once.
                        club.Value.RemoveKicker(kicker, Club.SquadType.Professional);
                        futureContract.CurrentClub.AddKicker(kicker, null, Club.SquadType.Professional);
                        // The standing order runs from the new start date to the contract end
                        // date. The annual salary is split into twelve monthly bookings, for
                        // example a Salary of 120000 books 10000 per month as a kicker salary
                        // cost.
                        GameManager.Instance.Finances.CreateStandingOrder(futureContract.StartDate.GetTimeStamp(), futureContract.GetEndDate().GetTimeStamp(), new LocalizableWordWithParameter("Salary", LocalizableWordWithParameter.ParamInterpretation.KickerID, kicker.ID, LocalizableWordWithParameter.ParamLocation.InFront), futureContract.Salary / 12, FinanceManager.BookingType.SalariesKicker, FinanceManager.BookingManner.Cost, kicker.ID);
                        // Clearing the flag turns the future contract into an active one. The old
                        // contract is then marked as sold below.
                        futureContract.IsFutureContract = false;
                        //previous contract expired, because the Kicker was sold
                        kicker.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.Sold;
                        kicker.GetCurrentContract().IsExpired = true;
                        Debug.Log("TransferContractHandler: Found Future Contract. StartDate: " + currentDay.ToString("d") + " | Kicker: " + kicker.GetFullFormattedName(false) + " | CurrContractClub: " + kicker.GetCurrentContract().CurrentClub.Name);
                    }
                    else if (futureContract.Option == Kicker.TransferOption.Loan || futureContract.Option == Kicker.TransferOption.LoanWithPossiblePurchase)
                    {
                        kicker = kickers[i];
                        club.Value.RemoveKicker(kicker, Club.SquadType.Professional);
                        // The lending club keeps a reference in LentKicker so the loan can be
                        // traced back later. No salary standing order is created for loans here.
                        club.Value.LentKicker.Add(kicker);
                        futureContract.CurrentClub.AddKicker(kicker, null, Club.SquadType.Professional);
                        futureContract.IsFutureContract = false;
                    }
                }
            }
        }

        // Second pass over all kickers. Purchases found here are only added to the new club;
        // unlike the club loop, no RemoveKicker call is made.
        foreach (KeyValuePair<int, Kicker> kickerX in DataRef.Kickers)
        {
            futureContract = kickerX.Value.GetFutureContract();
            if (futureContract != null && futureContract.StartDate == currentDay && futureContract.Option == Kicker.TransferOption.Purchase)
            {
                kicker = kickerX.Value;
                futureContract.CurrentClub.AddKicker(kicker, null, Club.SquadType.Professional);
                GameManager.Instance.Finances.CreateStandingOrder(futureContract.StartDate.GetTimeStamp(), futureContract.GetEndDate().GetTimeStamp(), new LocalizableWordWithParameter("Salary", LocalizableWordWithParameter.ParamInterpretation.KickerID, kicker.ID, LocalizableWordWithParameter.ParamLocation.InFront), futureContract.Salary / 12, FinanceManager.BookingType.SalariesKicker, FinanceManager.BookingManner.Cost, kicker.ID);
                futureContract.IsFutureContract = false;
            }
        }
    }

    /// <summary>
    /// Clubs everywhere have Kickers and StaffMembers who are at other clubs and should be returned.
    /// </summary>
    /// <returns>Dicitionary which contains the Kicker IDs per clubID which will be returned next transfer period</returns>
    public Dictionary<int, List<int>> GetAllLeasedKickersReturningNextTransferPeriod(CalDate nextTransferPeriod)
    {
        // Maps a borrowing club's ID to the IDs of its loaned-in kickers whose loan ends exactly
        // on nextTransferPeriod. This is the same shape as the dictionary CheckLendableKickers
        // consumes.
        Dictionary<int, List<int>> returnedKickerIDs = new Dictionary<int, List<int>>();

        string foulOutputTemp = "";
        foulOutputTemp += "<color=yellow> TransferContractHandler: Get All Leased Kickers Returning Next Transfer Period </color>" + System.Environment.NewLine;
        foulOutputTemp += "<color=yellow> nextTransferPeriod: " + nextTransferPeriod.ToString("d") + "</color>" + System.Environment.NewLine;

        string foullastGenerateMonthsForKickerLending = "Variable nextTransferPeriod: " + nextTransferPeriod.ToString("d");
        List<int> tempKickerIDs;
        foreach (KeyValuePair<int, Club> club in DataRef.Clubs)
        {
            // A fresh list per club, so clubs never share an ID list in the result.
            tempKickerIDs = new List<int>();
            for (int k = 0; k < club.Value.Kickers.Count; k++)
            {
                // Only Loan and LoanWithPossiblePurchase contracts are considered. Purchased
                // kickers never appear in the result.
                if (club.Value.Kickers[k].GetCurrentContract().Option == Kicker.TransferOption.Loan || club.Value.Kickers[k].GetCurrentContract().Option == Kicker.TransferOption.LoanWithPossiblePurchase)
                {
                    // Matching uses date equality, so a loan ending one day earlier or later is
                    // not collected for this period.
                    if (club.Value.Kickers[k].GetCurrentContract().GetEndDate() == nextTransferPeriod)
                    {
                        tempKickerIDs.Add(club.Value.Kickers[k].ID);
                    }

                    //nur für output
                    if (club.Value.Kickers[k].GetCurrentContract().GetEndDate().GetDay() != 1)
                    {
                        foullastGenerateMonthsForKickerLending += "\nContract EndDate: " + club.Value.Kickers[k].GetCurrentContract().GetEndDate().ToString("d");
                    }
                }

                // The club's entry is added once, while handling its last kicker, and only if at
                // least one ID matched. Clubs with no kickers or no matching loans therefore get
                // no key.
                if (k == club.Value.Kickers.Count - 1 && tempKickerIDs.Count > 0)
                {
                    returnedKickerIDs.Add(club.Value.ID, tempKickerIDs);
                }
            }
        }

        foulOutputTemp += "<color=yellow> fouls: " + foullastGenerateMonthsForKickerLending + "</color>";

        return returnedKickerIDs;
    }
    

    /// <summary>
    /// Sets all kickers who's contract end in this transfer market on the transfer list
    /// </summary>
    public void CheckKickerTransferrability(CalDate transferMarketEnd)
    {
        // Runs when a transfer market is about to close. Every kicker whose contract ends on or
        // before transferMarketEnd is decided on. The user's club gets prompts, while each other
        // club's expiring kicker gets a coin flip between an automatic new contract and being
        // listed for sale.
        Kicker kicker; 
        List<Kicker> kickers;
        int attClubChecker = 0; 
        int prolongDecider = 0; 
        int transferDecider = 0;

        // CHECKING KICKER CONTRACTS
        foreach (KeyValuePair<int, Club> attClub in DataRef.Clubs)
        {
            //User club contracts are handled in HandleUserclubExpiringContracts.
            if (attClub.Value == CurrentUserRef.currentClub) //check club contract options for our users club
            {
                // The user's club skips the random decision entirely and goes through options and
                // popups instead.
                HandleUserclubExpiringContracts(attClub.Value, transferMarketEnd);
            }
            else // Autoprolonging/Autotransfering kickers for al other clubs
            {
                kickers = attClub.Value.Kickers;

                for (int k = kickers.Count - 1; k >= 0; k--)
                {
                    if (kickers[k] != null)
                    {
                        kicker = kickers[k];

                        // Uses "on or before" by timestamp, so contracts that ended earlier but
                        // are still attached to the club are also included.
                        if (kicker.GetCurrentContract().GetEndDate().GetTimeStamp() <= transferMarketEnd.GetTimeStamp())
                        {
                            attClubChecker++;

                            // Unity's integer Random.Range excludes the upper bound, so this
                            // yields 0 or 1 and each outcome has a 50% chance.
                            bool prolong = Random.Range(0, 2) == 0 ? true : false;
                            if (prolong)
                            {
                                // Gives the kicker a fresh Purchase contract with the same club
                                // starting today, via ProlongContractForKicker.
                                ProlongContractForKicker(attClub.Value, kicker);
                                prolongDecider++;
                            }
                            else
                            {
                                // Marks the kicker as available for purchase.
                                // RemoveExpiringContractKickersAtTransferPeriodEnd later resets
                                // this to None and removes kickers whose contract ends on the
                                // market end date.
                                kicker.Transfer = Kicker.TransferOption.Purchase;
                                transferDecider++;
                            }
                        }
                    }                   
                }
            }
        }
    }

    /// <summary>
    /// Loop through leased kickers in the transfer system which have to return to their original clubs.
    /// After transfe rperiod these kickers will be deactivated. club will have 0 kickers which are not squadmembers
    /// </summary>
    public void CheckLendableKickers()
    {
        // Each key is a borrowing club's ID, each value holds the IDs of kickers whose loan is
        // due, as built by GetAllLeasedKickersReturningNextTransferPeriod.
        foreach (KeyValuePair<int, List<int>> lentKicker in Sys.LeasedKickersReturningToTheirClubs)
        {
            if (lentKicker.Key == GameManager.Instance.GetClubOfCurrentUser().ID)
            {
                // For the user's club the ID list is not passed on; HandleLentKickersForUserClub
                // scans the whole squad by contract option instead.
                HandleLentKickersForUserClub(GameManager.Instance.GetClubOfCurrentUser());
            }
            else
            {
                // DataRef.Clubs must contain the key, otherwise the dictionary indexer throws.
                HandleLentKickersForNPCClub(DataRef.Clubs[lentKicker.Key], lentKicker.Value);
            }
        }

        // Cleared after processing so a second call in the same period does nothing.
        Sys.LeasedKickersReturningToTheirClubs.Clear();
    }
    /// <summary>
    /// Adds Information Messages about lent kickers who will get back to the user club. Because of different timeconditions for GameManager being in pre and after match modes it has to be done separately. Otherwise some data will be wrong and bugs can occur.
    /// </summary>
    public void AddNotificationsForLendedKickersByUser()
    {
        // Only buy-option loans get this notice. Plain loans are announced when they actually
        // return, in ReturnBorrowedKickerToPreviousClub.
        foreach (Kicker kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
        {
            if (kicker.GetCurrentContract().Option == Kicker.TransferOption.LoanWithPossiblePurchase)
            {
                GameManager.Instance.InboxMgr.AddExpiringLendKickerNotificationToInbox(kicker);
            }
        }
    }

    /// <summary>
    /// Resolves due loans for a computer-controlled borrowing club. Plain loans always go back.
    /// Buy-option loans are bought with a 50% chance, which gives the kicker a new Purchase
    /// contract with the borrower, and otherwise go back like a plain loan.
    /// </summary>
    private void HandleLentKickersForNPCClub(Club club, List<int> kickerIds)
    {
        // Every ID must exist in DataRef.Kickers. A kicker whose current contract is neither loan
        // option is left untouched.
        for (int k = kickerIds.Count - 1; k >= 0; k--)
        {
            Kicker tempkicker = DataRef.Kickers[kickerIds[k]];

            if (tempkicker.GetCurrentContract().Option == Kicker.TransferOption.Loan)
            {
                RemoveLentKickerFromList(tempkicker);
                ReturnBorrowedKickerToPreviousClub(club, tempkicker);
            }
            else if (tempkicker.GetCurrentContract().Option == Kicker.TransferOption.LoanWithPossiblePurchase)
            {
                // Random.Range(0, 2) returns 0 or 1, so the purchase happens in half of the cases.
                bool willbebought = Random.Range(0, 2) == 0 ? true : false;
                if (willbebought)
                {
                    // The notice quotes BuyOptionPrice from the loan contract. No finance booking
                    // is made for the computer club here.
                    GameManager.Instance.InboxMgr.AddSoldBorrowedKickerNotification(tempkicker, club, tempkicker.GetCurrentContract().BuyOptionPrice);
                    // The borrowing club becomes the kicker's club under a new Purchase contract;
                    // the kicker stays in that club's squad.
                    ProlongContractForKicker(club, tempkicker);
                }
                else
                {
                    RemoveLentKickerFromList(tempkicker);
                    ReturnBorrowedKickerToPreviousClub(club, tempkicker);
                }
            }
        }

    }

    /// <summary>
    /// Resolves due loans when the user's club is the borrower. Plain loans return at once. Each
    /// buy-option loan is queued and gets a decision popup: reject sends the kicker back, accept
    /// opens a fee check in BalanceCheckForAccept.
    /// </summary>
    private void HandleLentKickersForUserClub(Club userClub)
    {
        string contractFoulOutput = SettingsService.Localization.GetLocalizedValue("BorrowedKickerReturnText", LocalizationManager.Category.Phrases) + " \n";

        List<Kicker> userKickers = userClub.Kickers; //gets Kickers list from User Club and push info messages
        bool notify = false;
        // Iterates backwards because returning a kicker removes it from the club, and walking down
        // keeps the remaining lower indices valid.
        for (int k = userKickers.Count - 1; k >= 0; k--)
        {
            if (k == 0) //output
            {
                GameManager.Instance.InboxMgr.AddExpiringLendKickerNotificationToInbox(userKickers[k]);
                GameManager.Instance.InboxMgr.AddBorrowedKickerReturnsNotification(userKickers[k], userClub);
                GameManager.Instance.InboxMgr.AddLoanKickerLeavesNotification(userKickers[k], userClub);
                GameManager.Instance.InboxMgr.AddSoldBorrowedKickerNotification(userKickers[k], userClub, 999);
                GameManager.Instance.InboxMgr.AddBoughtLoanKickerNotification(userKickers[k], userClub, 999);
                GameManager.Instance.InboxMgr.AddKickerContractExpiredNotification(userKickers[k]);
            }

            // Copied into a local so the popup closures below capture this kicker. The loop
            // variable k would hold its final value by the time the popups run.
            Kicker tempkicker = userKickers[k];
            if (tempkicker.GetCurrentContract().Option == Kicker.TransferOption.Loan)
            {
                contractFoulOutput += tempkicker.GetFullFormattedName(false) + " \n";
                RemoveLentKickerFromList(tempkicker);
                ReturnBorrowedKickerToPreviousClub(userClub, tempkicker);
            }
            else if (tempkicker.GetCurrentContract().Option == Kicker.TransferOption.LoanWithPossiblePurchase)
            {
                // Enqueued before the popup is pushed, so the popup reads its kicker from the
                // queue head when it is shown.
                BorrowBuyKickers.Enqueue(tempkicker);
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    // Accept opens a second popup for the fee check; the kicker stays queued until
                    // the purchase confirms and dequeues it.
                    System.Action btnAccept = () =>
                    {
                        //Push balance Check for user to pay TRANSFER FEE
                        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                        {
                            BalanceCheckForAccept(userClub, tempkicker.PreviousClub);
                        });
                    };
                    System.Action btnReject = () =>
                    {
                        // Reject dequeues the head, which must be the kicker this popup was shown
                        // for, and sends it back to its club.
                        ReturnBorrowedKickerToPreviousClub(userClub, BorrowBuyKickers.Dequeue());
                    };
                    string heading = SettingsService.Localization.GetLocalizedValue("BorrowedKickerBuyOption", LocalizationManager.Category.Phrases);
                    // XXX and YYY in the localized text are replaced by the head kicker's name and
                    // its TransferSum without decimals. For example, a TransferSum of 1500000.5 is
                    // shown rounded to a whole number.
                    heading = heading.Replace("XXX", BorrowBuyKickers.Peek().GetFullFormattedName(false));
                    heading = heading.Replace("YYY", GUIUtilities.ConvertDecimalToString(BorrowBuyKickers.Peek().GetCurrentContract().TransferSum, 0));
                    // The previous club name comes from the captured kicker, while name and fee
                    // come from the queue head. Both match only if the popups appear in the order
                    // they were pushed.
                    heading = heading + "(Club) " + tempkicker.PreviousClub.Name;
                    GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.Localization.GetLocalizedValue("TransferDecision", LocalizationManager.Category.Words), heading, btnAccept, btnReject, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                });
            }
        }

        if(notify)
        {
            GUIManager.Instance.PopUpMgr.PushPopUp(() => {
                GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo("Contracts ran out", contractFoulOutput, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
            });
        }        
    }

    /// <summary>
    /// Charges the transfer fee for the buy-option kicker at the head of BorrowBuyKickers and, once
    /// the purchase goes through, gives it a Purchase contract with the user's club. It must run
    /// while that kicker is still at the head of the queue.
    /// </summary>
    public void BalanceCheckForAccept(Club userClub, Club previousClub)
    {
        Debug.Log("TransferContractHandler: BALANCECHECK INNER METHOD");

        CalDate inDay = GameManager.Instance.Calendar.GetCurrentDate();
        // Peek, not Dequeue: the kicker is only removed when the purchase is confirmed.
        Kicker kickerRef = BorrowBuyKickers.Peek();
        // The fee is the loan contract's TransferSum, the same figure shown in the decision popup.
        decimal price = kickerRef.GetCurrentContract().TransferSum;
        FinancesPurchaseCheckData checkData = new FinancesPurchaseCheckData(new LocalizableWordWithParameter("TransferFeeFor", LocalizableWordWithParameter.ParamInterpretation.ClubID, previousClub.ID, LocalizableWordWithParameter.ParamLocation.Behind),
                                                                            price, FinanceManager.BookingType.KickerTransfers);

        // Dequeues inside the callback, so the queue changes only when the finance popup confirms.
        System.Action confirm = () => ProlongContractForKicker(userClub, BorrowBuyKickers.Dequeue());

        // Closes the database batch opened by StartDBCollectQueries below. Every outcome,
        // confirmed or cancelled, runs it.
        System.Action disableprocess = () => GameManager.Instance.StopDBCollectAndExecuteQueries();

        // Combining delegates with + runs confirm first, then disableprocess. All four purchase
        // states (possible, with credit, with overdraft, violating overdraft) confirm the same way
        // and cancel with disableprocess alone.
        checkData.AddData(FinanceManager.Purchase.Possible, confirm + disableprocess, disableprocess, "", "");
        checkData.AddData(FinanceManager.Purchase.WithCredit, confirm + disableprocess, disableprocess, "", "");
        checkData.AddData(FinanceManager.Purchase.WithOverdraft, confirm + disableprocess, disableprocess, "", "");
        checkData.AddData(FinanceManager.Purchase.ViolateOverdraft, confirm + disableprocess, disableprocess, "", "");
        // Opens the database collection before the check, so the bookings of the purchase go out
        // as one batch when disableprocess runs.
        GameManager.Instance.StartDBCollectQueries();
        GameManager.Instance.Finances.CheckPurchaseWithPopUp(price, checkData, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
        
        //add information notification
        GameManager.Instance.InboxMgr.AddBoughtLoanKickerNotification(kickerRef, previousClub, price);
    }

    /// <summary>
    /// Interactive handling of the user's expiring contracts: a player option may renew
    /// automatically, then a club option offers exercise or renegotiation, and a plain contract
    /// only gets an inbox warning.
    /// </summary>
    private void HandleUserclubExpiringContracts(Club club, CalDate transferMarketEnd)
    {
        // Same "on or before transferMarketEnd" rule as for computer clubs, and null entries are
        // skipped.
        var clubExpiringKicker = club.Kickers.FindAll(x => x != null && x.GetCurrentContract().GetEndDate().GetTimeStamp() <= transferMarketEnd.GetTimeStamp());

        for (int i = clubExpiringKicker.Count - 1; i >= 0; i--)
        {
            // A player option is decided first; when the player stays, the club option below is
            // skipped through continue.
            if (clubExpiringKicker[i].GetCurrentContract().PlayerOptionOneYear)
            {
                // 50% chance, since Unity's integer Random.Range(0, 2) returns 0 or 1.
                int playersDecision = UnityEngine.Random.Range(0, 2) == 1 ? 1 : 0;
                if (playersDecision == 1)
                {
                    Debug.Log("<color=yellow> TransferContractHandler: PlayerOption: kicker wants to stay in the club so he prolongs his contract. </color>");
                    Kicker expiringKicker = null;
                    // Held in a local so the popup closure refers to this kicker and not to
                    // whatever index i holds when the popup runs.
                    expiringKicker = clubExpiringKicker[i];
                    // The renewal is a copy of the current terms, one year (12 months) longer,
                    // with the player option removed so it cannot trigger again on the next
                    // expiry.
                    KickerContract newContract = KickerContract.MakeCopyOf(expiringKicker.GetCurrentContract());
                    newContract.Duration = newContract.Duration + 12;
                    newContract.PlayerOptionOneYear = false;
                    // The old contract is closed with ProlongedKickerOption before the copy is
                    // added, so the copy becomes the current contract.
                    expiringKicker.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.ProlongedKickerOption;
                    expiringKicker.GetCurrentContract().IsExpired = true;
                    expiringKicker.AddNewContract(newContract);

                    //popup
                    GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                    {
                        // XXX in the localized phrase is replaced by the kicker's name.
                        string contractFoulOutput = SettingsService.Localization.GetLocalizedValue("ContractUpdatePlayerOption", LocalizationManager.Category.Phrases);
                        contractFoulOutput = contractFoulOutput.Replace("XXX", expiringKicker.GetFullFormattedName(false));
                        GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), contractFoulOutput, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                    });
                    // Prevents the club-option popup or expiry notice for a kicker that has just
                    // been renewed.
                    continue;
                }
                else
                {
                    Debug.Log("<color=yellow> TransferContractHandler: PlayerOption: Kicker wants to leave club. no auto prolonging </color>");
                }
            }
            Debug.Log("TransferContractHandler: Kicker Contract is running out: " + clubExpiringKicker[i].GetFullFormattedName(false));
            // Reached when there is no player option or the player chose to leave.
            if (clubExpiringKicker[i].GetCurrentContract().ClubOptionOneYear)
            {
                Debug.Log("TransferContractHandler: Kicker " + clubExpiringKicker[i].GetFullFormattedName(false) + " ClubOption is true");
                // Captured per iteration for the closures below, for the same reason as
                // expiringKicker above.
                Kicker kicker = clubExpiringKicker[i];
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    string c = SettingsService.Localization.GetLocalizedValue("ContractUpdateClubOption", LocalizationManager.Category.Phrases);
                    c = c.Replace("XXX", kicker.GetFullFormattedName(false));
                    List<System.Tuple<string, System.Action>> userOptions = new List<System.Tuple<string, System.Action>>();
                    userOptions.Add(new System.Tuple<string, System.Action>(SettingsService.GetLocalizedWord("BtnClubOption"), () =>
                    {
                        // Exercising the option extends the existing contract in place and then
                        // closes this popup.
                        ProlongWithClubOption(kicker);
                        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                    }));
                    userOptions.Add(new System.Tuple<string, System.Action>(SettingsService.GetLocalizedText("Renegotiate", LocalizationManager.Category.Words), () => {
                        //do renegotiation for kicker
                        GameManager.Instance.NegotiationMgr.SetupKickerBuyNegotiation(GameManager.Instance.GetClubOfCurrentUser(), null, kicker, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), false, true, false);
                        GameManager.Instance.NegotiationMgr.StartNegotiations();
                        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                    }));

                    GameObject popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.MultiOptionWarningPopUp);
                    // Builds one button per tuple, in list order: club option first, renegotiate
                    // second.
                    popUp.GetComponent<MultiOptionWarningPopUp>().InstantiateOptionButtons(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), c, userOptions);
                }
                    );
            }
            else if (!clubExpiringKicker[i].GetCurrentContract().ClubOptionOneYear )
            {
                // Contracts without a club option only produce an inbox warning. The kicker is
                // removed later if the contract still ends on the market end date.
                Debug.Log("TransferContractHandler: Kicker " + clubExpiringKicker[i].GetFullFormattedName(false) + " | clubOptionStatus is: " + clubExpiringKicker[i].GetCurrentContract().ClubOptionOneYear.ToString() + " so I am showingExpiringContractWarning");
                GameManager.Instance.InboxMgr.AddExpiringContractNotificationToInbox(clubExpiringKicker[i]);
            }
        }
    }

    
    /// <summary>
    /// Exercises a club option by adding 12 months to the current contract's Duration in place. No
    /// copy is made and no contract is closed, unlike the player-option and auto-renewal paths.
    /// </summary>
    private void ProlongWithClubOption(Kicker kicker)
    {
        KickerContract Contract = kicker.GetCurrentContract();
        LOG.PrintSingle(string.Format("{0} Contract = {1}", kicker.GetFullFormattedName(true), Contract), LOG.COLOR.none, "#LOG ");
        List<KickerContract> contracts = kicker.GetAllContracts();
        // Makes sure the current contract is part of the kicker's contract list, inserting it at
        // the front if absent, before the list is logged.
        if (!contracts.Contains(Contract))
        {
            contracts.Insert(0, Contract);
            LOG.PrintSingle($"Inserted Contract", LOG.COLOR.none, "#LOG ");
        }
        LOG.PrintSingle(string.Format("Contract.Count = {0}", contracts.Count), LOG.COLOR.none, "#LOG ");
        // Logging only: each contract's ID, club and whether that club's squad still contains the
        // kicker.
        for (int i = 0; i < contracts.Count; i++)
        {
            LOG.PrintSingle(string.Format("index = {0}", i), LOG.COLOR.none, "#LOG ");
            if (contracts[i] != null)
            {
                LOG.PrintSingle(string.Format("ID = {0}", contracts[i].ID), LOG.COLOR.none, "#LOG ");
                LOG.PrintSingle(string.Format("Club = {0}", contracts[i].CurrentClub), LOG.COLOR.none, "#LOG ");
                LOG.PrintSingle(string.Format("Kennt Kicker = {0}", contracts[i].CurrentClub.Kickers.Contains(kicker)), LOG.COLOR.none, "#LOG ");
            }
        }
        // Changes only Duration; the start date stays, so the end date moves one year later.
        Contract.Duration += 12;
    }

    /// <summary>
    /// Clubs have Kickers and StaffMembers who said not to leave the club. The ones who are still in club after their contract
    /// expired, have to be removed right after transfermarket end
    /// </summary>
    public void RemoveExpiringContractKickersAtTransferPeriodEnd(CalDate transferMarketEnd)
    {
        // Runs after a transfer market has closed. It clears every transfer listing and drops
        // kickers whose contract ends exactly on transferMarketEnd from their club, closing those
        // contracts as Expired.
        Debug.Log("TransferContractHandler: Removing nontransferred Kickers whoose contracts ran out");
        // Batches the database changes made by this loop. They are executed by the matching
        // StopDBCollectAndExecuteQueries call at the end.
        GameManager.Instance.StartDBCollectQueries();
        int teamcount;
        List<Kicker> kickers; // kickers of club

        foreach (KeyValuePair<int, Club> club in DataRef.Clubs)
        {
            teamcount = club.Value.GetSquadSize(Club.SquadType.Professional);
            // CHECKING KICKER CONTRACTS
            kickers = club.Value.Kickers;
            // Backwards, because RemoveKicker shrinks the list being walked.
            for (int k = kickers.Count - 1; k >= 0; k--)
            {
                Kicker tempKicker = kickers[k];
                // Every kicker of every club loses its transfer listing, including the ones marked
                // for purchase by CheckKickerTransferrability.
                tempKicker.Transfer = Kicker.TransferOption.None;

                // Exact timestamp equality here, whereas the listing step used "on or before".
                // Contracts ending on any other date are not removed by this method.
                if (tempKicker.GetCurrentContract().GetEndDate().GetTimeStamp() == transferMarketEnd.GetTimeStamp())
                {
                    if (tempKicker.GetCurrentContract().CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
                    {
                        // For the user's club the monthly salary order is cancelled from the
                        // market end date before the kicker leaves.
                        GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.SalariesKicker, tempKicker.ID, transferMarketEnd, decimal.Zero, true);

                        GameManager.Instance.InboxMgr.AddKickerContractExpiredNotification(tempKicker);
                    }

                    // remove kicker from club and professional squad
                    tempKicker.GetCurrentContract().CurrentClub.RemoveKicker(tempKicker, Club.SquadType.Professional);

                    // The contract is closed only after the removal, so the removal still uses
                    // this contract's club.
                    tempKicker.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.Expired;
                    tempKicker.GetCurrentContract().IsExpired = true;
                }
            }
        }
        // Executes the collected queries opened at the start of this method.
        GameManager.Instance.StopDBCollectAndExecuteQueries();
    }

    /// <summary>
    /// if the kicker wasnt bought during thr transfer period and his loan prolonged, he stays there
    /// the kicker contract has to be updated his new transferoption is Nothing
    /// THIS IS ONLY FOR KICKERS DONT GIVE A CONTRACT IN THE TEAM
    /// </summary>
    private void ProlongContractForKicker(Club c, Kicker k)
    {
        // Gives kicker k a new Purchase contract with club c starting today. It is used for
        // automatic renewals at computer clubs, for computer clubs buying a loaned kicker, and for
        // the user accepting a buy option.
        Debug.Log("TransferContractHandler: Prolonging Kicker Contract. Old End Date: " + k.GetCurrentContract().GetEndDate().ToString("d") + "    Day = " + k.GetCurrentContract().GetEndDate().GetDay());
        //currentContractendreason
        k.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.SoldLendKicker;
        // The current contract is closed as SoldLendKicker before the new one is added, whichever
        // of these paths led here.
        k.GetCurrentContract().IsExpired = true;

        Kicker.TransferOption option = Kicker.TransferOption.Purchase;
        // Duration is randomized by the transfer system for a Purchase contract, and the salary is
        // calculated for this kicker at club c. The many zeros and false values leave the
        // contract's optional clauses unset.
        k.AddNewContract(KickerContract.MakeKickerContract(c, Sys.GenerateRandomContractDuration(Kicker.TransferOption.Purchase), (decimal)KickerCalculator.CalculateKickerSalary(k, c), GameManager.Instance.Calendar.GetCurrentDate(),
                                                                 Kicker.TransferOption.Purchase, 0, 0, 0, 0, 0, 0, 0, 0, false, false, 0, 0, 0, false, 0, false, false, false, 0, false, KickerContract.ExpiringReason.None));
        // No fee is recorded on the new contract; for the user's buy option the fee is booked
        // separately by BalanceCheckForAccept.
        k.GetCurrentContract().TransferSum = 0;

        // Market worth is recalculated against the new club, and the transfer listing is cleared.
        k.MarketWorth = KickerCalculator.CalculateKickerMarketworth(k, c, true);
        k.Transfer = Kicker.TransferOption.None;
        Debug.Log("TransferContractHandler: Prolonging Kicker Contract. New End Date: " + k.GetCurrentContract().GetEndDate().ToString("d") + "    Day = " + k.GetCurrentContract().GetEndDate().GetDay());
        // End dates are expected on day 31; any other day only logs a warning and the contract is
        // kept as made.
        if (k.GetCurrentContract().GetEndDate().GetDay() != 31)
        {
            Debug.LogWarning("TransferContractHandler: EndDate is wrong while prolonging a Contract!!!  TransferOption before prolonging = " + option);
        }
    }

    /// <summary>
    /// Ends a loan: the kicker leaves the borrowing club, the loan contract is closed as
    /// LendIsExpired, and the kicker is added back to k.CurrentClub.
    /// </summary>
    private void ReturnBorrowedKickerToPreviousClub(Club borrowedTo, Kicker k)
    {
        // Removed from the borrower's professional squad first, so the kicker is never in both
        // squads.
        borrowedTo.RemoveKicker(k, Club.SquadType.Professional);
        //currentContractendreason
        k.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.LendIsExpired;
        k.GetCurrentContract().IsExpired = true;

        // k.CurrentClub is the club the kicker is returned to, and the market worth is then
        // recalculated against it.
        k.CurrentClub.AddKicker(k, null, Club.SquadType.Professional);
        k.MarketWorth = KickerCalculator.CalculateKickerMarketworth(k, k.CurrentClub, true);
        k.Transfer = Kicker.TransferOption.None;
        // Only the user's club is notified. If it owns the kicker the message says the kicker
        // returns; if it was the borrower, the message says the loaned kicker leaves.
        if (k.CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
        {
            GameManager.Instance.InboxMgr.AddBorrowedKickerReturnsNotification(k, borrowedTo);
        }
        else if (borrowedTo == GameManager.Instance.GetClubOfCurrentUser())
        {
            GameManager.Instance.InboxMgr.AddLoanKickerLeavesNotification(k, k.CurrentClub);
        }
    }


    /// <summary>
    /// Removes the kicker from the LentKicker list of the club named in its previous contract,
    /// which is the lending club. At most the first match is removed.
    /// </summary>
    private void RemoveLentKickerFromList(Kicker kicker)
    {
        //hier sollte jetzt entfernt werden aus dem Previous Contract. klappt das? ja aber nur wenn vorher loans auch jedes mal den previouscontract closen (tuen die aber)
        if (kicker.PreviousClub != null && kicker.GetPreviousContract().CurrentClub.LentKicker.Count != 0)
        {
            reusableKickerList = kicker.GetPreviousContract().CurrentClub.LentKicker;
            // The count is cached in n, which is safe because the loop breaks right after the
            // single removal.
            for (int i = 0, n = reusableKickerList.Count; i < n; i++)
            {
                if (reusableKickerList[i] == kicker)
                {
                    reusableKickerList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts down each listed kicker's negotiation waiting days by one per call. An ID is removed
    /// from the caller's list when its counter reaches 0; for example, a kicker with 3 waiting days
    /// leaves the list on the third call.
    /// </summary>
    public void UpdateNonNegotiatingKickers(List<int> notNegotiatingKickers)
    {
        if (notNegotiatingKickers.Count > 0)
        {
            // Backwards, so RemoveAt does not shift entries that have not been visited yet.
            for (int i = notNegotiatingKickers.Count - 1; i >= 0; i--)
            {
                DataRef.Kickers[notNegotiatingKickers[i]].SetWaitingDays(DataRef.Kickers[notNegotiatingKickers[i]].NegotiationWaitingDays - 1);
                if (DataRef.Kickers[notNegotiatingKickers[i]].NegotiationWaitingDays == 0)
                {
                    notNegotiatingKickers.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// After a match, renews contracts whose automatic-renewal threshold has been passed in the
    /// club's current league. It then shows every queued popup.
    /// </summary>
    public void CheckClubKickersForAutomaticContractRenewalAfterMatch(Club club)
    {
        for (int i = 0; i < club.Kickers.Count; i++)
        {
            // A threshold of 0 means no such clause. Otherwise the total matches played in the
            // club's league type must exceed it; for example, a threshold of 10 renews at the 11th
            // match.
            if (club.Kickers[i].GetCurrentContract().AutomaticRenewalAfterGames != 0 && club.Kickers[i].GetCurrentContract().AutomaticRenewalAfterGames < club.Kickers[i].Statistics.KickerStatsPerLeague[(int)Statistics.StatisticMode.Total][(int)club.CurrentLeague.Type].MatchesPlayed)
            {
                var kicker = club.Kickers[i];

                //renew contract at its current conditions with new start and end date (+12 months) and removed AutomaticRenewalAfterXGames condition
                Debug.Log("TransferContractHandler: KickerContract pre StartDate: " + club.Kickers[i].GetCurrentContract().StartDate.ToString("d") + " | EndDate: " + club.Kickers[i].GetCurrentContract().GetEndDate().ToString("d"));

                //at the end of the transferperiod the contract start and end date are randomized so it doesnt matter what start and end date are given to the copy in this moment
                KickerContract NewKickerContract = KickerContract.MakeCopyOf(club.Kickers[i].GetCurrentContract());
                // The renewal copies the current terms and adds one year (12 months) to Duration.
                NewKickerContract.Duration = NewKickerContract.Duration + 12;
                // Saved before the clause is cleared on the copy, so the popup can still report
                // the number of games.
                int GamesNeededToRenewContract = kicker.GetCurrentContract().AutomaticRenewalAfterGames;
                // Clearing the threshold on the new contract keeps it from renewing again after
                // later matches.
                NewKickerContract.AutomaticRenewalAfterGames = 0;
                //just showing that contract was renewed and so the current one expired.
                kicker.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.AutoProlongedAfterXMatches;
                kicker.GetCurrentContract().IsExpired = true;

                // The old contract is closed before the copy is added, so the copy becomes the
                // current contract.
                kicker.AddNewContract(NewKickerContract);
                Debug.Log("TransferContractHandler: KickerContract after Copy StartDate: " + club.Kickers[i].GetCurrentContract().StartDate.ToString("d") + " | EndDate: " + club.Kickers[i].GetCurrentContract().GetEndDate().ToString("d"));

                //Push Information in form of popup that Contract has been prolonged with automatic renewal.
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    string contractFoulOutput = SettingsService.Localization.GetLocalizedValue("ContractUpdateAutoRenewalAfterMatches", LocalizationManager.Category.Phrases);
                    // XXX is replaced by the kicker's name and YYY by the saved number of games.
                    contractFoulOutput = contractFoulOutput.Replace("XXX", kicker.GetFullFormattedName(false));
                    contractFoulOutput = contractFoulOutput.Replace("YYY", GamesNeededToRenewContract.ToString());
                    GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), contractFoulOutput, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                });
            }
        }
        // Shows the renewal popups queued in this loop, together with anything else waiting in the
        // backlog.
        GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
    }

    /// <summary>
    /// Renews contracts that carry a stay-in-league clause when the club is not among the relegated
    /// ones. If the club's league has no entry in relegationResults, nothing happens.
    /// </summary>
    public void CheckClubKickersForAutomaticRenewalOnNonRelegation(Club club, Dictionary<int, List<Club>> relegationResults)
    {
        if (relegationResults.ContainsKey(club.CurrentLeague.ID))
        {
            // The last two clubs of a league's list are taken as relegated, so each list must hold
            // at least two clubs. The club qualifies when it is neither of them.
            if (relegationResults[club.CurrentLeague.ID][relegationResults[club.CurrentLeague.ID].Count - 1] != club && relegationResults[club.CurrentLeague.ID][relegationResults[club.CurrentLeague.ID].Count - 2] != club)
            {
                Debug.Log("TransferContractHandler: CONTRACT HANDLING. USER CLUB EITHER STAYED IN THE SAME LEAGUE OR WENT UP. AUTOMATIC RENEWAL IF POSSIBLE");
                for (int i = 0; i < club.Kickers.Count; i++)
                {
                    if (club.Kickers[i].GetCurrentContract().AutomaticRenewalOnNonRelegation)
                    {
                        //renew contract at its current conditions with new start and end date (+12 months) and removed AutomaticRenewalOnNonRelegation condition
                        //at the end of the transferperiod the contract start and end date are randomized so it doesnt matter what start and end date are given to the copy in this moment
                        KickerContract NewKickerContract = KickerContract.MakeCopyOf(club.Kickers[i].GetCurrentContract());
                        // One year (12 months) longer on the same terms, with the clause switched
                        // off so it triggers only once.
                        NewKickerContract.Duration = NewKickerContract.Duration + 12;
                        NewKickerContract.AutomaticRenewalOnNonRelegation = false; //truns automatic renewal off for new contract, if not off every seaeson the contract will be prolonged
                        //just showing that contract was renewed and so the current one expired.
                        club.Kickers[i].GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.AutoProlongedAfterLeagueStay;
                        club.Kickers[i].GetCurrentContract().IsExpired = true;

                        club.Kickers[i].AddNewContract(NewKickerContract);

                        // Local copy for the popup closure, so it names this kicker and not the
                        // one at the loop index when the popup runs.
                        var k = club.Kickers[i];
                        Debug.Log("TransferContractHandler: PROLONGED KICKER CONTRACT OF " + club.Kickers[i].GetFullFormattedName(false) + " BECAUSE OF AUTOMATIC NON RELEGATION RENEWAL");
                        //Push Information in form of popup that Contract has been prolonged with automatic renewal.

                        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                        {
                            string contractFoulOutput = SettingsService.Localization.GetLocalizedValue("ContractUpdateNonRelegationRenewal", LocalizationManager.Category.Phrases);
                            contractFoulOutput = contractFoulOutput.Replace("XXX", k.GetFullFormattedName(false));
                            GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), contractFoulOutput, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Arms the release clause on every contract with a ReleaseOnRelegation value above 0. It does
    /// this for every club listed under every league key, not only the last two of each list.
    /// </summary>
    public void CheckClubKickersForReleaseOnRelegation(Dictionary<int, List<Club>> relegationResults)
    {
        foreach (KeyValuePair<int, List<Club>> league in relegationResults)
        {
            foreach(Club club in league.Value)
            {
                foreach (Kicker kicker in club.Kickers)
                {
                    if (kicker.GetCurrentContract().ReleaseOnRelegation > 0)
                    {
                        kicker.GetCurrentContract().ReleaseOnRelegationActive = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cuts the salary of kickers with a relegation clause when the club is one of the last two in
    /// its league's list. Each affected kicker gets a new contract with the reduced salary.
    /// </summary>
    public void CheckClubKickersForSalaryReductionAfterRelegation(Club club, Dictionary<int, List<Club>> relegationResults)
    {
        if(relegationResults.ContainsKey(club.CurrentLeague.ID))
        {
            // Same relegation test as CheckClubKickersForAutomaticRenewalOnNonRelegation,
            // inverted: the club is one of the last two entries of its league's list.
            if(relegationResults[club.CurrentLeague.ID][relegationResults[club.CurrentLeague.ID].Count - 1] == club || relegationResults[club.CurrentLeague.ID][relegationResults[club.CurrentLeague.ID].Count - 2] == club)
            {
                Debug.Log("TransferContractHandler: CONTRACT HANDLING. USER CLUB IS LOOSER. REDUCING KICKER SALARY IF POSSIBLE.");
                for (int i = 0; i < club.Kickers.Count; i++)
                {
                    if (club.Kickers[i].GetCurrentContract().SalaryReductionNonRelegation > 0)
                    {
                        Debug.Log("TransferContractHandler: CONTRACT HANDLING. USER CLUB IS LOOSER. FOUND A KICKER WITH SALARY REDUCTION. DOING THAT");
                        Kicker k = club.Kickers[i];

                        //new contract at its current conditions with the reduced salary and removed SalaryReductionNonRelegation condition
                        KickerContract NewKickerContract = KickerContract.MakeCopyOf(k.GetCurrentContract());
                        // The new salary is Salary multiplied by SalaryReductionNonRelegation
                        // percent; for example, 50000 with a value of 80 becomes 50000 * 0.8 =
                        // 40000.
                        NewKickerContract.Salary = NewKickerContract.Salary * ((decimal)NewKickerContract.SalaryReductionNonRelegation / 100);
                        // The clause is cleared on the new contract so the cut is applied once.
                        NewKickerContract.SalaryReductionNonRelegation = 0;
                        //just showing that contract was renewed and so the current one expired.
                        k.GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.NewContractBecauseOfSalaryReduce;
                        k.GetCurrentContract().IsExpired = true;

                        // The old contract is closed as NewContractBecauseOfSalaryReduce before
                        // the reduced copy is added as the current contract.
                        k.AddNewContract(NewKickerContract);

                        //Push Information in form of popup that the salary has been reduced.
                        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                        {
                            string contractFoulOutput = SettingsService.Localization.GetLocalizedValue("ContractUpdateSalaryReductionOnRelegation", LocalizationManager.Category.Phrases);
                            // XXX is replaced by the kicker's name and YYY by the current
                            // contract's SalaryReductionNonRelegation value, read when the popup
                            // is shown.
                            contractFoulOutput = contractFoulOutput.Replace("XXX", k.GetFullFormattedName(false));
                            contractFoulOutput = contractFoulOutput.Replace("YYY", k.GetCurrentContract().SalaryReductionNonRelegation.ToString());
                            GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), contractFoulOutput, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                        });
                    }
                }
            }
        }
    }
}
