/*
 * Defines the designer-set assets and serializable records that describe conditions for club
 * offers. League one gets its own list with money, a reputation-list place range and cup
 * conditions. Leagues 2 to 8 use a list of ClubOfferCondition entries, and bank balance ranges
 * come from a ClubOfferMoneyRequest asset. The German headers are inspector labels; they mark the
 * win and lose fields as fractions from 0 to 1. Nothing here reads or checks the values.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ClubOfferSettings", menuName = "Anstoss/ClubOffer/ClubOfferSettings")]
public class ClubOfferSettings : ScriptableObject
{
    [Header("Gesonderte Settings für die erste Liga")]
    public ClubOfferLeagueOne LeagueOneConditions;

    [Header("Kontostand des Clubs")]
    public ClubOfferMoneyRequest BankBalance;

    [Header("Settings für Liga 2 - 8")]
    public List<ClubOfferCondition> ConditionsList = new List<ClubOfferCondition>();
}

/// <summary>
/// Unlike the other assets in this group, it has no CreateAssetMenu entry. SeasonGamesMultiplier
/// defaults to 1.
/// </summary>
[System.Serializable]
public class ClubOfferCondition : ScriptableObject
{
    public RulesStore.LeagueID League;
    public int UserLevel;
    public List<RulesStore.LeagueID> TargetLeague;
    public List<CupConditions> CupConditions;
    public int SeasonGamesMultiplier = 1;

    [Header("max. verloren prozenten von 0 - 1!")]
    public float winPercent = .3f;

    [Header("mind. gewonnen in prozenten von 0 - 1!")]
    public float losePercent = .3f;
}

/// <summary>
/// Has the same win and lose fraction fields as ClubOfferCondition but no league, level or cup
/// data; the header marks target leagues as 1 to 8.
/// </summary>
[System.Serializable]
public class ClubOfferLeagueGamesValue
{
    [Header("von 1 - 8")]
    public List<RulesStore.LeagueID> TargetLeague;

    [Header("max. verloren prozenten von 0 - 1!")]
    public float winPercent = .3f;

    [Header("mind. gewonnen in prozenten von 0 - 1!")]
    public float losePercent = .3f;
}

[System.Serializable]
public class CupConditions
{
    public int round;
    public EventDefinitions.Season cup;
    public int howOften = 1;
}

/// <summary>
/// Per-entry conditions for league one; the header on minValue labels the reputation-list place
/// range that maxValue closes.
/// </summary>
[System.Serializable]
public class ClubOfferConditionLeagueOne
{
    public RulesStore.LeagueID League;
    public int UserLevel;
    public List<RulesStore.LeagueID> TargetLeague;
    public List<CupConditions> CupCondition;
    public double earnedMoney;
    [Header("Platz der Ansehensliste")]
    public int minValue;
    public int maxValue;
    public int SeasonGamesMultiplier = 1;

    [Header("max. verloren prozenten von 0 - 1!")]
    public float winPercent = .3f;

    [Header("mind. gewonnen in prozenten von 0 - 1!")]
    public float losePercent = .3f;
}

[CreateAssetMenu(fileName = "ClubOfferLeagueOne", menuName = "Anstoss/ClubOffer/ClubOfferLeagueOne")]
public class ClubOfferLeagueOne : ScriptableObject
{
    public List<ClubOfferConditionLeagueOne> LeagueOn;
}
