/*
 * Collects what a purchase warning needs: the price, the booking and standing order details, and
 * one WarningViewData per purchase outcome in Data. Each of the three constructors fills a
 * different set of fields and then calls SetupDefaults, which creates the four Data entries and
 * loads the localized default title and texts. AddData relies on both, so it can only follow
 * construction. Callers attach accept and decline actions per outcome through AddData, which falls
 * back to the localized defaults when the title or text is left empty.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Datencontainer für Kaufwarnungen.
/// </summary>
public class FinancesPurchaseCheckData
{
    /// <summary>
    /// Chooses which extra handling the request carries; the plain purchase constructor always sets
    /// None.
    /// </summary>
    public enum SpecialRequestType
    {
        None = 0,
        DeleteStandingOrder = 1,
        BuyMultipleAndCreateOrders = 2
    }

    /// <summary>
    /// Datencontainer für die einzelnen Warnmeldungen...
    /// </summary>
    public Dictionary<FinanceManager.Purchase, WarningViewData> Data { get; private set; }

    /// <summary>
    /// Der Preis, für den eine Kaufwarnung angezeigt werden soll.
    /// </summary>
    public decimal Price;

    /// <summary>
    /// Titel der Buchung.
    /// </summary>
    public LocalizableWordWithParameter AccountStatementTitle;

    /// <summary>
    /// Typ der Buchung.
    /// </summary>
    public FinanceManager.BookingType AccountStatementType;

    /// <summary>
    /// Titel des Dauerauftrags.
    /// </summary>
    public LocalizableWordWithParameter StandingOrderTitle;

    /// <summary>
    /// Typ des Dauerauftrags.
    /// </summary>
    public FinanceManager.BookingType StandingOrderBookingType;

    public FinanceManager.BookingManner StandingOrderBookingManner;

    private string warningTitle;
    private string creditWarningText;
    private string overdraftWarningText;
    private string violationWarningText;

    public SpecialRequestType specialRequestType = SpecialRequestType.None;
    public FinanceManager.BookingType orderType;
    public int StandingOrderID;
    public bool bookMonthlyDifference = false;
    public List<TransactionData> multipleEntries = new List<TransactionData>();
    public CalDate StartDate;
    public CalDate EndDate;
    public decimal Salary;

    /// <summary>
    /// Plain purchase: only the price, title and type are set, and the special request stays None.
    /// </summary>
    public FinancesPurchaseCheckData(LocalizableWordWithParameter accountStatementTitle, decimal price, FinanceManager.BookingType accountStatementType)
    {
        this.Price = price;

        specialRequestType = SpecialRequestType.None;

        AccountStatementTitle = accountStatementTitle;
        AccountStatementType = accountStatementType;

        SetupDefaults();
    }

    /// <summary>
    /// Standing order request: Price is the pay amount, and AccountStatementTitle and
    /// StandingOrderTitle stay null.
    /// </summary>
    public FinancesPurchaseCheckData(SpecialRequestType specialRequest, FinanceManager.BookingType sOType, int sOId, decimal pay, bool bmtlyDiff)
    {
        specialRequestType = specialRequest;
        this.orderType = sOType;
        this.StandingOrderID = sOId;
        this.bookMonthlyDifference = bmtlyDiff;
        this.Price = pay;

        SetupDefaults();
    }

    /// <summary>
    /// Multi-entry request: stores the entries and the contract end date, and writes bookingType
    /// into both StandingOrderBookingType and orderType.
    /// </summary>
    public FinancesPurchaseCheckData(SpecialRequestType specialRequest, LocalizableWordWithParameter accountStatementTitle, 
                                     List<TransactionData> entries, FinanceManager.BookingType accountStatementType, 
                                     CalDate ContractEndDate, LocalizableWordWithParameter SalaryDescription, decimal salary,
                                     FinanceManager.BookingType bookingType, FinanceManager.BookingManner manner, int standingOrderID)
    {
        multipleEntries = entries;
        
        // Price starts at zero and becomes the sum of all entry values; entries of 100 and -30
        // give 70, and an empty list leaves 0.
        for (int i = 0; i < entries.Count; i++)
        {
            this.Price += entries[i].Value;
        }

        specialRequestType = specialRequest;

        AccountStatementTitle = accountStatementTitle;
        AccountStatementType = accountStatementType;

        EndDate = ContractEndDate;
        StandingOrderTitle = SalaryDescription;
        Salary = salary;

        StandingOrderBookingType = bookingType;
        orderType = bookingType;
        StandingOrderBookingManner = manner;
        StandingOrderID = standingOrderID;

        SetupDefaults();
    }

    private void SetupDefaults()
    {
        // Only these four outcomes get an entry; AddData with any other Purchase value throws
        // KeyNotFoundException.
        Data = new Dictionary<FinanceManager.Purchase, WarningViewData>();
        Data.Add(FinanceManager.Purchase.Possible, new WarningViewData());
        Data.Add(FinanceManager.Purchase.ViolateOverdraft, new WarningViewData());
        Data.Add(FinanceManager.Purchase.WithCredit, new WarningViewData());
        Data.Add(FinanceManager.Purchase.WithOverdraft, new WarningViewData());

        // The default strings are read once here, so later language changes do not reach an
        // existing instance.
        warningTitle = SettingsService.GetLocalizedText("FinancesWarning", LocalizationManager.Category.Words);
        creditWarningText = SettingsService.GetLocalizedText("FinancesWarningBuyable", LocalizationManager.Category.Phrases);
        overdraftWarningText = SettingsService.GetLocalizedText("FinancesWarningOverdraft", LocalizationManager.Category.Phrases);
        violationWarningText = SettingsService.GetLocalizedText("FinancesWarningViolate", LocalizationManager.Category.Phrases);
    }

    /// <summary>
    /// Fügt dem Datensatz neue Funktionen hinzu, wenn eine Warnung erschient...
    /// </summary>
    public void AddData(FinanceManager.Purchase option, Action accept, Action decline = null, string title = "", string text = "")
    {
        // The entries are changed in place; title and text are first stored as passed, and empty
        // ones are replaced by SetDefaultStrings below.
        Data[option].accept = accept;
        Data[option].decline = decline;
        Data[option].title = title;
        Data[option].text = text;

        SetDefaultStrings(option, title, text);
    }

    private void SetDefaultStrings(FinanceManager.Purchase option, string title, string text)
    {
        // Only the exact empty string counts as missing; a null title or text is kept as null.
        if (title == "") Data[option].title = warningTitle;

        if (text == "")
        {
            switch (option)
            {
                // Possible has no default text, so its text stays empty unless the caller gives
                // one.
                case FinanceManager.Purchase.Possible:
                    break;
                case FinanceManager.Purchase.ViolateOverdraft:
                    Data[option].text = violationWarningText;
                    break;
                case FinanceManager.Purchase.WithCredit:
                    Data[option].text = creditWarningText;
                    break;
                case FinanceManager.Purchase.WithOverdraft:
                    Data[option].text = overdraftWarningText;
                    break;
            }
        }
    }
}
