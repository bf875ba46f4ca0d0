/*
 * Abstract base for a three-tier league structure that keeps the calendar, the three competitions
 * and a map from a league to its promotion play-off competition. Subclasses decide who moves up
 * and down, while the base only builds and exposes the play-offs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
	public abstract class LeagueSystem<Rules, Match> : ILeagueSystem
		where Rules : ICompetitionRuleset
		where Match : IScheduledMatch
	{
		protected ICalendar calendar;
		protected ICompetition<Rules, Match> league1;
		protected ICompetition<Rules, Match> league2;
		protected ICompetition<Rules, Match> league3;
		protected Dictionary<ICompetition, ICompetition> leagueToRelegation;

		public abstract ICompetitor[] GetDemotionsLeague1();
		public abstract ICompetitor[] GetDemotionsLeague2();
		public abstract ICompetitor[] GetDemotionsLeague3();
		public abstract ICompetitor[] GetPromotionsLeague2();
		public abstract ICompetitor[] GetPromotionsLeague3();

		public LeagueSystem(ICalendar calendar, ICompetition<Rules, Match> league1, ICompetition<Rules, Match> league2, ICompetition<Rules, Match> league3)
		{
			this.calendar = calendar;
			this.league1 = league1;
			this.league2 = league2;
			this.league3 = league3;
			leagueToRelegation = new Dictionary<ICompetition, ICompetition>();
			// This runs after all the fields are assigned because ScheduleRelegation reads league2
			// and league3. Play-offs start on 1 June of the year in which the current season ends.
			ScheduleRelegation(new DateTime(calendar.CurrentSeason.End.Year, 6, 1));
		}

		public ICompetition[] GetLeagues() => new ICompetition[] { league1, league2, league3 };

		/// <summary>
		/// Returns null for a league that has no entry, and with the default schedule that includes
		/// league1.
		/// </summary>
		public virtual ICompetition GetRelegationOf(ICompetition league) => leagueToRelegation.TryGetValue(league, out ICompetition rel) ? rel : null;

		public ICompetition[] GetRelegations() => leagueToRelegation.Values.ToArray();

		protected virtual void ScheduleRelegation(DateTime start)
		{
			leagueToRelegation[league2] = RelegationFactory.CreateEnglishStyleRelegation("EFL Championship Relegation", league2, start);
			leagueToRelegation[league3] = RelegationFactory.CreateEnglishStyleRelegation("EFL One Relegation", league3, start);
		}
	}
}
