/*
 * Settable holder that gives a scheduler its ruleset, competitors, ranking, and the matches with
 * their results.
 */
using System.Collections.Generic;

namespace Competitions
{
	public class SimpleSchedulingInfo<Rules, Match> : ISchedulingInfo<Rules, Match>
		where Rules : ICompetitionRuleset
		where Match : IScheduledMatch
	{
		public SimpleSchedulingInfo(Rules ruleset)
		{
			Ruleset = ruleset;
		}

		public ICompetitorProxy[] Competitors { get; set; } = new ICompetitorProxy[] {};
		public Dictionary<Match, IMatchResult> Matches { get; set; } = new Dictionary<Match, IMatchResult>();
		public IRanking Ranking { get; set; }

		public Rules Ruleset { get; set; }

		public IReadOnlyList<ICompetitorProxy> GetCompetitors()
		{
			return Competitors;
		}

		public IRanking GetCurrentRanking()
		{
			return Ranking;
		}

		public IEnumerable<Match> GetScheduledMatches()
		{
			// Returns the live key collection, so matches added to Matches later also appear in
			// it.
			return Matches.Keys;
		}

		public bool IsMatchFinished(Match match)
		{
			// A match counts as finished only when it is present with a non-null result;
			// TryGetMatchResult still returns true for a present match whose result is null.
			return (Matches.TryGetValue(match, out var result) && result != null);
		}

		public bool TryGetMatchResult(Match match, out IMatchResult matchResult)
		{
			return Matches.TryGetValue(match, out matchResult);
		}
	}
}
