/*
 * Turns a test record into a string-keyed dictionary for the database layer and restores it again.
 * The CalDate is stored as two entries, its timestamp and its Event season, and LoadClassData
 * rebuilds it from them. Loading is all-or-nothing: fields change only when every key
 * GetSaveableData produces is present.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DatabaseTest : IDBSaveable
{
    public int ID;
    public string someString;
    public string otherString;
    public CalDate date;

    public DatabaseTest()
    {
        ID = 0;
        someString = "";
        otherString = "";
        date = new CalDate();
    }

    public Dictionary<string, object> GetSaveableData()
    {
        return new Dictionary<string, object>()
        {
            {"ID", ID },
            {"someString", someString },
            {"otherString", otherString },
            {"date_TimeStamp", date.GetTimeStamp() },
            {"date_Event", date.Event }
        };
    }

    public void LoadClassData(Dictionary<string, object> loadedData)
    {
        // The required key list comes from GetSaveableData, so a field added there becomes
        // mandatory on load. On a mismatch the fields keep their old values and only an error is
        // logged.
        if (DBDataHelper.ContainsAllSaveableData(GetSaveableData().Keys.ToList(), loadedData.Keys.ToList()))
        {
            // These are unboxing casts, so each stored value must be boxed as exactly int, string,
            // long or Season; any other boxed type throws.
            ID = (int)loadedData["ID"];
            someString = (string)loadedData["someString"];
            otherString = (string)loadedData["otherString"];
            date = new CalDate((long)loadedData["date_TimeStamp"], (EventDefinitions.Season)loadedData["date_Event"]);
        }
        else
        {
            Debug.LogError("Fatal Error: Loading class data for class: DatabaseTest failed! Loaded data does not match class structure!");
        }
    }
}
