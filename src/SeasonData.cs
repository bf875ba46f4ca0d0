/*
 * Holds the season start date and two scouting report expiration settings, and moves them to and
 * from a database. Each Load overload fills all five fields from the columns startYear,
 * startMonth, startDay, scoutingReportExpirationDays and scoutingReportExpirationMultiplier. Save
 * writes the same five values in that order and runs the command once.
 */
using System.Collections.Generic;
using System.Data;

public class SeasonData : ISaveGame
{
    //---- -----[save start]-- ---
    public int StartYear;
    public int StartMonth;
    public int StartDay;

    int m_scoutingReportExpirationDays;
    int m_scoutingReportExpirationMultiplier;

    /// <summary>
    /// Builds a new CalDate on every read, with the season set to EventDefinitions.Season.None.
    /// </summary>
    public CalDate StartDate { get { return new CalDate(StartYear, StartMonth, StartDay, EventDefinitions.Season.None); } }
    /// <summary>
    /// Always returns 90, whatever the stored expiration fields hold.
    /// </summary>
    public int ReportExpirationTime { get => 90; }

    public SeasonData(int startyear, int startmonth, int startday, int daysuntilreportsexpire, int expirationmutiplier)
    {
        StartYear = startyear;
        StartMonth = startmonth;
        StartDay = startday;

        m_scoutingReportExpirationDays = daysuntilreportsexpire;
        m_scoutingReportExpirationMultiplier = expirationmutiplier;
    }
    /// <summary>
    /// Leaves every field at 0 until a Load call fills it.
    /// </summary>
    public SeasonData()
    {

    }

    /// <summary>
    /// Convert.ToInt32 throws InvalidCastException if a column holds DBNull. The method returns
    /// true whenever it completes.
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        StartYear = System.Convert.ToInt32(dataRow["startYear"]);
        StartMonth = System.Convert.ToInt32(dataRow["startMonth"]);
        StartDay = System.Convert.ToInt32(dataRow["startDay"]);

        m_scoutingReportExpirationDays = System.Convert.ToInt32(dataRow["scoutingReportExpirationDays"]);
        m_scoutingReportExpirationMultiplier = System.Convert.ToInt32(dataRow["scoutingReportExpirationMultiplier"]);

        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        int iStartYear = DBBase.reader.GetOrdinal("startYear");
        int iStartMonth = DBBase.reader.GetOrdinal("startMonth");
        int iStartDay = DBBase.reader.GetOrdinal("startDay");
        int iScoutingReportExpirationDays = DBBase.reader.GetOrdinal("scoutingReportExpirationDays");
        int iScoutingReportExpirationMultiplier = DBBase.reader.GetOrdinal("scoutingReportExpirationMultiplier");

        StartYear = DBBase.reader.GetInt32(iStartYear);
        StartMonth = DBBase.reader.GetInt32(iStartMonth);
        StartDay = DBBase.reader.GetInt32(iStartDay);

        m_scoutingReportExpirationDays = DBBase.reader.GetInt32(iScoutingReportExpirationDays);
        m_scoutingReportExpirationMultiplier = DBBase.reader.GetInt32(iScoutingReportExpirationMultiplier);

        return true;
    }

    /// <summary>
    /// parameters[0] to parameters[4] must name year, month, day, expiration days and multiplier,
    /// in that order.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], StartYear);
        DBBase.SetParameterValue(parameters[1], StartMonth);
        DBBase.SetParameterValue(parameters[2], StartDay);
        DBBase.SetParameterValue(parameters[3], m_scoutingReportExpirationDays);
        DBBase.SetParameterValue(parameters[4], m_scoutingReportExpirationMultiplier);

        dbcmd.ExecuteNonQuery();
    }
}
