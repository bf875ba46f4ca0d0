/*
 * Describes scouting regions and groups countries by region. CountryRegion holds one region's
 * area, name and scouting cost. It is filled from a DataRow or a data reader and written back
 * through a parameterised command. CountryRegionsTools reads countries from GameManager data and
 * caches country IDs per area in a static dictionary that the first lookup fills. It also builds
 * European and non-European ID lists fresh on each call by testing each country's area.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using UnityEngine;
using static ScoutingArea;


[JsonObject]
public class CountryRegion : ISaveGame
{
    public ScoutingArea.Area Area;
    public string Name;
    public int ScoutingCost;

    public CountryRegion() { }

    public CountryRegion(ScoutingArea.Area area, string name, int cost)
    {
        Area = area;
        Name = name;
        ScoutingCost = cost;
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        // The ID column is cast straight to the Area enum, so row IDs must match the enum's
        // numeric values.
        Area = (ScoutingArea.Area)System.Convert.ToInt32(dataRow["ID"]);
        Name = System.Convert.ToString(dataRow["Name"]);
        ScoutingCost = System.Convert.ToInt32(dataRow["ScoutingCost"]);
        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        // Column positions are looked up by name, so the column order in the query does not
        // matter.
        int indexArea = DBBase.reader.GetOrdinal("ID");
        int indexName = DBBase.reader.GetOrdinal("Name");
        int indexCost = DBBase.reader.GetOrdinal("ScoutingCost");
        Area = (ScoutingArea.Area)DBBase.reader.GetInt32(indexArea);
        Name = DBBase.reader.GetString(indexName);
        ScoutingCost = DBBase.reader.GetInt32(indexCost);
        return true;
    }

    /// <summary>
    /// parameters must hold at least three names, in the order area, name, cost; the command runs
    /// once per call.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], (int)Area);
        DBBase.SetParameterValue(parameters[1], Name);
        DBBase.SetParameterValue(parameters[2], ScoutingCost);
        dbcmd.ExecuteNonQuery();
    }
}


public class CountryRegionsTools
{
    /// <summary>
    /// Static, so the cache is shared by all instances and filled once; each list holds country IDs
    /// in the order the Countries dictionary enumerates them.
    /// </summary>
    private static Dictionary<Area, List<int>> CountryIDByArea = new Dictionary<Area, List<int>> { };

    public Dictionary<int, CountryRegion> CountryRegions;
    public CountryRegionsTools()
    {
        CountryRegions = GameManager.Instance.Data.CountryRegions;
    }
    public List<int> GetCountryIDByArea(Area area)
    {
        // Fills lazily on first use; an area with no country gets no key, so the indexer below
        // throws KeyNotFoundException for it.
        if (CountryIDByArea == null || CountryIDByArea.Count == 0)
        {
            FillDictionary();
        }

        Debug.Log("GetCountryIDByArea: area : " + area.ToString());
        return CountryIDByArea[area];
    }

    private void FillDictionary()
    {
        Debug.Log("Filling CountryRegion Dictionary");
        foreach (KeyValuePair<int, Country> _country in GameManager.Instance.Data.Countries)
        {
            // Creates an area's list the first time a country of that area is seen.
            if (!CountryIDByArea.ContainsKey(_country.Value.Area))
                CountryIDByArea.Add(_country.Value.Area, new List<int>());

            CountryIDByArea[_country.Value.Area].Add(_country.Value.ID);
        }
    }

    /// <summary>
    /// Returns IDs of countries in the five European areas; the list is rebuilt on every call, not
    /// cached.
    /// </summary>
    public List<int> GetEuropeanCountries()
    {
        List<int> ids = new List<int>();
        foreach (KeyValuePair<int, Country> item in GameManager.Instance.Data.Countries)
        {
            Area countryArea = item.Value.Area;
            if (countryArea == Area.CentralEurope ||
                    countryArea == Area.NorthernEurope ||
                    countryArea == Area.EasternEurope ||
                    countryArea == Area.SouthernEurope ||
                    countryArea == Area.WesternEurope)
            {
                ids.Add(item.Value.ID);
            }
        }
        return ids;
    }

    /// <summary>
    /// A country whose area is in neither this list nor the European one is returned by neither
    /// method.
    /// </summary>
    public List<int> GetNonEuropeanCountries()
    {
        List<int> ids = new List<int>();
        foreach (KeyValuePair<int, Country> item in GameManager.Instance.Data.Countries)
        {
            Area countryArea = item.Value.Area;
            if (countryArea == Area.CentralAmerica ||
                countryArea == Area.NorthAmerica ||
                countryArea == Area.SouthAmerica ||
                countryArea == Area.CentralAfrica ||
                countryArea == Area.NorthAfrica ||
                countryArea == Area.EastAfrica ||
                countryArea == Area.SouthAfrica ||
                countryArea == Area.WestAfrica ||
                countryArea == Area.Oceania ||
                countryArea == Area.CentralAsia ||
                countryArea == Area.EastAsia ||
                countryArea == Area.SouthEastAsia ||
                countryArea == Area.SouthAsia ||
                countryArea == Area.WesternAsia)
            {
                ids.Add(item.Value.ID);
            }
        }
        return ids;
    }
}
