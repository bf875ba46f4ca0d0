/*
 * Tracks the current user's club money season by season, records each change as a Booking saved to
 * the database, and runs standing orders (recurring gains and costs) on a weekly or monthly
 * schedule. SetDataRef must run first: it wires in the calendar, the counts, the shared
 * standing-order dictionary and fresh credit and overdraft systems. The season and turn events
 * then drive statements, daily interest accumulation and quarterly TV payouts. Money moves through
 * UpdateBalance, which changes the Balance stored in the DataRef entry for counts.Seasons, updates
 * the overdraft state and writes a Booking. CheckPurchaseWithPopUp sorts a price into a funding
 * case and lets the nested FinancePopUpControl run or offer the purchase.
 */
using MoonSharp.Interpreter;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[MoonSharpUserData]
public class FinanceManager : MonoBehaviour
{
    #region Fields
    private long TeamValue;

    private Inbox.TVMoneyContainer TVMoney;

    /// <summary>
    /// Used by CheckTVProfits; Start and InitializeTVMoneyHandler each replace it with a new
    /// instance.
    /// </summary>
    private TVMoneyHandler _tvMoneyHandler;

    /// <summary>
    /// Bookings read from the Booking table, grouped by type. It stays null until
    /// LoadAccountStatmentsFromDatabase has run.
    /// </summary>
    private Dictionary<BookingType, List<Booking>> _accountStatementsCache;

    /// <summary>
    /// Standing orders per booking type, keyed by order ID. This is the same dictionary object as
    /// the CoreData.StandingOrders passed to SetDataRef, so edits here show up there too. Most
    /// members index the inner dictionary for a type without checking it, so each type they reach
    /// needs an entry.
    /// </summary>
    private Dictionary<BookingType, Dictionary<int, StandingOrder>> _standingOrders;

    /// <summary>
    /// Supplies the seed capital and the settings the credit and overdraft systems are initialized
    /// with.
    /// </summary>
    private Difficulty selectedDifficulty;

    /// <summary>
    /// Both are recreated on every SetDataRef call and initialized against the current season's
    /// FinancesData in SetDataReferences.
    /// </summary>
    private DispoSystem dispoSystem;
    private CreditSystem creditSystem;

    /// <summary>
    /// Seasons selects the DataRef entry that every balance property reads and writes; the counts
    /// also hand out booking IDs.
    /// </summary>
    private Counts counts;

    private CalendarManager calendar;

    /// <summary>
    /// Profitable seasons minus unprofitable ones, from CalculateProfitYears; it is passed to the
    /// overdraft system at season start.
    /// </summary>
    private int profitableYearsDelta;

    /// <summary>
    /// Salary type used for the running month's payments. A type the user picks mid-month is
    /// adopted only at month end in SalaryType.
    /// </summary>
    private CoreSystem.SalaryTypes lastSalaryType;
    #endregion

    #region Getter/Setter
    /// <summary>
    /// Season index to FinancesData for the current user's club, fetched from GameManager on every
    /// access.
    /// </summary>
    public Dictionary<int, FinancesData> DataRef
    {
        get { return GameManager.Instance.GetClubOfCurrentUser().FinanceData; }
    }

    public TVMoneyHandler TVMoneyHandler
    {
        get { return _tvMoneyHandler; }
    }

    /// <summary>
    /// These properties read and write only the entry for counts.Seasons. If that entry is missing,
    /// the dictionary indexer throws KeyNotFoundException; SetDataReferences adds it.
    /// </summary>
    public decimal InitialBalance
    {
        get { return DataRef[counts.Seasons].InitialBalance; }
        private set { DataRef[counts.Seasons].InitialBalance = value; }
    }

    public decimal Balance
    {
        get { return DataRef[counts.Seasons].Balance; }
        private set { DataRef[counts.Seasons].Balance = value; }
    }

    /// <summary>
    /// Daily interest piles up here through SumUpOverdraftInterest and SumUpCreditInterest.
    /// MonthlyStatement and WeeklyStatement book each sum as a cost and reset it to zero.
    /// </summary>
    private decimal summedOverdraftInterest
    {
        get { return DataRef[counts.Seasons].SummedOverDraftInterest; }
        set { DataRef[counts.Seasons].SummedOverDraftInterest = value; }
    }
    private decimal summedCreditInterest
    {
        get { return DataRef[counts.Seasons].SummedCreditInterest; }
        set { DataRef[counts.Seasons].SummedCreditInterest = value; }
    }

    /// <summary>
    /// Gain adds to the balance and stores a positive booking; Cost subtracts and stores a negative
    /// one. None makes UpdateBalance throw.
    /// </summary>
    public enum BookingManner
    {
        None,
        Gain,
        Cost
    };

    /// <summary>
    /// Loops elsewhere cast the integers 0 to count−1 to this enum, so the values must stay
    /// consecutive from 0. None (0) is skipped by those loops.
    /// </summary>
    public enum BookingType
    {
        None,
        SalariesStaff,
        Merchandising,
        CreditTake,
        CreditPayback,
        SalariesKicker,
        Stadium,
        Sponsors,
        SpectatorRevenue,
        Club,
        Organisation,
        KickerTransfers,
        Penalties,
        Premiums,
        Other,
        Cheat
    };

    /// <summary>
    /// Both are set in Start from BookingType. Until then they are 0, and the statement and list
    /// loops run no iterations.
    /// </summary>
    public int BookingTypeEnumCount { get; private set; }
    public int StandingOrderTypeEnumCount { get; private set; }

    /// <summary>
    /// Outcomes of CheckPurchaseWithPopUp, in the order it tests them: own money, then credit, then
    /// overdraft, then a purchase beyond the overdraft.
    /// </summary>
    public enum Purchase
    {
        None,
        Possible,
        WithCredit,
        WithOverdraft,
        ViolateOverdraft
    }
    #endregion


    #region FinanceManager
    /// <summary>
    /// Builds the purchase action for one CheckPurchaseWithPopUp call and attaches it to the
    /// warning dialog that fits the funding case. Only one of its public methods is called per
    /// instance.
    /// </summary>
    private class FinancePopUpControl
    {
        private PopUpManager PMgr;
        private FinanceManager finMan;

        private WarningViewData possible;
        private WarningViewData violateOverdraft;
        private WarningViewData withCredit;
        private WarningViewData withOverdraft;

        private Action BuyAction;

        private decimal Price;

        private PopUpManager.DisplayOption displayOption;
        private PopUpManager.CallOrder callOrder;

        public FinancePopUpControl(PopUpManager.DisplayOption option, PopUpManager.CallOrder order, FinancesPurchaseCheckData data, FinanceManager parent)
        {
            PMgr = GUIManager.Instance.PopUpMgr ?? PMgr.CreateObjectAndAddComponent<PopUpManager>("PopupManager", parent.gameObject);

            // With data null, all four dialogs stay null, Price is 0 and BuyAction is never set,
            // so every public method below does nothing.
            possible = data?.Data[Purchase.Possible];
            violateOverdraft = data?.Data[Purchase.ViolateOverdraft];
            withCredit = data?.Data[Purchase.WithCredit];
            withOverdraft = data?.Data[Purchase.WithOverdraft];


            finMan = parent;
            Price = data?.Price ?? 0;
            displayOption = option;
            callOrder = order;
            if (data == null)
            {
                return;
            }
            // The lambdas read the calendar when they run, so the booking date is the date of
            // acceptance, not of construction.
            if (data.specialRequestType == FinancesPurchaseCheckData.SpecialRequestType.DeleteStandingOrder)
            {
                BuyAction = () =>
                {
                    finMan.DeleteStandingOrder(data.orderType, data.StandingOrderID, finMan.calendar.GetCurrentDate(), data.Price, data.bookMonthlyDifference);
                };
            }
            else if (data.specialRequestType == FinancesPurchaseCheckData.SpecialRequestType.BuyMultipleAndCreateOrders)
            {
                // Starts from an empty delegate so the += calls below build one multicast chain.
                // Each lambda captures its own copy of the index, because the loop variable itself
                // would be shared by all of them.
                BuyAction = () => { };

                for (int i = 0; i < data.multipleEntries.Count; i++)
                {
                    int index = i;
                    BuyAction += () =>
                    {
                        finMan.ExecuteCost(data.multipleEntries[index].Title, (decimal)data.multipleEntries[index].Value, data.multipleEntries[index].Type, finMan.calendar.GetCurrentDate().GetTimeStamp());
                    };

                    // Every flagged entry creates a standing order from the same shared data
                    // fields (title, salary, type, ID). Since CreateStandingOrder replaces an
                    // existing ID, several flagged entries leave a single order behind.
                    if (data.multipleEntries[index].AddStandingOrder)
                    {
                        BuyAction += () =>
                        {
                            finMan.CreateStandingOrder(finMan.calendar.GetCurrentDate().GetTimeStamp(), data.EndDate.GetTimeStamp(), data.StandingOrderTitle, data.Salary, data.orderType, data.StandingOrderBookingManner, data.StandingOrderID);
                        };
                    }
                }
            }
            else
            {
                // Default case: one cost booking with the data's title, price and booking type.
                BuyAction = () =>
                {
                    finMan.ExecuteCost(data.AccountStatementTitle, data.Price, data.AccountStatementType, finMan.calendar.GetCurrentDate().GetTimeStamp());
                };
            }

        }

        /// <summary>
        /// Shows no dialog. The purchase is chained in front of the existing accept handler and the
        /// chain runs at once.
        /// </summary>
        public void Possible()
        {
            if (possible != null)
            {
                possible.accept = BuyAction + possible.accept;
                possible.accept();
            }
        }

        public void WithCredit()
        {
            decimal CreditValue;
            if (withCredit != null)
            {
                // The credit equals the shortfall at the moment the dialog is built. For example,
                // Price 800,000 and Balance 300,000 give a credit of 500,000, and that figure
                // replaces "XXX" in the text.
                CreditValue = Price - finMan.Balance;
                Action TakeCredit = () =>
                {
                    finMan.TakeCredit(CreditValue, finMan.calendar.GetCurrentDate());
                };
                withCredit.text = withCredit.text.Replace("XXX", GUIUtilities.ConvertDecimalToString(Price - finMan.Balance));
                // The credit is booked first, so the balance already covers the price when
                // BuyAction debits it; the caller's accept handler runs last.
                withCredit.accept = TakeCredit + BuyAction + withCredit.accept;
                PMgr.SpawnWarningWindowDecision(withCredit, displayOption, callOrder);
            }
        }

        public void WithOverdraft()
        {
            if (withOverdraft != null)
            {
                // "XXX" becomes the balance after the purchase (Balance − Price), and the allowed
                // overdraft is appended at the end of the text.
                withOverdraft.accept = BuyAction + withOverdraft.accept;
                withOverdraft.text = withOverdraft.text.Replace("XXX", GUIUtilities.ConvertDecimalToString(finMan.Balance - Price));
                withOverdraft.text += GUIUtilities.ConvertDecimalToString(finMan.dispoSystem.AllowedDispo);
                PMgr.SpawnWarningWindowDecision(withOverdraft, displayOption, callOrder);
            }
        }

        public void ViolateOverdraft()
        {
            if (violateOverdraft != null)
            {
                violateOverdraft.accept = BuyAction + violateOverdraft.accept;
                violateOverdraft.text = violateOverdraft.text.Replace("XXX", GUIUtilities.ConvertDecimalToString(finMan.Balance - Price));
                violateOverdraft.text = violateOverdraft.text.Replace("YYY", GUIUtilities.ConvertDecimalToString(finMan.dispoSystem.AllowedDispo));
                // Appends twice the overdraft rate, followed by " %".
                violateOverdraft.text += (finMan.dispoSystem.Rate * 2).ToString() + " %";
                PMgr.SpawnWarningWindowDecision(violateOverdraft, displayOption, callOrder);
            }
        }
    }

    #region Awake,Start
    private void Awake()
    {
    }

    /// <summary>
    /// Initializes the TV handler and the enum counts the loops depend on, then copies the user's
    /// salary type and currency into userSettings and sets the UI culture from the currency.
    /// </summary>
    public void Start()
    {
        _tvMoneyHandler = new TVMoneyHandler();
        // Standing orders are keyed by BookingType too, so both counts come from the same enum.
        BookingTypeEnumCount = Enum.GetValues(typeof(BookingType)).Length;
        StandingOrderTypeEnumCount = Enum.GetValues(typeof(BookingType)).Length;

        GameManager.Instance.GetCurrentUser().userSettings.weeklySalary = GameManager.Instance.GetCurrentUser().weeklySalary;
        GameManager.Instance.GetCurrentUser().userSettings.lastSalaryType = GameManager.Instance.GetCurrentUser().lastSalaryType;
        lastSalaryType = GameManager.Instance.GetCurrentUser().userSettings.lastSalaryType;
        GameManager.Instance.GetCurrentUser().userSettings.lastCurrency = GameManager.Instance.GetCurrentUser().lastCurrency;

        GUIUtilities.ChangeCulture(GameManager.Instance.GetCurrentUser().userSettings.lastCurrency + 1);
    }
    #endregion

    #region Getter
    /// <summary>
    /// Combined daily interest of the credit and the overdraft.
    /// </summary>
    public decimal GetDailyInterest()
    {
        return creditSystem.CalculateDailyInterest() + dispoSystem.CalculateDailyInterest();
    }
    public decimal GetCreditRate()
    {
        return creditSystem.Rate;
    }

    public decimal GetDispoRate()
    {
        return dispoSystem.Rate;
    }




    public decimal GetCurrentCredit()
    {
        return creditSystem.Amount;
    }

    public decimal GetCreditLimit()
    {
        return creditSystem.Limit;
    }

    public decimal GetPossibleCredit()
    {
        return creditSystem.Possible;
    }

    public decimal GetDailyDispoInterest()
    {
        return dispoSystem.CalculateDailyInterest();
    }

    public decimal GetDailyCreditInterest()
    {
        return creditSystem.CalculateDailyInterest();
    }

    public Dictionary<BookingType, List<Booking>> GetCachedAccountStatements()
    {
        return _accountStatementsCache;
    }

    /// <summary>
    /// Flattens the cache in enum order, and within a type in load order; types without bookings
    /// are skipped. The cache must have been loaded first, since the field is null before that.
    /// </summary>
    public List<Booking> GetAllCachedAccountStatments()
    {
        List<Booking> accountStatement = new List<Booking>();

        for (int i = 0; i < Enum.GetValues(typeof(BookingType)).Length; i++)
        {
            if (_accountStatementsCache.ContainsKey((BookingType)i))
            {
                for (int j = 0; j < _accountStatementsCache[(BookingType)i].Count; j++)
                {
                    accountStatement.Add(_accountStatementsCache[(BookingType)i][j]);
                }
            }
        }
        return accountStatement;
    }

    #endregion





    #region Database Handling
    /// <summary>
    /// Coroutine that reloads the booking cache. With a non-empty season ID list it fetches only
    /// rows whose SeasonID is in the list; otherwise it fetches the whole table.
    /// </summary>
    public System.Collections.IEnumerator LoadAccountStatmentsFromDatabase(List<object> seasonIDList = null)
    {
        DBDataResultSet result = new DBDataResultSet(typeof(Booking));
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();
        if (seasonIDList != null && seasonIDList.Count > 0)
        {
            yield return this.StartCoroutine<int>(GameManager.Instance.Database.GetTableRows(result, "Booking", "SeasonID", seasonIDList)).coroutine;
        }
        else
        {
            yield return this.StartCoroutine<int>(GameManager.Instance.Database.GetAllTableRows(result, "Booking")).coroutine;
        }
        if (result == null)
        {
            Debug.Log("FinanceManager: Error: Loading booking statments from database failed! Result set is empty!");
        }
        // Rebuilt from scratch: bookings loaded by an earlier call are dropped, not merged.
        if (_accountStatementsCache != null)
        {
            _accountStatementsCache.Clear();
        }
        else
        {
            _accountStatementsCache = new Dictionary<BookingType, List<Booking>>();
        }
        // Groups the rows by their Type, creating a list the first time a type appears.
        foreach (Booking newBooking in result.GetResultObjectList())
        {
            if (!_accountStatementsCache.ContainsKey(newBooking.Type))
            {
                _accountStatementsCache.Add(newBooking.Type, new List<Booking>());
            }
            _accountStatementsCache[newBooking.Type].Add(newBooking);
        }

        // The logged count is the number of booking types present, not the number of bookings.
        Debug.Log(sWatch.EndStopwatch("FinanceManager: Getting bank account rows from booking table completed! Entries loaded: " + _accountStatementsCache.Count + " Time to complete sql request: "));
        yield return null;
    }
    #endregion

    /// <summary>
    /// Call order matters: the references must be set before SetDataReferences reads counts and
    /// difficulty, and the systems must exist before it initializes them. Kicker orders are added
    /// last, into the shared standing-order dictionary.
    /// </summary>
    public void SetDataRef(CalendarManager calendarManager, CoreData data, Difficulty difficulty)
    {
        calendar = calendarManager;
        counts = data.Counts;
        _standingOrders = data.StandingOrders;
        selectedDifficulty = difficulty;
        creditSystem = new CreditSystem();
        dispoSystem = new DispoSystem();
        SetDataReferences();
        AddUserKickersToStandingOrders();
    }

    private void AddUserKickersToStandingOrders()
    {
        foreach (Kicker kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
        {
            if (kicker.GetCurrentContract() != null)
            {
                // Registers each contracted kicker as a monthly SalariesKicker cost keyed by the
                // kicker's ID. A contract salary of 120,000 becomes 10,000 per month. Running this
                // again replaces the orders instead of duplicating them.
                this.CreateStandingOrder(kicker.GetCurrentContract().StartDate.GetTimeStamp(),
                                         kicker.GetCurrentContract().GetEndDate().GetTimeStamp(),
                                         new LocalizableWordWithParameter("Salary", LocalizableWordWithParameter.ParamInterpretation.KickerID, kicker.ID, LocalizableWordWithParameter.ParamLocation.InFront),
                                         kicker.GetCurrentContract().Salary / 12,
                                         BookingType.SalariesKicker,
                                         BookingManner.Cost,
                                         kicker.ID);
            }
        }
    }

    #region Setting up data                                                         // BALANCE WRITE
    /// <summary>
    /// Makes sure the current season has a FinancesData entry, carries the previous season's values
    /// into it from season 1 onward, then initializes credit and overdraft against that entry. It
    /// runs from both SetDataRef and OnSeasonStart.
    /// </summary>
    private void SetDataReferences()
    {
        if (!DataRef.ContainsKey(counts.Seasons))
        {
            DataRef.Add(counts.Seasons, new FinancesData(GameManager.Instance.GetClubOfCurrentUser().ID, counts.Seasons));
        }

        if (counts.Seasons > 0)
        {
            CopyLastSeasonsEndValuesToNewSeasonBeginning();
        }
        creditSystem.Initialize(selectedDifficulty, DataRef[counts.Seasons]);
        dispoSystem.Initialize(selectedDifficulty, DataRef[counts.Seasons]);
    }

    private void CopyLastSeasonsEndValuesToNewSeasonBeginning()
    {
        // Skipped while a save game is loading. Otherwise each value is added onto what the new
        // entry already holds, so every call adds the previous season's values again.
        if (!SettingsService.Instance.IsSaveGameLoading)
        {
            // If the new entry starts at 0 and last season closed at 2,000,000, Balance becomes
            // 2,000,000, and InitialBalance is set to that value at the end.
            Balance += DataRef[counts.Seasons - 1].Balance;
            summedOverdraftInterest += DataRef[counts.Seasons - 1].SummedOverDraftInterest;

            DataRef[counts.Seasons].CreditAmount += DataRef[counts.Seasons - 1].CreditAmount;
            DataRef[counts.Seasons].CreditLimit += DataRef[counts.Seasons - 1].CreditLimit;
            DataRef[counts.Seasons].CreditPossible += DataRef[counts.Seasons - 1].CreditPossible;

            DataRef[counts.Seasons].DispoCurrent += DataRef[counts.Seasons - 1].DispoCurrent;
            DataRef[counts.Seasons].DispoAllowed += DataRef[counts.Seasons - 1].DispoAllowed;

            // Days until bankruptcy are added up, but the imminent flag is copied over.
            DataRef[counts.Seasons].DaysUntilBankruptcy += DataRef[counts.Seasons - 1].DaysUntilBankruptcy;
            DataRef[counts.Seasons].BankruptcyImminent = DataRef[counts.Seasons - 1].BankruptcyImminent;

            DataRef[counts.Seasons].InitialBalance = Balance;
        }
    }

    /// <summary>
    /// Books the difficulty's seed capital as a gain of type Other. It is called for season 0 from
    /// OnSeasonStart.
    /// </summary>
    public void SetGameStartBalance()                                                                                       // BALANCE UPDATE
    {
        LocalizableWordWithParameter Title = new LocalizableWordWithParameter("SeedCapital");

        GameManager.Instance.Finances.ExecuteGain(Title, selectedDifficulty.GetSeedCapital(), BookingType.Other, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
        // Set after the booking, so season 0's initial balance already contains the seed capital.
        DataRef[counts.Seasons].InitialBalance = Balance;
    }

    #endregion

    #region Public Finance Functions

    /// <summary>
    /// Costs are passed as positive amounts and booked with a negative sign. A negative Value
    /// throws; zero is allowed and still writes a booking. The method either returns true or
    /// throws.
    /// </summary>
    public bool ExecuteCost(LocalizableWordWithParameter Title, decimal Value, BookingType type, long dateTimeStamp)
    {
        if (Value >= 0)
        {
            return UpdateBalance(Title, Value, type, dateTimeStamp, BookingManner.Cost);
        }
        else throw new Exception("FinanceManager: A Sale with negative Value was initiated. This is wrong usage. Costs are also Positive, the Method DebitFromBalance subtracts Value from Balance.");
    }

    public bool ExecuteGain(LocalizableWordWithParameter Title, decimal Value, BookingType type, long dateTimeStamp)
    {
        if (Value >= 0)
        {
            return UpdateBalance(Title, Value, type, dateTimeStamp, BookingManner.Gain);
        }
        else throw new Exception("FinanceManager: A Sale with negative Value was initiated. This is wrong usage. A Sale is always positive for the user.");
    }

    /// <summary>
    /// Every balance change made here writes a matching Booking. The statement and standing-order
    /// methods call this directly and skip the sign checks of ExecuteCost and ExecuteGain.
    /// </summary>
    private bool UpdateBalance(LocalizableWordWithParameter Title, decimal Value, BookingType type, long dateTimeStamp, BookingManner manner)
    {
        switch (manner)
        {
            case BookingManner.Gain:
                AddToBalance(Value);
                CreateNewBooking(Title, Value, type, dateTimeStamp, BookingManner.Gain);
                break;
            case BookingManner.Cost:
                // The debit always uses the absolute amount, while the booking stores −Value.
                DebitFromBalance(Math.Abs(Value));
                CreateNewBooking(Title, -Value, type, dateTimeStamp, BookingManner.Cost);
                break;
            case BookingManner.None:
            default:
                throw new Exception("FinanceManager: The Booking Manner (Gain,Cost) was not defined. Please Refactor your code accordingly.");
        }
        return true;
    }

    /// <summary>
    /// The overdraft system is updated after every change, with the balance that results from it.
    /// </summary>
    private void AddToBalance(decimal money)
    {
        Balance += money;
        dispoSystem.UpdateDispo(Balance);
        SettingsService.SoundMgr.PlayMoneyChange(true);
    }

    /// <summary>
    /// Creates a Booking with the next ID from counts, the current season and club, and either
    /// saves it now or queues it behind pending database work.
    /// </summary>
    private void CreateNewBooking(LocalizableWordWithParameter Title, decimal Value, BookingType type, long dateTimeStamp, BookingManner manner)
    {
        StopWatchHelper sWatch = new StopWatchHelper();

        Booking account;
        User currentUser = GameManager.Instance.GetCurrentUser();

        account = new Booking(counts.GetNextAvailableBankStatementID(),
                                               GameManager.Instance.SeasonCount,
                                               currentUser.currentClub.ID,
                                               dateTimeStamp,
                                               Title,
                                               Value,
                                               type,
                                               manner);

        // The quest check sees the booking before it is written to the database.
        GameManager.Instance.QuestMgr.QuestCompl.OnDemandCompl.CheckClubAndFinancesTransferQuest(currentUser.userID, account);

        // When the shared database has no pending queries, a separate DBMain instance inserts the
        // row in a coroutine; otherwise the insert joins the pending queue so it runs with the
        // other queries.
        if (!GameManager.Instance.Database.IsPendingForQueries())
        {
            sWatch.StartStopwatch();
            DBMain dbBackgroundWorker = new DBMain(false, false);
            List<IDBSaveable> saveList = new List<IDBSaveable>();
            saveList.Add(account);
            var InsertRowsHandle = this.StartCoroutine<int>(dbBackgroundWorker.InsertRows("Booking", saveList));
            CoreUtils.CoroutineExceptionHandling<int>("FinanceManager: Coroutine Complete ", InsertRowsHandle, this);
        }
        else
        {
            List<IDBSaveable> saveList = new List<IDBSaveable>();
            saveList.Add(account);
            GameManager.Instance.Database.AddInsertRowsQuery("Booking", saveList);
        }
    }

    /// <summary>
    /// Forecast of how the season ends relative to seasonStartBalance: the gain so far plus the
    /// remaining monthly flow of standing orders still running. For example, balance 1,200,000 and
    /// start 1,000,000 give 200,000; a 50,000 gain order and a 20,000 cost order over 3 remaining
    /// months give 200,000 + 150,000 − 60,000 = 290,000.
    /// </summary>
    public decimal CalculateCurrentSeasonForecast(decimal seasonStartBalance)
    {
        CalendarManager calMgr = GameManager.Instance.Calendar;
        decimal difference = Balance - seasonStartBalance;
        CalDate seasonEnd = calMgr.GetEndDate();
        CalDate currDate = calMgr.GetCurrentDate();
        //This is the necessary forecast
        int passedMonths = calMgr.GetPassedMonths(currDate, seasonEnd);
        // Every order whose end date is after today counts for the full month count to season end,
        // wherever its own end falls. Orders whose manner is None add nothing.
        foreach (var item in _standingOrders.Keys)
        {
            foreach (var val in _standingOrders[item].Values)
            {
                var test = new CalDate(val.EndDateTimeStamp, EventDefinitions.Season.None);
                if (test > currDate)
                {
                    if (val.Manner == BookingManner.Gain)
                    {
                        difference += val.Value * passedMonths;
                    }
                    else if (val.Manner == BookingManner.Cost)
                    {
                        difference -= val.Value * passedMonths;
                    }
                }
            }
        }
        return difference;
    }

    /// <summary>
    /// Mirror of AddToBalance. The overdraft state follows the new balance, and the sound flag
    /// marks a loss.
    /// </summary>
    private void DebitFromBalance(decimal money)
    {
        Balance -= money;
        dispoSystem.UpdateDispo(Balance);
        SettingsService.SoundMgr.PlayMoneyChange(false);
    }

    #endregion

    #region Standing Order Handling
    /// <summary>
    /// Adds an order, or replaces the one with the same ID within that booking type; IDs are only
    /// unique per type. A negative value larger than the balance throws: with Balance 5,000, a
    /// value of −8,000 throws, while any positive value passes.
    /// </summary>
    public bool CreateStandingOrder(long startDate, long endDate, LocalizableWordWithParameter title, decimal value, BookingType type, BookingManner manner, int soID)
    {
        if (value < 0 && Math.Abs(value) > Balance)
        {
            throw new Exception("CreateStandingOrder triggered, without warning of DispoSystem.");
        }

        if (_standingOrders[type].ContainsKey(soID))
        {
            _standingOrders[type][soID] = new StandingOrder(soID, GameManager.Instance.GetClubOfCurrentUser().ID, startDate, endDate, title, value, type, manner);
        }
        else
        {
            _standingOrders[type].Add(soID, new StandingOrder(soID, GameManager.Instance.GetClubOfCurrentUser().ID, startDate, endDate, title, value, type, manner));
        }


        return true;
    }

    /// <summary>
    /// Removes an order and books a final payment. An unknown ID only logs a message. With
    /// bookMonthlyDifference, the prorated share up to today's day number is added to payment: a
    /// 3,000 order on day 10 of a 30-day month adds 1,000.
    /// </summary>
    public void DeleteStandingOrder(BookingType soType, int soID, CalDate currentDate, decimal payment = 0, bool bookMonthlyDifference = true)
    {
        if (!_standingOrders[soType].ContainsKey(soID))
        {
            Debug.Log("WARNING! You are trying to delete a Standing Order for an ID that is not existent! make sure that all standing Orders are being created first!");
            return;
        }
        var standingOrder = _standingOrders[soType][soID];
        var difference = standingOrder.Value;
        if (bookMonthlyDifference)
        {
            difference = GetMonthlyPaymentDifference(standingOrder.Value, currentDate.GetDaysInMonth(), currentDate.GetDay());
            // The share is cast to int, which truncates: 1,000.5 becomes 1,000.
            payment += (int)difference;
        }

        // The booking uses the order's own manner. For a manner of None, UpdateBalance throws
        // before the Remove, so the order stays.
        UpdateBalance(standingOrder.Title, payment, standingOrder.Type, currentDate.GetTimeStamp(), standingOrder.Manner);
        _standingOrders[soType].Remove(soID);
    }

    /// <summary>
    /// Changes only the dates and the value, in place; title, manner and type keep their values. An
    /// unknown ID is ignored.
    /// </summary>
    public bool UpdateStandingOrder(long startDate, long endDate, decimal value, BookingType type, int soID)
    {
        if (_standingOrders[type].ContainsKey(soID))
        {
            _standingOrders[type][soID].StartDateTimeStamp = startDate;
            _standingOrders[type][soID].EndDateTimeStamp = endDate;
            _standingOrders[type][soID].Value = value;
        }

        return false;
    }

    /// <summary>
    /// Runs once per turn from OnTurnEnd. Each expired order is deleted with a zero payment and no
    /// proration, which still writes a zero-value booking.
    /// </summary>
    private void CheckStandingOrdersForExpiration(CalDate currentDate)
    {
        for (int i = 0; i < StandingOrderTypeEnumCount; i++)
        {
            if (i != (int)BookingType.None && _standingOrders.ContainsKey((BookingType)i))
            {
                // The keys are copied to a list because DeleteStandingOrder removes entries, and
                // changing a Dictionary while enumerating it throws InvalidOperationException.
                foreach (int j in _standingOrders[(BookingType)i].Keys.ToList())
                {
                    // Every order ID of the type is checked. An order ends only on a day whose
                    // timestamp exactly matches its end.
                    if (_standingOrders[(BookingType)i].ContainsKey(j) && currentDate.GetTimeStamp() == _standingOrders[(BookingType)i][j].EndDateTimeStamp)
                    {
                        DeleteStandingOrder((BookingType)i, j, currentDate, 0, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the share of val for the days up to startingDay, capped at a full month. For 3,100
    /// in a 31-day month starting on day 15: 100 × 15 = 1,500. A startingDay past the month's end
    /// returns the full val; daysInMonth of 0 throws DivideByZeroException.
    /// </summary>
    public decimal GetMonthlyPaymentDifference(decimal val, int daysInMonth, int startingDay)
    {
        // How much does a day cost us  
        decimal difference = val / daysInMonth;
        // Cuts certain days
        int remainingDays = Math.Min(startingDay, daysInMonth);
        return (difference * remainingDays);
    }

	/// <summary>
	/// Returns the lowest ID from 0 to MaxIDCount−1 that no Sponsors order uses. With IDs 0, 1 and
	/// 3 taken and MaxIDCount 5, it returns 2; if every ID is taken or MaxIDCount ≤ 0, it returns
	/// −999.
	/// </summary>
	public int GetFreeSponsorID(int MaxIDCount)
    {
        int freeSponsorID = -999;
        for (int i = 0; i < MaxIDCount; i++)
        {
            if (!_standingOrders[BookingType.Sponsors].ContainsKey(i))
            {
                return i;
            }
        }

        return freeSponsorID;
    }

    /// <summary>
    /// Pays every standing order for the month, then books the accumulated credit and overdraft
    /// interest as costs. SalaryType calls it on the last day of a month when the month ran on
    /// monthly salary.
    /// </summary>
    public void MonthlyStatement(CalDate currentDate)
    {
        for (int i = 0; i < StandingOrderTypeEnumCount; i++)
        {
            // Unlike CheckStandingOrdersForExpiration, this does not check that the type has an
            // entry, so every type other than None needs an inner dictionary.
            if (i != (int)BookingType.None && _standingOrders[(BookingType)i].Count > 0)
            {
                List<KeyValuePair<int, StandingOrder>> standingOrdersTemp = _standingOrders[(BookingType)i].ToList();
                for (int j = 0; j < standingOrdersTemp.Count; j++)
                {
                    StandingOrder standingOrder = standingOrdersTemp[j].Value;

                    // In the order's first month (same month number, under 12 months since start),
                    // only the rest of the month is paid. A 3,000 order starting on day 10 of a
                    // 30-day month has a 1,000 share truncated off, so 2,000 is booked.
                    if (new CalDate(standingOrder.StartDateTimeStamp, EventDefinitions.Season.None).GetMonth() == currentDate.GetMonth()
                        && calendar.GetPassedMonths(new CalDate(standingOrder.StartDateTimeStamp, EventDefinitions.Season.None), currentDate) < 12)
                    {
                        decimal difference = GetMonthlyPaymentDifference(standingOrder.Value,
                                                                     currentDate.GetDaysInMonth(),
                                                                     new CalDate(standingOrder.StartDateTimeStamp, EventDefinitions.Season.None).GetDay());

                        UpdateBalance(standingOrder.Title,
                                              standingOrder.Value - (long)difference,
                                              standingOrder.Type,
                                              currentDate.GetTimeStamp(),
                                              standingOrder.Manner);
                        continue;
                    }

                    UpdateBalance(standingOrder.Title,
                                          standingOrder.Value,
                                          standingOrder.Type,
                                          currentDate.GetTimeStamp(),
                                          standingOrder.Manner);
                }
            }
        }

        // Both interest sums are booked under CreditTake as costs and reset to 0, so each day's
        // interest is charged once. A negative sum would make ExecuteCost throw.
        if (summedCreditInterest != 0)
        {
            Debug.Log("CREDIT INTEREST SUM IS: " + summedCreditInterest);
            ExecuteCost("CreditInterest", summedCreditInterest, BookingType.CreditTake, currentDate.GetTimeStamp());

            summedCreditInterest = 0;
        }

        if (summedOverdraftInterest != 0)
        {
            Debug.Log("OVERDRAFT INTEREST SUM IS: " + summedOverdraftInterest);
            ExecuteCost("OverdraftInterest", summedOverdraftInterest, BookingType.CreditTake, currentDate.GetTimeStamp());

            summedOverdraftInterest = 0;
        }
    }

    /// <summary>
    /// Weekly pay run: each order books seven days' worth of its monthly value, based on the
    /// current month's length, with no first-month proration. It then books the interest sums the
    /// same way MonthlyStatement does.
    /// </summary>
    public void WeeklyStatement(CalDate currentDate)
    {
        int daysInMonth = currentDate.GetDaysInMonth();
        for (int i = 0; i < StandingOrderTypeEnumCount; i++)
        {
            if (i != (int)BookingType.None && _standingOrders[(BookingType)i].Count > 0)
            {
                List<KeyValuePair<int, StandingOrder>> standingOrdersTemp = _standingOrders[(BookingType)i].ToList();
                for (int j = 0; j < standingOrdersTemp.Count; j++)
                {
                    StandingOrder standingOrder = standingOrdersTemp[j].Value;

                    // For example, 3,100 in a 31-day month gives 100 × 7 = 700.
                    decimal weeklyShare = (standingOrder.Value / daysInMonth) * 7;

                    UpdateBalance(standingOrder.Title,
                                          weeklyShare,
                                          standingOrder.Type,
                                          currentDate.GetTimeStamp(),
                                          standingOrder.Manner);
                }
            }
        }


        if (summedCreditInterest != 0)
        {
            Debug.Log("CREDIT INTEREST SUM IS: " + summedCreditInterest);
            ExecuteCost("CreditInterest", summedCreditInterest, BookingType.CreditTake, currentDate.GetTimeStamp());
            summedCreditInterest = 0;
        }

        if (summedOverdraftInterest != 0)
        {
            Debug.Log("OVERDRAFT INTEREST SUM IS: " + summedOverdraftInterest);
            ExecuteCost("OverdraftInterest", summedOverdraftInterest, BookingType.CreditTake, currentDate.GetTimeStamp());
            summedOverdraftInterest = 0;
        }
    }

    #endregion

    #region Credits

    /// <summary>
    /// Borrows money if the amount fits what the credit system still allows; an amount equal to
    /// Possible is accepted. The gain is booked before the loan is recorded, and the inbox gets a
    /// notice.
    /// </summary>
    public bool TakeCredit(decimal Amount, CalDate currentDate)
    {
        if (Amount > creditSystem.Possible)
        {
            Debug.Log(Amount + " at Max possible Credit :" + creditSystem.Limit + " Possible is:" + creditSystem.Possible);
            return false;
        }
        else
        {
            ExecuteGain("Credit", Amount, BookingType.CreditTake, currentDate.GetTimeStamp());
            creditSystem.Loan(Amount);
            GameManager.Instance.InboxMgr.AddLoanApprovalNotificationToInbox(Amount, currentDate);
            return true;
        }
    }

    /// <summary>
    /// Repays credit only if the balance covers the full amount; otherwise it logs a message and
    /// returns false. The cost is booked, then the credit system is reduced, then the inbox is
    /// notified.
    /// </summary>
    public bool PayOffCredit(decimal Amount, CalDate currentDate)
    {
        if (Amount > Balance)
        {
            Debug.Log("Not enough Money");
            return false;
        }
        ExecuteCost("CreditPayback", Amount, BookingType.CreditPayback, currentDate.GetTimeStamp());
        creditSystem.Pay(Amount);
        GameManager.Instance.InboxMgr.AddPayOffNotificationToInbox(Amount, currentDate);
        return true;
    }


    #endregion

    #region Overdraft
    public void SumUpOverdraftInterest()
    {
        summedOverdraftInterest += dispoSystem.CalculateDailyInterest();
    }
    public void SumUpCreditInterest()
    {
        summedCreditInterest += creditSystem.CalculateDailyInterest();
    }

    #endregion

    #region TVMoney
    /// <summary>
    /// Replaces the TV money handler with a fresh one, the same way Start does.
    /// </summary>
    public void InitializeTVMoneyHandler()
    {
        _tvMoneyHandler = new TVMoneyHandler();
    }
    #endregion

    #region Update
    void Update()
    {

        // Developer keys. Keys 1–4 run the purchase check with fixed prices and no data, so no
        // dialog or purchase follows, only the logged classification. Key 5 books a 1,000,000 gain
        // titled "Test".
        switch (DevKeyBoardChecks.FinaceManCheckPurchaseKeys())
        {
            case 1: Debug.Log("finance Cheat 1");
                CheckPurchaseWithPopUp(100000);
                break;
            case 2: CheckPurchaseWithPopUp(800000);
                break;
            case 3: CheckPurchaseWithPopUp(850000);
                break;
            case 4: CheckPurchaseWithPopUp(12000000);
                break;
            case 5: UpdateBalance("Test", 1000000, BookingType.Other, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), BookingManner.Gain);  //For cheating
                break;
        }


    }
    #endregion

    #region Events
    public void OnSeasonLoad()
    {

    }

    /// <summary>
    /// SetDataReferences runs first, so the new season's entry exists before the seed capital or
    /// the profitable flag is written. One day's interest is then accrued, and the profit-year
    /// delta is recomputed for the overdraft system.
    /// </summary>
    public void OnSeasonStart(Club targetClub)                                                                        // BALANCE WRITE
    {
        SetDataReferences();

        if (counts.Seasons == 0)
        {
            SetGameStartBalance();
        }
        else if (counts.Seasons > 0)
        {
            SetProfitableYearForPastSeason();
        }

        SumUpOverdraftInterest();                                                                                                                                       // BALANCE UPDATE
        SumUpCreditInterest();                                                                                                                                          // BALANCE UPDATE
        profitableYearsDelta = CalculateProfitYears();
        dispoSystem.OnSeasonStart(targetClub, profitableYearsDelta);
        creditSystem.OnSeasonStart(selectedDifficulty, targetClub);
    }

    /// <summary>
    /// Only a closing balance above 0 sets the previous season's flag; a zero or negative balance
    /// leaves the flag as it is.
    /// </summary>
    private void SetProfitableYearForPastSeason()                                                                   // BALANCE WRITE
    {
        if (DataRef[counts.Seasons - 1].Balance > 0)
        {
            DataRef[counts.Seasons - 1].ProfitableYear = true;
        }
    }

    /// <summary>
    /// Counts every DataRef entry, the current season included: flagged entries count as profit,
    /// all others as loss. Three profitable seasons and two others give 1.
    /// </summary>
    public int CalculateProfitYears()
    {
        int Profit = 0;
        int Lost = 0;
        foreach (KeyValuePair<int, FinancesData> financeMan in DataRef)
        {
            if (financeMan.Value.ProfitableYear)
            {
                Profit++;
            }
            else
            {
                Lost++;
            }
        }
        return Profit - Lost;
    }

    /// <summary>
    /// TV money is paid on quarter-year days, or on every second day of a month while the test
    /// setting is on.
    /// </summary>
    public void OnTurnStart(Club targetClub)
    {
        if (SettingsService.Instance.TestTVMoneyOnSecondDayOfMonth)
        {
            if (calendar.Today.Day == 2)
            {
                Debug.Log("TVCHECK SECOND DAY OF MONTH");
                CheckTVProfits(targetClub, calendar.GetCurrentDate());                                           
            }
        }
        else if (calendar.CurrentDayIsQuarterYear())
        {
            CheckTVProfits(targetClub, calendar.GetCurrentDate());                                                  
        }
    }
    /// <summary>
    /// Order of the end-of-turn steps: salary statements first, then order expiry, so an order
    /// ending on a pay day is still paid that day. Interest accrual, the credit limit and the
    /// overdraft update then see the balance after those bookings.
    /// </summary>
    public void OnTurnEnd(Club targetClub)
    {

        SalaryType();

        CheckStandingOrdersForExpiration(calendar.GetCurrentDate());                                                                                    // BALANCE UPDATE

        // Overdraft interest accrues only while the balance is negative after today's bookings;
        // credit interest accrues every day.
        if (Balance < 0)
        {                                                                                                                                               // BALANCE READ
            SumUpOverdraftInterest();                                                                                                                   // BALANCE UPDATE
        }

        SumUpCreditInterest();                                                                                                                          // BALANCE UPDATE
        creditSystem.CalculateCreditLimit(targetClub);
        dispoSystem.DailyUpdate(counts.Seasons);                                                                                                        // BALANCE UPDATE
    }

    /// <summary>
    /// On the last day of a month, pays with the type that was in force for the month and then
    /// adopts the user's current choice, so a switch takes effect from the next month. On other
    /// Sundays, only weekly payers are paid. A month end that falls on a Sunday pays once, because
    /// of the return.
    /// </summary>
    private void SalaryType()
    {
        CoreSystem.SalaryTypes type = GameManager.Instance.GetCurrentUser().userSettings.weeklySalary;
        if (DateTimeHelper.IsLastDayOfMonth(calendar.Today))
        {
            if (lastSalaryType == CoreSystem.SalaryTypes.Weekly)
            {
                WeeklyStatement(calendar.GetCurrentDate());                                                                                                     // BALANCE UPDATE
            }
            else
            {
                MonthlyStatement(calendar.GetCurrentDate());                                                                                                    // BALANCE UPDATE
            }
            lastSalaryType = type;
            GameManager.Instance.GetCurrentUser().userSettings.lastSalaryType = lastSalaryType;
            return;
        }
        else if (calendar.Today.DayOfWeek == DayOfWeek.Sunday)
        {
            if (lastSalaryType == CoreSystem.SalaryTypes.Weekly)
            {
                WeeklyStatement(calendar.GetCurrentDate());
            }
        }
    }

    private void CheckTVProfits(Club targetClub, CalDate currentDate)                                                                   // BALANCE UPDATE
    {
        int position = targetClub.CurrentLeague.GetPositionOfClub(targetClub);
        RulesStore.LeagueID leagueID = targetClub.CurrentLeague.GetLeagueID();
        User currentUser = GameManager.Instance.GetCurrentUser();
        // Only leagues in the handler's relevant list receive TV money.
        if (_tvMoneyHandler._relevantLeagues.Contains(leagueID))
        {
            _tvMoneyHandler.update5YearsValuation(GameManager.Instance.Data.CompData);
            _tvMoneyHandler.CalculateTotalTVMoney();
            // The payout is cast to int first, then divided by 4 with integer division. A payout
            // of 1,000,003.9 becomes 1,000,003 and then 250,000.
            var total = (int)_tvMoneyHandler.CalculatePayout(targetClub, GameManager.Instance.Data.CompData) / 4;
            ExecuteGain("QuarterlyTVProfitPayment", total, BookingType.Organisation, currentDate.GetTimeStamp());
            Inbox.TVMoneyContainer container = new Inbox.TVMoneyContainer(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(),
                GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(currentUser), currentUser.userID);
            // The inbox entry stores the league position minus one.
            container.AddEntry(targetClub.ID, position - 1, total, targetClub.CurrentLeague.Type, container.GetEntryCount());
            GameManager.Instance.InboxMgr.AddInboxData(container, currentUser);
        }
    }
    #endregion

    #region UI Misc Helper Methods
    public List<Booking> GetIncomeList()
    {
        return null;
    }

    public List<Booking> GetExpensesList()
    {
        return null;
    }

    /// <summary>
    /// Builds unsaved display bookings, dated currentDate, for every standing order whose manner is
    /// Gain. Each entry takes an ID from counts.GetNextAvailableBankStatementID.
    /// </summary>
    public List<Booking> GetPermanentIncomeList(CalDate currentDate)
    {
        List<Booking> accountStatment = new List<Booking>();
        for (int i = 0; i < StandingOrderTypeEnumCount; i++)
        {
            if (i != (int)BookingType.None)
            {
                foreach (StandingOrder newStandingOrder in _standingOrders[(BookingType)i].Values)
                {
                    if (newStandingOrder.Manner != BookingManner.Gain)
                    {
                        continue;
                    }
                    accountStatment.Add(new Booking(counts.GetNextAvailableBankStatementID(),
                                                                    GameManager.Instance.SeasonCount,
                                                                    GameManager.Instance.GetCurrentUser().currentClub.ID,
                                                                    currentDate.GetTimeStamp(),
                                                                    newStandingOrder.Title,
                                                                    newStandingOrder.Value,
                                                                    newStandingOrder.Type,
                                                                    BookingManner.Gain));
                }
            }
        }

        return accountStatment;
    }

    /// <summary>
    /// Builds unsaved display bookings for standing orders whose stored value is negative, labelled
    /// as Cost.
    /// </summary>
    public List<Booking> GetPermanentExpensesList(CalDate currentDate)
    {
        List<Booking> accountStatment = new List<Booking>();

        for (int i = 0; i < StandingOrderTypeEnumCount; i++)
        {
            if (i != (int)BookingType.None)
            {
                foreach (StandingOrder newStandingOrder in _standingOrders[(BookingType)i].Values)
                {

                    // Selection here is by the sign of the value, not by the order's manner.
                    if (newStandingOrder.Value < 0)
                    {
                        accountStatment.Add(new Booking(counts.GetNextAvailableBankStatementID(),
                                                                        GameManager.Instance.SeasonCount,
                                                                        GameManager.Instance.GetCurrentUser().currentClub.ID,
                                                                        currentDate.GetTimeStamp(),
                                                                        newStandingOrder.Title,
                                                                        newStandingOrder.Value,
                                                                        newStandingOrder.Type,
                                                                        BookingManner.Cost));
                    }
                }
            }
        }

        return accountStatment;
    }

    /// <summary>
    /// Tests the funding cases from cheapest to most costly and triggers the matching dialog. The
    /// Price parameter drives the choice, while the dialog and the purchase action use data.Price.
    /// </summary>
    public Purchase CheckPurchaseWithPopUp(decimal Price, FinancesPurchaseCheckData data = null, PopUpManager.DisplayOption option = PopUpManager.DisplayOption.None, PopUpManager.CallOrder order = PopUpManager.CallOrder.ActThenDespawn)
    {
        Debug.Log("PRICE IS: " + Price + " DATA PRICE IS: " + data?.Price + " Possible Credit is: " + creditSystem.Possible);
        FinancePopUpControl data_ = new FinancePopUpControl(option, order, data, this);

        // Enough money, or a free item: the purchase runs at once without a dialog.
        if (Balance >= Price || Price == 0)
        {
            data_.Possible();
            return Purchase.Possible;
        }
        else if (Balance + creditSystem.Possible >= Price)
        {
            // With Balance 300,000, possible credit 600,000 and Price 800,000: the first test
            // fails, 900,000 ≥ 800,000 passes, and a credit of 500,000 is offered.
            data_.WithCredit();
            return Purchase.WithCredit;
        }
        else if (Balance + -dispoSystem.AllowedDispo >= Price)
        {
            // AllowedDispo is subtracted from the balance. If it is −200,000, a Balance of 100,000
            // covers prices up to 300,000.
            data_.WithOverdraft();
            return Purchase.WithOverdraft;
        }
        else
        {
            // Every other case ends here, and the dialog warns that the overdraft limit would be
            // exceeded.
            data_.ViolateOverdraft();
            return Purchase.ViolateOverdraft;
        }
    }

    /// <summary>
    /// Returns the cached, available finances of the current seasons.
    /// This already includes all debt and loans that will have to be paid off.
    /// </summary>
    public decimal GetClubFinancialAssets()
    {
        Debug.Log("FinanceManager: Contains: " + DataRef.ContainsKey(counts.Seasons) + "SEASON COUNT IS: " + counts.Seasons);
        // Balance minus the outstanding credit; 2,000,000 and 500,000 give 1,500,000. Without a
        // current-season entry, the previous season's balance is used.
        return DataRef.ContainsKey(counts.Seasons) ? Balance - creditSystem.Amount : DataRef[counts.Seasons - 1].Balance - creditSystem.Amount;
    }

    /// <summary>
    /// Coroutine that creates the booking and standingorder tables. IF NOT EXISTS leaves existing
    /// tables and their rows untouched.
    /// </summary>
    public System.Collections.IEnumerator SetupFinancesTables()
    {
        var myCommands = new List<Action>
        {
            () =>
            {
                using(DBBase.dbcmd = DBBase.dbconn.CreateCommand())
                {
                    // The booking table has no manner column; the sign of Value tells costs from
                    // gains.
                    DBBase.dbcmd.CommandText = "CREATE TABLE IF NOT EXISTS booking(BookingID INTEGER, SeasonID INTEGER, ClubID INTEGER, DateTimeStamp INTEGER, Title_BaseLocaKey TEXT, Title_Parameter INTEGER, Title_ParameterInterpretation INTEGER, Title_ParameterLocation INTEGER,Value NUMERIC, Type INTEGER)";
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            },
            () =>
            {
                using(DBBase.dbcmd = DBBase.dbconn.CreateCommand ())
                {
                    DBBase.dbcmd.CommandText = "CREATE TABLE IF NOT EXISTS standingorder(StandingOrderID INTEGER, ClubID INTEGER, StartDateTimeStamp INTEGER, EndDateTimeStamp INTEGER, Title_BaseLocaKey TEXT, Title_Parameter INTEGER, Title_ParameterInterpretation INTEGER, Title_ParameterLocation INTEGER, Value NUMERIC, Type INTEGER, Manner INTEGER)";
                    DBBase.dbcmd.ExecuteNonQuery ();
                }
            }
        };

        // Both commands run through DBBase.ExecuteQuery against the dbUse database, and the
        // coroutine waits for them to finish.
        yield return this.StartCoroutine<int>(DBBase.ExecuteQuery(myCommands, DBType.dbUse)).coroutine;
    }

    /// <summary>
    /// Coroutine that drops both finance tables if they exist, deleting all bookings and standing
    /// orders stored in them.
    /// </summary>
    public System.Collections.IEnumerator DropFinancesTables()
    {
        var myCommands = new List<Action>
        {
            () =>
            {
                using(DBBase.dbcmd = DBBase.dbconn.CreateCommand())
                {
                    DBBase.dbcmd.CommandText = "DROP Table IF EXISTS booking";
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            },
            () =>
            {
                using(DBBase.dbcmd = DBBase.dbconn.CreateCommand ())
                {
                    DBBase.dbcmd.CommandText = "DROP Table IF EXISTS standingorder";
                    DBBase.dbcmd.ExecuteNonQuery ();
                }
            }
        };

        // The completion message is logged only after both drop commands have run.
        yield return this.StartCoroutine<int>(DBBase.ExecuteQuery(myCommands, DBType.dbUse)).coroutine;
        Debug.Log("Drop finances tables completed!");
    }
    #endregion
    #endregion

}
