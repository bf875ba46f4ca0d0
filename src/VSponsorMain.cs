/*
 * Serializable record of a main sponsor: its ID, name, industry and four bonus amounts. An
 * accepted flag and a contract start date are kept private behind getter and setter methods. The
 * contract end is derived as twelve months after the start date.
 */
using System;
using static EventDefinitions;
using UnityEngine;

[Serializable]
public class VSponsorMain
{
    public int MainSponsorID;
    public string Name;
    public string Industry;
    public decimal MatchParticipationBonus = 0;
    public decimal MatchWinBonus = 0;
    public decimal LeaguePromotionBonus = 0;
    public decimal NonRelegationBonus = 0;

    private bool Accepted;
    private CalDate StartDate;

    /// <summary>
    /// The bonuses stay at 0 and the sponsor starts out not accepted.
    /// </summary>
    public VSponsorMain()
    {
        Accepted = false;
    }

    public VSponsorMain(int ID, string name, string industry, decimal matchParticipationBonus, decimal matchWinBonus,
        decimal leaguePromotionBonus, decimal nonRelegationBonus)
    {
        Accepted = false;
        MainSponsorID = ID;
        Name = name;
        Industry = industry;
        MatchParticipationBonus = matchParticipationBonus;
        MatchWinBonus = matchWinBonus;
        LeaguePromotionBonus = leaguePromotionBonus;
        NonRelegationBonus = nonRelegationBonus;
    }

    public void SetStartDate(CalDate newDate)
    {
        StartDate = newDate;
    }

    public CalDate GetStartDate()
    {
        return StartDate;
    }

    public CalDate GetEndDate()
    {
        // The end is the start date moved 12 months ahead, built with Season.None.
        return new CalDate(StartDate.AddMonth(12), Season.None);
    }

    public bool GetAcceptedStatus()
    {
        return Accepted;
    }

    public void SetAcceptedStatus(bool status)
    {
        Accepted = status;
    }
}
