/*
 * Builds European league rulesets for a season that starts in startYear and runs from 1 July to 30
 * June of the next year, with at least 2 rest days between a competitor's matches. The factories
 * for fixed countries differ only in their primary match-day window and their winter block.
 * CreateLeagueRuleset takes the windows, the winter break and the promotion and demotion places
 * from a LeagueConfigData. Each method copies the optional constraints into a new list before
 * adding its own unavailable periods, so the caller's constraints come first and the caller's
 * collection is left unchanged.
 */
using System.Collections.Generic;
using LeaguesV2;

namespace Competitions
{
	public static class LeaguesRulesetFactory
	{
		public static IEuropeanLeagueRuleset CreateEnglishLeague(int startYear, int competitorCount, IEnumerable<ITimeConstraint> additionalConstraints = null)
		{
			var rules =
				new EuropeanLeagueRuleset
				{
					CompetitionDuration = new TimePeriod(startYear, 7, 1, startYear + 1, 6, 30),
					MatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Saturday, System.DayOfWeek.Monday),
					SecondaryMatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Tuesday, System.DayOfWeek.Thursday),
					MinRestDays = 2,
					CompetitorCount = competitorCount
				};

			// Copying keeps the league's periods out of the caller's collection; null gives an
			// empty list.
			rules.TimeConstraints = additionalConstraints == null ? new List<ITimeConstraint>() : new List<ITimeConstraint>(additionalConstraints);
			// Blocks the first month of the duration, 1 July to 1 August of startYear.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 7, 1, startYear, 8, 1)));
			// A short block across the turn of the year, 31 December to 1 January.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 12, 31, startYear + 1, 1, 1)));
			// Blocks the last month, 31 May to 30 June of the following year.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear + 1, 5, 31, startYear + 1, 6, 30)));

			return rules;
		}

		public static IEuropeanLeagueRuleset CreateFrenchLeague(int startYear, int competitorCount, IEnumerable<ITimeConstraint> additionalConstraints = null)
		{
			var rules =
				new EuropeanLeagueRuleset
				{
					CompetitionDuration = new TimePeriod(startYear, 7, 1, startYear + 1, 6, 30),
					MatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Saturday, System.DayOfWeek.Monday),
					SecondaryMatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Tuesday, System.DayOfWeek.Thursday),
					MinRestDays = 2,
					CompetitorCount = competitorCount
				};

			rules.TimeConstraints = additionalConstraints == null ? new List<ITimeConstraint>() : new List<ITimeConstraint>(additionalConstraints);
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 7, 1, startYear, 8, 1)));
			// The winter block here is longer, from 22 December to 15 January.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 12, 22, startYear + 1, 1, 15)));
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear + 1, 5, 31, startYear + 1, 6, 30)));

			return rules;
		}

		public static IEuropeanLeagueRuleset CreateGermanLeague(int startYear, int competitorCount, IEnumerable<ITimeConstraint> additionalConstraints = null)
		{
			var rules =
				new EuropeanLeagueRuleset
				{
					CompetitionDuration = new TimePeriod(startYear, 7, 1, startYear + 1, 6, 30),
					MatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Friday, System.DayOfWeek.Sunday),
					MinRestDays = 2,
					SecondaryMatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Tuesday, System.DayOfWeek.Thursday),
					CompetitorCount = competitorCount
				};

			rules.TimeConstraints = additionalConstraints == null ? new List<ITimeConstraint>() : new List<ITimeConstraint>(additionalConstraints);
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 7, 1, startYear, 8, 1)));
			// Winter block from 23 December to 16 January.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 12, 23, startYear + 1, 1, 16)));
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear + 1, 5, 31, startYear + 1, 6, 30)));

			return rules;
		}

		public static IEuropeanLeagueRuleset CreateItalianLeague(int startYear, int competitorCount, IEnumerable<ITimeConstraint> additionalConstraints = null)
		{
			var rules =
				new EuropeanLeagueRuleset
				{
					CompetitionDuration = new TimePeriod(startYear, 7, 1, startYear + 1, 6, 30),
					MatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Saturday, System.DayOfWeek.Monday),
					SecondaryMatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Tuesday, System.DayOfWeek.Thursday),
					MinRestDays = 2,
					CompetitorCount = competitorCount
				};

			rules.TimeConstraints = additionalConstraints == null ? new List<ITimeConstraint>() : new List<ITimeConstraint>(additionalConstraints);
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 7, 1, startYear, 8, 1)));
			// Winter block from 19 December to 6 January.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 12, 19, startYear + 1, 1, 6)));
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear + 1, 5, 31, startYear + 1, 6, 30)));

			return rules;
		}

		public static IEuropeanLeagueRuleset CreateLeagueRuleset(LeagueConfigData config, int startYear, int competitorCount, IEnumerable<ITimeConstraint> additionalConstraints = null)
		{
			var rules =
				new EuropeanLeagueRuleset
				{
					CompetitionDuration = new TimePeriod(startYear, 7, 1, startYear + 1, 6, 30),
					MatchDayPeriod = config.primaryMatchDayPeriod,
					SecondaryMatchDayPeriod = config.secondaryMatchDayPeriod,
					MinRestDays = 2,
					CompetitorCount = competitorCount,
					DirectDemotionPlaces = config.directDemotionPlaces,
					DirectPromotionPlaces = config.directPromotionPlaces
				};

			rules.TimeConstraints = additionalConstraints == null ? new List<ITimeConstraint>() : new List<ITimeConstraint>(additionalConstraints);
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 7, 1, startYear, 8, 1)));
			// The winter break is stored in WinterBreak, converted with startYear, rather than
			// added to TimeConstraints, so this method adds only the opening and closing blocks to
			// the list.
			rules.WinterBreak = config.winterBreak.ToTimePeriod(startYear);
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear + 1, 5, 31, startYear + 1, 6, 30)));

			return rules;
		}

		public static IEuropeanLeagueRuleset CreateSpanishLeague(int startYear, int competitorCount, IEnumerable<ITimeConstraint> additionalConstraints = null)
		{
			var rules =
				new EuropeanLeagueRuleset
				{
					CompetitionDuration = new TimePeriod(startYear, 7, 1, startYear + 1, 6, 30),
					MatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Saturday, System.DayOfWeek.Monday),
					SecondaryMatchDayPeriod = new MatchDayPeriod(System.DayOfWeek.Tuesday, System.DayOfWeek.Thursday),
					MinRestDays = 2,
					CompetitorCount = competitorCount
				};

			rules.TimeConstraints = additionalConstraints == null ? new List<ITimeConstraint>() : new List<ITimeConstraint>(additionalConstraints);
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 7, 1, startYear, 8, 1)));
			// Same periods and windows as CreateEnglishLeague.
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear, 12, 31, startYear + 1, 1, 1)));
			rules.TimeConstraints.Add(new TimeConstraint(new TimePeriod(startYear + 1, 5, 31, startYear + 1, 6, 30)));

			return rules;
		}
	}
}
