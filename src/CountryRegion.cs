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
        // The row's ID column is cast straight to the Area enum, so database IDs must equal the
        // enum values.
        Area = (ScoutingArea.Area)System.Convert.ToInt32(dataRow["ID"]);
        Name = System.Convert.ToString(dataRow["Name"]);
        ScoutingCost = System.Convert.ToInt32(dataRow["ScoutingCost"]);
        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        // Reads from the shared DBBase.reader, not the reader parameter, so the caller must have
        // DBBase.reader positioned on the row.
        int indexArea = DBBase.reader.GetOrdinal("ID");
        int indexName = DBBase.reader.GetOrdinal("Name");
        int indexCost = DBBase.reader.GetOrdinal("ScoutingCost");
        Area = (ScoutingArea.Area)DBBase.reader.GetInt32(indexArea);
        Name = DBBase.reader.GetString(indexName);
        ScoutingCost = DBBase.reader.GetInt32(indexCost);
        return true;
    }

    /// <summary>
    /// Parameters are bound by position: Area, Name, ScoutingCost, in that order.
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
    /// Static cache shared by all instances. It is filled only once, on the first lookup, so
    /// countries added to the game data later never appear in it.
    /// </summary>
    private static Dictionary<Area, List<int>> CountryIDByArea = new Dictionary<Area, List<int>> { };

    public Dictionary<int, CountryRegion> CountryRegions;
    public CountryRegionsTools()
    {
        CountryRegions = GameManager.Instance.Data.CountryRegions;
    }
    public List<int> GetCountryIDByArea(Area area)
    {
        if (CountryIDByArea == null || CountryIDByArea.Count == 0)
        {
            FillDictionary();
        }

        Debug.Log("GetCountryIDByArea: area : " + area.ToString());
        // An area with no country was never added as a key, so the indexer throws
        // KeyNotFoundException for it.
        return CountryIDByArea[area];
    }

    private void FillDictionary()
    {
        Debug.Log("Filling CountryRegion Dictionary");
        foreach (KeyValuePair<int, Country> _country in GameManager.Instance.Data.Countries)
        {
            if (!CountryIDByArea.ContainsKey(_country.Value.Area))
                CountryIDByArea.Add(_country.Value.Area, new List<int>());

            CountryIDByArea[_country.Value.Area].Add(_country.Value.ID);
        }
    }

    /// <summary>
    /// The European set is a fixed list of areas. A new European Area member must be added here, or
    /// its countries are left out.
    /// </summary>
    public List<int> GetEuropeanCountries()
    {
        List<int> ids = new List<int>();
        foreach (KeyValuePair<int, Country> item in GameManager.Instance.Data.Countries)
        {
            Area countryArea = item.Value.Area;
            if (countryArea == Area.EUROPE_OZE_GS ||
                    countryArea == Area.EUROPE_WUENDER ||
                    countryArea == Area.EUROPE_EINWOHNER ||
                    countryArea == Area.EUROPE_MOENCHGLADBACH ||
                    countryArea == Area.EUROPE_WALZ)
            {
                ids.Add(item.Value.ID);
            }
        }
        return ids;
    }

    /// <summary>
    /// Countries whose area is in neither list are returned by neither this method nor
    /// GetEuropeanCountries.
    /// </summary>
    public List<int> GetNonEuropeanCountries()
    {
        List<int> ids = new List<int>();
        foreach (KeyValuePair<int, Country> item in GameManager.Instance.Data.Countries)
        {
            Area countryArea = item.Value.Area;
            if (countryArea == Area.KAMERUN_THEO_STOERTH ||
                countryArea == Area.BRAZIL_BOTAFOGO ||
                countryArea == Area.ARGENTINIA_INAE ||
                countryArea == Area.JAPAN_KAMO ||
                countryArea == Area.PSEUDO_SOUTHAMERICA ||
                countryArea == Area.AFRICA_COPT_WARRIORS ||
                countryArea == Area.SOUTH_ASIA_CHANTHABURI ||
                countryArea == Area.MEXICO_PUMA ||
                countryArea == Area.USA_EAGLES ||
                countryArea == Area.VENEZUELA_CAMAGUAN ||
                countryArea == Area.COLOMBIA_BUCARAMANGA ||
                countryArea == Area.DOM_REP_SANTO_DOMINGO ||
                countryArea == Area.GUINEA_BISAU_GO ||
                countryArea == Area.IRAN_MISAGH_MARAND)
            {
                ids.Add(item.Value.ID);
            }
        }
        return ids;
    }
}
