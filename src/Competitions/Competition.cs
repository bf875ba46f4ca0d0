using System;
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
	/// <summary>
	/// A class that represents a competition among competitors.
	/// </summary>
	/// <typeparam name="Rules">The type of rules this competition uses.</typeparam>
	/// <typeparam name="Match">Scheduled Match-Object for this Competition</typeparam>
	public class Competition<Rules, Match> : ICompetition<Rules, Match>, ISchedulingInfo<Rules, Match>
		where Rules : class, ICompetitionRuleset
		where Match : IScheduledMatch
	{
		/// <summary>
		/// The competitors.
		/// </summary>
		protected readonly ICompetitorProxy[] competitors;

		/// <summary>
		/// The strategy used to calculate ranking.
		/// </summary>
		protected readonly ICompetitionRankingStrategy rankingStrategy;

		/// <summary>
		/// The results of all matches played so far.
		/// </summary>
		protected readonly Dictionary<IScheduledMatch, IMatchResult> results;

		/// <summary>
		/// The rules all matches of this competition are played with.
		/// </summary>
		protected readonly Rules rules;

		/// <summary>
		/// The scheduler strategy used to assign <see cref="DateTime"/> to matches.
		/// </summary>
		protected readonly ICompetitionScheduler<Rules, Match> scheduler;

		/// <summary>
		/// The total number of matches scheduled.
		/// </summary>
		protected readonly int totalMatches;

		/// <summary>
		/// The scheduled matches in ascending order over time.
		/// </summary>
		protected Dictionary<DateTime, Match[]> scheduledMatches;

		/// <summary>
		/// Constructs a new competition from the given parameters.
		/// </summary>
		/// <param name="name">The name of the competition.</param>
		/// <param name="rules">The rules the matches of this competition are played with.</param>
		/// <param name="scheduler">The strategy used to assign <see cref="DateTime"/> to matches.</param>
		/// <param name="ranking">The strategy used to calculate ranking.</param>
		/// <param name="competitors">The competitors taking part.</param>
		public Competition(string name, Rules rules, ICompetitionScheduler<Rules, Match> scheduler, ICompetitionRankingStrategy ranking, ICompetitorProxy[] competitors)
		{
			Name = name;
			this.rules = rules;
			this.competitors = competitors;
			this.scheduler = scheduler;
			rankingStrategy = ranking;
			results = new Dictionary<IScheduledMatch, IMatchResult>();
			// The scheduler is handed this instance before construction finishes, while results is
			// still the temporary empty dictionary and scheduledMatches is unset.
			var matches = scheduler.ScheduleMatches(this);
			totalMatches = matches.Length;
			scheduledMatches = matches
				.GroupBy((m) => m.Date)
				.ToDictionary(group => group.Key, group => group.ToArray());
			// Replaces the earlier dictionary with one sized for every match. IsFinished relies on
			// totalMatches staying the count from construction.
			results = new Dictionary<IScheduledMatch, IMatchResult>(totalMatches);
		}

		/// <summary>
		/// Indicates whether this <see cref="ICompetition">competition</see> has ended, i.e. no further matches are scheduled.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is finished; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsFinished => results.Count == totalMatches;

		/// <summary>
		/// Gets the name of this competition.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Gets the rules this competition uses.
		/// </summary>
		public Rules Ruleset => rules;

		ICompetitionRuleset ICompetition.Ruleset => rules;
		/// <summary>
		/// Adds match results for matches that have already been played.
		/// </summary>
		/// <param name="results">The results of the played matches.</param>
		public virtual void AddMatchResults(IEnumerable<MatchAndResult> results)
		{
			foreach (MatchAndResult resultPair in results)
			{
				try
				{
					// A duplicate match throws here. It is logged and skipped, and if the ranking
					// step throws instead, the result is kept but left out of the ranking.
					this.results.Add(resultPair.Match, resultPair.Result);
					rankingStrategy.AddMatchResult(resultPair.Result);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError(resultPair);

					UnityEngine.Debug.LogException(e);
				}
			}

			// The ranking is recalculated once per batch, not once per result.
			rankingStrategy.Reevaluate();
			// A reschedule rebuilds the date grouping. Matches are grouped by exact DateTime, so
			// times on the same day fall into separate groups.
			if (scheduler.IsUpdateNeeded(this))
			{
				var matches = scheduler.UpdateSchedule(this);
				scheduledMatches = matches
					.GroupBy((m) => m.Date)
					.ToDictionary(group => group.Key, group => group.ToArray());
			}
		}

		/// <summary>
		/// Gets a collection of all competitors and a proxy that is able to resolve their identity.
		/// </summary>
		/// <returns>A read-only collection of all competitors.</returns>
		public IReadOnlyList<ICompetitorProxy> GetCompetitors()
		{
			return competitors;
		}

		/// <summary>
		/// Gets a collection of all matches that have already been finished and thus have results associated with them.
		/// </summary>
		/// <returns>Results of matches that are already known.</returns>
		public IReadOnlyList<IMatchResult> GetCompletedMatches()
		{
			return results.Values.ToArray();
		}

		/// <summary>
		/// Gets the current standing of the individual competitors.
		/// </summary>
		/// <returns>A <see cref="IRanking"/> of the competitors.</returns>
		public IRanking GetCurrentRanking()
		{
			return rankingStrategy.GetRanking();
		}

		IEnumerable<IScheduledMatch> ICompetition.GetScheduledMatches()
		{
			// This cast only succeeds if GetScheduledMatches is overridden to return a suitable
			// list. A covariant cast of the iterator works only when Match is a reference type.
			return (IEnumerable<IScheduledMatch>)GetScheduledMatches();
		}

		/// <summary>
		/// Gets a collection of all matches that are played during this competition and not listed in <see cref="ICompetition.GetCompletedMatches"/>, ordered by <see cref="DateTime"/>.
		/// </summary>
		/// <returns>Matches that are already known and scheduled.</returns>
		public virtual IEnumerable<Match> GetScheduledMatches()
		{
			// Order follows the dictionary's enumeration order, which is not guaranteed to be
			// sorted by date.
			foreach (var matches in scheduledMatches)
			{
				foreach (var match in matches.Value)
				{
					yield return match;
				}
			}
		}

		IReadOnlyList<IScheduledMatch> ICompetition.GetScheduledMatchesOnDay(DateTime date)
		{
			// The 'as' conversion gives null when Match is a value type, because arrays are not
			// covariant then.
			return GetScheduledMatchesOnDay(date) as IReadOnlyList<IScheduledMatch>;
		}

		/// <summary>
		/// Gets a collection of all the matches that are scheduled within the same day of the given <param ref="date"/>.
		/// </summary>
		/// <param name="date"></param>
		/// <returns>Match that occur on the given <param ref="date"/></returns>
		public virtual IReadOnlyList<Match> GetScheduledMatchesOnDay(DateTime date)
		{
			// Matches are grouped by exact DateTime, so every group on the same calendar day is
			// collected. A miss returns an empty array, never null.
			var matches = scheduledMatches
				.Where(pair => pair.Key.Date == date.Date)
				.SelectMany(pair => pair.Value)
				.ToArray();
			if (matches.Length > 0)
			{
				return matches;
			}

			return new Match[] { };
		}

		/// <summary>
		/// Determines whether this instance is competing in the competition.
		/// </summary>
		/// <param name="competitor"></param>
		/// <returns>
		///   <c>true</c> if this instance is competing in the competition; otherwise, <c>false</c>.
		/// </returns>
		public bool IsCompeting(ICompetitor competitor)
		{
			foreach (var competitorProxy in competitors)
			{
				// Each proxy is resolved on every call, and equality is checked with the
				// competitor's own Equals.
				if (competitor.Equals(competitorProxy.Resolve()))
				{
					return true;
				}
			}

			return false;
		}

		public bool IsMatchFinished(Match match)
		{
			return results.ContainsKey(match);
		}

		public override string ToString()
		{
			return $"{GetType()}: {Name}";
		}

		public bool TryGetMatchResult(Match match, out IMatchResult matchResult)
		{
			return results.TryGetValue(match, out matchResult);
		}
	}
}
