/*
 * Holds a person's name, birth date, native country ID and icon ID, and moves them between
 * save-game database data and the object. The two Load overloads read the same five columns, one
 * from a DataRow and one from a data reader. Save writes those fields into the parameter list at
 * fixed positions, so its order must match the parameters the caller's command expects.
 */
using CoreSystem;
using System;
using System.Collections.Generic;
using System.Data;

public class Person : ISaveGame
{
    public string FirstName;
    public string LastName;
    public CalDate BirthDate;
    public int NativeCountry;
    public int iconID;

    public long GetAge(CalDate currentDate)
    {
        return KickerGeneratorHelper.CalDateToAge(BirthDate, currentDate);
    }

    public virtual bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        this.FirstName = dataRow["FirstName"].ToString();
        this.LastName = dataRow["LastName"].ToString();

        // The birthday column holds a long timestamp, and the season is set to None.
        this.BirthDate = new CalDate(Convert.ToInt64(dataRow["BirthDay"]), EventDefinitions.Season.None);
        this.iconID = Convert.ToInt32(dataRow["IconID"]);

        this.NativeCountry = Convert.ToInt32(dataRow["CountryID"]);

        return true;
    }

    /// <summary>
    /// Reads through DBBase.reader, not the reader argument, so the shared reader must be on the
    /// wanted row. Null names become empty strings, but the other three columns must not be null.
    /// </summary>
    public virtual bool Load(IDataReader reader, CoreData tempCoreData)
    {
        int fNameCol = DBBase.reader.GetOrdinal("FirstName");
        int lNameCol = DBBase.reader.GetOrdinal("LastName");
        int birthDayCol = DBBase.reader.GetOrdinal("BirthDay");
        int countryIDCol = DBBase.reader.GetOrdinal("CountryID");
        int iconIDCol = DBBase.reader.GetOrdinal("IconID");

        string firstName = DBBase.reader.IsDBNull(fNameCol) ? "" : DBBase.reader.GetString(fNameCol);
        string lastName = DBBase.reader.IsDBNull(lNameCol) ? "" : DBBase.reader.GetString(lNameCol);
        long birthDay = DBBase.reader.GetInt64(birthDayCol);
        int countryID = DBBase.reader.GetInt32(countryIDCol);
        int newiconID = DBBase.reader.GetInt32(iconIDCol);

        this.FirstName = firstName;
        this.LastName = lastName;
        this.BirthDate = new CalDate(birthDay, EventDefinitions.Season.None);
        this.iconID = newiconID;
        this.NativeCountry = countryID;

        return true;
    }

    public virtual void Save(IDbCommand dbcmd, List<string> parameters)
    {
        int i = 5; // we have to start with 5, because 0,1,2,3,4 are required in the base classes, that don't save person data

        DBBase.SetParameterValue(parameters[i++], this.FirstName);
        DBBase.SetParameterValue(parameters[i++], this.LastName);

        // A missing birth date is stored as timestamp 0.
        DBBase.SetParameterValue(parameters[i++], this.BirthDate == null ? 0L : this.BirthDate.GetTimeStamp());

        DBBase.SetParameterValue(parameters[i++], this.NativeCountry);

        DBBase.SetParameterValue(parameters[i++], this.iconID);
    }
}
