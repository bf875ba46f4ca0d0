/*
 * Holds a kicker's contract terms (salary, bonuses, clauses, options, transfer and lease sums) and
 * derives values from them: end date, remaining months, premium totals and clause labels.
 * Instances come only from static factories that call private constructors. The full constructor
 * draws a new ID from the game-wide counter, while the copy constructor keeps the source ID. Load
 * fills an instance from a DataRow by column name, and Save writes the same fields to positional
 * command parameters, so both must stay in step with the table. A second class orders contracts by
 * the sum that matches their transfer option.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Xml.Serialization;
using UnityEngine;
using DorlaRen.Math;

/// <summary>
/// Implements ISaveGame through Load and Save; with no public constructor, callers use
/// MakeKickerContract, MakeKickerContractWithoutClub, MakeCopyOf or MakeEmpty.
/// </summary>
public class KickerContract : ISaveGame
{
    /// <summary>
    /// Comes from the game counter in the full constructor, from the source in MakeCopyOf, or from
    /// the row in Load; -1 means no GameManager existed, and Save then writes null.
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// GetEndDate divides this by 12 and rounds, so it is treated there as a month count.
    /// </summary>
    public int Duration { get; set; }
    public decimal Salary { get; set; }
    public decimal MasteryBonus { get; set; }
    public decimal ParticipationBonus { get; set; }
    public decimal GoalBonus { get; set; }
    public decimal InternationalBonus { get; set; }
    public decimal NonRelegationBonus { get; set; }
    public decimal PointBonus { get; set; }
    public CalDate StartDate { get; set; }
    public Club CurrentClub { get; set; }
    private CalDate EndDate { get; set; }
    public Kicker.TransferOption Option { get; set; }
    public bool IsExpired { get; set; }
    public ExpiringReason ExpiringType { get; set; }

    public bool IsFutureContract { get; set; }

    /// <summary>
    /// Not a parameter of the full constructor, so new contracts start at 0 here; it is copied by
    /// MakeCopyOf and round-trips through Load and Save, as does CurrentMarketWorth.
    /// </summary>
    public decimal BuyOptionPrice { get; set; }
    public decimal SigningBonus { get; set; }
    public decimal ExitClause { get; set; }
    public bool ReleaseOnRelegationActive { get; set; }
    public decimal ReleaseOnRelegation { get; set; }
    /// <summary>
    /// The debug output labels this as a percentage; RandomizeOptions sets it to 0 or to a multiple
    /// of 10.
    /// </summary>
    public int SalaryReductionNonRelegation { get; set; }
    public bool ClubOptionOneYear { get; set; }
    public bool PlayerOptionOneYear { get; set; }
    public bool AutomaticRenewalOnNonRelegation { get; set; }
    public int AutomaticRenewalAfterGames { get; set; }
    public bool IsAmateur { get; set; }
    public decimal CurrentMarketWorth { get; set; }
    public decimal TransferSum { get; set; }
    public decimal LeaseSum { get; set; }

    // CTOR
    private KickerContract()
    {
        
    }
    // CTOR
    private KickerContract(Club currentClub, int duration, decimal salary, CalDate startDate,
        Kicker.TransferOption option, decimal transferSum = 0, decimal leaseSum = 0, decimal masteryBonus = 0,
        decimal participationBonus = 0, decimal goalBonus = 0, decimal internationalBonus = 0,
        decimal nonRelegationBonus = 0, decimal pointBonus = 0, bool isExpired = false, bool isFutureContract = false,
        decimal signingBonus = 0, decimal exitClause = 0, decimal releaseOnRelegation = 0,
        bool releaseOnRelegationActive = false, int salaryReductionNonRelegation = 0, bool clubOption = false,
        bool playerOption = false, bool automaticRenewalOnNonRelegation = false, int automaticRenewalAfterGames = 0,
        bool isAmateur = false, ExpiringReason expiringReason = ExpiringReason.None)
    {
        // Assigns every parameter to its property; BuyOptionPrice and CurrentMarketWorth are not
        // parameters and keep their default of 0.
        this.CurrentClub = currentClub;
        this.Duration = duration;
        this.Salary = salary;
        this.StartDate = startDate;
        this.Option = option;
        this.MasteryBonus = masteryBonus;
        this.ParticipationBonus = participationBonus;
        this.GoalBonus = goalBonus;
        this.InternationalBonus = internationalBonus;
        this.NonRelegationBonus = nonRelegationBonus;
        this.PointBonus = pointBonus;
        TransferSum = transferSum;
        LeaseSum = leaseSum;
        IsExpired = isExpired;
        ExpiringType = expiringReason;
        // When a GameManager exists, the shared counter is pre-incremented and the new value
        // becomes the ID, e.g. counter 41 becomes 42 and this contract gets 42; otherwise the ID
        // is -1.
        ID = GameManager.Instance ? ++GameManager.Instance.Data.CurrentHighestKickerContractID : -1;
        IsFutureContract = isFutureContract;
        SigningBonus = signingBonus;
        ExitClause = exitClause;
        ReleaseOnRelegation = releaseOnRelegation;
        ReleaseOnRelegationActive = releaseOnRelegationActive;
        SalaryReductionNonRelegation = salaryReductionNonRelegation;
        ClubOptionOneYear = clubOption;
        PlayerOptionOneYear = playerOption;
        AutomaticRenewalOnNonRelegation = automaticRenewalOnNonRelegation;
        AutomaticRenewalAfterGames = automaticRenewalAfterGames;
        IsAmateur = isAmateur;
    }

    /// <summary>
    /// Public way to build a fully specified contract; Option defaults to TransferOption.None here,
    /// while the private constructor has no default for it.
    /// </summary>
    public static KickerContract MakeKickerContract(Club currentClub, int duration, decimal salary, CalDate startDate,
        Kicker.TransferOption option = Kicker.TransferOption.None, decimal transferSum = 0, decimal leaseSum = 0, decimal masteryBonus = 0,
        decimal participationBonus = 0, decimal goalBonus = 0, decimal internationalBonus = 0,
        decimal nonRelegationBonus = 0, decimal pointBonus = 0, bool isExpired = false, bool isFutureContract = false,
        decimal signingBonus = 0, decimal exitClause = 0, decimal releaseOnRelegation = 0,
        bool releaseOnRelegationActive = false, int salaryReductionNonRelegation = 0, bool clubOption = false,
        bool playerOption = false, bool automaticRenewalOnNonRelegation = false, int automaticRenewalAfterGames = 0,
        bool isAmateur = false, ExpiringReason expiringReason = ExpiringReason.None)
    {
        return new KickerContract(currentClub, duration, salary, startDate, option, transferSum, leaseSum, masteryBonus,
            participationBonus, goalBonus, internationalBonus, nonRelegationBonus, pointBonus, isExpired,
            isFutureContract, signingBonus, exitClause, releaseOnRelegation, releaseOnRelegationActive, salaryReductionNonRelegation,
            clubOption, playerOption, automaticRenewalOnNonRelegation, automaticRenewalAfterGames, isAmateur,expiringReason);
    }

    /// <summary>
    /// Same as MakeKickerContract but passes a null club and requires Option explicitly; the ID is
    /// still drawn from the counter.
    /// </summary>
    public static KickerContract MakeKickerContractWithoutClub(int duration, decimal salary, CalDate startDate,
        Kicker.TransferOption option, decimal transferSum = 0, decimal leaseSum = 0, decimal masteryBonus = 0,
        decimal participationBonus = 0, decimal goalBonus = 0, decimal internationalBonus = 0,
        decimal nonRelegationBonus = 0, decimal pointBonus = 0, bool isExpired = false, bool isFutureContract = false,
        decimal signingBonus = 0, decimal exitClause = 0, decimal releaseOnRelegation = 0,
        bool releaseOnRelegationActive = false, int salaryReductionNonRelegation = 0, bool clubOption = false,
        bool playerOption = false, bool automaticRenewalOnNonRelegation = false, int automaticRenewalAfterGames = 0,
        bool isAmateur = false, ExpiringReason expiringReason = ExpiringReason.None)
    {
        return new KickerContract(null, duration, salary, startDate, option, transferSum, leaseSum, masteryBonus,
            participationBonus, goalBonus, internationalBonus, nonRelegationBonus, pointBonus, isExpired,
            isFutureContract, signingBonus, exitClause, releaseOnRelegation, releaseOnRelegationActive, salaryReductionNonRelegation,
            clubOption, playerOption, automaticRenewalOnNonRelegation, automaticRenewalAfterGames, isAmateur,expiringReason);
    }

    /// <summary>
    /// Delegates to the private copy constructor, which copies property values one by one into a
    /// new instance.
    /// </summary>
    public static KickerContract MakeCopyOf(KickerContract contract)
    {
        return new KickerContract(contract);
    }

    /// <summary>
    /// Returns an instance with ID 0, a null club and all amounts 0, which Load can then fill from
    /// a row.
    /// </summary>
    public static KickerContract MakeEmpty()
    {
        return new KickerContract();
    }

    // CTOR
    private KickerContract(KickerContract contract)
    {
        // Copying values
        this.CurrentClub = contract.CurrentClub;
        this.Duration = contract.Duration;
        this.Salary = contract.Salary;
        this.StartDate = contract.StartDate;
        this.Option = contract.Option;
        this.MasteryBonus = contract.MasteryBonus;
        this.ParticipationBonus = contract.ParticipationBonus;
        this.GoalBonus = contract.GoalBonus;
        this.InternationalBonus = contract.InternationalBonus;
        this.NonRelegationBonus = contract.NonRelegationBonus;
        this.PointBonus = contract.PointBonus;
        TransferSum = contract.TransferSum;
        LeaseSum = contract.LeaseSum;
        IsExpired = contract.IsExpired;
        ExpiringType = contract.ExpiringType;
        // Keeps the source ID instead of drawing a new one, so the counter is not advanced.
        ID = contract.ID;
        IsFutureContract = contract.IsFutureContract;
        SigningBonus = contract.SigningBonus;
        ExitClause = contract.ExitClause;
        ReleaseOnRelegation = contract.ReleaseOnRelegation;
        ReleaseOnRelegationActive = contract.ReleaseOnRelegationActive;
        SalaryReductionNonRelegation = contract.SalaryReductionNonRelegation;
        ClubOptionOneYear = contract.ClubOptionOneYear;
        PlayerOptionOneYear = contract.PlayerOptionOneYear;
        AutomaticRenewalOnNonRelegation = contract.AutomaticRenewalOnNonRelegation;
        AutomaticRenewalAfterGames = contract.AutomaticRenewalAfterGames;
        IsAmateur = contract.IsAmateur;
        BuyOptionPrice = contract.BuyOptionPrice;
        CurrentMarketWorth = contract.CurrentMarketWorth;
    }

    /// <summary>
    /// debug function for testing only
    /// </summary>
    public void DebugContractData()
    {
        // Logs the listed fields as one warning, grouped by separator lines; StartDate uses the
        // "d" short date format.
        Debug.LogWarning("" +
                         $"ID: {ID.ToString()}\n" +
                         $"Duration: {Duration.ToString()}\n" +
                         $"StartDate: {StartDate.ToString("d")}\n" +
                         $"Salary: {Salary}\n" +
                         $"TransferSum: {TransferSum.ToString()}\n" +
                         $"LeaseSum: {LeaseSum.ToString()}\n" +
                         $"BuyOption Price: {BuyOptionPrice.ToString()}\n" +
                         $"___________________________________________\n" +
                         $"MasteryBonus: {MasteryBonus.ToString()}\n" +
                         $"ParticipationBonus: {ParticipationBonus.ToString()}\n" +
                         $"GoalBonus: {GoalBonus.ToString()}\n" +
                         $"InternationalBonus: {InternationalBonus.ToString()}\n" +
                         $"NonRelegationBonus: {NonRelegationBonus.ToString()}\n" +
                         $"PointBonus: {PointBonus.ToString()}\n" +
                         $"___________________________________________\n" +
                         $"CurrentClub: {CurrentClub.Name}\n" +
                         $"TransferOption: {Option.ToString()}\n" +
                         $"ExpirationState: {IsExpired.ToString()}\n" +
                         $"FutureContract?: {IsFutureContract.ToString()}\n" +
                         $"___________________________________________\n" +
                         $"Signing Bonus: {SigningBonus.ToString()}\n" +
                         $"Exit Clause: {ExitClause.ToString()}\n" +
                         $"Release On Relegation: {ReleaseOnRelegation.ToString()}\n" +
                         $"Salary Reduction on NonRelegation in %: {SalaryReductionNonRelegation.ToString()}\n" +
                         $"Club Option: {ClubOptionOneYear.ToString()}\n" +
                         $"Player Option: {PlayerOptionOneYear.ToString()}\n" +
                         $"Automatic Renewal on NonRelegation: {AutomaticRenewalOnNonRelegation.ToString()}\n" +
                         $"Automatic renewal after Games: {AutomaticRenewalAfterGames.ToString()}\n" +
                         $"Is Amateur: {IsAmateur.ToString()}\n" +
                         $"___________________________________________\n");
    }
    
    /// <summary>
    /// Collects localized labels for clauses in force: the exit clause when ExitClause is positive,
    /// and the relegation clause under the same rule as GetReleaseOnRelegationActivityStatus; the
    /// list is empty when neither applies.
    /// </summary>
    public List<string> GetActiveContractAdditions()
    {
        List<string> entries = new List<string>();

        if (ExitClause > 0)
            entries.Add(SettingsService.GetLocalizedToken("ExitClause"));
        if (GetReleaseOnRelegationActivityStatus())
            entries.Add(SettingsService.GetLocalizedToken("RelegationClause"));
        return entries;
    }
    
    public CalDate GetEndDate()
    {
        // Duration is divided by 12 and rounded with Mathf.RoundToInt, which rounds halves to
        // even, and a result of 0 is raised to 1: 6 gives 0.5, rounds to 0 and becomes 1; 18 gives
        // 1.5 and becomes 2; 30 gives 2.5 and also becomes 2. The save-loading flag is passed
        // through to the helper.
        return KickerGeneratorHelper.GetContractEndDate(
            Mathf.RoundToInt(Duration / 12f) == 0 ? 1 : Mathf.RoundToInt(Duration / 12f),
            StartDate, SettingsService.Instance.IsSaveGameLoading);
    }

    /// <summary>
    /// Get the Kicker Contract Months remaining starting at the current date referring to the game season progress..
    /// </summary>
    public int GetRemainingContractDurationInMonths()
    {
        // Whole days between end date and today, divided by 7 and then by 4 with integer division,
        // so a month counts as 28 days: 90 days gives 12 weeks and then 3. An end date in the past
        // gives zero or a negative value.
        return (GetEndDate().GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days / 7 / 4;
    }

    /// <summary>
    /// Randomizes the performence bonuses of the <see cref="KickerContract"/>.
    /// </summary>
    public void RandomizeBoni()
    {
        // Each bonus is Salary times a random draw divided by 1,000,000, rounded to whole units
        // with banker's rounding: a draw of 5000 on a salary of 200,000 gives 1,000. Point bonus
        // draws from the 4000 to 7000 range, roughly 0.4 to 0.7 percent of salary.
        PointBonus = decimal.Round((decimal) (MathExtension.RandomNumber(4000, 7000)) / 1000000 * Salary);
        // Participation draws from the 1000 to 4000 range, roughly 0.1 to 0.4 percent of salary.
        ParticipationBonus = decimal.Round((decimal) (MathExtension.RandomNumber(1000, 4000)) / 1000000 * Salary);
        // Goal draws from the 7000 to 10000 range, roughly 0.7 to 1.0 percent; the other bonuses
        // are left untouched.
        GoalBonus = decimal.Round((decimal) (MathExtension.RandomNumber(7000, 10000)) / 1000000 * Salary);
    }

    /// <summary>
    /// True when an exit clause is priced, or when the relegation release is both active and
    /// priced; the second case matches GetReleaseOnRelegationActivityStatus.
    /// </summary>
    public bool IsKickerOnTransfermarketThroughContractOption()
    {
        bool isKickerOnTransfermarket = false;

        if (ExitClause > 0)
            isKickerOnTransfermarket = true;
        if (ReleaseOnRelegationActive && ReleaseOnRelegation > 0)
            isKickerOnTransfermarket = true;
        return isKickerOnTransfermarket;
    }
    
    public void RandomizeOptions(decimal marketworth, NegotiationConfigContainer config)
    {
        // Gate for the whole method: unless this draw is 0, no option or clause changes and the
        // previous values stay.
        if (MathExtension.RandomNumber(0, 2) == 0)
        {
            // Each flag takes its own independent draw, so any combination can result.
            PlayerOptionOneYear = MathExtension.RandomNumber(0, 2) == 0 ? true : false;
            ClubOptionOneYear = MathExtension.RandomNumber(0, 2) == 0 ? true : false;
            AutomaticRenewalOnNonRelegation = MathExtension.RandomNumber(0, 2) == 0 ? true : false;

            // Either 0 or market worth times a factor lerped between the config limits; t is the 1
            // to 100 draw divided by 100, and Mathf.Lerp clamps t to 0..1. With limits 1.5 and
            // 2.5, t = 0.5 and worth 1,000,000, the clause is 2,000,000.
            ExitClause = MathExtension.RandomNumber(0,2) == 0 ? 0m : marketworth * (decimal)Mathf.Lerp(config.NegotiationConfig.KickerExitClauseLowerLimitModifier, config.NegotiationConfig.KickerExitClauseUpperLimitModifier, MathExtension.RandomNumber(1, 101) / 100f);
            // Uses the relegation limits the same way; this method leaves
            // ReleaseOnRelegationActive unchanged, and the relegation checks also require that
            // flag.
            ReleaseOnRelegation = MathExtension.RandomNumber(0, 2) == 0 ? 0m : marketworth * (decimal)Mathf.Lerp(config.NegotiationConfig.KickerRelegationOptionLowerLimitModifier, config.NegotiationConfig.KickerRelegationOptionUpperLimitModifier, MathExtension.RandomNumber(1, 101) / 100f);

            // Either 0 or 10 times a draw from the 1 to 11 range, e.g. a draw of 3 gives 30.
            SalaryReductionNonRelegation = MathExtension.RandomNumber(0, 2) == 0 ? 0 : 10 * MathExtension.RandomNumber(1, 11);
            // Either 0 or a game count drawn from the 1 to 34 range.
            AutomaticRenewalAfterGames = MathExtension.RandomNumber(0, 2) == 0 ? 0 : MathExtension.RandomNumber(1, 34);
        }
    }
    /// <summary>
    /// Returns the state of the Relgation condition. Use this to check, if the Kicker has triggered the Relegation Clause.
    /// </summary>
    public bool GetReleaseOnRelegationActivityStatus()
    {
        // Both conditions are needed: an active flag with a zero amount, or a positive amount with
        // the flag off, returns false.
        if (ReleaseOnRelegationActive && ReleaseOnRelegation > 0)
            return true;
        return false;
    }

    /// <summary>
    ///  Returns the additive Sum of local bonus numbers, mayby shown somewhere anytime
    /// </summary>
    public decimal GetAllSetPremiums()
    {
        // Plain sum of the seven bonus amounts including SigningBonus; Salary, TransferSum,
        // LeaseSum and clause prices are not included. Example: goal 500 plus point 300 plus
        // signing 1,000 gives 1,800.
        decimal premiumSum = 0;
        premiumSum += MasteryBonus + ParticipationBonus + GoalBonus + InternationalBonus + NonRelegationBonus +
                      PointBonus + SigningBonus;
        return premiumSum;
    }
    
    /// <summary>
    /// Returns the set (max. 1) transfer option that belongs along with a Kicker.
    /// </summary>
    public string GetAllContractOptions()
    {
        // Stays empty when neither clause applies.
        string tokenizedOptionString = "";
        
        if (ExitClause > 0)
        {
            tokenizedOptionString = SettingsService.Localization.GetLocalizedValue("Exitclause", LocalizationManager.Category.Words);
        }
        
        // The exit clause takes precedence, so this branch runs only when none is set; unlike
        // GetActiveContractAdditions, it checks the relegation amount without
        // ReleaseOnRelegationActive.
        if (ExitClause <= 0 && ReleaseOnRelegation > 0)
        {
            Debug.Log("Relegation Clause active: " + ReleaseOnRelegationActive + " RelegationClause Amount: " + ReleaseOnRelegation); 
            tokenizedOptionString = SettingsService.Localization.GetLocalizedValue("ReleaseOnRelegation", LocalizationManager.Category.Words);
        }

        return tokenizedOptionString;
    }

    /// <summary>
    /// Load casts a stored integer back to this enum, so member order defines how saved values are
    /// read; reordering or inserting members changes the meaning of existing rows.
    /// </summary>
    public enum ExpiringReason
    {
        None,
        Dismissed,
        Sold,
        SoldForReleaseonRelegationPrice,
        SoldForExitClausePrice,
        ProlongedKickerOption,
        Expired,
        SoldLendKicker,
        LendIsExpired,
        AutoProlongedAfterXMatches,
        AutoProlongedAfterLeagueStay,
        NewContractBecauseOfSalaryReduce
    }

    #region Loading / Saving

        /// <summary>
        /// Reads each column by name through Convert, overwriting the ID as well; StartDate is
        /// rebuilt from the stored Int64 timestamp with Season.None. It always returns true, while
        /// a missing column or a null value throws from the indexer or Convert.
        /// </summary>
        public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        this.ID = Convert.ToInt32(dataRow["ID"]);
        this.Duration = Convert.ToInt32(dataRow["Duration"]);
        this.Salary = Convert.ToDecimal(dataRow["Salary"]);
        this.MasteryBonus = Convert.ToDecimal(dataRow["MasteryBonus"]);
        this.ParticipationBonus = Convert.ToDecimal(dataRow["ParticipationBonus"]);
        this.GoalBonus = Convert.ToDecimal(dataRow["GoalBonus"]);
        this.InternationalBonus = Convert.ToDecimal(dataRow["InternationalBonus"]);
        this.NonRelegationBonus = Convert.ToDecimal(dataRow["NonRelegationBonus"]);
        this.PointBonus = Convert.ToDecimal(dataRow["PointBonus"]);
        this.StartDate = new CalDate(Convert.ToInt64(dataRow["StartDate"]), EventDefinitions.Season.None);
        this.Option = (Kicker.TransferOption) Convert.ToInt32(dataRow["Option"]);
        this.IsExpired = Convert.ToBoolean(dataRow["IsExpired"]);
        this.ExpiringType = (ExpiringReason) Convert.ToInt32(dataRow["ExpiringType"]);
        this.IsFutureContract = Convert.ToBoolean(dataRow["IsFutureContract"]);
        this.BuyOptionPrice = Convert.ToDecimal(dataRow["BuyOptionPrice"]);
        this.SigningBonus = Convert.ToDecimal(dataRow["SigningBonus"]);
        this.ExitClause = Convert.ToDecimal(dataRow["ExitClause"]);
        this.ReleaseOnRelegationActive = Convert.ToBoolean(dataRow["ReleaseOnRelegationActive"]);
        this.ReleaseOnRelegation = Convert.ToDecimal(dataRow["ReleaseOnRelegation"]);
        this.SalaryReductionNonRelegation = Convert.ToInt32(dataRow["SalaryReductionNonRelegation"]);
        this.ClubOptionOneYear = Convert.ToBoolean(dataRow["ClubOptionOneYear"]);
        this.PlayerOptionOneYear = Convert.ToBoolean(dataRow["PlayerOptionOneYear"]);
        this.AutomaticRenewalOnNonRelegation = Convert.ToBoolean(dataRow["AutomaticRenewalOnNonRelegation"]);
        this.AutomaticRenewalAfterGames = Convert.ToInt32(dataRow["AutomaticRenewalAfterGames"]);
        this.CurrentMarketWorth = Convert.ToDecimal(dataRow["CurrentMarketWorth"]);
        this.TransferSum = Convert.ToDecimal(dataRow["TransferSum"]);
        this.LeaseSum = Convert.ToDecimal(dataRow["LeaseSum"]);
        IsAmateur = Convert.ToBoolean(dataRow["IsAmateur"]);
        var contractClub = Convert.ToInt32(dataRow["ClubID"]);
        
        // The club is looked up in the temporary core data by ClubID; if that ID is absent,
        // CurrentClub keeps its previous value, which is null for an instance from MakeEmpty.
        if (tempCoreData.Clubs.ContainsKey(contractClub))
            CurrentClub = tempCoreData.Clubs[contractClub];

        return true;
    }

    /// <summary>
    /// Fills the prepared parameters by position starting at index 1, then executes the command;
    /// the order here must match the parameter list, and index 0 is not written here.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        int index = 1;
        DBBase.SetParameterValue(parameters[index++], CurrentClub.ID);
        DBBase.SetParameterValue(parameters[index++], Duration);
        DBBase.SetParameterValue(parameters[index++], Salary);
        DBBase.SetParameterValue(parameters[index++], MasteryBonus);
        DBBase.SetParameterValue(parameters[index++], ParticipationBonus);
        DBBase.SetParameterValue(parameters[index++], GoalBonus);
        DBBase.SetParameterValue(parameters[index++], InternationalBonus);
        DBBase.SetParameterValue(parameters[index++], NonRelegationBonus);
        DBBase.SetParameterValue(parameters[index++], PointBonus);
        // Stored as the CalDate timestamp, which Load reads back through the CalDate Int64
        // constructor.
        DBBase.SetParameterValue(parameters[index++], StartDate.GetTimeStamp());
        DBBase.SetParameterValue(parameters[index++], Option);
        DBBase.SetParameterValue(parameters[index++], IsExpired);
        DBBase.SetParameterValue(parameters[index++], ExpiringType);
        DBBase.SetParameterValue(parameters[index++], IsFutureContract);
        DBBase.SetParameterValue(parameters[index++], BuyOptionPrice);
        DBBase.SetParameterValue(parameters[index++], SigningBonus);
        DBBase.SetParameterValue(parameters[index++], ExitClause);
        DBBase.SetParameterValue(parameters[index++], ReleaseOnRelegationActive);
        DBBase.SetParameterValue(parameters[index++], ReleaseOnRelegation);
        DBBase.SetParameterValue(parameters[index++], SalaryReductionNonRelegation);
        DBBase.SetParameterValue(parameters[index++], ClubOptionOneYear);
        DBBase.SetParameterValue(parameters[index++], PlayerOptionOneYear);
        DBBase.SetParameterValue(parameters[index++], AutomaticRenewalOnNonRelegation);
        DBBase.SetParameterValue(parameters[index++], AutomaticRenewalAfterGames);
        DBBase.SetParameterValue(parameters[index++], CurrentMarketWorth);
        DBBase.SetParameterValue(parameters[index++], TransferSum);
        DBBase.SetParameterValue(parameters[index++], LeaseSum);
        DBBase.SetParameterValue(parameters[index++], IsAmateur);
        // index is not incremented for this final slot; an ID of -1, from a contract created
        // without a GameManager, is written as a database null.
        DBBase.SetParameterValue(parameters[index], ID == -1 ? (int?) null : ID);
        dbcmd.ExecuteNonQuery();
    }

    #endregion
}

/// <summary>
/// Orders contracts ascending by the amount relevant to their transfer option, with null entries
/// placed after all non-null ones.
/// </summary>
public class KickerContractTransferPriceComparer : IComparer<KickerContract>
    {
        public int Compare(KickerContract x, KickerContract y)
        {
            // Purchase and any unlisted option use TransferSum, and both loan variants use
            // LeaseSum; a loan with LeaseSum 50,000 therefore sorts before a purchase with
            // TransferSum 80,000.
            decimal GetValue(KickerContract t)
            {
                switch (t.Option)
                {
                    case Kicker.TransferOption.Purchase:
                        return t.TransferSum;
                    case Kicker.TransferOption.Loan:
                    case Kicker.TransferOption.LoanWithPossiblePurchase:
                        return t.LeaseSum;
                    default:
                        return t.TransferSum;
                }   
            }

            // Two nulls are equal; a single null compares as greater, so it sorts last.
            if (x == null && y == null) return 0;
            if (x == null) return 1;
            if (y == null) return -1;
            return GetValue(x).CompareTo(GetValue(y));
        }
    }
