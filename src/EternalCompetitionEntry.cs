/*
 * Keeps a static, process-wide table of per-id competition totals. Load adds an entry only for an
 * id not yet present, so a second Load with the same id keeps the first values.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;


[JsonObject(MemberSerialization = MemberSerialization.Fields)]

public static class EternalData
{

    public static Dictionary<int, EternalValues> EternalDatas = new Dictionary<int, EternalValues>();

    // Load competition entries
    public static void Load(int id, EternalValues values)
    {
        if (!EternalDatas.ContainsKey(id))
        {
            EternalDatas.Add(id, values);
        }
    }
}

public class EternalValues
{
    public int rank;
    public int matches;
    public int wins;
    public int losses;
    public int draws;
    public int goalsScored;
    public int goalsShipped;
    public int goalDifference;
    public int points;
}
