/*
 * Keeps country IDs and names in two parallel public lists, which Unity shows in the Inspector;
 * Start replaces them with empty lists.
 */
using System.Collections.Generic;
using UnityEngine;


public class DBInspector : MonoBehaviour
{
    public List<int> countryids;
    public List<string> countryNames;

    void Start()
    {
        countryids = new List<int>();
        countryNames = new List<string>();
    }

    /// <summary>
    /// Appends without clearing, so calling this twice lists each country twice.
    /// </summary>
    public void FillDebugLists(Dictionary<int, Country> dbDataCountryList)
    {
        foreach (KeyValuePair<int, Country> country in dbDataCountryList)
        {
            countryids.Add(country.Value.ID);
            countryNames.Add(country.Value.Name);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
