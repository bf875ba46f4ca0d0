/*
 * Builds a double round-robin league schedule. Competitors are shuffled, paired by the circle
 * method into a first half, and mirrored into a second half with swapped venues; the matches are
 * then dated one match day at a time. ScheduleMatches runs these steps in order. One seeded Random
 * feeds the match-day calculation, the shuffle and the weekday choice, so the same seed and input
 * give the same schedule. A dictionary of each competitor's last match date is shared across all
 * match days to apply the minimum rest days. The schedule is never revised: UpdateSchedule returns
 * the matches already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
	public class DefaultEuropeanLeagueScheduler : ICompetitionScheduler<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>
	{
		//round robin schedule generation, outputs in an enum each round, separter by number of comps/2
		private Random random;

		public DefaultEuropeanLeagueScheduler() : this(123)
		{

		}

		/// <summary>
		/// Each instance keeps one Random, so a second ScheduleMatches call on the same instance
		/// carries on its sequence and differs from a fresh instance with the same seed.
		/// </summary>
		public DefaultEuropeanLeagueScheduler(int seed)
		{
			this.random = new Random(seed);
		}

		public bool IsUpdateNeeded(ISchedulingInfo<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> info)
		{
			return false; // DETERMINISTIC
		}

		public IScheduledEuropeanLeagueMatch[] ScheduleMatches(ISchedulingInfo<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> info)
		{
			List<ICompetitorProxy> comp = info.GetCompetitors().ToList();

			var rules = info.Ruleset;
			IReadOnlyList<ITimePeriod> days = EuropeanLeagueMatchDayCalculator.GetAllMatchDays(rules, random);
			
			// The calculator and the shuffle both take the shared Random, so swapping these calls
			// changes the schedule a given seed produces.
			ArrayExtension.FisherYatesShuffle(comp, random);

			ScheduledEuropeanLeagueMatch[] matches = GenerateMatches(comp);

			// Matches per match day is half the competitor count, e.g. 18 competitors give 9
			// matches on each match day.
			DistributeMatchesAmongMatchDays(rules, comp.Count / 2, matches, days);
			return matches;
		}

		public IScheduledEuropeanLeagueMatch[] UpdateSchedule(ISchedulingInfo<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> info)
		{
			return info.GetScheduledMatches().ToArray();
		}

		private static ScheduledEuropeanLeagueMatch[] GenerateMatches(List<ICompetitorProxy> comp)
		{
			int numComps = comp.Count;
			// Each ordered pair meets once: 4 competitors give 12 matches, with indices 0-5 for
			// the first half and 6-11 for the return legs.
			int numMatches = numComps * (numComps - 1);
			var matches = new ScheduledEuropeanLeagueMatch[numMatches];

			int currentIndex = 0;

			for(int i = 0; i < numComps - 1; i++)
			{
				for(var j = 0; j < (numComps / 2); j++)
				{
					var comp1 = comp[j];
					var comp2 = comp[numComps - 1 - j];

					matches[currentIndex] = new ScheduledEuropeanLeagueMatch
					{
						Competitor1 = comp1,
						Competitor2 = comp2,
						Venue = new CompetitorVenue(i % 2 == 0 ? comp1 : comp2)
					};

					// The return leg sits half the array later with the venue flipped, so for an
					// even count n the return of round i lands on match day i + n - 1.
					matches[currentIndex + numMatches / 2] = new ScheduledEuropeanLeagueMatch
					{
						Competitor1 = comp1,
						Competitor2 = comp2,
						Venue = new CompetitorVenue(i % 2 != 0 ? comp1 : comp2)
					};

					currentIndex++;
				}

				PutSecondToLast(comp);
			}

			return matches;
		}

		/// <summary>
		/// Keeps index 0 fixed and rotates the rest one step: [A,B,C,D] becomes [A,C,D,B], which
		/// gives the pairings A-D and C-B in the next round.
		/// </summary>
		private static void PutSecondToLast<T>(List<T> list)
		{
			var item = list[1];
			list.RemoveAt(1);
			list.Add(item);
		}
		
		static void SetMatchWeekDay(int restDays, ScheduledEuropeanLeagueMatch match, Dictionary<ICompetitor, DateTime> lastMatchDate,
		                            ITimePeriod matchDay, int weekDayCount, int weekDayOffset, int weekDayIndex)
		{
			ICompetitor comp1 = match.Competitor1.Resolve();
			ICompetitor comp2 = match.Competitor2.Resolve();

			// A competitor with no recorded match gets default(DateTime), so its rest limit falls
			// far in the past and never moves the slot.
			DateTime lastComp1Match = lastMatchDate.GetValueOrDefault(comp1);
			DateTime lastComp2Match = lastMatchDate.GetValueOrDefault(comp2);
			DateTime earliestMatchDay =
				DateTimeHelper.Max(
					lastComp1Match.AddDays(restDays + 1),
					lastComp2Match.AddDays(restDays + 1));
			
			// A random offset rotates the weekdays: with 3 days and offset 2, indices 0, 1 and 2
			// map to days 2, 0 and 1.
			int dayOffset = (weekDayIndex + weekDayOffset) % weekDayCount;
			var matchDate = matchDay[dayOffset];
			// A date that is too early moves to the earliest allowed day but no later than the
			// last day of the period, where the rest days may not be met.
			if (earliestMatchDay > matchDate)
			{
				matchDate = DateTimeHelper.Min(new [] {matchDay.Last(), earliestMatchDay});
			}

			match.Date = matchDate;
			lastMatchDate[comp1] = matchDate;
			lastMatchDate[comp2] = matchDate;
		}

		private void DistributeMatchesAmongDays(IEuropeanLeagueRuleset rules, int matchesPerMatchDay, 
												ScheduledEuropeanLeagueMatch[] matches, IReadOnlyList<ITimePeriod> matchDays,
												Dictionary<ICompetitor, DateTime> lastMatchDate, int matchDayIndex, int offset)
		{
			// m only advances in the inner loop; if a match day has fewer days than matches, the
			// outer loop makes another pass over its days with a new random offset.
			for(var m = 0; m < matchesPerMatchDay;)
			{
				var matchDay = matchDays[matchDayIndex];
				int weekDayCount = matchDay.Count;
				int weekDayOffset = random.Next(0, weekDayCount);
				for (int weekDayIndex = 0; weekDayIndex < weekDayCount; ++weekDayIndex)
				{
					var match = matches[m + offset];
					// Match day numbers are 1-based.
					match.MatchDay = matchDayIndex + 1;
					SetMatchWeekDay(rules.MinRestDays, match, lastMatchDate, matchDay, weekDayCount, weekDayOffset, weekDayIndex);
							
					if((++m) >= matchesPerMatchDay)
					{
						break; 
					}
				}

				if(m >= matchesPerMatchDay)
				{
					break;
				}
			}
		}

		private void DistributeMatchesAmongMatchDays(IEuropeanLeagueRuleset rules, int matchesPerMatchDay, ScheduledEuropeanLeagueMatch[] matches, IReadOnlyList<ITimePeriod> matchDays)
		{
			var lastMatchDate = new Dictionary<ICompetitor, DateTime>();
			for (var i = 0; i < matchDays.Count; ++i)
			{
				int offset = i * matchesPerMatchDay;
				// Stops once every match has a match day; any further match days from the
				// calculator stay unused.
				if (offset >= matches.Length)
				{
					break;
				}

				DistributeMatchesAmongDays(rules, matchesPerMatchDay, matches, matchDays, lastMatchDate, i, offset);
			}
		}
	}
}
