/*
 * Fulfils clubs' transfer requests once per day. CalculateDailyRequests sets the current transfer
 * period and a fresh inbox container, retries on-hold requests, then works through the main
 * request queue. Each request is first offered to a matching kicker from the passed player list;
 * otherwise it is matched against the strength-sorted transferrable kickers for its position,
 * deferred to the on-hold queue, or filled with a generated kicker. Player matches become
 * UserTransferRequests, resolved last by an exit-clause or relegation-release sale or by starting
 * a negotiation. Each move made through TransferKickerToClub adds an inbox entry, and the
 * container is stored only if it has entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GameDesignData;
using UnityEngine;

public class TransferRequestSolver
{

  public TransferRequestSolver(TransferRequestSolverSettings settings, CoreData dataref, TransferSystem sys)
  {
    this.settings = settings;
    this.dataRef = dataref;
    this.transferSystem = sys;
  }

  public bool RollSkipRequestFullfillment()
  {
    // Int Random.Range excludes the upper bound, so dice is 0 to 100; a chance of 25 skips on the
    // 25 outcomes 0 to 24 out of 101.
    var dice = UnityEngine.Random.Range(0, 101);
    return dice < this.settings.SkipRequestFullfillmentChance;
  }

  public void CalculateDailyRequests(List<Kicker> playerKickers)
  {
    User user = GameManager.Instance.GetCurrentUser();
    // Both fields must be set before any solving, because IsTransferAllowed reads the period and
    // TransferKickerToClub writes into inboxData; they are assigned only here, so the public
    // search relies on this call having run.
    this.currentTransferPeriodStartEnd = TransferPeriodHelper.GetCurrentTransferPeriod(GameManager.Instance.Calendar.GetCurrentDate());
    this.inboxData = new Inbox.DailyTransfersContainer(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(),
                                                       GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(user), user.userID);
    // Cleared each day, so the list holds only kickers moved by the current call.
    transferSystem.CurrentDayTransferredKickers.Clear();

    // Deferred requests get their attempt before any of today's new requests.
    SolveOnHoldRequests();

    SolveRequestAmount(transferSystem.CalculateRequestStep(), playerKickers);

    if (this.inboxData.GetEntryCount() > 0)
    {
      GameManager.Instance.InboxMgr.AddInboxData(this.inboxData, user);
    }
  }


  /// <summary>
  /// Makes one attempt per request that was on hold when this started. The head of
  /// OnHoldTransferRequestQueue is removed when the attempt reports success, and otherwise moved
  /// to the back.
  /// </summary>
  private void SolveOnHoldRequests()
  {
    if (this.dataRef.OnHoldTransferRequestQueue.Count > 0)
    {
      var numberOfDelayedRequests =  this.dataRef.OnHoldTransferRequestQueue.Count;
      for (var i = 0; i < numberOfDelayedRequests; i++)
      {
        // Skips the remaining attempts if the queue has emptied before the snapshot count is
        // reached.
        if (this.dataRef.OnHoldTransferRequestQueue.Count <= 0) continue;
        var currentRequest = this.dataRef.OnHoldTransferRequestQueue.Peek();
        // When the search defers a request again, it enqueues it at the back and returns true, so
        // the Dequeue below removes the head copy and the request ends up moved to the back.
        if (SolveTransferRequestBinarySearch(currentRequest))
        {
          this.dataRef.OnHoldTransferRequestQueue.Dequeue();
        }
        else
        {
          this.dataRef.OnHoldTransferRequestQueue.Enqueue(this.dataRef.OnHoldTransferRequestQueue.Dequeue());
        }
      }
      // Counts requests that left the queue; the clamp adds nothing if the queue ended longer than
      // it started.
      this.transferSystem.SolvedOnHoldRequests += (int)Mathf.Clamp(numberOfDelayedRequests - this.dataRef.OnHoldTransferRequestQueue.Count, 0, float.PositiveInfinity);
    }
  }

  void SolveRequestAmount(int amount, List<Kicker> playerKickers)
  {

    // Two limits apply: requestProcessed advances on every pass, while userEvalationsProcessed
    // advances only on a player-kicker match. For example, with amount 10 and a maximum of 3, the
    // loop ends at the third match even if fewer than 10 passes have run.
    for (int requestProcessed = 0, userEvalationsProcessed = 0;
         requestProcessed < amount && userEvalationsProcessed < this.settings.MaximumDailyUserTransferRequests;
         requestProcessed++)
    {
      if (this.dataRef.TransferRequestQueue.Count == 0)
      {
        break;
      }

      // A player-kicker match has already been dequeued inside IsRequestSolvableWithUserKicker; a
      // request whose search returns false stays at the head, so later passes of this loop try it
      // again.
      var request = this.dataRef.TransferRequestQueue.Peek();
      if (TrySolveWithUserKicker(request, playerKickers))
      {
        userEvalationsProcessed++;
      }
      else if (SolveTransferRequestBinarySearch(this.dataRef.TransferRequestQueue.Peek()))
      {
        this.dataRef.TransferRequestQueue.Dequeue();
      }
    }
    // Player matches collected during the queue pass are resolved only after it ends.
    SolveUserTargetedRequests();
  }

  bool TrySolveWithUserKicker(TransferRequest request, List<Kicker> playerKickers)
  {
    // Player kickers are considered only while DisplayClubOfferings returns true.
    if (this.transferSystem.DisplayClubOfferings() && IsRequestSolvableWithUserKicker(request, playerKickers))
    {
      return true;
    }
    return false;
  }

  bool IsRequestSolvableWithUserKicker(TransferRequest request, List<Kicker> userKickers)
  {
    for ( int index = 0, count = userKickers.Count ; index < count; index++)
    {
      var userKicker = userKickers[index];

      if (userKicker == null || userKicker.GetCurrentContract() == null)
      {
        continue;
      }

      // A kicker is eligible if any one of these holds: marked for transfer, a positive exit
      // clause, or an active release-on-relegation option.
      if (!TransferChecks.IsMarkedForTransfer(userKicker)
          && userKicker.GetCurrentContract().ExitClause <= Decimal.Zero
          && !userKicker.GetCurrentContract().GetReleaseOnRelegationActivityStatus())
      {
        continue;
      }

      if (userKicker.GetCurrentContract().Option == Kicker.TransferOption.Loan
          || userKicker.GetCurrentContract().Option == Kicker.TransferOption.LoanWithPossiblePurchase
          || TransferChecks.WasTransferredThisPeriod(userKicker, null, this.currentTransferPeriodStartEnd))
      {
        continue;
      }

      // The strength range here is half-open [min, max), whereas the market search accepts max
      // itself: with min 60 and max 70, strength 70 qualifies in the market but not here.
      if (userKicker.newPosition != request.RequiredNewPosition
          || userKicker.Strength < request.RequiredMinStrength
          || userKicker.Strength >= request.RequiredMaxStrength)
      {
        continue;
      }
      // The first match wins. The kicker is removed from the caller's list so it cannot match
      // another request today, and the request is dequeued because it is the head peeked by
      // SolveRequestAmount. Returning right after RemoveAt avoids iterating over shifted indices.
      this.transferSystem.UserRequestQueue.Enqueue(new UserTransferRequest(userKicker, request));
      userKickers[index].CurrentClub.FormerKickers.Add(userKickers[index]);
      userKickers.RemoveAt(index);
      this.dataRef.TransferRequestQueue.Dequeue();
      return true;
    }
    return false;
  }

  public bool SolveTransferRequestBinarySearch(TransferRequest request)
  {
    bool searchSuccessful = false;
    bool searchNegative = true;
    bool searchPositive = true;

    // If the requesting club has no room in its professional squad, the result is false and the
    // request stays where it is.
    if (!this.dataRef.Clubs[request.FromClubID].CanAddKicker(Club.SquadType.Professional))
    {
      return false;
    }

    var searchedListIndex = -1;

    // When there are no candidates, or the range lies outside the pool's strengths, nothing is
    // generated and false is returned.
    if (CheckIfKickerShouldBeSearched(request))
    {
      List<Kicker> searchedKickerList = transferSystem.TransferrableKickers[request.RequiredNewPosition];
      // Returns some index inside the range, not necessarily the first one.
      searchedListIndex = BinarySearchList(searchedKickerList, request);

      if (searchedListIndex >= 0)
      {
        if (!IsTransferAllowed(searchedKickerList[searchedListIndex], request))
        {
          // The search expands outward from the hit: distance 1 checks index+1 and then index-1,
          // distance 2 checks index+2 and then index-2. For a hit at 5 in a list of 8, it checks
          // 6, 4, 7, 3, and the upward direction ends after checking 7, the last index.
          int distance = 1;

          while (!searchSuccessful)
          {
            int lowerInd;
            if (searchPositive)
            {
              // Clamped to the last index; that index is still checked once in the pass that
              // switches the direction off.
              lowerInd = (searchedListIndex + distance) < searchedKickerList.Count ? searchedListIndex + distance : (searchedKickerList.Count - 1);
              // The list is sorted ascending by strength, so once max is exceeded there are no
              // more candidates upward.
              if (lowerInd == (searchedKickerList.Count - 1) || searchedKickerList[lowerInd].Strength > request.RequiredMaxStrength)
              {
                searchPositive = false;
              }
              if (CheckNeighboringKickerAtIndex(searchedKickerList, request, lowerInd))
              {
                searchedListIndex = lowerInd;
                searchSuccessful = true;
                break;
              }
            }

            if (searchNegative)
            {
              int upperInd;
              upperInd = (searchedListIndex - distance) >= 0 ? searchedListIndex - distance : 0;
              if (upperInd == 0 || searchedKickerList[upperInd].Strength < request.RequiredMinStrength)
              {
                searchNegative = false;
              }

              if (CheckNeighboringKickerAtIndex(searchedKickerList, request, upperInd))
              {
                searchedListIndex = upperInd;
                searchSuccessful = true;
                break;
              }
            }

            if (!searchPositive && !searchNegative)
            {
              // Both directions are exhausted. On the period's final iteration step, the loop
              // breaks and a kicker is generated below. On any other step, the request is deferred
              // and true is returned so the caller removes it from its queue.
              if (this.dataRef.TransferCounts.CurrentIterationStep == this.dataRef.TransferCounts.TransferPeriodDayCount)
              {
                break;
              }
              this.dataRef.OnHoldTransferRequestQueue.Enqueue(request);
              return true;
            }
            distance++;
          }
        }
        else
        {
          searchSuccessful = true;
        }
      }

      if (searchSuccessful)
      {
        this.ProcessSearchResult(request, searchedListIndex, searchedKickerList);
      }
      else
      {
        // Reached when there is no index in range or no allowed neighbour on the final step.
        // Generation may still be skipped by the roll, but true is returned either way, so the
        // request leaves its queue ungranted.
        GenerateNewKickerForRequest(request);
      }
      return true;
    }
    return false;
  }

  void ProcessSearchResult(TransferRequest request, int foundIndex, List<Kicker> kickers)
  {
    transferSystem.SolvedRequestsThroughTransfermarket += 1;
    // The transfer runs before the removals, so foundIndex still points at this kicker.
    TransferKickerToClub(kickers[foundIndex], this.dataRef.Clubs[request.FromClubID], false);
    // Both lists lose the same index, so TransferrableKickerIDs and TransferrableKickers must stay
    // parallel and in the same order.
    transferSystem.TransferrableKickerIDs[request.RequiredNewPosition].RemoveAt(foundIndex);
    transferSystem.TransferrableKickers[request.RequiredNewPosition].RemoveAt(foundIndex);
    request.granted = true;
  }

  void GenerateNewKickerForRequest(TransferRequest request)
  {
    if (RollSkipRequestFullfillment())
    {
      return;
    }

    TransferKickerToClub(GameDesignData.KickerGeneration.Config.GenerateTransferKicker(dataRef, request)
      , this.dataRef.Clubs[request.FromClubID], true);
    transferSystem.GeneratedKickers += 1;
    request.granted = true;
  }

  bool CheckNeighboringKickerAtIndex(List<Kicker> list, TransferRequest request, int index)
  {
    return list[index].Strength <= request.RequiredMaxStrength &&
           list[index].Strength >= request.RequiredMinStrength &&
           IsTransferAllowed(list[index], request);
  }

  bool IsTransferAllowed(Kicker kicker, TransferRequest request)
  {
    // clubToCheck is only a scratch field for this check.
    clubToCheck = kicker.CurrentClub;
    // && binds tighter than ||, so a kicker with no club is always allowed. Otherwise, the club
    // must differ from the requester and keep at least MinKickerCount professionals, and the
    // kicker must be marked for transfer and not already moved this period.
    return clubToCheck == null || clubToCheck.ID != request.FromClubID
                               && clubToCheck.GetSquadSize(Club.SquadType.Professional) >= NewNegotiationConfigs.MinKickerCount
                               && TransferChecks.IsMarkedForTransfer(kicker)
                               && !TransferChecks.WasTransferredThisPeriod(kicker, clubToCheck, this.currentTransferPeriodStartEnd);

  }

  Int32 BinarySearchList(List<Kicker> list, TransferRequest request)
  {
    // Requires the list to be ascending by Strength. Returns the first midpoint within the
    // inclusive [min, max], or -1 if none is found. For strengths [50,55,62,70,81] and range
    // 60–65, the first midpoint is 2 (62), which is returned.
    int bottom = 0;
    int top = list.Count - 1;
    int midpoint = -1;

    while(bottom <= top)
    {
      midpoint = bottom + (top - bottom)/2;
      if (list[midpoint].Strength > request.RequiredMaxStrength)
      {
        top = midpoint - 1;
      }
      else if (list[midpoint].Strength < request.RequiredMinStrength)
      {
        bottom = midpoint + 1;
      }
      else
      {
        return midpoint;
      }
    }
    return -1;
  }

  bool CheckIfKickerShouldBeSearched(TransferRequest request)
  {
    if(transferSystem.TransferrableKickerIDs[request.RequiredNewPosition].Count > 0)
    {
      // Treats the kickers for the first and last IDs as the weakest and strongest. A request
      // lying wholly outside that span is rejected; for example, a pool of 40–80 and a request of
      // 85–90.
      if (request.RequiredMaxStrength < dataRef.Kickers[transferSystem.TransferrableKickerIDs[request.RequiredNewPosition][0]].Strength ||
        request.RequiredMinStrength > dataRef.Kickers[transferSystem.TransferrableKickerIDs[request.RequiredNewPosition][transferSystem.TransferrableKickerIDs[request.RequiredNewPosition].Count - 1]].Strength)
      {
        return false;
      }
      return true;
    }
    return false;
  }

  void TransferKickerToClub(Kicker kicker, Club targetClub, bool generatedKicker)
  {
    KickerContract currentContract = kicker.GetCurrentContract();
    // The upper bound is excluded, so the value is 2, 3 or 4 before GetContractDuration converts
    // it.
    int newcontractDuration = UnityEngine.Random.Range(2, 5);

    if (currentContract != null)
    {
      currentContract.CurrentClub?.RemoveKicker(kicker, Club.SquadType.Professional);

      if (kicker.Transfer == Kicker.TransferOption.Purchase)
      {
        /// Only this branch distinguishes a purchase from a loan, so the contract is marked as sold here.
        currentContract.ExpiringType = KickerContract.ExpiringReason.Sold;

        /// IsExpired has to be set before adding the new contract, because adding it
        /// can change which contract the kicker reports as current.
        currentContract.IsExpired = true;
        currentContract = kicker.AddNewContract(KickerContract.MakeKickerContract(targetClub, KickerGeneratorHelper.GetContractDuration(newcontractDuration)
        , (decimal)KickerCalculator.CalculateKickerSalary(kicker, targetClub), GameManager.Instance.Calendar.GetCurrentDate(), kicker.Transfer));
      }
      else
      {
        currentContract = kicker.AddNewContract(KickerContract.MakeKickerContract(targetClub, KickerGeneratorHelper.GetContractDuration(newcontractDuration)
        , (decimal)KickerCalculator.CalculateKickerSalary(kicker, targetClub), GameManager.Instance.Calendar.GetCurrentDate(), kicker.Transfer));
      }
    }
    else
    {
      // With no current contract, the new contract always uses the Purchase option, whatever
      // kicker.Transfer holds.
      currentContract = kicker.AddNewContract(KickerContract.MakeKickerContract(targetClub, KickerGeneratorHelper.GetContractDuration(newcontractDuration)
      , (decimal)KickerCalculator.CalculateKickerSalary(kicker, targetClub), GameManager.Instance.Calendar.GetCurrentDate(), Kicker.TransferOption.Purchase));
    }

    // The sums use kicker.Transfer as it was before the reset to None below.
    switch (kicker.Transfer)
    {
      case Kicker.TransferOption.Purchase:
        {
          currentContract.TransferSum = ClubCalculator.CalculateTransferSum(kicker, kicker.Strength, GameManager.Instance.Calendar.GetCurrentDate());
        }
        break;
      case Kicker.TransferOption.Loan:
        {
          currentContract.LeaseSum = ClubCalculator.CalculateLeaseSum(kicker, GameManager.Instance.Calendar.GetCurrentDate());
          // Both loan options record the kicker in the previous club's lent list.
          kicker.PreviousClub?.LentKicker.Add(kicker);
        }
        break;
      case Kicker.TransferOption.LoanWithPossiblePurchase:
        {
          kicker.PreviousClub?.LentKicker.Add(kicker);
          currentContract.LeaseSum = ClubCalculator.CalculateLeaseSum(kicker, GameManager.Instance.Calendar.GetCurrentDate());
          currentContract.TransferSum =  ClubCalculator.CalculateTransferSum(kicker, kicker.Strength, GameManager.Instance.Calendar.GetCurrentDate());
        }
        break;
    }

    // Market worth is recalculated against the target club after the new contract is added.
    kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(kicker, targetClub, true);
    kicker.Transfer = Kicker.TransferOption.None;

    // Stop the user from falling in love with the transferred kicker
    if (targetClub == GameManager.Instance.GetClubOfCurrentUser())
    {
      kicker.Favorited = false;
    }

    targetClub.AddKicker(kicker, null, Club.SquadType.Professional);
    // Generated kickers are left out of the day's transferred list but still get an inbox entry.
    if (!generatedKicker)
    {
      transferSystem.CurrentDayTransferredKickers.Add(kicker);
    }

    // The entry index is the current count, so entries are numbered 0, 1, 2 in the order they are
    // added.
    inboxData.AddEntry(kicker.ID, currentContract.ID, inboxData.GetEntryCount());
  }

  public void SolveUserTargetedRequests()
  {
    // The count is a snapshot, so only requests queued when the loop started are handled.
    for (int index = 0, count = transferSystem.UserRequestQueue.Count; index < count; index++)
    {
      UserTransferRequest request = transferSystem.UserRequestQueue.Dequeue();
      // A price sale is possible only with a positive exit clause and an active release option.
      // Random.Range(0, 2) gives 0 or 1, so each branch sells half the time, always at the lower
      // of the two amounts: an exit clause of 2,000,000 against a release of 1,500,000 sells for
      // 1,500,000. A failed roll falls through to the negotiation below.
      if (request.UserKicker.GetCurrentContract().ExitClause > Decimal.Zero && request.UserKicker.GetCurrentContract().GetReleaseOnRelegationActivityStatus())
      {
        if (request.UserKicker.GetCurrentContract().ExitClause <= request.UserKicker.GetCurrentContract().ReleaseOnRelegation)
        {
          var decision = UnityEngine.Random.Range(0, 2) == 1 ? true : false;
          if (decision)
          {
            BuyKickerForExitClausePrice(request);
            continue;
          }
        }
        else
        {
          var decision2 = (UnityEngine.Random.Range(0, 2) == 1 ? true : false);
          if (decision2)
          {
            BuyKickerForReleaseOnRelegationPrice(request);
            continue;
          }
        }
      }


      // The negotiation type follows the kicker's Transfer option; with any other option nothing
      // starts, and the request is gone because it has already been dequeued.
      switch (request.UserKicker.Transfer)
      {
          case Kicker.TransferOption.Purchase:
          {

              #region DEBUG-wk36-state
              LOG.PrintSingle("SolveUserTargetedRequests - case Kicker.TransferOption.Purchase", LOG.COLOR.lime, "#WEEKSTOP");
              #endregion
              GameManager.Instance.NegotiationMgr.SetupClubKickerNegotiation(this.dataRef.Clubs[request.Request.FromClubID]
                , GameManager.Instance.GetClubOfCurrentUser(), request.UserKicker, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), isUserContractor: true);
              GameManager.Instance.NegotiationMgr.StartNegotiations();
          } break;
          case Kicker.TransferOption.Loan:
          {
              GameManager.Instance.NegotiationMgr.SetupKickerLeaseNegotiation(this.dataRef.Clubs[request.Request.FromClubID]
                , GameManager.Instance.GetClubOfCurrentUser(), request.UserKicker, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), isUserContractor: true);
              GameManager.Instance.NegotiationMgr.StartNegotiations();
          } break;
          case Kicker.TransferOption.LoanWithPossiblePurchase:
          {
              GameManager.Instance.NegotiationMgr.SetupKickerLeaseWithBuyOptionNegotiation(this.dataRef.Clubs[request.Request.FromClubID]
                , GameManager.Instance.GetClubOfCurrentUser(), request.UserKicker, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), isUserContractor: true);
              GameManager.Instance.NegotiationMgr.StartNegotiations();
          } break;
      }
    }
  }

  private void BuyKickerForReleaseOnRelegationPrice(UserTransferRequest request)
  {
    var currContract = (request.UserKicker.GetCurrentContract());
    // The kicker leaves the current club and the old contract is expired before any booking.
    request.UserKicker.CurrentClub.RemoveKicker(request.UserKicker, Club.SquadType.Professional);
    currContract.IsExpired = true;

#region DBQUERYOPTIMISATION
    // Queries issued until StopDBCollectAndExecuteQueries are collected and executed together.
    GameManager.Instance.StartDBCollectQueries();
#endregion

    GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.SalariesKicker
      , request.UserKicker.ID, GameManager.Instance.Calendar.GetCurrentDate(), 0M
      , true);

    GameManager.Instance.Finances.ExecuteGain((LocalizableWordWithParameter)"TransferProfit", currContract.ReleaseOnRelegation
      , FinanceManager.BookingType.KickerTransfers, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());

    // The requesting club's new contract uses GetContractDuration(1), a salary of 0, the Purchase
    // option and the sale price as its last argument.
    request.UserKicker.AddNewContract(KickerContract.MakeKickerContract(this.dataRef.Clubs[request.Request.FromClubID]
        , KickerGeneratorHelper.GetContractDuration(1)
        , 0, GameManager.Instance.Calendar.GetCurrentDate(), Kicker.TransferOption.Purchase, currContract.ReleaseOnRelegation));

    this.dataRef.Clubs[request.Request.FromClubID].AddKicker(request.UserKicker, null, Club.SquadType.Professional);
    // The popup is pushed as a callback, so its message is built when it runs; XXX becomes the
    // kicker's name and YYY the club's name.
    GUIManager.Instance.PopUpMgr.PushPopUp(() =>
    {
      var message = SettingsService.Localization.GetLocalizedValue("ContractUpdateReleaseOnRelegationOption", LocalizationManager.Category.Phrases);
      message = message.Replace("XXX", request.UserKicker.GetFullFormattedName(false));
      message = message.Replace("YYY", this.dataRef.Clubs[request.Request.FromClubID].Name);
      GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), message);

    });

#region DBQUERYOPTIMISATION
    GameManager.Instance.StopDBCollectAndExecuteQueries();
#endregion
  }

  private void BuyKickerForExitClausePrice(UserTransferRequest request)
  {
    var currContract = (request.UserKicker.GetCurrentContract());
    request.UserKicker.CurrentClub.RemoveKicker(request.UserKicker, Club.SquadType.Professional);
    // Marks the old contract as ended by an exit-clause sale.
    currContract.ExpiringType = KickerContract.ExpiringReason.SoldForExitClausePrice;
    currContract.IsExpired = true;

#region DBQUERYOPTIMISATION
    GameManager.Instance.StartDBCollectQueries();
#endregion

    GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.SalariesKicker
      , request.UserKicker.ID, GameManager.Instance.Calendar.GetCurrentDate(), 0M
      , true);

    GameManager.Instance.Finances.ExecuteGain((LocalizableWordWithParameter)"TransferProfit", currContract.ExitClause
      , FinanceManager.BookingType.KickerTransfers, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());

    request.UserKicker.AddNewContract(KickerContract.MakeKickerContract(this.dataRef.Clubs[request.Request.FromClubID]
                                                                        , KickerGeneratorHelper.GetContractDuration(1)
                                                                        , 0, GameManager.Instance.Calendar.GetCurrentDate(), Kicker.TransferOption.Purchase, currContract.ExitClause));

    this.dataRef.Clubs[request.Request.FromClubID].AddKicker(request.UserKicker, null, Club.SquadType.Professional);
    GUIManager.Instance.PopUpMgr.PushPopUp(() =>
    {
      var message = SettingsService.Localization.GetLocalizedValue("ContractUpdateExitClauseOption", LocalizationManager.Category.Phrases);
      message = message.Replace("XXX", request.UserKicker.GetFullFormattedName(false));
      message = message.Replace("YYY", this.dataRef.Clubs[request.Request.FromClubID].Name);
      // ZZZ becomes the exit clause, formatted with no decimal places.
      message = message.Replace("ZZZ", GUIUtilities.ConvertDecimalToString(currContract.ExitClause, 0));
      GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.Localization.GetLocalizedValue("ContractInfo", LocalizationManager.Category.Words), message);
    });


#region DBQUERYOPTIMISATION
    GameManager.Instance.StopDBCollectAndExecuteQueries();
#endregion

  }


  /// <summary>
  /// Holds the request queues, clubs, kickers and transfer counts that all solving reads and
  /// changes.
  /// </summary>
  private readonly CoreData dataRef;

  private TransferSystem transferSystem;
  private Inbox.DailyTransfersContainer inboxData;

  private TransferRequestSolverSettings settings;

  /// <summary>
  /// Start and end of the current transfer period, refreshed on each CalculateDailyRequests call.
  /// </summary>
  private Tuple<CalDate, CalDate> currentTransferPeriodStartEnd;
  private Club clubToCheck;
}

public class TransferRequestSolverSettings
{
  /// <summary>
  /// Caps player-kicker matches per SolveRequestAmount call.
  /// </summary>
  public int MaximumDailyUserTransferRequests { get; }
  /// <summary>
  /// Compared against a 0–100 roll: 0 never skips, and any value above 100 always skips.
  /// </summary>
  public float SkipRequestFullfillmentChance { get; }

  public TransferRequestSolverSettings(int maximumDailyUserTransferRequests, float skipRequestFullfillmentChance)
  {
    MaximumDailyUserTransferRequests = maximumDailyUserTransferRequests;
    SkipRequestFullfillmentChance = skipRequestFullfillmentChance;
  }
}
