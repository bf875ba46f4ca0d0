/*
 * Holds one booking of a club in a season and turns it into a flat key-value dictionary for the
 * database layer and back. GetSaveableData writes each field under a fixed key, splitting the
 * title into four entries and storing enums as ints. LoadClassData builds that same key set to
 * check the incoming dictionary before reading it, so a field added to one method must be added to
 * the other. Manner is never written and is rebuilt from the sign of Value on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Diese Struktur stellt die Informationen, aus welchen sich die Buchung zusammensetzt,
/// strukturiert bereit.
/// </summary>
public struct Booking : IDBSaveable
{
    public int BookingID;

    public int SeasonID;

    public int ClubID;

    /// <summary>
    /// Stored and loaded as a long; LoadClassData unboxes it with (long), so the loaded dictionary
    /// must hold a boxed long here, not an int.
    /// </summary>
    public long DateTimeStamp;

    public LocalizableWordWithParameter Title;

    public decimal Value;

    public FinanceManager.BookingType Type;
    
    public FinanceManager.BookingManner Manner;

    public Booking(int bookingId, int seasonId, int clubId, long date, LocalizableWordWithParameter title, decimal value, FinanceManager.BookingType type, FinanceManager.BookingManner manner)
    {
        this.BookingID = bookingId;
        this.SeasonID = seasonId;
        this.ClubID = clubId;
        this.DateTimeStamp = date;
        this.Title = title;
        this.Value = value;
        this.Type = type;
        this.Manner = manner;
    }

    public Dictionary<string, object> GetSaveableData()
    {
        Dictionary<string, object> dataToSave = new Dictionary<string, object>();

        dataToSave.Add("BookingID", BookingID);
        dataToSave.Add("SeasonID", SeasonID);
        dataToSave.Add("ClubID", ClubID);
        dataToSave.Add("DateTimeStamp", DateTimeStamp);

        // A null Title is replaced by one built from an empty string, so the four Title_ entries
        // are written in every record while Title itself stays null.
        LocalizableWordWithParameter savedTitle = null;
        if (Title != null)
        {
            savedTitle = Title;
        }
        else
        {
            savedTitle = new LocalizableWordWithParameter("");
        }

        dataToSave.Add("Title_BaseLocaKey", savedTitle.BaseLocaKey);
        dataToSave.Add("Title_Parameter", savedTitle.Parameter);
        dataToSave.Add("Title_ParameterInterpretation", (int)savedTitle.ParameterInterpretation);
        dataToSave.Add("Title_ParameterLocation", (int)savedTitle.ParameterLocation);
        
        dataToSave.Add("Value", Value);
        dataToSave.Add("Type", (int)Type);

        return dataToSave;
    }

    public void LoadClassData(Dictionary<string, object> loadedData)
    {
        // The key list comes from a fresh GetSaveableData call, so it is exactly the set of keys
        // this struct writes.
        List<string> currentKeys = GetSaveableData().Keys.ToList();
        List<string> loadedKeys = loadedData.Keys.ToList();

        // If any key is missing, nothing is assigned and the struct keeps its previous values,
        // with no error reported.
        if (DBDataHelper.ContainsAllSaveableData(currentKeys, loadedKeys))
        {
            BookingID = (int)loadedData["BookingID"];
            SeasonID = (int)loadedData["SeasonID"];
            ClubID = (int)loadedData["ClubID"];
            DateTimeStamp = (long)loadedData["DateTimeStamp"];
            
            Title = new LocalizableWordWithParameter(
                (string)loadedData["Title_BaseLocaKey"],
                (LocalizableWordWithParameter.ParamInterpretation)loadedData["Title_ParameterInterpretation"],
                (int)loadedData["Title_Parameter"],
                (LocalizableWordWithParameter.ParamLocation)loadedData["Title_ParameterLocation"]
            );

            Value = (decimal)loadedData["Value"];
            Type = (FinanceManager.BookingType)loadedData["Type"];

            // A Value of zero counts as a gain. Only a strictly negative value is booked as a
            // cost.
            Manner = Value < 0 ? FinanceManager.BookingManner.Cost : FinanceManager.BookingManner.Gain;
        }
    }
}
