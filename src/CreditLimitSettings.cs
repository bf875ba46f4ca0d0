/*
 * Holds credit limit settings: a squad market worth divisor, percentages of building and interior
 * construction costs, and upper and lower limits. These scalar values are read from one data row
 * or one reader row. A separate table overload collects one league restriction percentage per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using UnityEngine;

public class CreditLimitSettings : ISaveGame
{
    public int SquadMarketWorthDivisor;
    public int PercentageWorthOfConstructionCostBuildings;
    public int PercentageWorthOfConstructionCostInterior;
    public int MaxLimit;
    public int MinLimit;
    /// <summary>
    /// Filled only by the DataTable overload, one entry per table row in row order.
    /// </summary>
    public List<int> LeagueRestrictions = new List<int>();

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        SquadMarketWorthDivisor = Convert.ToInt32(dataRow["SquadMarketWorthDivisor"]);
        PercentageWorthOfConstructionCostBuildings = Convert.ToInt32(dataRow["PercentageWorthOfConstructionCostBuildings"]);
        PercentageWorthOfConstructionCostInterior = Convert.ToInt32(dataRow["PercentageWorthOfConstructionCostInterior"]);
        MaxLimit = Convert.ToInt32(dataRow["MaxLimit"]);
        MinLimit = Convert.ToInt32(dataRow["MinLimit"]);
        return true;
    }

    public bool Load(System.Data.DataTable dataTable, CoreData tempCoreData)
    {
        // Appends without clearing, so loading the same table twice duplicates its entries.
        foreach (DataRow dataRow in dataTable.Rows)
        {
            LeagueRestrictions.Add(Convert.ToInt32(dataRow["percentage"]));
        }

        return true;
    }
    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        // Ordinals are resolved by column name before any value is read, so the column order does
        // not matter.
        int indexSquadMarketWorthDivisor = DBBase.reader.GetOrdinal("SquadMarketWorthDivisor");
        int indexPercentageWorthOfConstructionCostBuildings = DBBase.reader.GetOrdinal("PercentageWorthOfConstructionCostBuildings");
        int indexPercentageWorthOfConstructionCostInterior = DBBase.reader.GetOrdinal("PercentageWorthOfConstructionCostInterior");
        int indexMaxLimit = DBBase.reader.GetOrdinal("MaxLimit");
        int indexMinLimit = DBBase.reader.GetOrdinal("MinLimit");
        SquadMarketWorthDivisor = DBBase.reader.GetInt32(indexSquadMarketWorthDivisor);
        PercentageWorthOfConstructionCostBuildings = DBBase.reader.GetInt32(indexPercentageWorthOfConstructionCostBuildings);
        PercentageWorthOfConstructionCostInterior = DBBase.reader.GetInt32(indexPercentageWorthOfConstructionCostInterior);
        MaxLimit = DBBase.reader.GetInt32(indexMaxLimit);
        MinLimit = DBBase.reader.GetInt32(indexMinLimit);
        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
    }
}
