/*
 * Spanish variant of the European league system that differs only in its relegation schedule.
 */
using System;

namespace Competitions
{
	public class SpanishLeagueSystem : EuropeanLeagueSystem
	{
		public SpanishLeagueSystem(ICalendar calendar, ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1, ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2, ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3) : base(calendar, league1, league2, league3)
		{
		}

		/// <summary>
		/// Keeps the English play-off format for league2 and league3 and changes only the
		/// competition names.
		/// </summary>
		protected override void ScheduleRelegation(DateTime start)
		{
			leagueToRelegation[league2] = RelegationFactory.CreateEnglishStyleRelegation("Segunda División Relegation", league2, start);
			leagueToRelegation[league3] = RelegationFactory.CreateEnglishStyleRelegation("Primera Federación", league3, start);
		}
	}
}
