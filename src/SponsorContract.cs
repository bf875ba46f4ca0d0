/*
 * Models the payment terms of a sponsor deal: a base pay rounded to a whole number, a duration in
 * months, an optional start date, and accepted, cancelled and expired flags. The paying
 * constructor registers each new contract in the game's contract dictionary under the next free
 * ID, and sponsors then reference it by ContractID. GetEndDate and IsAcceptedAndCurrentContract
 * take the contract window as the start plus the duration. Load and Save map the fields to a
 * database row, with a virtual hook pair for subclass extension data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;

public class SponsorContract : ISaveGame
{
    public int ContractID { get; private set; }
    public int SlotID = 0;

    public bool Accepted = false;
    public bool Cancelled = false;
    public bool isExpired = false;
    private decimal _basePay = 0;

    public decimal BasePay
    {
        get
        {
            return _basePay;
        }
        set
        {
            // Decimal.Round uses banker's rounding to a whole number: 1234.5 becomes 1234 and
            // 1235.5 becomes 1236.
            _basePay = Decimal.Round(value);
        }
    }

    public CalDate StartDate = null;
    public int DurationMonths = 0;

    public SponsorContract(decimal payment, int durationMonths, CalDate startDate = null, bool accepted = false)
    {
        // NextContractID is the largest registered key plus one, so registering right away is what
        // gives the next contract a different ID; a key that is already present makes Add throw.
        ContractID = GameManager.Instance.SponsorMgr.NextContractID;
        GameManager.Instance.Data.SponsorContracts.Add(ContractID, this);

        BasePay = payment;
        DurationMonths = durationMonths;
        StartDate = startDate;
        Accepted = accepted;
        Cancelled = false;
        isExpired = false;

        SlotID = -1;
    }

    /// <summary>
    /// Registers nothing in the contract dictionary and leaves ContractID at 0 until Load reads it.
    /// </summary>
    public SponsorContract()
    {
        BasePay = 0;
        DurationMonths = 0;
        StartDate = null;
        Accepted = false;
        Cancelled = false;
        isExpired = false;

        SlotID = -1;
    }

    public CalDate GetEndDate()
    {
        // StartDate must be set; the end is the start shifted by DurationMonths, e.g. 24 months
        // for a two-year deal.
        return new CalDate(StartDate.AddMonth(DurationMonths), EventDefinitions.Season.None);
    }

    public virtual decimal GetFullContractValue()
    {
        return BasePay;
    }

    public bool IsAcceptedAndCurrentContract(CalDate currentDate)
    {
        if (Cancelled || isExpired) return false;
        bool isNotExpired = true;
        // A contract with no start date never counts as expired; otherwise it stays current up to
        // and including its end, since the comparison is >=.
        if (StartDate != null)
        {
            isNotExpired = StartDate.AddMonth(DurationMonths) >= currentDate.GetTimeStamp();
        }

        if (isNotExpired && Accepted)
        {
            return true;
        }
        return false;
    }

    protected virtual Dictionary<object, object> FetchExtensionProperties()
    {
        return new Dictionary<object, object>();
    }

    protected virtual void LoadExtensionProperties(string extensionData)
    {
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        ContractID = Convert.ToInt32(dataRow["ContractID"]);
        SlotID = Convert.ToInt32(dataRow["SlotID"]);
        Accepted = Convert.ToBoolean(dataRow["Accepted"]);
        Cancelled = Convert.ToBoolean(dataRow["Cancelled"]);
        isExpired = Convert.ToBoolean(dataRow["isExpired"]);

        // Parsing with the en-US culture keeps a '.' decimal separator valid whatever the
        // machine's locale is.
        BasePay = Convert.ToDecimal(dataRow["BasePay"], new CultureInfo("en-US"));
        DurationMonths = Convert.ToInt32(dataRow["Duration"]);
        var dirtyStartDate = dataRow["StartDate"];

        // A DBNull start date leaves StartDate null; otherwise the stored long, which Save writes
        // as DateTime ticks, goes straight into the CalDate constructor.
        if (dirtyStartDate != System.DBNull.Value)
        {
            long date = Convert.ToInt64(dirtyStartDate);

            StartDate = new CalDate(date, EventDefinitions.Season.None);
        }

        var extensionData = dataRow["ExtensionData"].ToString();

        LoadExtensionProperties(extensionData);

        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // The order must match the parameter list: ID, runtime type, slot, the three flags, pay,
        // duration, start ticks (null when there is no start date) and extension data.
        int index = 0;
        DBBase.SetParameterValue(parameters[index++], ContractID);
        DBBase.SetParameterValue(parameters[index++], this.GetType());
        DBBase.SetParameterValue(parameters[index++], SlotID);
        DBBase.SetParameterValue(parameters[index++], Accepted);
        DBBase.SetParameterValue(parameters[index++], Cancelled);
        DBBase.SetParameterValue(parameters[index++], isExpired);
        DBBase.SetParameterValue(parameters[index++], BasePay);
        DBBase.SetParameterValue(parameters[index++], DurationMonths);
        DBBase.SetParameterValue(parameters[index++], StartDate?.GetDateTime().Ticks);
        var extensionData = string.Empty;
        var extensionProps = FetchExtensionProperties();
        if (extensionProps != null)
        {
            foreach (var data in extensionProps)
            {
                extensionData = string.Join(',', extensionData,
                    string.Format("({0}={1})", data.Key.ToString(), data.Value.ToString()));
            }
        }
        DBBase.SetParameterValue(parameters[index++], extensionData);


        dbcmd.ExecuteNonQuery();
    }
}
