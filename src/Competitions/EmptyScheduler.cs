/*
 * Scheduler that produces no matches. Scheduling and updating both return an empty array, and it
 * never asks for an update.
 */
using System;

namespace Competitions
{
	public class EmptyScheduler<Rules, Match> : ICompetitionScheduler<Rules, Match> where Rules : ICompetitionRuleset where Match : IScheduledMatch
	{
		public EmptyScheduler()
		{
		}

		public bool IsUpdateNeeded(ISchedulingInfo<Rules, Match> info)
		{
			return false; // DETERMINISTIC
		}

		public Match[] ScheduleMatches(ISchedulingInfo<Rules, Match> info)
		{
			// Array.Empty returns a shared cached instance.
			return Array.Empty<Match>();
		}

		public Match[] UpdateSchedule(ISchedulingInfo<Rules, Match> info)
		{
			return Array.Empty<Match>();
		}
	}
}
