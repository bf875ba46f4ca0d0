/*
 * Builds a pop-up balance sheet that shows income and expenses per booking category as texts and
 * proportional fill bars. InitializeGUI wires the close and okay buttons to despawn the pop-up and
 * then calls InitBalanceSheetView to fill every row. That method zeroes all rows, reads the cached
 * account statements from the finance manager, and sums each booking's value into an income or
 * expense field. The category comes from the booking type and the side from the booking manner. It
 * then computes both totals and sizes every bar through GetBarValue as the row's share of its
 * side's total. The per-category fields are shared state that is only complete after a full run of
 * InitBalanceSheetView.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up view that is refilled from the finance cache each time InitializeGUI runs, so opening it
/// again shows current data rather than a stored snapshot.
/// </summary>
public class CWBalanceSheet : MonoBehaviour, IPopUp
{
    [Header("General")]
    [Space(5)]
    [SerializeField] Button PopUpCloseButton;
    /// <summary>
    /// Second button with the same despawn behaviour as the close button.
    /// </summary>
    [SerializeField] Button OkayButton;

    [Header("Rows")]
    [SerializeField] CWBalanceSheetRow Spectators;
    [SerializeField] CWBalanceSheetRow TVMoney;
    [SerializeField] CWBalanceSheetRow Premiums;
    [SerializeField] CWBalanceSheetRow Sponsors;
    [SerializeField] CWBalanceSheetRow Merchandising;
    [SerializeField] CWBalanceSheetRow Transfers;
    [SerializeField] CWBalanceSheetRow StaffSalaries;
    [SerializeField] CWBalanceSheetRow KickerSalaries;
    [SerializeField] CWBalanceSheetRow ClubAndPenalties;
    [SerializeField] CWBalanceSheetRow Stadium;
    [SerializeField] CWBalanceSheetRow Credits;
    [SerializeField] CWBalanceSheetRow Others;
    /// <summary>
    /// Summary row: its texts show the two totals, its bars compare income against expense, and its
    /// MiddleText shows a profit, loss or total label.
    /// </summary>
    [SerializeField] CWBalanceSheetRow Total;

    /// <summary>
    /// Running sums of Gain bookings per row, reset at the start of every InitBalanceSheetView run.
    /// </summary>
    decimal IncomeSpectators = 0;
    decimal IncomeTVMoney = 0;
    decimal IncomePremiums = 0;
    decimal IncomeSponsors = 0;
    decimal IncomeMerchandising = 0;
    decimal IncomeTransfers = 0;
    decimal IncomeStaffSalaries = 0;
    decimal IncomeKickerSalaries = 0;
    decimal IncomeClubAndPenalties = 0;
    decimal IncomeStadium = 0;
    decimal IncomeCredits = 0;
    decimal IncomeOthers = 0;
    /// <summary>
    /// Not part of the reset chain; it is recomputed from the twelve income sums after the booking
    /// loop.
    /// </summary>
    decimal IncomeTotal = 0;

    /// <summary>
    /// Running sums per row built by subtracting each Cost booking's Value, so each holds the
    /// negated sum of those values.
    /// </summary>
    decimal ExpenseSpectators = 0;
    decimal ExpenseTVMoney = 0;
    decimal ExpensePremiums = 0;
    decimal ExpenseSponsors = 0;
    decimal ExpenseMerchandising = 0;
    decimal ExpenseTransfers = 0;
    decimal ExpenseStaffSalaries = 0;
    decimal ExpenseKickerSalaries = 0;
    decimal ExpenseClubAndPenalties = 0;
    decimal ExpenseStadium = 0;
    decimal ExpenseCredits = 0;
    decimal ExpenseOthers = 0;
    decimal ExpenseTotal = 0;

    /// <summary>
    /// Replaced by the finance manager's cached statements on every view build and may be null, in
    /// which case no booking is read.
    /// </summary>
    Dictionary<FinanceManager.BookingType, List<Booking>> accountStatementList = new Dictionary<FinanceManager.BookingType, List<Booking>>();

    bool debugBalanceSheet = false;

    /// <summary>
    /// Set in InitializeGUI; the button handlers below call GUIManager.Instance.PopUpMgr directly
    /// instead of this property.
    /// </summary>
    public PopUpManager Manager { get; set; }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Resets the view, then aggregates the cached bookings into twelve category rows plus the
    /// total row. Texts are written per category while reading, while bars are set only after both
    /// totals are known, because each bar is a share of its side's total.
    /// </summary>
    public void InitBalanceSheetView()
    {
        // Zeroing every text first means a category whose key is missing from the dictionary shows
        // 0 rather than a value left over from an earlier opening.
        Spectators.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Spectators.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        TVMoney.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        TVMoney.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Premiums.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Premiums.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Sponsors.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Sponsors.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Merchandising.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Merchandising.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Transfers.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Transfers.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        StaffSalaries.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        StaffSalaries.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        KickerSalaries.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        KickerSalaries.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        ClubAndPenalties.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        ClubAndPenalties.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Stadium.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Stadium.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Credits.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Credits.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        Others.LeftText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));
        Others.RightText.SetText(GUIUtilities.ConvertDecimalToString(0, 0));

        // The Total bars are cleared here because the equal-totals branch at the end never sets
        // them, so this reset is what leaves them empty in that case.
        Total.LeftBar.SetForegroundFillBar(0);
        Total.RightBar.SetForegroundFillBar(0);

        // Chained assignment resets all twelve income sums; without it each opening would add to
        // the previous figures.
        IncomeSpectators = IncomeTVMoney = IncomePremiums = IncomeSponsors = IncomeMerchandising = IncomeTransfers = IncomeStaffSalaries = IncomeKickerSalaries = IncomeClubAndPenalties = IncomeStadium = IncomeCredits = IncomeOthers = 0;
        // Same reset for the twelve expense sums.
        ExpenseSpectators = ExpenseTVMoney = ExpensePremiums = ExpenseSponsors = ExpenseMerchandising = ExpenseTransfers = ExpenseStaffSalaries = ExpenseKickerSalaries = ExpenseClubAndPenalties = ExpenseStadium = ExpenseCredits = ExpenseOthers = 0;

        // read bookings from cache
        accountStatementList = GameManager.Instance.Finances.GetCachedAccountStatements();

        // With a null result every row keeps its zero text, both totals end at 0, and the middle
        // text becomes the plain total label.
        if (accountStatementList != null)
        {
            // Each dictionary key is visited once; a booking type not matched by a case below is
            // skipped and counts toward no row or total.
            foreach (KeyValuePair<FinanceManager.BookingType, List<Booking>> keyValuePair in accountStatementList)
            {
                switch (keyValuePair.Key)
                {
                    case FinanceManager.BookingType.SpectatorRevenue:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            // Bookings whose manner is neither Gain nor Cost are ignored.
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeSpectators = IncomeSpectators + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                // Cost values are subtracted, not added, so the expense field ends
                                // as the negated sum of this key's cost values.
                                ExpenseSpectators = ExpenseSpectators - booking.Value;
                            }
                        }
                        // Writes the sums reached so far; for categories fed by two keys this text
                        // is rewritten when the second key is processed.
                        Spectators.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeSpectators, 0));
                        Spectators.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseSpectators, 0));
                        break;

                    // Organisation bookings are shown in the TVMoney row.
                    case FinanceManager.BookingType.Organisation:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeTVMoney = IncomeTVMoney + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseTVMoney = ExpenseTVMoney - booking.Value;
                            }
                        }
                        TVMoney.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeTVMoney, 0));
                        TVMoney.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseTVMoney, 0));
                        break;

                    case FinanceManager.BookingType.Premiums:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomePremiums = IncomePremiums + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpensePremiums = ExpensePremiums - booking.Value;
                            }
                        }
                        Premiums.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomePremiums, 0));
                        Premiums.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpensePremiums, 0));
                        break;

                    case FinanceManager.BookingType.Sponsors:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeSponsors = IncomeSponsors + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseSponsors = ExpenseSponsors - booking.Value;
                            }
                        }
                        Sponsors.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeSponsors, 0));
                        Sponsors.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseSponsors, 0));
                        break;

                    case FinanceManager.BookingType.Merchandising:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeMerchandising = IncomeMerchandising + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseMerchandising = ExpenseMerchandising - booking.Value;
                            }
                        }
                        Merchandising.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeMerchandising, 0));
                        Merchandising.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseMerchandising, 0));
                        break;

                    // KickerTransfers bookings are shown in the Transfers row.
                    case FinanceManager.BookingType.KickerTransfers:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeTransfers = IncomeTransfers + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseTransfers = ExpenseTransfers - booking.Value;
                            }
                        }
                        Transfers.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeTransfers, 0));
                        Transfers.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseTransfers, 0));
                        break;

                    // SalariesStaff bookings fill the StaffSalaries row.
                    case FinanceManager.BookingType.SalariesStaff:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeStaffSalaries = IncomeStaffSalaries + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseStaffSalaries = ExpenseStaffSalaries - booking.Value;
                            }
                        }
                        StaffSalaries.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeStaffSalaries, 0));
                        StaffSalaries.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseStaffSalaries, 0));
                        break;

                    // SalariesKicker bookings fill the KickerSalaries row.
                    case FinanceManager.BookingType.SalariesKicker:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeKickerSalaries = IncomeKickerSalaries + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseKickerSalaries = ExpenseKickerSalaries - booking.Value;
                            }
                        }
                        KickerSalaries.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeKickerSalaries, 0));
                        KickerSalaries.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseKickerSalaries, 0));
                        break;

                    // Club and Penalties share one row and one pair of sums, which are not reset
                    // between the two keys. If Club gains total 200 and Penalties gains total 50,
                    // the text shows 200 after the first key and 250 after the second, whichever
                    // comes first.
                    case FinanceManager.BookingType.Club:
                    case FinanceManager.BookingType.Penalties:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeClubAndPenalties = IncomeClubAndPenalties + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseClubAndPenalties = ExpenseClubAndPenalties - booking.Value;
                            }
                        }
                        ClubAndPenalties.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeClubAndPenalties, 0));
                        ClubAndPenalties.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseClubAndPenalties, 0));
                        break;

                    // Stadium bookings fill the Stadium row.
                    case FinanceManager.BookingType.Stadium:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeStadium = IncomeStadium + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseStadium = ExpenseStadium - booking.Value;
                            }
                        }
                        Stadium.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeStadium, 0));
                        Stadium.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseStadium, 0));
                        break;

                    // CreditTake and CreditPayback share the Credits row in the same way, so its
                    // final text is the combined sum of both keys.
                    case FinanceManager.BookingType.CreditTake:
                    case FinanceManager.BookingType.CreditPayback:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeCredits = IncomeCredits + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseCredits = ExpenseCredits - booking.Value;
                            }
                        }
                        Credits.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeCredits, 0));
                        Credits.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseCredits, 0));
                        break;

                    // Other bookings fill the Others row.
                    case FinanceManager.BookingType.Other:
                        foreach (Booking booking in keyValuePair.Value)
                        {
                            if (booking.Manner == FinanceManager.BookingManner.Gain)
                            {
                                IncomeOthers = IncomeOthers + booking.Value;
                            }
                            else if (booking.Manner == FinanceManager.BookingManner.Cost)
                            {
                                ExpenseOthers = ExpenseOthers - booking.Value;
                            }
                        }
                        Others.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeOthers, 0));
                        Others.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseOthers, 0));
                        break;
                }
            }
        }
        // Totals are summed from the twelve category fields rather than from the bookings, so
        // skipped booking types and other manners are excluded here as well.
        IncomeTotal = IncomeSpectators + IncomeTVMoney + IncomePremiums + IncomeSponsors + IncomeMerchandising + IncomeTransfers + IncomeStaffSalaries + IncomeKickerSalaries + IncomeClubAndPenalties + IncomeStadium + IncomeCredits + IncomeOthers;
        ExpenseTotal = ExpenseSpectators + ExpenseTVMoney + ExpensePremiums + ExpenseSponsors + ExpenseMerchandising + ExpenseTransfers + ExpenseStaffSalaries + ExpenseKickerSalaries + ExpenseClubAndPenalties + ExpenseStadium + ExpenseCredits + ExpenseOthers;
        // Total texts show the two summed values, formatted like the category rows.
        Total.LeftText.SetText(GUIUtilities.ConvertDecimalToString(IncomeTotal, 0));
        Total.RightText.SetText(GUIUtilities.ConvertDecimalToString(ExpenseTotal, 0));

        // Each bar is the row's share of its own side's total. A row whose value or total is zero
        // or negative gets an empty bar because of the guard in GetBarValue.
        Spectators.LeftBar.SetForegroundFillBar(GetBarValue(IncomeSpectators, IncomeTotal));
        Spectators.RightBar.SetForegroundFillBar(GetBarValue(ExpenseSpectators, ExpenseTotal));

        TVMoney.LeftBar.SetForegroundFillBar(GetBarValue(IncomeTVMoney, IncomeTotal));
        TVMoney.RightBar.SetForegroundFillBar(GetBarValue(ExpenseTVMoney, ExpenseTotal));

        Premiums.LeftBar.SetForegroundFillBar(GetBarValue(IncomePremiums, IncomeTotal));
        Premiums.RightBar.SetForegroundFillBar(GetBarValue(ExpensePremiums, ExpenseTotal));

        Sponsors.LeftBar.SetForegroundFillBar(GetBarValue(IncomeSponsors, IncomeTotal));
        Sponsors.RightBar.SetForegroundFillBar(GetBarValue(ExpenseSponsors, ExpenseTotal));

        Merchandising.LeftBar.SetForegroundFillBar(GetBarValue(IncomeMerchandising, IncomeTotal));
        Merchandising.RightBar.SetForegroundFillBar(GetBarValue(ExpenseMerchandising, ExpenseTotal));

        Transfers.LeftBar.SetForegroundFillBar(GetBarValue(IncomeTransfers, IncomeTotal));
        Transfers.RightBar.SetForegroundFillBar(GetBarValue(ExpenseTransfers, ExpenseTotal));

        StaffSalaries.LeftBar.SetForegroundFillBar(GetBarValue(IncomeStaffSalaries, IncomeTotal));
        StaffSalaries.RightBar.SetForegroundFillBar(GetBarValue(ExpenseStaffSalaries, ExpenseTotal));

        KickerSalaries.LeftBar.SetForegroundFillBar(GetBarValue(IncomeKickerSalaries, IncomeTotal));
        KickerSalaries.RightBar.SetForegroundFillBar(GetBarValue(ExpenseKickerSalaries, ExpenseTotal));

        ClubAndPenalties.LeftBar.SetForegroundFillBar(GetBarValue(IncomeClubAndPenalties, IncomeTotal));
        ClubAndPenalties.RightBar.SetForegroundFillBar(GetBarValue(ExpenseClubAndPenalties, ExpenseTotal));

        Stadium.LeftBar.SetForegroundFillBar(GetBarValue(IncomeStadium, IncomeTotal));
        Stadium.RightBar.SetForegroundFillBar(GetBarValue(ExpenseStadium, ExpenseTotal));

        Credits.LeftBar.SetForegroundFillBar(GetBarValue(IncomeCredits, IncomeTotal));
        Credits.RightBar.SetForegroundFillBar(GetBarValue(ExpenseCredits, ExpenseTotal));

        Others.LeftBar.SetForegroundFillBar(GetBarValue(IncomeOthers, IncomeTotal));
        Others.RightBar.SetForegroundFillBar(GetBarValue(ExpenseOthers, ExpenseTotal));

        // set middle texts based on values
        if (IncomeTotal > ExpenseTotal)
        {
            // The winning side's bar shows its share of both totals combined. With income 3000 and
            // expense 1000, the left bar gets 3000 / 4000 = 0.75 and the right bar is cleared.
            Total.LeftBar.SetForegroundFillBar(GetBarValue(IncomeTotal, IncomeTotal + ExpenseTotal));
            Total.RightBar.SetForegroundFillBar(0);
            Total.MiddleText.SetText(SettingsService.GetLocalizedText("BalanceProfit", LocalizationManager.Category.Words));
        }
        else if (IncomeTotal < ExpenseTotal)
        {
            // Mirror of the profit case: only the expense bar is filled, as the expense share of
            // the combined totals.
            Total.RightBar.SetForegroundFillBar(GetBarValue(ExpenseTotal, IncomeTotal + ExpenseTotal));
            Total.LeftBar.SetForegroundFillBar(0);
            Total.MiddleText.SetText(SettingsService.GetLocalizedText("BalanceLoss", LocalizationManager.Category.Words));
        }
        else
        {
            // Equal totals, including the all-zero case, only change the label; both bars keep the
            // zero set at the start of the method.
            Total.MiddleText.SetText(SettingsService.GetLocalizedText("Total", LocalizationManager.Category.Words));
        }

    }


    /// <summary>
    /// Returns value as a fraction of total for a fill bar, or 0 when either argument is not
    /// positive. The result is not clamped, so a value larger than total gives a fraction above 1.
    /// </summary>
    public float GetBarValue(decimal value, decimal total)
    {
        float barValue = 0;

        // The guard also keeps the 100 / total step from dividing by zero.
        if (value > 0 && total > 0)
        {
            // Scales through percent and back. With value 250 and total 1000: 100 / 1000 = 0.1,
            // 250 × 0.1 = 25, and 25 / 100 gives 0.25.
            barValue = (float)(((value * (new Decimal(100) / total))) ) / 100;
        }

        return barValue;
    }

    /// <summary>
    /// Entry point for showing the pop-up: stores the manager, prepares both buttons and then fills
    /// the sheet. Calling it again rebuilds the view from the current cache.
    /// </summary>
    public void InitializeGUI()
    {
        Manager = GUIManager.Instance.PopUpMgr;

        PopUpCloseButton.gameObject.SetActive(true);
        // Clearing listeners before adding one keeps repeated InitializeGUI calls from stacking
        // duplicate handlers, which would despawn more than once per click.
        PopUpCloseButton.onClick.RemoveAllListeners();
        PopUpCloseButton.onClick.AddListener(delegate
        {
            // Despawns the current pop-up with no follow-up display option.
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        OkayButton.gameObject.SetActive(true);
        // Same clear-then-add pattern as the close button, for the same reason.
        OkayButton.onClick.RemoveAllListeners();
        OkayButton.onClick.AddListener(delegate
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        // The view is filled last, after the buttons are ready, so the pop-up can be closed even
        // while its data is being built.
        InitBalanceSheetView();
    }
}
