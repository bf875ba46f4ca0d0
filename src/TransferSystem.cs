/*
 * Runs the transfer market over a season, driven by daily OnTurnStart calls that compare the day
 * with stored lending, transferability and period end dates. Depending on the day, it posts inbox
 * notices, runs contract checks, passes weekday request work to the solver, or opens or closes a
 * period. Opening a period counts its workdays and clears and refills per-position lists of
 * transferable kicker IDs through the request generator. It then sorts those lists by strength,
 * shuffles TransferRequests into the request queue on CoreData and builds a matching list of
 * kicker objects per position. CalculateRequestStep spreads that queue over the workdays using
 * counters kept in CoreData.TransferCounts. On the end date, queued and on-hold requests get one
 * final pass, the dates move on, and the state is reset once the main and user queues are empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using System.Collections;

public partial class TransferSystem
{
    #region Fields
    /// <summary>
    /// Guards InitiateTransferMarket so the per-period setup runs once; only ResetTransfermarket
    /// sets it back to false, which happens on a last day when both the main and user request
    /// queues are empty.
    /// </summary>
    private bool m_IsInitialized = false;
    /// <summary>
    /// End date of the period the stored dates describe; OnTurnStart and CheckForLastDay compare
    /// days against it, and SetUpNextPeriodDates moves it to the following period on the end day.
    /// </summary>
    public CalDate TransferPeriodEndDay { get; private set; }
    /// <summary>
    /// Start date of the period TransferPeriodHelper returned; on this day outside the open market
    /// the lendable kicker check runs, and one month before it the user's lent-kicker notices are
    /// posted.
    /// </summary>
    private CalDate LendableDay;
    /// <summary>
    /// Always set to the same start date as LendableDay; on this day OnTurnStart runs the future
    /// contract and transferability checks.
    /// </summary>
    private CalDate TransferabilityDay;

    /// <summary>
    /// Kicker IDs open for transfer, one list per position; the constructor adds a key for every
    /// position except None, InitiateTransferMarket clears them each period, and
    /// PrepareSystemForRequestFulfillment sorts each by ascending strength.
    /// </summary>
    public Dictionary<Kicker.NewPositions, List<int>> TransferrableKickerIDs = new Dictionary<Kicker.NewPositions, List<int>>();

    /// <summary>
    /// Kicker objects for the same IDs, rebuilt from TransferrableKickerIDs after sorting so index
    /// i in both lists names the same kicker; RemoveKickerFromTransferrableList depends on that
    /// matching order.
    /// </summary>
    public Dictionary<Kicker.NewPositions, List<Kicker>> TransferrableKickers = new Dictionary<Kicker.NewPositions, List<Kicker>>();


    /// <summary>
    /// Requests of the period; shuffled in place and copied into the CoreData request queue when a
    /// period is prepared, and searched in list order by GetRequestingClubForKicker.
    /// </summary>
    public List<TransferRequest> TransferRequests = new List<TransferRequest>();

    /// <summary>
    /// Only its emptiness is read here: on the last day the market resets only when it and the
    /// CoreData request queue are both empty.
    /// </summary>
    public Queue<UserTransferRequest> UserRequestQueue = new Queue<UserTransferRequest>();

    /// <summary>
    /// Handed to ContractHandler at the start of every turn, before any date checks.
    /// </summary>
    public List<int> FailedNegotiationKickers = new List<int>();

    /// <summary>
    /// Maps a club ID to a list of IDs; filled from ContractHandler for the next LendableDay when a
    /// period ends, and filled again on LendableDay if it is still empty.
    /// </summary>
    public Dictionary<int, List<int>> LeasedKickersReturningToTheirClubs = new Dictionary<int, List<int>>();



    #endregion
    // debugging
    public int GeneratedKickers = 0;
    /// <summary>
    /// Debug counters; together with GeneratedKickers they are logged and set back to 0 in
    /// ResetTransfermarket.
    /// </summary>
    public int SolvedRequestsThroughTransfermarket = 0;
    public int SolvedOnHoldRequests = 0;
    public List<Kicker> CurrentDayTransferredKickers = new List<Kicker>();

    #region References
    CoreData dataref = null;
    User currentUserref = null;
    public TransferContractHandler ContractHandler = null;
    TransferRequestGenerator RequestGenerator = null;
    TransferRequestSolver RequestSolver = null;
    #endregion

    #region Constructor
    /// <summary>
    /// Builds the contract handler, request generator and solver, all sharing this CoreData and
    /// this instance; the solver's daily user request limit and skip chance come from
    /// GameDesignData.
    /// </summary>
    public TransferSystem(CoreData data, User currentUser)
    {
        dataref = data;
        currentUserref = currentUser;
        ContractHandler = new TransferContractHandler(dataref, currentUserref, this);
        RequestGenerator = new TransferRequestGenerator(dataref, currentUserref, this);
        RequestSolver = new TransferRequestSolver(new TransferRequestSolverSettings(
                                                GameDesignData.TransferMarketSettings.MaximumDailyUserTransferRequests,
                                                GameDesignData.TransferMarketSettings.SkipRequestFulfillmentChance), dataref, this);

        // KickerNewPositionLength is declared further down but, as a field initializer, is already
        // set before this body runs; each index is cast to the enum, so the loop relies on the
        // enum values being the integers 0 to Length-1.
        for (int i = 0; i < KickerNewPositionLength; i++)
        {
            Kicker.NewPositions position = (Kicker.NewPositions)i;
            if (position == Kicker.NewPositions.None)
                continue;
            if (TransferrableKickerIDs.ContainsKey(position) == false)
            {
                TransferrableKickerIDs.Add(position, new List<int>());
            }
        }
    }



    #endregion
    /// <summary>
    /// Counts every enum member including None, so the loops that use it skip None themselves.
    /// </summary>
    int KickerNewPositionLength = Enum.GetValues(typeof(Kicker.NewPositions)).Length;

    #region Public TransferMarket methods

    /// <summary>
    /// Reads the user's club-offerings display option from the settings dictionary; that key must
    /// be present there.
    /// </summary>
    public bool DisplayClubOfferings()
    {
        return currentUserref.userSettings.TransferDisplayOptions[Enums.Users.Settings.TransferDisplaySettings.DisplayClubOfferings];
    }

    /// <summary>
    /// Runs SimulateTransferPeriod twice; LendableDay is read after the first run returns, so the
    /// second run starts from whatever value it holds at that point.
    /// </summary>
    public void SimulateTransferMarketSeason(CalDate startDay)
    {
        SimulateTransferPeriod(startDay);
        SimulateTransferPeriod(LendableDay);
    }

    /// <summary>
    /// Returns the club of the first request whose position matches the kicker, whose strength
    /// range contains the kicker's strength at both ends, and whose club is not ignored; null when
    /// none matches. Example: a request with min 60 and max 75 accepts strength 75 but not 76.
    /// TransferRequests is shuffled when a period is prepared, so which matching club comes first
    /// varies by period.
    /// </summary>
    public Club GetRequestingClubForKicker(Kicker kicker, List<int> ignoredClubIDs)
    {
        // ignoredClubIDs is only read for requests that already match position and strength,
        // because this test is last in the && chain.
        Func<int, bool> isIgnoredClub = delegate(int clubID)
        {
            for (int i = 0; i < ignoredClubIDs.Count; i++)
            {
                if (clubID == ignoredClubIDs[i])
                    return true;
            }
            return false;

        };


        for (int i = 0; i < TransferRequests.Count; i++)
        {
            if (TransferRequests[i].RequiredNewPosition == kicker.newPosition &&
                kicker.Strength >= TransferRequests[i].RequiredMinStrength &&
                kicker.Strength <= TransferRequests[i].RequiredMaxStrength &&
                isIgnoredClub(TransferRequests[i].FromClubID) == false)
            {
                // FromClubID is used directly as the key into dataref.Clubs.
                return dataref.Clubs[TransferRequests[i].FromClubID];
            }
        }
        return null;
    }
    #endregion

    #region Initiate and Reset
    /// <summary>
    /// set up the Kickers & Requests 
    /// and create a Dictionary for each Position
    /// </summary>
    public void OnSeasonStart(CalDate currentDay)
    {

        // fetch the closest founded Transferdates to currentDay and use EndDay to check when TransferPeriod ends
        Tuple<CalDate, CalDate> currentTransferPeriod = TransferPeriodHelper.GetCurrentTransferPeriod(currentDay);
        // Item2 is the end and Item1 the start of the period the helper gives for this day;
        // lending and transferability dates both take the start.
        TransferPeriodEndDay = currentTransferPeriod.Item2;
        LendableDay = currentTransferPeriod.Item1;
        TransferabilityDay = currentTransferPeriod.Item1;

        string debugString = "<color=yellow>TransferSystem: Dates: </color>" + Environment.NewLine;
        debugString += "<color=yellow> LendableDay: " + LendableDay.ToString("d") + "</color>" + Environment.NewLine;
        debugString += "<color=yellow> TransferabilityDay: " + TransferabilityDay.ToString("d") + "</color>" + Environment.NewLine;
        debugString += "<color=yellow> TransferPeriodStartDay: " + LendableDay.ToString("d") + "</color>" + Environment.NewLine;
        debugString += "<color=yellow> TransferPeriodEndDay is: " + TransferPeriodEndDay.ToString("d") + "</color>";

        // Sets up the market, once through the m_IsInitialized guard, before running the first
        // day's turn, so that turn already sees filled kicker lists and queues.
        InitiateTransferMarket(currentDay);

        OnTurnStart(currentDay);
    }

    /// <summary>
    /// Same date setup and market setup as OnSeasonStart for a loaded game, but OnTurnStart is not
    /// run for currentDay.
    /// </summary>
    public void OnSeasonLoad(CalDate currentDay)
    {
        // fetch the closest founded Transferdates to currentDay and use EndDay to check when TransferPeriod ends
        Tuple<CalDate, CalDate> currentTransferPeriod = TransferPeriodHelper.GetCurrentTransferPeriod(currentDay);
        TransferPeriodEndDay = currentTransferPeriod.Item2;
        LendableDay = currentTransferPeriod.Item1;
        TransferabilityDay = currentTransferPeriod.Item1;

        string debugString = "<color=yellow>TransferSystem: Dates: </color>" + Environment.NewLine;
        debugString += "<color=yellow> LendableDay: " + LendableDay.ToString("d") + "</color>" + Environment.NewLine;
        debugString += "<color=yellow> TransferabilityDay: " + TransferabilityDay.ToString("d") + "</color>" + Environment.NewLine;
        debugString += "<color=yellow> TransferPeriodStartDay: " + currentTransferPeriod.Item1.ToString("d") + "</color>" + Environment.NewLine;
        debugString += "<color=yellow> TransferPeriodEndDay is: " + TransferPeriodEndDay.ToString("d") + "</color>";

        InitiateTransferMarket(currentDay);
    }


    #endregion

    #region Daily Work
    /// <summary>
    /// Check if the necessary days are reached and perform the approriate actions
    /// </summary>
    public void OnTurnStart(CalDate currentDay)
    {
        ContractHandler.UpdateNonNegotiatingKickers(FailedNegotiationKickers);

        // one month before the lendable day, post notifications for kickers lent by the user
        if (new CalDate(currentDay.AddMonth(1), EventDefinitions.Season.None) == LendableDay)
        {
            // Posted only on the day whose date one month later equals LendableDay exactly.
            ContractHandler.AddNotificationsForLendedKickersByUser();
        }
        if (TransferPeriodHelper.IsTransferPeriodEndDate(new CalDate(currentDay.AddDays(5), EventDefinitions.Season.None)))
        {
            // Posted on the day that lies five days before a period end date.
            GameManager.Instance.InboxMgr.AddTransfermarketClosesIn5DaysNotification(currentDay);
        }

        // Open-market days go to ManageActiveTransferPeriod; all other days only watch for the
        // lending day and the period start.
        if (TransferPeriodHelper.IsTransferMarketAvailable(currentDay))
        {
            ManageActiveTransferPeriod(currentDay);
        }
        else
        {
            CheckForTransferPeriodEvents(currentDay);
        }

        // evaluate kicker contracts on first day to make transferable
        if (currentDay == TransferabilityDay)
        {
            // The date check above runs after that branch, so on a period end day it compares
            // against the TransferabilityDay SetUpNextPeriodDates has just moved forward. Future
            // contracts are checked before transferability, which is judged against the period
            // end.
            ContractHandler.CheckKickerFutureContracts(currentDay);
            ContractHandler.CheckKickerTransferrability(TransferPeriodEndDay);
        }
        return;
    }

    /// <summary>
    /// Managing TransferPeriod interactions after TransferStart date
    /// </summary>
    /// <param name="currentDay"></param>
    private void ManageActiveTransferPeriod(CalDate currentDay)
    {
        // check for each workday
        if (IsWorkDay(currentDay))
        {
            // club transferrequests
            RequestSolver.CalculateDailyRequests(new List<Kicker>(currentUserref.currentClub.Kickers));
        }

        // On the end date the remaining requests get their final pass first, then the stored dates
        // move on, so LendableDay and TransferPeriodEndDay describe the coming period. The
        // leased-kicker map and a fresh FilterKickers run then use those new dates; the logs
        // around them compare the request count before and after.
        if (TransferPeriodHelper.IsTransferPeriodEndDate(currentDay))
        {
            UnityEngine.Debug.Log("<color=yellow> TransferSystem: ITS TRANSFERPERIOD END DAY! currentDay: " + 
                                  currentDay.ToString("d") + " | transferEndDay: " + TransferPeriodEndDay.ToString("d") + "</color>");
            // solve remaning requests
            CheckForLastDay();
            // Asked for the day after the end date, so the stored dates come from whatever period
            // the helper returns for that day.
            SetUpNextPeriodDates(new CalDate(currentDay.AddDays(1), EventDefinitions.Season.None));

            UnityEngine.Debug.Log("<color=yellow> TransferSystem: Transfer End. TransferRequest Counts: " + TransferRequests.Count.ToString() + "</color>");

            // Uses the LendableDay that was just set for the coming period.
            LeasedKickersReturningToTheirClubs = ContractHandler.GetAllLeasedKickersReturningNextTransferPeriod(LendableDay);

            RequestGenerator.FilterKickers(currentDay);

            UnityEngine.Debug.Log("<color=yellow> TransferSystem: Transfer End. TransferRequest Count after New FilterKickers: " + TransferRequests.Count.ToString() + "</color>");
        }

        if (TransferPeriodHelper.IsTransferPeriodStartDate(currentDay))
        {
            // Returns at once if the period is already set up, so a start date handled in
            // CheckForTransferPeriodEvents does no second setup.
            InitiateTransferMarket(currentDay);
        }
    }
    /// <summary>
    /// Monday to Friday count as workdays. Only on these days does ManageActiveTransferPeriod pass
    /// the solver a copy of the user club's kicker list, so the solver can change that list without
    /// touching the club's own, though the kicker objects are shared.
    /// </summary>
    private static bool IsWorkDay(CalDate currentDay)
    {
        return currentDay.GetDayOfWeek() != DayOfWeek.Saturday && currentDay.GetDayOfWeek() != DayOfWeek.Sunday;
    }
    /// <summary>
    /// check for first and last day of transferPeriod
    /// </summary>
    /// <param name="currentDay"></param>
    private void CheckForTransferPeriodEvents(CalDate currentDay)
    {
        // On LendableDay outside the open market, the returning-leased map is built only if the
        // last period end left it empty, and then lendable kickers are checked.
        if (currentDay == LendableDay)
        {
            if (LeasedKickersReturningToTheirClubs.Count == 0)
            {
                LeasedKickersReturningToTheirClubs = ContractHandler.GetAllLeasedKickersReturningNextTransferPeriod(LendableDay);
            }
            ContractHandler.CheckLendableKickers();
        }
        // Check if TransferPeriod starts, call 'ending' method accordingly 
        if (TransferPeriodHelper.IsTransferPeriodStartDate(currentDay))
        {
            // purge the backlog
            if(TransferRequests.Count > 0)
            {
                // Old requests are dropped here because InitiateTransferMarket clears the kicker
                // ID lists but not TransferRequests.
                TransferRequests.Clear();
            }
            GameManager.Instance.InboxMgr.AddTransfermarketOpensNotification(currentDay);
            // Posts the opening notice before setup; setup does nothing if m_IsInitialized is
            // still true from a period that never reached ResetTransfermarket.
            InitiateTransferMarket(currentDay);
        }
    }

    #endregion

    #region Transfer Work Methods
    /// <summary>
    /// set up the transfer market for the current transfer period once
    /// </summary>
    private void InitiateTransferMarket(CalDate currentDay)
    {
        // Returns at once while a period is set up; ResetTransfermarket clears the flag.
        if(m_IsInitialized) return;

        // Calculate TransferRequestWorkday Count and use it for calculation of requests per day
        Tuple<CalDate, CalDate> currentTransferPeriod = TransferPeriodHelper.GetCurrentTransferPeriod(currentDay);
        // The number of workdays between the period's start and end becomes the divisor in
        // CalculateRequestStep.
        dataref.TransferCounts.TransferPeriodDayCount = RequestGenerator.CalculateTransferPeriodWorkdayCount(
                                                                                    currentTransferPeriod.Item1.GetDateTime(),
                                                                                    currentTransferPeriod.Item2.GetDateTime());
        StringBuilder buiglder = new StringBuilder();
        // reset the transferrablekickerids when initiating the class for a new transferperiod
        for (int i = 0; i < KickerNewPositionLength; i++)
        {
            if (i != (int)Kicker.NewPositions.None)
            {
                buiglder.Append("<color=yellow> TransferSystem: TransferrableKickerIDs Type: " + ((Kicker.NewPositions)i).ToString() +
                                " | ListCount: " + TransferrableKickerIDs[(Kicker.NewPositions)i].Count + "</color>");

                // Lists for positions other than None are emptied here; the generator refills them
                // below.
                TransferrableKickerIDs[(Kicker.NewPositions)i].Clear();

                buiglder.Append("<color=yellow> || after Clear: TransferrableKickerIDs Type: " + ((Kicker.NewPositions)i).ToString() +
                                " | ListCount: " + TransferrableKickerIDs[(Kicker.NewPositions)i].Count + "</color>" + Environment.NewLine);
            }
        }

        // Filters are computed from the countries before FilterKickers runs, and the lists are
        // prepared afterwards; m_IsInitialized is set only once all three have run.
        RequestGenerator.CalculateTransferMarketKickerFilters(dataref.Countries);
        RequestGenerator.FilterKickers(currentDay);
        PrepareSystemForRequestFulfillment();

        m_IsInitialized = true;
    }
    /// <summary>
    /// Create a list representation of the kicker Dictionary
    /// to access it easier.
    /// Shuffle the requests into the request queue
    /// </summary>
    private void PrepareSystemForRequestFulfillment()
    {
        // sorts the list per new position per strength
        SortTransferrableKickers();

        // The request total is stored before shuffling and is the amount CalculateRequestStep
        // spreads across the workdays.
        dataref.TransferCounts.FullRequestCount = TransferRequests.Count;

        ShuffleTransferRequests();

        // Fill Transferrable kickers per Position
        {
            // Rebuilt after sorting so each kicker list has the same order as its ID list.
            TransferrableKickers.Clear();
            for (int i = 0; i < KickerNewPositionLength; i++)
            {
                if(i != (int)Kicker.NewPositions.None)
                    TransferrableKickers.Add((Kicker.NewPositions)i, GetAllTransferrableKickersPerPosition((Kicker.NewPositions)i));
            }
        }
    }

    private void SortTransferrableKickers()
    {
        // Sort list by kicker strength, lowest first
        for (int i = 0; i < KickerNewPositionLength; i++)
        {
            if (TransferrableKickerIDs.ContainsKey((Kicker.NewPositions)i))
            {
                // Sorts ascending by the strength of the kicker found under each ID and replaces
                // the list with a new one; OrderBy is stable, so kickers of equal strength keep
                // their previous relative order.
                TransferrableKickerIDs[(Kicker.NewPositions)i] = TransferrableKickerIDs[(Kicker.NewPositions)i].OrderBy(x => dataref.Kickers[x].Strength).ToList();
            }
        }
    }
    private void ShuffleTransferRequests()
    {
        // Fisher-Yates from the end: each step swaps a random slot from 0 to count with slot count
        // and enqueues the element fixed there. The int Range upper bound is exclusive, so count +
        // 1 includes slot count. With three requests, slot 2 is fixed and queued, then slot 1, and
        // slot 0 after the loop. The list itself ends up shuffled too, and the queue is appended
        // to, not cleared.
        int count = TransferRequests.Count;
        

        while (count > 1)
        {
            count--;

            // cycle through requests and add them to queue for fulfillment
            TransferRequest temp;

            // Fisher-Yates shuffle algorithm 
            int rand = UnityEngine.Random.Range(0, count + 1);
            temp = TransferRequests[rand];
            TransferRequests[rand] = TransferRequests[count];
            TransferRequests[count] = temp;

            dataref.TransferRequestQueue.Enqueue(TransferRequests[count]);
        }

        // The loop stops before fixing slot 0, so that request is queued here; a single request
        // skips the loop and is queued only by this line, and an empty list queues nothing.
        if (TransferRequests.Count > 0)
        {
            dataref.TransferRequestQueue.Enqueue(TransferRequests[0]);
        }
    }
    /// <summary>
    /// Returns how many queued requests the next workday should handle and advances
    /// CurrentIterationStep. Once the step reaches TransferPeriodDayCount it returns 0; the same
    /// check means a day count of 0 with step 0 returns 0 without dividing.
    /// </summary>
    public int CalculateRequestStep()
    {
        int requestStep = 0;
        // divvy out random number of requests per iteration
        if (dataref.TransferCounts.CurrentIterationStep != dataref.TransferCounts.TransferPeriodDayCount)
        {
            // The base share uses integer division, is scaled by a random factor from 0.9 to 1.1,
            // truncated, and the previous day's shortfall is added; the new variation is base
            // minus today's step, so a short day is made up the next. Example: 100 requests over
            // 10 days gives base 10; factor 0.95 gives 9 and variation 1; next day factor 1.05
            // gives 10 + 1 = 11 and variation -1.
            requestStep = dataref.TransferCounts.FullRequestCount / dataref.TransferCounts.TransferPeriodDayCount;
            requestStep = (int)(requestStep * UnityEngine.Random.Range(0.9f, 1.1f)) + dataref.TransferCounts.PreviousDayCountVariation;
            dataref.TransferCounts.PreviousDayCountVariation = (dataref.TransferCounts.FullRequestCount / dataref.TransferCounts.TransferPeriodDayCount) - requestStep;

            // if this is the last period, fetch all remaining requests
            if(dataref.TransferCounts.CurrentIterationStep+1 == dataref.TransferCounts.TransferPeriodDayCount)
            {
                // On the final workday the whole remaining queue is taken, so rounding and
                // randomness cannot leave requests behind.
                requestStep = dataref.TransferRequestQueue.Count;
            }

            dataref.TransferCounts.CurrentIterationStep++;
        }
        return requestStep;
    }
    /// <summary>
    /// clean remaining requests, reset TransferRequest values in dataref and reset all Kickers that had their contract until end of transfertime
    /// </summary>
    private void CheckForLastDay()
    {
        
        // check if the current day is the last day
        if (TransferPeriodEndDay == GameManager.Instance.Calendar.GetCurrentDate())
        {
            // Reached only when TransferPeriodEndDay also equals the calendar's current date, not
            // just the day passed to ManageActiveTransferPeriod.
            UnityEngine.Debug.Log("<color=yellow> TransferSystem: Last Day of TransferPeriod </color>");
            // last day, fulfill all remaining requests
            for (int i = 0, remainingRequests = dataref.TransferRequestQueue.Count; i < remainingRequests; i++)
            {
                // The count is read before the loop, so each request already queued is tried
                // exactly once: solved ones leave the queue, failed ones move to the back, and the
                // failures end up in their original order.
                if (RequestSolver.SolveTransferRequestBinarySearch(dataref.TransferRequestQueue.Peek()))
                {
                    dataref.TransferRequestQueue.Dequeue();
                }
                else
                {
                    dataref.TransferRequestQueue.Enqueue(dataref.TransferRequestQueue.Dequeue());
                }
            }

            // on hold
            for (int i = 0, remainingRequests = dataref.OnHoldTransferRequestQueue.Count; i < remainingRequests; i++)
            {
                // The same single pass for the on-hold queue; requests still failing here stay in
                // it.
                if (RequestSolver.SolveTransferRequestBinarySearch(dataref.OnHoldTransferRequestQueue.Peek()))
                {
                    dataref.OnHoldTransferRequestQueue.Dequeue();
                }
                else
                {
                    dataref.OnHoldTransferRequestQueue.Enqueue(dataref.OnHoldTransferRequestQueue.Dequeue());
                }
            }

            // if both backlog lists are empty, delete expiring Contracts and reset the transfer market
            if (UserRequestQueue.Count == 0 && dataref.TransferRequestQueue.Count == 0)
            {
                // remove all kickers with expiring contracts at End of TransferPeriod
                ContractHandler.RemoveExpiringContractKickersAtTransferPeriodEnd(TransferPeriodEndDay);

                // Leftover on-hold requests do not block the reset; only the user queue and the
                // main queue are checked.
                ResetTransfermarket();
            }

            UnityEngine.Debug.Log("<color=yellow> TransferSystem: OnHoldRequestQueue Count: (should be 0): " + dataref.OnHoldTransferRequestQueue.Count + "</color>");

            // for testing, release every 1000th kicker from its club to enlarge the list of clubless kickers
            if (SettingsService.Instance.GenerateClublessKickersAfterFirstTransferPeriod)
            {
                // Starts at index 1 and releases indices divisible by 1000 (1000, 2000, ...), so
                // index 0 is never released. Each one leaves its club's professional squad, and
                // its current contract is marked expired with no expiring reason.
                for (int i = 1; i < dataref.Kickers.Count; i++)
                {
                    if (i % 1000 == 0)
                    {
                        dataref.Kickers[i].CurrentClub.RemoveKicker(dataref.Kickers[i], Club.SquadType.Professional);
                        dataref.Kickers[i].GetCurrentContract().ExpiringType = KickerContract.ExpiringReason.None;
                        dataref.Kickers[i].GetCurrentContract().IsExpired = true;
                    }
                }
                UnityEngine.Debug.Log("<color=red>TransferSystem: GENERATED CLUBLESS KICKERS FOR TESTING </color>");
            }

            // Sent on every last day, whether or not the market was reset.
            GameManager.Instance.InboxMgr.AddTransfermarketClosedNotification();
        }
    }
    /// <summary>
    /// resets the system after a complete TransferPeriod
    /// </summary>
    private void ResetTransfermarket()
    {
        // Zeroes the CoreData transfer counters and debug counters and clears TransferRequests,
        // but leaves both CoreData queues and the per-position kicker lists; those lists are
        // cleared by the next InitiateTransferMarket.
        UnityEngine.Debug.Log("<color=red> TransferSystem: in ResetTransfermarket </color>");

        UnityEngine.Debug.Log("<color=yellow> TransferSystem: Generated Kickers: " + GeneratedKickers + "</color>");
        UnityEngine.Debug.Log("<color=yellow> TransferSystem: Solved Requests Through Existing Kickers: " + SolvedRequestsThroughTransfermarket + "</color>");
        UnityEngine.Debug.Log("<color=yellow> TransferSystem: Overall Solved Requests with OnHold: " + SolvedOnHoldRequests + "</color>");
        UnityEngine.Debug.Log("<color=yellow> TransferSystem: OnHold Queue Count: " + dataref.OnHoldTransferRequestQueue.Count + "</color>");
        
        // reset transferrequests for visuals
        TransferRequests.Clear();

        // reset counter to use in negotiation randomness
        dataref.TransferCounts.CurrentIterationStep = 0;

        dataref.TransferCounts.FullRequestCount = 0;

        // TransferPeriodWorkday count
        dataref.TransferCounts.TransferPeriodDayCount = 0;

        // debug
        GeneratedKickers = 0;
        SolvedRequestsThroughTransfermarket = 0;
        SolvedOnHoldRequests = 0;

        dataref.TransferCounts.PreviousDayCountVariation = 0;

        // Lets InitiateTransferMarket run again at the next period start.
        m_IsInitialized = false;

        UnityEngine.Debug.Log("<color=yellow> TransferPeriodDayCount: " + dataref.TransferCounts.TransferPeriodDayCount + " | CurrentIterationStep: " + dataref.TransferCounts.CurrentIterationStep + "</color>");

    }
    /// <summary>
    /// get new period dates and set them
    /// </summary>
    /// <param name="currentDay"></param>
    private void SetUpNextPeriodDates(CalDate currentDay)
    {
        // All three dates come from the period the helper returns for the given day, with lending
        // and transferability both set to its start.
        Tuple<CalDate, CalDate> currentTransferPeriod = TransferPeriodHelper.GetCurrentTransferPeriod(currentDay);
        LendableDay = currentTransferPeriod.Item1;
        TransferabilityDay = currentTransferPeriod.Item1;
        TransferPeriodEndDay = currentTransferPeriod.Item2;

        UnityEngine.Debug.Log("<color=yellow> TransferSystem: NEW TRANSFER PERIOD END DAY: " + TransferPeriodEndDay.ToString("d") + "</color>");
        UnityEngine.Debug.Log("<color=yellow> TransferSystem: TransferPeriodEndDay is: " + TransferPeriodEndDay.ToString("d") + "</color>");
    }
    #endregion

    #region Kicker Helpers
    /// <summary>
    /// Remove the kicker in case a club signed it
    /// </summary>
    /// <param name="kicker"></param>
    public void RemoveKickerFromTransferrableList(Kicker kicker)
    {
        // Finds the ID's index in its position list and removes that same index from
        // TransferrableKickers, relying on both lists having matching order. Stops after the first
        // match; nothing happens if the ID is absent.
        if (TransferrableKickerIDs[kicker.newPosition].Count > 0)
        {
            for (int i = 0; i < TransferrableKickerIDs[kicker.newPosition].Count; i++)
            {
                if (TransferrableKickerIDs[kicker.newPosition][i] == kicker.ID)
                {
                    TransferrableKickerIDs[kicker.newPosition].RemoveAt(i);
                    TransferrableKickers[kicker.newPosition].RemoveAt(i);
                    return;
                }
            }
        }
    }

    public List<Kicker> GetCurrentTransferPeriodKickerList()
    {
        // Concatenates every position except None. It uses the cached kicker list where one exists
        // and otherwise builds one from the IDs, for example before any period has been prepared.
        // Returns a new list holding the same kicker objects.
        List<Kicker> allKickers = new List<Kicker>();
        for (int i = 0; i < KickerNewPositionLength; i++)
        {
            if (i != (int)Kicker.NewPositions.None)
            {
                if (TransferrableKickers.ContainsKey((Kicker.NewPositions)i))
                {
                    allKickers.AddRange(TransferrableKickers[(Kicker.NewPositions)i]);
                }
                else
                {
                    allKickers.AddRange(GetAllTransferrableKickersPerPosition((Kicker.NewPositions)i));
                }
            }
        }
        return allKickers;
    }


    /// <summary>
    /// get a List representation of the transferrable kickers of a position
    /// </summary>
    /// <param name="targetPosition"></param>
    /// <returns></returns>
    public List<Kicker> GetAllTransferrableKickersPerPosition(Kicker.NewPositions targetPosition)
    {
        // The position must have a key, and None has none, so passing it throws; the result keeps
        // the ID list's order, which is ascending strength once the lists are sorted.
        List<int> ids = TransferrableKickerIDs[targetPosition];
        List<Kicker> kickers = new List<Kicker>();

        for (int i = 0; i < ids.Count; i++)
        {
            kickers.Add(dataref.Kickers[ids[i]]);
        }
        return kickers;
    }

    public int GenerateRandomContractDuration(Kicker.TransferOption option, int remainingDuration = -1)
    {
        // For a purchase, 6 times a random integer from 1 to 6 (upper bound exclusive), so one of
        // 6, 12, ..., 36. Otherwise whole blocks of 6 are cut from remainingDuration: with 30,
        // Range(1, 5) gives 1 to 4, so the result is 24, 18, 12 or 6. Non-purchase callers must
        // pass remainingDuration, since the default -1 is used unchanged.
        if (option == Kicker.TransferOption.Purchase)
        {
            return 6 * UnityEngine.Random.Range(1, 7);
        }
        else
        {
            return remainingDuration - (UnityEngine.Random.Range(1, (remainingDuration / 6)) * 6);
        }
    }


    /// <summary>
    /// Read access to TransferabilityDay, which only this class sets.
    /// </summary>
    public CalDate GetTransferrabilityDay()
    {
        return TransferabilityDay;
    }
    #endregion

    #region Debug

    /// <summary>
    /// Per-club counters for one transfer period, all defaulting to 0; GetDataString prints them
    /// one per line in an order that differs from the field order.
    /// </summary>
    public class DebugClubData
    {
        public int ClubSquadSizeBeforeTP;
        public int ClubSquadSizeAfterLentLeft;
        public int ClubSquadSizeTFDayOne;
        public int ClubSquadSizeAfterTP;

        public int KickerContractRunOutCount;
        public int KickerTooOldCount;
        public int KickerUnfittingStrength;
        public int KickerObsoletePosition;
        public int FoundKickerOnTF;
        public int GeneratedKicker;
        public int GeneratedRequests;
        public int RemovedExpiringKickersAtTFEnd;
        public int KickerTakenFromClub;

        public DebugClubData(
            int squadSizeBTP = 0, 
            int squadSizeLentLeft = 0, 
            int clubSquadSizeTFDayOne = 0, 
            int squadSizeATP = 0, 
            int kRunOut = 0,
            int kTooOld = 0,
            int kStrength = 0,
            int kPos = 0,
            int foundKicker = 0,
            int generatedKicker = 0,
            int requestCount = 0,
            int removedKickersAtTFEnd = 0,
            int kickerTaken = 0)
        {

            ClubSquadSizeBeforeTP = squadSizeBTP;
            ClubSquadSizeAfterLentLeft = squadSizeLentLeft;
            ClubSquadSizeTFDayOne = clubSquadSizeTFDayOne;
            ClubSquadSizeAfterTP = squadSizeATP;

            KickerContractRunOutCount = kRunOut;
            KickerTooOldCount = kTooOld;
            KickerUnfittingStrength = kStrength;
            KickerObsoletePosition = kPos;

            KickerTakenFromClub = kickerTaken;
            FoundKickerOnTF = foundKicker;

            GeneratedKicker = generatedKicker;
            GeneratedRequests = requestCount;
            RemovedExpiringKickersAtTFEnd = removedKickersAtTFEnd;
        }
        public string GetDataString()
        {
            // Each counter is printed after its label and ends with "\n", so the result is one
            // line per counter.
            string output = "" +
                " Club Squad Size Before Period: " + ClubSquadSizeBeforeTP + " \n" +
                "Kicker Contracts that will run out: " + KickerContractRunOutCount + " \n" +
                " Club Squad Size after Lent Kickers left: " + ClubSquadSizeAfterLentLeft + " \n" +
                " Club Squad Size after TP DayOne (3.01 / 3.07): " + ClubSquadSizeTFDayOne + " \n" +
                " Kicker that were too old for Club: " + KickerTooOldCount + " \n" +
                " Kicker Strength defficiency for Club: " + KickerUnfittingStrength + " \n" +
                " Kicker Position Obsolete for Club: " + KickerObsoletePosition + " \n" +
                " Generated Request count for Club: " + GeneratedRequests + " \n" +
                " Kicker taken from Club through TFM: " + KickerTakenFromClub + " \n" +
                " Kicker found for Club on TransferMarket: " + FoundKickerOnTF + " \n" +
                " Kicker generated for Club: " + GeneratedKicker + " \n" +
                " Expiring Kickers removed at TFP End: " + RemovedExpiringKickersAtTFEnd + " \n" +
                " Club size after TFMP: " + ClubSquadSizeAfterTP + " \n";
                
            return output;
        }
    }
    #endregion
}
