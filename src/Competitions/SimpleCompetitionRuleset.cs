/*
 * Plain ruleset whose duration, minimum rest days and competitor count are fixed at construction
 * and which blocks no time; the factory wraps its constructor.
 */
using System.Collections.Generic;

namespace Competitions
{
	public class SimpleCompetitionRuleset : ICompetitionRuleset
	{
		public SimpleCompetitionRuleset(ITimePeriod competitionDuration, int minRestDays, int competitorCount)
		{
			CompetitionDuration = competitionDuration;
			MinRestDays = minRestDays;
			CompetitorCount = competitorCount;
		}

		public ITimePeriod CompetitionDuration { get; }
		public int CompetitorCount { get; }
		public int MinRestDays { get; }

		/// <summary>
		/// Allocates a new empty array on every call.
		/// </summary>
		public IReadOnlyList<ITimeConstraint> GetUnavailableTime() =>
			new ITimeConstraint[0];
	}

	public static class SimpleCompetitionRulesetFactory
	{
		public static ICompetitionRuleset CreateBasicCompetitionRuleset(ITimePeriod period, int minRestDays, int competitorCount)
		{
			return new SimpleCompetitionRuleset(period, minRestDays, competitorCount);
		}

		public static ICompetitionRuleset EmptyRuleset()
		{
			// Zero competitors and zero rest days, with a default TimePeriod as the duration.
			return new SimpleCompetitionRuleset(default(TimePeriod), 0, 0);
		}
	}
}
