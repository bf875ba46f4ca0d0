/*
 * Serializable plain data for one main sponsor: ID, name, industry and four integer bonus amounts.
 */
using System;

using UnityEngine;

[Serializable]
public class MainSponsorConfig 
{
    public int MainSponsorID;
    public string Name;
    public string Industry;
    public int MatchParticipationBonus;
    public int MatchWinBonus;
    public int LeaguePromotionBonus;
    public int NonRelegationBonus;

}
