/*
 * Schedulers for a single match and for a two-legged tie between the first two competitors. Both
 * take their dates from the match days SimpleMatchDayCalculator produces for the ruleset. Neither
 * revises a schedule: IsUpdateNeeded is false and UpdateSchedule returns the stored matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
	public class SingleMatchScheduler : ICompetitionScheduler<ICompetitionRuleset, IScheduledMatch>
	{
		public bool IsUpdateNeeded(ISchedulingInfo<ICompetitionRuleset, IScheduledMatch> info)
		{
			return false;
		}

		public IScheduledMatch[] ScheduleMatches(ISchedulingInfo<ICompetitionRuleset, IScheduledMatch> info)
		{
			var comp = info.GetCompetitors();
			// Uses the start of the first match day, so the ruleset must produce at least one
			// match day and there must be at least two competitors.
			var date = SimpleMatchDayCalculator.GetAllMatchDays(info.Ruleset)[0].Start;

			return new IScheduledMatch[]
			{
				new ScheduledMatch
				{
					Competitor1 = comp[0],
					Competitor2 = comp[1],
					Venue = new CompetitorVenue(comp[0]),
					Date = date  
				}
			};
		}

		public IScheduledMatch[] UpdateSchedule(ISchedulingInfo<ICompetitionRuleset, IScheduledMatch> info)
		{
			return info.GetScheduledMatches().ToArray();
		}
	}
	
	public class TwoLeggedTieScheduler : ICompetitionScheduler<ICompetitionRuleset, IScheduledMatch>
	{
		public bool IsUpdateNeeded(ISchedulingInfo<ICompetitionRuleset, IScheduledMatch> info)
		{
			return false;
		}

		public IScheduledMatch[] ScheduleMatches(ISchedulingInfo<ICompetitionRuleset, IScheduledMatch> info)
		{
			List<ICompetitorProxy> comp = info.GetCompetitors().ToList();
			var rules = info.Ruleset;
			TryFindTwoDates(rules, out var dates);
			
			return new IScheduledMatch[]
			{
				new ScheduledMatch
				{
					// Competitor1 stays comp[0] in both legs; only the venue changes for the
					// return leg.
					Competitor1 = comp[0],
					Competitor2 = comp[1],
					Venue = new CompetitorVenue(comp[0]),
					Date = dates[0]
				},
				
				new ScheduledMatch
				{
					Competitor1 = comp[0],
					Competitor2 = comp[1],   
					Venue = new CompetitorVenue(comp[1]),
					Date = dates[1]
				}
			};
		}

		public IScheduledMatch[] UpdateSchedule(ISchedulingInfo<ICompetitionRuleset, IScheduledMatch> info)
		{
			return info.GetScheduledMatches().ToArray();
		}

		private bool TryFindTwoDates(ICompetitionRuleset rules, out DateTime[] dates)
		{
			dates = new DateTime[2];
			var matchDays = SimpleMatchDayCalculator.GetAllMatchDays(rules);

			int dateIndex = 0;
			// Takes the first two dates in order, and both may fall in the same match day; if
			// fewer dates exist it returns false and leaves the rest at default(DateTime).
			foreach (ITimePeriod matchDay in matchDays)
			{
				foreach (DateTime date in matchDay)
				{
					dates[dateIndex] = date;
					dateIndex++;

					if (dateIndex == 2)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
