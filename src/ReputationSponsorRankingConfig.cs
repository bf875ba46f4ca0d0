/*
 * Maps a club's league position to a ranking value taken from a 144-entry inspector list.
 * SetupDictionary creates an empty table for each country in GameManager.Instance.Data.Countries.
 * Initialize then fills one country's cumulative club counts per league. Only after that can
 * GetValueAt turn a position into a nation-wide rank, scale it onto 144 and interpolate between
 * neighbouring list values. Reset discards the table, so SetupDictionary must run again
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="new ReputationSponsorConfig",menuName ="Anstoss/Reputation/SponsorRankingConfigFile")]
public class ReputationSponsorRankingConfig : ScriptableObject
{
    /// <summary>
    /// For each country, holds every league's club count plus the counts of all leagues before it
    /// in the nation's leagues array.
    /// </summary>
    private Dictionary<Country,Dictionary<RulesStore.LeagueID,int>> CummulativeClubCountPerLeague;
    [Header("Bonus Value Reputation Ranking")]
    public List<float> ClubReputationRankingValues; //European Top Team is comprising of 144 clubs;
    private int LeagueCountOfNation;
    private int DefinedValuesPerRanking = 144;
    private decimal FirstPlaceBoundBonus = 0.2m;

    public void Reset()
    {
        CummulativeClubCountPerLeague = null;
    }

    public void SetupDictionary()
    {
        CummulativeClubCountPerLeague = new Dictionary<Country, Dictionary<RulesStore.LeagueID,int>>();
        foreach (KeyValuePair<int, Country> countryEntry in GameManager.Instance.Data.Countries)
        {
            CummulativeClubCountPerLeague.Add(countryEntry.Value, new Dictionary<RulesStore.LeagueID, int>());
        }

    }

    /// <summary>
    /// Leagues of 18 and 20 clubs store 18 and 38. Calling again overwrites these totals rather
    /// than adding to them. Throws KeyNotFoundException for a nation that SetupDictionary did not
    /// add.
    /// </summary>
    public void Initialize(Country nation)
    {
        Country localNation = nation;
        int LeagueClubCount = 0; //0
        LeagueCountOfNation = localNation.leagues.Length;
        for (int i = 0; i < LeagueCountOfNation; i++)
        {
            LeagueClubCount += localNation.leagues[i].Group.Count; // 0 + 18
            if (CummulativeClubCountPerLeague[nation].TryGetValue(localNation.leagues[i].GetLeagueID(), out int nationKey))
            {
                CummulativeClubCountPerLeague[nation][localNation.leagues[i].GetLeagueID()] = LeagueClubCount;
            }
            else
            {
                CummulativeClubCountPerLeague[nation].Add(localNation.leagues[i].GetLeagueID(), LeagueClubCount); // LeagueID First, 18
            }                
        }
        
    }


    /// <summary>
    /// With two leagues of 18, position 5 in the second gives 36 - 18 + 5 = 23 overall, and 144 /
    /// 36 * 23 = 92, so the result is list[91]. The nation's total is read under the LeagueID whose
    /// value equals the nation's league count, so the last league's id value must equal that count.
    /// </summary>
    public decimal GetValueAt(RulesStore.LeagueID leagueID, int LeagueCount, int Position, Country nation)
    {
        LeagueCountOfNation = nation.leagues.Length;
        int adjustedStartValue = CummulativeClubCountPerLeague[nation][leagueID] - LeagueCount + Position;                  
        int ClubCountForCountry = CummulativeClubCountPerLeague[nation][(RulesStore.LeagueID)LeagueCountOfNation];
        decimal normalizedValue = ((decimal)DefinedValuesPerRanking / ClubCountForCountry) * adjustedStartValue;
        return ReturnValueAt(normalizedValue);
    }

    private decimal ReturnValueAt(decimal normalizedValue)
    {
        string values = "";
        decimal value;
        int natural = (int)(Math.Truncate(normalizedValue));
        values += "NATURAL " + natural.ToString();
        decimal remainder = normalizedValue - natural;
        values += "REMAINDER " + remainder.ToString();
        decimal top = DecideTopBound(natural);
        values += " TOP " + top.ToString();
        if (remainder == 0)
        {
            value = top;
            values += " Remainder was 0 ";
        }
        else
        {
            decimal bottom = DecideBottomBound(top, natural);
            values += " BOTTOM " + bottom.ToString();
            decimal margin = top - bottom;
            values += " MARGIN " + margin.ToString();
            value = top - (remainder * margin);
        }
        values += " Result " + value.ToString();
        return value;
    }
    private decimal DecideTopBound(int natural)
    {
        if (natural == 0)
        {
            return (decimal)ClubReputationRankingValues[natural] + FirstPlaceBoundBonus;
        }
        return (decimal)ClubReputationRankingValues[natural - 1];    //Value of Rank 1 is returned at Array Index 0!
    }

    private decimal DecideBottomBound(decimal topBound, int natural)
    {
        if (natural == ClubReputationRankingValues.Count)
        {
            return topBound;
        }
        return (decimal)ClubReputationRankingValues[natural];    //Value of Rank 1 is returned at Array Index 0!
    }
}
