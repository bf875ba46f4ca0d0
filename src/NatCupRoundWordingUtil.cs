/*
 * Maps a national cup match day to a localized round label, choosing the sequence of rounds by
 * country ID. Country 27 has seven rounds, with a third round before the round of sixteen. Country
 * 45 splits the semifinal into two labelled halves. Every other country has six rounds. The day
 * after the last round maps to "-", and any other match day throws.
 */
using System;

public static class NatCupRoundWordingUtil
{
	public static string GetNatCupRoundName(int matchDay, int countryID)
	{
		// The same day number names different rounds per layout: match day 3 is the third round
		// for 27 but the round of sixteen elsewhere.
		return countryID switch
		{
			27 => matchDay switch
			{
				1 => SettingsService.GetLocalizedWord("FirstRound"), 
				2 => SettingsService.GetLocalizedWord("SecondRound"), 
				3 => SettingsService.GetLocalizedWord("ThirdRound"), 
				4 => SettingsService.GetLocalizedWord("RoundOfSixteen"), 
				5 => SettingsService.GetLocalizedWord("QuarterFinal"), 
				6 => SettingsService.GetLocalizedWord("Semifinal"), 
				7 => SettingsService.GetLocalizedWord("Final"), 
				8 => "-", 
				_ => throw new Exception("MatchDay: " + matchDay + " is not available at this tournament!"), 
			}, 
			45 => matchDay switch
			{
				1 => SettingsService.GetLocalizedWord("FirstRound"), 
				2 => SettingsService.GetLocalizedWord("SecondRound"), 
				3 => SettingsService.GetLocalizedWord("RoundOfSixteen"), 
				4 => SettingsService.GetLocalizedWord("QuarterFinal"), 
				5 => SettingsService.GetLocalizedWord("Semifinal") + " " + SettingsService.GetLocalizedToken("FirstHalf"), 
				6 => SettingsService.GetLocalizedWord("Semifinal") + " " + SettingsService.GetLocalizedToken("SecondHalf"), 
				7 => SettingsService.GetLocalizedWord("Final"), 
				8 => "-", 
				_ => throw new Exception("MatchDay: " + matchDay + " is not available at this tournament!"), 
			}, 
			_ => matchDay switch
			{
				1 => SettingsService.GetLocalizedWord("FirstRound"), 
				2 => SettingsService.GetLocalizedWord("SecondRound"), 
				3 => SettingsService.GetLocalizedWord("RoundOfSixteen"), 
				4 => SettingsService.GetLocalizedWord("QuarterFinal"), 
				5 => SettingsService.GetLocalizedWord("Semifinal"), 
				6 => SettingsService.GetLocalizedWord("Final"), 
				7 => "-", 
				_ => throw new Exception("MatchDay: " + matchDay + " is not available at this tournament!"), 
			}, 
		};
	}
}
