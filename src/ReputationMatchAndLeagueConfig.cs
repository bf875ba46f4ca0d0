/*
 * Inspector-set per-league reputation bonuses for match wins, draws, league mastery and the
 * leading goalscorer, all returned as decimals.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new ReputationMatchAndLeagueConfig", menuName = "Anstoss/Reputation/MatchAndLeagueConfigFile")]
public class ReputationMatchAndLeagueConfig : ScriptableObject
{
    [Header("Sorted after RulesStore.LeagueID without Youth")]
    [SerializeField]
    private List<float> MatchWinBonus = new List<float>();
    [SerializeField]
    private List<float> MatchDrawBonus = new List<float>();

    [Header("Sorted after RulesStore.LeagueID first to eighth")]
    [SerializeField]
    private List<float> LeagueMasteryBonus = new List<float>();
    [SerializeField]
    private List<float> LeadingGoalscorerBonus = new List<float>();


    /// <summary>
    /// The caller's integer is used as the list index directly, with no offset. An out-of-range
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    public decimal GetMatchWinBonus(int leagueID) { return (decimal)MatchWinBonus[leagueID]; }
    public decimal GetMatchDrawBonus(int leagueID) { return (decimal)MatchDrawBonus[leagueID]; }
    /// <summary>
    /// Shifts the enum value down by one, so a LeagueID with value 1 reads index 0.
    /// </summary>
    public decimal GetLeagueMasteryBonus(RulesStore.LeagueID leagueID)
    {
        return (decimal)LeagueMasteryBonus[(int)leagueID - 1];
    }
    public decimal GetLeadingGoalScorerBonus(RulesStore.LeagueID leagueID)
    {
        return (decimal)LeadingGoalscorerBonus[(int)leagueID - 1];
    }

}
