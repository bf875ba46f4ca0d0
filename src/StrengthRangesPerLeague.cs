/*
 * Serializable min and max league strength tagged with its league, stored per league in
 * KickerNegotiationWillingnessConfig's lookup.
 */
using UnityEngine;


[System.Serializable]
public struct StrengthRangesPerLeague
{
	public StrengthRangesPerLeague(int minStr, int maxStr, RulesStore.LeagueID leagueID)
	{
		MinLeagueStrength = minStr;
		MaxLeagueStrength = maxStr;
		LeagueID = leagueID;
	}

	public int MinLeagueStrength;

	public int MaxLeagueStrength;

	public RulesStore.LeagueID LeagueID;
}
