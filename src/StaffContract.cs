using UnityEngine;
/// <summary>
/// Represents the contract of a single staff member.
/// </summary>
public class StaffContract
{
    #region VARIABLES
    #region ATTRIBUTES
    /// <summary>
    /// The yearly salary of the related staff member.
    /// </summary>
    public int YearlySalary;
    /// <summary>
    /// The duration, in days, since the last extension attempt failed.
    /// </summary>
    private int _contractExtensionFailedDuration;
    /// <summary>
    /// The day when this contract was established.
    /// </summary>
    public CalDate ContractStart;
    /// <summary>
    /// The day when this contract will expire.
    /// </summary>
    public CalDate ContractEnd;
    /// <summary>
    /// This contract's remaining duration, in days
    /// </summary>
    public int RemainingDays
    {
        get
        {
            if((ContractEnd != null) && (ContractStart != null))
            {
                // Whole days from the current calendar date to ContractEnd; negative once the end
                // date has passed.
                return (ContractEnd.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days;
            }
            else
            {
                // A contract without both dates counts as having no days left.
                return 0;
            }
        }
    }
    /// <summary>
    /// This contract's remaining duration, in weeks.
    /// </summary>
    public int RemainingWeeks
    {
        get
        {
            // Divides by 7, so 40 remaining days give 5 weeks.
            return RemainingDays / 7;
        }
    }
    /// <summary>
    /// This contract's remaining duration, in months.
    /// </summary>
    public int RemainingMonths
    {
        get
        {
            // Divides the days by 30, so 365 remaining days give 12 months.
            return RemainingDays / 30;
        }
    }
    /// <summary>
    /// This contract's remaining duration, in years.
    /// </summary>
    public int RemainingYears
    {
        get
        {
            // Chained on the month count: 365 days give 12 months and 1 year.
            return RemainingMonths / 12;
        }
    }
    /// <summary>
    /// This contract's total duration, in days
    /// </summary>
    public int TotalDurationInDays
    {
        get
        {
            if((ContractEnd != null) && (ContractStart != null))
            {
                // Counted from start to end, so unlike RemainingDays it does not change as the
                // calendar advances.
                return (ContractEnd.GetDateTime() - ContractStart.GetDateTime()).Days;
            }
            else
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// This contract's total duration, in weeks
    /// </summary>
    public int TotalDurationInWeeks
    {
        get
        {
            // Same divisor of 7 as RemainingWeeks: 364 days give 52 weeks.
            return TotalDurationInDays / 7;
        }
    }   
    /// <summary>
    /// This contract's total duration, in months.
    /// </summary>
    public int TotalDurationInMonths
    {
        get
        {
            // Divides the days by 30, as RemainingMonths does, so 360 days give 12 months.
            return TotalDurationInDays / 30;
        }
    }
    /// <summary>
    /// This contract's total duration, in years.
    /// </summary>
    public int TotalDurationInYears
    {
        get
        {
            return TotalDurationInMonths / 12;
        }
    }
    /// <summary>
    /// The duration, in days, since the last extension attempt failed.
    /// Value is only positive. (Negative values are clamped to zero).
    /// </summary>
    public int ContractExtensionFailedDuration
    {
        get { return _contractExtensionFailedDuration; }
        // Lets the turn logic decrement every day without checking for zero; the value stops at 0.
        set { _contractExtensionFailedDuration = Mathf.Clamp(value, 0, int.MaxValue); }
    }
    #endregion

    #endregion

    #region CONSTRUCTORS

    /// <summary>
    /// Parametrized Constructor.
    /// </summary>
    public StaffContract(int yearlySalary, CalDate contractStart, CalDate contractEnd)
    {
        YearlySalary = yearlySalary;
        ContractStart = contractStart;
        ContractEnd = contractEnd;
    }
    public StaffContract(int yearlySalary, long contractStart, long contractEnd)
    {
        YearlySalary = yearlySalary;
        // The long values are passed to CalDate without a season event, so dates read back this
        // way carry Season.None.
        ContractStart = new CalDate(contractStart, EventDefinitions.Season.None);
        ContractEnd = new CalDate(contractEnd, EventDefinitions.Season.None);
    }
    /// <summary>
    /// Default Constructor
    /// </summary>
    public StaffContract()
    {
    }

    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// Calculates the current total duration of this contract and localizes it according to the current settings.
    /// </summary>
    /// <returns> A string representing the localized total duration of this contract in years/months/days. </returns>
    public string GetLocalizedTotalDuration()
    {
        // With either date missing there is nothing to show, so the caller gets an empty string.
        if(ContractStart == null || ContractEnd == null)
        {
            return string.Empty;
        }

        int wholeTimeValue;
        string suffix;

        // give at least a month or a day
        if(RemainingYears >= 1)
        {
            wholeTimeValue = RemainingYears;
            suffix = SettingsService.GetLocalizedWord("Years");
        } else if(RemainingMonths >= 1)
        {
            wholeTimeValue = RemainingMonths;
            suffix = SettingsService.GetLocalizedWord("Months");
        } else
        {
            // Falls back to days, which may be zero or negative once the end date has passed.
            wholeTimeValue = RemainingDays;
            suffix = SettingsService.GetLocalizedWord("Days");
        }

        return wholeTimeValue.ToString() + ' ' + suffix;
    }

    /// <summary>
    /// Severance owed when a contract is ended early: one twelfth of the yearly salary per
    /// remaining month, capped at three months.
    /// </summary>
    public int CalculateSettlement()
    {
        CalendarManager p_calendarManager = GameManager.Instance.Calendar;
        int settlement;
        if(RemainingMonths > 3)
        {
            // Example: a salary of 120000 with 5 months left pays 3 * 10000 = 30000; the monthly
            // share is rounded down by integer division.
            settlement = 3 * (YearlySalary / 12);
        } else
        {
            // With no months left, or a negative count after the end date, this gives 0 or a
            // negative amount.
            settlement = RemainingMonths * (YearlySalary / 12);
        }
        return settlement;
    }
    #endregion
}
