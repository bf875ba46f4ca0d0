/*
 * Stores a dated recurring booking for a club: an ID, start and end timestamps, a localisable
 * title with one parameter, a value and its finance booking type and manner. Load fills the fields
 * from a DataRow or a data reader, and in both the title is rebuilt from four columns: base key,
 * parameter, interpretation and location. Save writes the same eleven values in a fixed parameter
 * order and executes the command. TransactionData is a small value type carrying a title, value
 * and booking type, plus a flag that defaults to false.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;

public class StandingOrder : ISaveGame
{
    public int StandingOrderID;
    public int ClubID;
    public long StartDateTimeStamp;
    public long EndDateTimeStamp;
    public LocalizableWordWithParameter Title;
    public decimal Value;
    public FinanceManager.BookingType Type;
    public FinanceManager.BookingManner Manner;

    public StandingOrder() { }

    public StandingOrder(int soID, int clubID, long startDate, long endDate, LocalizableWordWithParameter title, decimal value, FinanceManager.BookingType type, FinanceManager.BookingManner manner)
    {
        this.StandingOrderID = soID;
        this.ClubID = clubID;
        this.StartDateTimeStamp = startDate;
        this.EndDateTimeStamp = endDate;
        this.Title = title;
        this.Value = value;
        this.Type = type;
        this.Manner = manner;
    }

    #region Database functions

    /// <summary>
    /// Enum columns are stored as integers and cast back to BookingType and BookingManner here.
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        StandingOrderID = System.Convert.ToInt32(dataRow["StandingOrderID"]);
        ClubID = System.Convert.ToInt32(dataRow["ClubID"]);
        StartDateTimeStamp = System.Convert.ToInt64(dataRow["StartDateTimeStamp"]);
        EndDateTimeStamp = System.Convert.ToInt64(dataRow["EndDateTimeStamp"]);
        Value = System.Convert.ToDecimal(dataRow["Value"]);
        Type = (FinanceManager.BookingType)System.Convert.ToInt32(dataRow["Type"]);
        Manner = (FinanceManager.BookingManner)System.Convert.ToInt32(dataRow["Manner"]);
        string baseLocaKey = dataRow["Title_BaseLocaKey"].ToString();
        int titleParam = System.Convert.ToInt32(dataRow["Title_Parameter"]);
        int titleParamInter = System.Convert.ToInt32(dataRow["Title_ParameterInterpretation"]);
        int titleParamLoc = System.Convert.ToInt32(dataRow["Title_ParameterLocation"]);
        
        // The title's parameter settings are restored as their enum values so it resolves the same
        // way it did before saving.
        Title = new LocalizableWordWithParameter(baseLocaKey)
        {
            Parameter = titleParam,
            ParameterInterpretation = (LocalizableWordWithParameter.ParamInterpretation)titleParamInter,
            ParameterLocation = (LocalizableWordWithParameter.ParamLocation)titleParamLoc
        };
        
        return true;
    }

    /// <summary>
    /// Looks up each column's ordinal by name on DBBase.reader, then reads typed values at those
    /// ordinals; the columns must hold exactly these types, e.g. the timestamps as 64-bit integers.
    /// </summary>
    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        int idxStandingOrderId = DBBase.reader.GetOrdinal("StandingOrderID");
        int idxClubId = DBBase.reader.GetOrdinal("ClubID");
        int idxStartTimeStamp = DBBase.reader.GetOrdinal("StartDateTimeStamp");
        int idxEndTimeStamp = DBBase.reader.GetOrdinal("EndDateTimeStamp");
        int idxTitleBaseLocaKey = DBBase.reader.GetOrdinal("Title_BaseLocaKey");
        int idxTitleParam = DBBase.reader.GetOrdinal("Title_Parameter");
        int idxTitleParamInter = DBBase.reader.GetOrdinal("Title_ParameterInterpretation");
        int idxTitleParamLoc = DBBase.reader.GetOrdinal("Title_ParameterLocation");
        int idxValue = DBBase.reader.GetOrdinal("Value");
        int idxType = DBBase.reader.GetOrdinal("Type");
        int idxManner = DBBase.reader.GetOrdinal("Manner");

        StandingOrderID = DBBase.reader.GetInt32(idxStandingOrderId);
        ClubID = DBBase.reader.GetInt32(idxClubId);
        StartDateTimeStamp = DBBase.reader.GetInt64(idxStartTimeStamp);
        EndDateTimeStamp = DBBase.reader.GetInt64(idxEndTimeStamp);
        string baseLocaKey = DBBase.reader.GetString(idxTitleBaseLocaKey);
        int titleParam = DBBase.reader.GetInt32(idxTitleParam);
        int titleParamInter = DBBase.reader.GetInt32(idxTitleParamInter);
        int titleParamLoc = DBBase.reader.GetInt32(idxTitleParamLoc);
        Value = DBBase.reader.GetDecimal(idxValue);
        Type = (FinanceManager.BookingType)DBBase.reader.GetInt32(idxType);
        Manner = (FinanceManager.BookingManner)DBBase.reader.GetInt32(idxManner);

        Title = new LocalizableWordWithParameter(baseLocaKey)
        {
            Parameter = titleParam,
            ParameterInterpretation = (LocalizableWordWithParameter.ParamInterpretation)titleParamInter,
            ParameterLocation = (LocalizableWordWithParameter.ParamLocation)titleParamLoc
        };

        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Parameter order must match the prepared command: ID, club, start, end, the four title
        // parts, then value, type and manner.
        DBBase.SetParameterValue(parameters[0], StandingOrderID);
        DBBase.SetParameterValue(parameters[1], ClubID);
        DBBase.SetParameterValue(parameters[2], StartDateTimeStamp);
        DBBase.SetParameterValue(parameters[3], EndDateTimeStamp);
        DBBase.SetParameterValue(parameters[4], Title.BaseLocaKey);
        DBBase.SetParameterValue(parameters[5], Title.Parameter);
        DBBase.SetParameterValue(parameters[6], Title.ParameterInterpretation);
        DBBase.SetParameterValue(parameters[7], Title.ParameterLocation);
        DBBase.SetParameterValue(parameters[8], Value);
        DBBase.SetParameterValue(parameters[9], Type);
        DBBase.SetParameterValue(parameters[10], Manner);

        dbcmd.ExecuteNonQuery();
    }

    #endregion
}

/// <summary>
/// Holds the details of a single booking; AddStandingOrder is false unless set in the constructor.
/// </summary>
public struct TransactionData
{
    public string Title;
    public decimal Value;
    public FinanceManager.BookingType Type;
    public bool AddStandingOrder;

    public TransactionData(string title, decimal value, FinanceManager.BookingType type, bool addStandingOrder = false)
    {
        this.Title = title;
        this.Value = value;
        this.Type = type;
        this.AddStandingOrder = addStandingOrder;
    }
}
