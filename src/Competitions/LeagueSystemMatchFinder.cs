/*
 * Extension methods that collect a competitor's scheduled matches across all leagues or all
 * relegation play-offs of an ILeagueSystem, optionally limited to a time period, wrapping each
 * match in MatchV2Bridge.
 */
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;

namespace Competitions
{
	public static class LeagueSystemMatchFinder
	{
		public static IEnumerable<IMatch> GetLeagueMatches(this ILeagueSystem leagueSystem, ICompetitor competitor)
			=> leagueSystem.GetLeagues().SelectMany(r => GetMatches(r, competitor));

		public static IEnumerable<IMatch> GetLeagueMatches(this ILeagueSystem leagueSystem, ICompetitor competitor, TimePeriod period)
			=> leagueSystem.GetLeagues().SelectMany(r => GetMatches(r, competitor, period));

		public static IEnumerable<IMatch> GetRelegationMatches(this ILeagueSystem leagueSystem, ICompetitor competitor) 
			=> leagueSystem.GetRelegations().SelectMany(r => GetMatches(r, competitor));

		public static IEnumerable<IMatch> GetRelegationMatches(this ILeagueSystem leagueSystem, ICompetitor competitor, TimePeriod period) 
			=> leagueSystem.GetRelegations().SelectMany(r => GetMatches(r, competitor, period));

		/// <summary>
		/// This is an iterator method, so nothing runs until enumeration and IsCompeting is checked
		/// only then; a competition the competitor is not in adds no matches.
		/// </summary>
		private static IEnumerable<IMatch> GetMatches(ICompetition competition, ICompetitor competitor, TimePeriod period)
		{
			if (competition.IsCompeting(competitor))
			{
				// A new MatchV2Bridge wrapper is created each time the sequence is enumerated.
				foreach (IMatch match in competition.FindScheduledMatchesForCompetitor(competitor, period).Select(m => new MatchV2Bridge(m)))
				{
					yield return match;
				}
			}
		}

		/// <summary>
		/// Works like the overload above, but without a period filter.
		/// </summary>
		private static IEnumerable<IMatch> GetMatches(ICompetition competition, ICompetitor competitor)
		{
			if (competition.IsCompeting(competitor))
			{
				foreach (IMatch match in competition.FindScheduledMatchesForCompetitor(competitor).Select(m => new MatchV2Bridge(m)))
				{
					yield return match;
				}
			}
		}
	}
}
