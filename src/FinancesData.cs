using System.Collections.Generic;
using System.Data;
using System;

/// <summary>
/// Datencontainer für eine Bilanz.
/// </summary>
public class FinancesData : ISaveGame
{
    /// <summary>
    /// Clubid für die gespeichert wird.
    /// </summary>
    public int ClubID { get; private set; }

    /// <summary>
    /// Saison für die gespeichert wird.
    /// </summary>
    public int Season { get; private set; }

    #region Fields

    /// <summary>
    /// Kontostand am Ende der letzten Saison.
    /// </summary>
    public decimal InitialBalance;
    /// <summary>
    /// Kontosand am Ende der aktuellen Saison.
    /// </summary>
    public decimal Balance;

    /// <summary>
    /// Soll-Zinsen für DispoZugriff -> aktualisiert am Ende der Saison.
    /// </summary>
    public decimal SummedOverDraftInterest;

    /// <summary>
    /// Haben-Zinsen nach TransactionUpdate -> aktualisiert am Ende der Saison.
    /// </summary>
    public decimal SummedCreditInterest;

    /// <summary>
    /// Flag für Gewinnjahr.
    /// </summary>
    public bool ProfitableYear;

    /// <summary>
    /// Kreditmenge, die aktuell vorhanden ist.
    /// </summary>
    public decimal CreditAmount;

    /// <summary>
    /// Größe des genommenenen Kredit.
    /// </summary>
    public decimal CreditLimit;

    /// <summary>
    /// Platz für normalen Kredit, nach absenken des Kontostand ins Minus.
    /// </summary>
    public decimal CreditPossible;

    /// <summary>
    /// erlaubter Überziehungsrahmen -> wird bestimmt durch den normalen Kredit und der IsDispoAllowed Flag.
    /// </summary>
    public decimal DispoAllowed;

    /// <summary>
    /// Aktuell ausgenutzter Betrag für den Überziehungskredit.
    /// </summary>
    public decimal DispoCurrent;

    /// <summary>
    /// Wie viele Tage noch bis zum Insolvenzverfahren...
    /// </summary>
    public int DaysUntilBankruptcy;

    /// <summary>
    /// Wird die Tage überschritten... Wird es keine neuen Finanzprodukte mehr geben.
    /// </summary>
    public bool BankruptcyImminent;
    #endregion

    /// <summary>
    /// Only the keys are set. All figures stay at zero or false until Load is called or they are
    /// assigned.
    /// </summary>
    public FinancesData(int clubID, int season)
    {
        ClubID = clubID;

        Season = season;
    }

    #region ISaveGameImplementation
    /// <summary>
    /// Laden der Library.
    /// </summary>
    /// <param name="dataRow">Datenzeile, aus welcher die Datensätze geladen werden.</param>
    /// <returns>True, wenn Datensätze geladen wurden, andernfalls False.</returns>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        //SaveableData
        InitialBalance = Convert.ToDecimal(dataRow["InitialBalance"]);
        Balance = Convert.ToDecimal(dataRow["Balance"]);

        SummedOverDraftInterest = Convert.ToDecimal(dataRow["SummedOverDraftInterest"]);

        SummedCreditInterest = Convert.ToDecimal(dataRow["SummedCreditInterest"]);

        ProfitableYear = Convert.ToBoolean(dataRow["ProfitableYear"]);

        CreditAmount = Convert.ToDecimal(dataRow["CreditAmount"]);
        CreditLimit = Convert.ToDecimal(dataRow["CreditLimit"]);
        CreditPossible = Convert.ToDecimal(dataRow["CreditPossible"]);

        DispoAllowed = Convert.ToDecimal(dataRow["DispoAllowed"]);
        DispoCurrent = Convert.ToDecimal(dataRow["DispoCurrent"]);

        DaysUntilBankruptcy = Convert.ToInt32(dataRow["DaysUntilBankruptcy"]);
        BankruptcyImminent = Convert.ToBoolean(dataRow["BankruptcyImminent"]);

        // This always returns true. A missing column throws instead of returning false.
        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        // The reader overload always returns false. Only the DataRow path loads data.
        return false;
    }

    /// <summary>
    /// Sichern der Library.
    /// </summary>
    /// <param name="dbcmd">Datenbankbefehl</param>
    /// <param name="parameters">Liste der Parameter, an die die Daten geschickt werden.</param>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Parameters are filled by position. ClubID and Season come first as keys, and the order
        // of the following lines must match the parameter list built for the command. For example,
        // Balance is index 3.
        int parameterId = 0;

        //primaryKeys
        DBBase.SetParameterValue(parameters[parameterId], ClubID);
        // The pre-increment advances the index before use, so the first key uses index 0 and this
        // one uses index 1.
        DBBase.SetParameterValue(parameters[++parameterId], Season);

        //SaveableData
        DBBase.SetParameterValue(parameters[++parameterId], InitialBalance);
        DBBase.SetParameterValue(parameters[++parameterId], Balance);

        DBBase.SetParameterValue(parameters[++parameterId], SummedOverDraftInterest);

        DBBase.SetParameterValue(parameters[++parameterId], SummedCreditInterest);

        DBBase.SetParameterValue(parameters[++parameterId], ProfitableYear);

        DBBase.SetParameterValue(parameters[++parameterId], CreditAmount);
        DBBase.SetParameterValue(parameters[++parameterId], CreditLimit);
        DBBase.SetParameterValue(parameters[++parameterId], CreditPossible);

        DBBase.SetParameterValue(parameters[++parameterId], DispoAllowed);
        DBBase.SetParameterValue(parameters[++parameterId], DispoCurrent);

        DBBase.SetParameterValue(parameters[++parameterId], DaysUntilBankruptcy);
        DBBase.SetParameterValue(parameters[++parameterId], BankruptcyImminent);

        // Executes the command after every parameter is set. With 14 values, the list must hold at
        // least indexes 0 to 13.
        dbcmd.ExecuteNonQuery();
    }

    #endregion
}
