/*
 * Maps each league to its designer-set strength range, building a lookup from the serialized list
 * on the first request; it also exposes a maximum kicker age and a lowest possible morale.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "KickerNegotiationWillingsnessConfig", menuName = "Anstoss/Negotiations/KickerNegotiationWillingnessConfig")]
public class KickerNegotiationWillingnessConfig : ScriptableObject
{
    [SerializeField]
    private List<StrengthRangesPerLeague> StrengthRanges = new List<StrengthRangesPerLeague>();

    /// <summary>
    /// Not serialized by Unity, so it starts null and is built on demand.
    /// </summary>
    private Dictionary<RulesStore.LeagueID, StrengthRangesPerLeague> LeagueStrengthRanges;

    public int kickerMaxAge;
    public int kickerLowestPossibleMorale;

    public StrengthRangesPerLeague GetStrengthRangesForLeague(RulesStore.LeagueID leagueID)
    {
        if (LeagueStrengthRanges == null || LeagueStrengthRanges.Count == 0)
        {
            FillLeagueStrengthDictionary();
        }
        // A league missing from StrengthRanges throws KeyNotFoundException.
        return LeagueStrengthRanges[leagueID];
    }

    private void FillLeagueStrengthDictionary()
    {
        LeagueStrengthRanges = new Dictionary<RulesStore.LeagueID, StrengthRangesPerLeague>();
        for (int i = 0; i < StrengthRanges.Count; i++)
        {
            // Two entries with the same LeagueID make Add throw ArgumentException.
            LeagueStrengthRanges.Add(StrengthRanges[i].LeagueID, StrengthRanges[i]);
        }
    }


    
}
