using System;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

//Now the static class , only for constant values like contract related
public static class Contract
{
    /// <summary>
    /// Drops everything after the first '.' or ',', so "2.50" and "2,50" both give 2; a dot is
    /// checked first, so "1,234.5" gives 1234 after the en-US parse removes the grouping comma.
    /// </summary>
    public static decimal GetDecimalFromStringCutAfterComma(string stringToConvert)
    {
        //never trust the strings

        string result= "";

        //firstly when its given as "2.50" in JSON or bcs of culture in a String
        if (stringToConvert.Contains('.'))
        {
            result = stringToConvert.Substring(0, stringToConvert.IndexOf('.'));
        }else if (stringToConvert.Contains(','))
        {
            result = stringToConvert.Substring(0, stringToConvert.IndexOf(','));
        }
        else
        {
            result = stringToConvert;
        }

        // A fixed en-US culture keeps the result independent of the device locale; an empty or
        // non-numeric remainder throws.
        return decimal.Parse(result, new CultureInfo("en-US"));
    }
}
