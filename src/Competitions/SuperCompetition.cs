using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
	/// <summary>
	/// Combines multiple scheduled competitions in preferently parallel fashion.
	/// See World Cup, Euro Championship, and Champions League for examples.
	/// </summary>
	/// <typeparam name="Rules">The shared ruleset of the constituent competitions.</typeparam>
	/// <typeparam name="Match">The kind of match, e.g. a scheduled or unscheduled match.</typeparam>
	public sealed class SuperCompetition<Rules, Match> : Competition<Rules, Match> where Rules : class, ICompetitionRuleset where Match : IScheduledMatch
	{
		/// <summary>
		/// Maps each constituent match to its competition. Only matches scheduled before
		/// construction are included.
		/// </summary>
		private readonly Dictionary<IScheduledMatch, ICompetition> matchToCompetition;
		private readonly ICompetition<Rules, Match>[] lowerCompetitions;

		public SuperCompetition(string name, Rules rules, ICompetitionScheduler<Rules, Match> scheduler, 
								ICompetitionRankingStrategy ranking, ICompetitorProxy[] competitors,
								ICompetition<Rules, Match>[] lowerCompetitions) : base(name, rules, scheduler, ranking, competitors)
		{
			this.lowerCompetitions = lowerCompetitions;
			matchToCompetition = new Dictionary<IScheduledMatch, ICompetition>();
			foreach (var comp in lowerCompetitions)
			{
				foreach (var match in comp.GetScheduledMatches())
				{
					matchToCompetition[match] = comp;
				}
			}
		}

		public override void AddMatchResults(IEnumerable<MatchAndResult> results)
		{
			// Results whose match is not in the map belong to this competition itself.
			var byCompetition = results.GroupBy(r => CompetitionFromMatch(r.Match));
			
			foreach (var group in byCompetition)
			{
				if (group.Key == this)
				{
					// match of the super competition are added directly
					foreach (var r in group)
					{
						this.results.Add(r.Match, r.Result);
					}
				}
				else
				{
					// matches of the constituent competitions are added to the constituent competition
					group.Key.AddMatchResults(group);
				}
				
				// all competitions need to update their rankings to make the super ranking two-level
				foreach (var r in group)
				{
					rankingStrategy.AddMatchResult(r.Result);
				}
			}

			// Reevaluates once after all groups have been added rather than once per result.
			rankingStrategy.Reevaluate();
		}

		public override IEnumerable<Match> GetScheduledMatches()
		{
			foreach (IScheduledMatch match in matchToCompetition.Keys)
			{
				// Lists the constituent matches first, then this competition's own matches.
				yield return (Match)match;
			}
			foreach (var match in base.GetScheduledMatches())
			{
				yield return match;
			}
		}

		public override IReadOnlyList<Match> GetScheduledMatchesOnDay(System.DateTime date)
		{
			var ret = new List<Match>();

			ret.AddRange(base.GetScheduledMatchesOnDay(date));

			foreach (var comp in lowerCompetitions)
			{
				ret.AddRange(comp.GetScheduledMatchesOnDay(date));
			}

			return ret;
		}

		private ICompetition CompetitionFromMatch(IScheduledMatch m)
		{
			if (matchToCompetition.TryGetValue(m, out var comp))
			{
				return comp;
			}

			return this;
		}
	}
}
