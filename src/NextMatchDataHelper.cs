/*
 * Finds a club's next scheduled match and exposes its clubs, date, type and labels for UI widgets.
 * SetNextMatch stores the club and looks up the earliest league, relegation or national cup match
 * between today and the calendar's end date. The instance members read that stored state, so
 * SetNextMatch must be called first. Without a match, most members fall back to Club.NONE, -1,
 * null, empty strings or hidden crests. The GetNext*Enemy* methods instead query the competition
 * manager again on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NextMatchDataHelper
{
	/// <summary>
	/// Null when SetNextMatch found no match or has not been called; HasMatch, MatchType and Match
	/// all derive from it.
	/// </summary>
	private MatchAndType matchAndType;

	/// <summary>
	/// The club passed to SetNextMatch, read by GetOpponent and the league position getters.
	/// </summary>
	private Club myClub;

	public Club AwayClub
	{
		get
		{
			if (Match == null)
			{
				return Club.NONE;
			}
			return Match.AwayClub;
		}
	}

	public bool HasMatch => matchAndType != null;

	public Club HomeClub
	{
		get
		{
			if (Match == null)
			{
				return Club.NONE;
			}
			return Match.HomeClub;
		}
	}

	public EventDefinitions.Season MatchType
	{
		get
		{
			if (matchAndType == null)
			{
				return EventDefinitions.Season.None;
			}
			return matchAndType.matchType;
		}
	}

	private IMatch Match => matchAndType?.match;

	public static Club GetNextEnemyClub(Club club, CalDate nextMatch)
	{
		MatchAndType nextMatchFor = GetNextMatchFor(club, DateTimeHelper.ToDateTime(nextMatch));
		if (nextMatchFor == null)
		{
			return null;
		}
		return GetOpposingClub(club, nextMatchFor.match);
	}

	public string GetClubNameString()
	{
		// Without a match both names are null, so the result is just " : ".
		return Match?.HomeClub.Name + " : " + Match?.AwayClub.Name;
	}

	public int GetLeaguePositionAwayClub()
	{
		// Requires a stored match; the position is looked up in myClub's current league.
		return myClub.CurrentLeague.GetPositionOfClub(Match.AwayClub);
	}

	public int GetLeaguePositionHomeClub()
	{
		return myClub.CurrentLeague.GetPositionOfClub(Match.HomeClub);
	}

	public int GetMatchDayCountOfNextMatch()
	{
		// Relegation and other match types return -1, the same as having no match.
		if (HasMatch && (MatchType == EventDefinitions.Season.MatchLeague || MatchType == EventDefinitions.Season.MatchNatCup))
		{
			return Match.MatchDayIndex;
		}
		return -1;
	}

	public string GetMatchDayWord()
	{
		return SettingsService.GetLocalizedText("Matchday", LocalizationManager.Category.Words);
	}

	public Club GetNextLeagueHomeEnemy(Club club)
	{
		DateTime startDate = GameManager.Instance.Calendar.Today;
		TimePeriod range = new TimePeriod(startDate, DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.GetEndDate()));
		SortedList<DateTime, MatchAndType> sortedList = new SortedList<DateTime, MatchAndType>();
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetLeagueMatches(club, range), EventDefinitions.Season.MatchLeague);
		// Entries iterate in ascending date order, so the first match where the club is at home
		// gives its next home opponent, and away matches are skipped.
		foreach (KeyValuePair<DateTime, MatchAndType> item in sortedList)
		{
			if (club.Equals(item.Value.match.HomeClub))
			{
				return item.Value.match.AwayClub;
			}
		}
		return Club.NONE;
	}

	public Club GetNextLeagueEnemyForClub(Club club)
	{
		DateTime startDate = GameManager.Instance.Calendar.Today;
		TimePeriod range = new TimePeriod(startDate, DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.GetEndDate()));
		SortedList<DateTime, MatchAndType> sortedList = new SortedList<DateTime, MatchAndType>();
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetLeagueMatches(club, range), EventDefinitions.Season.MatchLeague);
		foreach (KeyValuePair<DateTime, MatchAndType> item in sortedList)
		{
			// Only league matches are searched here; GetNextEnemyForClub adds relegation and
			// national cup matches.
			if (club == item.Value.match.HomeClub)
			{
				return item.Value.match.AwayClub;
			}
			if (club == item.Value.match.AwayClub)
			{
				return item.Value.match.HomeClub;
			}
		}
		return Club.NONE;
	}

	public Club GetNextEnemyForClub(Club club)
	{
		DateTime startDate = GameManager.Instance.Calendar.Today;
		TimePeriod range = new TimePeriod(startDate, DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.GetEndDate()));
		SortedList<DateTime, MatchAndType> sortedList = new SortedList<DateTime, MatchAndType>();
		// This is the same merge as GetNextMatchFor from today, but it returns the opponent
		// instead of the match.
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetLeagueMatches(club, range), EventDefinitions.Season.MatchLeague);
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetLeagueRelegationMatches(club, range), EventDefinitions.Season.MatchRelegation);
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetNatCupMatches(club, range), EventDefinitions.Season.MatchNatCup);
		foreach (KeyValuePair<DateTime, MatchAndType> item in sortedList)
		{
			if (club == item.Value.match.HomeClub)
			{
				return item.Value.match.AwayClub;
			}
			if (club == item.Value.match.AwayClub)
			{
				return item.Value.match.HomeClub;
			}
		}
		return Club.NONE;
	}

	public DateTime? GetNextMatchDay()
	{
		if (HasMatch)
		{
			return Match.Date;
		}
		return null;
	}

	public Club GetOpponent()
	{
		if (HasMatch)
		{
			return GetOpposingClub(myClub, Match);
		}
		return Club.NONE;
	}

	public bool IsPlayingAtHome(Club myClub)
	{
		if (HasMatch)
		{
			// The comparison uses the parameter, which shadows the myClub field.
			return myClub.Equals(Match.HomeClub);
		}
		return false;
	}

	public void SetClubCrestLinks(Button btnHomeClubCrest, Button btnAwayClubCrest)
	{
		if (HasMatch)
		{
			GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(Match.HomeClub, btnHomeClubCrest);
			GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(Match.AwayClub, btnAwayClubCrest);
		}
	}

	public void SetClubNameStrings(TextMeshProUGUI home, TextMeshProUGUI away)
	{
		// Without a match, both labels are set to null.
		home.text = Match?.HomeClub.Name;
		away.text = Match?.AwayClub.Name;
	}

	public void SetNextMatch(Club club)
	{
		myClub = club;
		// Replaces any previous match; if the club has no remaining fixtures, HasMatch becomes
		// false.
		matchAndType = GetNextMatchFor(club, GameManager.Instance.Calendar.Today);
	}

	public void SetupCrestsForMatchUp(Image Home, Image Away)
	{
		if (HasMatch)
		{
			Home.gameObject.SetActive(true);
			Away.gameObject.SetActive(true);
			Home.overrideSprite = Match.HomeClub.TeamLogo;
			Away.overrideSprite = Match.AwayClub.TeamLogo;
		}
		else
		{
			Home.gameObject.SetActive(false);
			Away.gameObject.SetActive(false);
		}
	}

	public string StringifyLeagueID()
	{
		if (HasMatch)
		{
			// Reads the league of GameManager's current user club, not myClub, and yields empty
			// text for any non-league match.
			return ((MatchType != EventDefinitions.Season.MatchLeague) ? "" : ((int)GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID()).ToString());
		}
		return "";
	}

	public string StringifyMatchType()
	{
		if (HasMatch)
		{
			// Match types without a case here give an empty string.
			return MatchType switch
			{
				EventDefinitions.Season.MatchLeague => SettingsService.GetLocalizedText("League", LocalizationManager.Category.Words), 
				EventDefinitions.Season.MatchRelegation => SettingsService.GetLocalizedText("Relegation", LocalizationManager.Category.Words), 
				EventDefinitions.Season.MatchAmCup => SettingsService.GetLocalizedText("AmCup", LocalizationManager.Category.Words), 
				EventDefinitions.Season.MatchNatCup => SettingsService.GetLocalizedText("NatCup", LocalizationManager.Category.Words), 
				EventDefinitions.Season.MatchFriendly => SettingsService.GetLocalizedText("FriendlyMatch", LocalizationManager.Category.Words), 
				_ => "", 
			};
		}
		return "";
	}

	private static void AddMatches(SortedList<DateTime, MatchAndType> list, IReadOnlyDictionary<DateTime, IMatch> matches, EventDefinitions.Season matchType)
	{
		foreach (KeyValuePair<DateTime, IMatch> match in matches)
		{
			// SortedList.Add throws ArgumentException when the date key is already present, so
			// merged competitions must not share an exact DateTime.
			list.Add(match.Key, new MatchAndType(match.Value, matchType));
		}
	}

	private static MatchAndType GetNextMatchFor(Club club, DateTime startDate)
	{
		TimePeriod range = new TimePeriod(startDate, DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.GetEndDate()));
		SortedList<DateTime, MatchAndType> sortedList = new SortedList<DateTime, MatchAndType>();
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetLeagueMatches(club, range), EventDefinitions.Season.MatchLeague);
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetLeagueRelegationMatches(club, range), EventDefinitions.Season.MatchRelegation);
		AddMatches(sortedList, GameManager.Instance.CompetitionMgr.GetNatCupMatches(club, range), EventDefinitions.Season.MatchNatCup);
		// The list is keyed by date, so its first entry is the earliest match in the range; null
		// means none was found.
		if (sortedList.Any())
		{
			return sortedList.First().Value;
		}
		return null;
	}

	private static Club GetOpposingClub(Club club, IMatch match)
	{
		// Any club that is not the home side gets the home club back, even a club that is not in
		// the match.
		if (!club.Equals(match.HomeClub))
		{
			return match.HomeClub;
		}
		return match.AwayClub;
	}

	private class MatchAndType
	{
		public IMatch match;

		public EventDefinitions.Season matchType;

		public MatchAndType(IMatch match, EventDefinitions.Season matchType)
		{
			this.match = match;
			this.matchType = matchType;
		}
	}
}
