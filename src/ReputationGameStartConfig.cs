/*
 * Turns a club's league position into a game-start reputation by interpolating in one of eight
 * inspector-set float lists. Awake builds RepTable from those lists and must run before
 * GetReputationAt. GetReputationAt scales the position onto an 18-step index and passes it to
 * ComputeReputation. ComputeReputation splits the index into whole and fractional parts and blends
 * the two neighbouring list values chosen by DecideTopBound and DecideBottomBound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="new ReputationConfig",menuName = "Anstoss/Reputation/ConfigFile")]
public class ReputationGameStartConfig : ScriptableObject
{
    [Header("Game Start Reputation according to League Placement")]
    public List<float> League1;
    public List<float> League2;
    public List<float> League3;
    public List<float> League4;
    public List<float> League5;
    public List<float> League6;
    public List<float> League7;
    public List<float> League8;
    private Dictionary<RulesStore.LeagueID, List<float>> RepTable;
    private decimal FirstPlaceBoundBonus = 0.2m;
    private decimal ReputationsDefinedPerLeague = 18;


    public void Awake()
    {
        RepTable = new Dictionary<RulesStore.LeagueID, List<float>>();
        RepTable.Add(RulesStore.LeagueID.FirstLeague, League1);
        RepTable.Add(RulesStore.LeagueID.SecondLeague, League2);
        RepTable.Add(RulesStore.LeagueID.ThirdLeague, League3);
        RepTable.Add(RulesStore.LeagueID.FourthLeague, League4);
        RepTable.Add(RulesStore.LeagueID.FifthLeague, League5);
        RepTable.Add(RulesStore.LeagueID.SixthLeague, League6);
        RepTable.Add(RulesStore.LeagueID.SeventhLeague, League7);
        RepTable.Add(RulesStore.LeagueID.EighthLeague, League8);
    }

    public decimal GetReputationAt(RulesStore.LeagueID leagueID,int LeagueCount, int Position)
    {
        // LeagueCount 20, Position 5: 18 / 20 * 5 = 4.5. A LeagueCount of 0 throws
        // DivideByZeroException.
        decimal influence = (ReputationsDefinedPerLeague / LeagueCount) * Position;

        return ComputeReputation(influence,RepTable[leagueID]);
    }

    /// <summary>
    /// For 4.5, natural is 4 and remainder 0.5, so top = list[3], bottom = list[4] and the result
    /// is the midpoint of the two. For 3.0 the remainder is 0 and the result is exactly list[2].
    /// </summary>
    private decimal ComputeReputation(decimal normalizedValue, List<float> targetList)
    {
        string values = "";
        decimal value;
        int natural = (int)(Math.Truncate(normalizedValue));
        values += "NATURAL " + natural.ToString();
        decimal remainder = normalizedValue - natural;
        values += "REMAINDER " + remainder.ToString();
        decimal top = DecideTopBound(natural,targetList);
        values += " TOP " + top.ToString();
        if (remainder == 0)
        {
            value = top;
            values += " Remainder was 0 ";
        }
        else
        {
            decimal bottom = DecideBottomBound(top,natural,targetList);
            values += " BOTTOM " + bottom.ToString();
            decimal margin = top - bottom;
            values += " MARGIN " + margin.ToString();
            value = top - (remainder * margin);
        }
        values += " Result " + value.ToString();
        return value;
    }

    private decimal DecideBottomBound(decimal topBound,int natural, List<float> targetList)
    {
        if(natural == targetList.Count) // Equals RepTable[leagueID].Count or 18. That's why constant is set to 18
        {
            return topBound;
        }
        return (decimal)targetList[natural];
    }

    /// <summary>
    /// Index 0 has no higher neighbour, so list[0] plus 0.2 serves as the top; an input of 0.5
    /// therefore yields list[0] + 0.1. Any index error is logged together with natural and yields
    /// 0.
    /// </summary>
    private decimal DecideTopBound(int natural, List<float> targetList)
    {
        try
        {
            if (natural == 0)
            {
                return (decimal)targetList[natural] + FirstPlaceBoundBonus;
            }
            return (decimal)targetList[natural - 1];
        }
        catch (Exception e)
        {
            Debug.LogError(natural);
            Debug.LogException(e);
            return 0;
        }
    }


}
