/*
 * Holds one currency's name, numeric id, ISO code and decimal factor in a CurrencyValues struct.
 * Load(CurrencyValues) stores the struct and passes it to GUIUtilities.LoadCultureInfo in one
 * step.
 */
using System.Collections.Generic;



using Newtonsoft.Json;

using System.Data;



using UnityEngine;





/// <summary>
/// In fields mode Json.NET serializes fields, not properties, so the values field is written.
/// </summary>
[JsonObject(MemberSerialization = MemberSerialization.Fields)]

public class Currency

{

    public CurrencyValues values;



    public Currency()

    {



    }

    public bool Load(CurrencyValues currencyValue)

    {

        values = currencyValue;
        // Load new values, culture info etc.
        GUIUtilities.LoadCultureInfo(values);

        return true;

    }



    public bool Load(IDataReader reader, CoreData tempCoreData)

    {

        Debug.LogWarning("This Function is not implemented");

        return true;

    }

    
    public void Save(IDbCommand dbcmd, List<string> parameters)

    {
        Debug.LogWarning("This Function is not implemented");

    }

    
}



/// <summary>
/// Because this is a struct, Currency.values holds its own copy, and changing the caller's
/// CurrencyValues after Load leaves the stored one unchanged.
/// </summary>
public struct CurrencyValues
{
    public string name;

    public int id;

    public string isocode;

    public decimal factor;

    

    public CurrencyValues(string _name, int _id, string _isocode, decimal _factor)
    {
        name = _name;

        id = _id;

        isocode = _isocode;

        factor = _factor;
    }

}
