using System;
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using LeaguesV2.Bundesliga;
using LeaguesV2.ItalianLeague;
using LeaguesV2.PremierLeague;
using LeaguesV2.PrimeraDivision;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Competitions
{
	/*
	 Extracts DateMatchSet from old scheduler into a new format.
	 */
	public class OldLeagueScheduler : ICompetitionScheduler<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>
	{
		private ILeague league;
		private CompetitionSchedulerBase scheduler;

		public OldLeagueScheduler(ILeague league)
		{
			this.league = league;

			scheduler = league.CountryID switch
			{
				(int)Country.NAME_ID.Deutschland => new BundesligaScheduler(league),
				(int)Country.NAME_ID.England => new PremierLeagueScheduler(league),
				(int)Country.NAME_ID.Italien => new SeriaAScheduler(league),
				(int)Country.NAME_ID.Spanien => new PrimeraDivisionScheduler(league),
				_ => null
			};
		}

		public bool IsUpdateNeeded(ISchedulingInfo<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> info)
		{
			return false; // DETERMINISTIC
		}

		public IScheduledEuropeanLeagueMatch[] ScheduleMatches(ISchedulingInfo<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> info)
		{
			Dictionary<int, List<IMatch>> matchesPerMatchDay;
			if (scheduler != null)
			{
				matchesPerMatchDay = scheduler.GetPairingsPerDay();
			}
			else
			{
				matchesPerMatchDay = new Dictionary<int, List<IMatch>>();
				matchesPerMatchDay = CompetitionSetupHelper.SetPairingsRoundRobin(league.Group, matchesPerMatchDay, league);
			}
		
			var scheduled = new List<IScheduledEuropeanLeagueMatch>();
			bool[] matchDays = CalcMatchDays();

			foreach (var day in matchesPerMatchDay)
			{
				int gameDay = day.Key;
				int matchIndex = GetIndexOfMatchDay(matchDays, gameDay);
		
				foreach (var match in day.Value)
				{
					// Pairings with a missing club are dropped and logged rather than scheduled.
					if (match.HomeClub == null || match.AwayClub == null)
					{
						UnityEngine.Debug.Log($"Skipping match {match}");
						continue;
					}
		
					FixedCompetitor comp1 = new FixedCompetitor(new ClubCompetitor(match.HomeClub));
					var match1 = new ScheduledEuropeanLeagueMatch
					{
						Competitor1 = comp1,
						Competitor2 = new FixedCompetitor(new ClubCompetitor(match.AwayClub)),
						Venue = new CompetitorVenue(comp1),
						MatchDay = gameDay - 1,
						Date = DateTimeHelper.ToDateTime(GameManager.Instance.Calendar.Dates[matchIndex])
					};
		
					scheduled.Add(match1);
				}
			}
		
			return scheduled.ToArray();
		}

		public IScheduledEuropeanLeagueMatch[] UpdateSchedule(ISchedulingInfo<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> info)
		{
			return info.GetScheduledMatches().ToArray();
		}

		/// <summary>
		/// Marks calendar indices that are league match days. The 366 slots cover one season's
		/// calendar indices.
		/// </summary>
		private bool[] CalcMatchDays()
		{
			CalendarManager calendar = GameManager.Instance.Calendar;
			var matchDays = new bool[366];
			LeagueDataObject leagueData = GameDesignData.League.GetLeagueData(league);
			int iMatchDay = calendar.IndexOfFirstLeagueMatch;
			int iMatchDay2 = calendar.IndexOfFirstLeagueMatchRound2;
			// The default deadline for the first half is the index of 1 December plus 29, which is
			// 30 December.
			int iPenultMatch = calendar.ComputeIndex(new CalDate(calendar.GetStartYear(), 12, 1)) + 29; // general deadline for second round of pairings
																															   // when winter transfer period and winter break have been defined, they overwrite the deadline for second-round pairings
			if(leagueData.WinterHolidaysEndDayMonthPair.Key > 0)
			{
				// The second half starts on the first Saturday after the day following the winter
				// holidays. The first half ends on the first Saturday after the date one week
				// before the holidays start. The day/month pairs store the day in Key and the
				// month in Value.
				CalDate start = calendar.GetNextDayNameOfMonth(DayOfWeek.Saturday,
															   new CalDate(new CalDate(calendar.GetStartYear() + 1,
																					   leagueData.WinterHolidaysEndDayMonthPair.Value,
																					   leagueData.WinterHolidaysEndDayMonthPair.Key).AddDays(1)));
				iMatchDay2 = calendar.ComputeIndex(start);
				CalDate end = calendar.GetNextDayNameOfMonth(DayOfWeek.Saturday,
															 new CalDate(new CalDate(calendar.GetStartYear(),
																					 leagueData.WinterHolidaysStartDayMonthPair.Value,
																					 leagueData.WinterHolidaysStartDayMonthPair.Key)
																				.AddDays(-7)));
				iPenultMatch = calendar.ComputeIndex(end);
			}
			int iFirstRegularMatch = iMatchDay;
			// Example: 18 clubs give 34 match days, 17 per half.
			int numMatchDays = league.Group.Count * 2 - 2; // total number of matchdays
			int numMatchDaysHalf = numMatchDays / 2; // total number of matchdays per half season
			var intervalPerFixture = leagueData.RegularMatchInterval;
			// the order of these checks is micromanaged so that matches are spread over more weeks rather than being bunched up to one side and being left so free at the other
			while(calendar.EndIndex - iMatchDay2 < intervalPerFixture * numMatchDaysHalf + leagueData.RelegationMatchDayCount * leagueData.RelegationMatchInterval)
			{
				// first priority: all matches (including potential relegation round) should fit in one season
				--intervalPerFixture;
			}
			while(iPenultMatch - iFirstRegularMatch < intervalPerFixture * numMatchDaysHalf)
			{
				// second priority: the last match of the first half of the season should fit before the winter break
				--intervalPerFixture;
			}
			for(var i = 0; i < numMatchDays; i++)
			{
				// find the first match day of the second round
				if (i == numMatchDaysHalf)
				{
					iMatchDay = iMatchDay2;
				}
				matchDays[iMatchDay] = true;
				// After the final match day the step is the relegation interval instead of the
				// regular interval.
				iMatchDay += i + 1 >= numMatchDays ? leagueData.RelegationMatchInterval : intervalPerFixture;
				// for our team, there are no match days during Christmas holidays
				// Christmas holidays are the majority of "None" events
				while(calendar.Dates[iMatchDay].Event != EventDefinitions.Season.None
				   && calendar.Dates[iMatchDay].Event != EventDefinitions.Season.Vacation
				   && league != GameManager.Instance.GetClubOfCurrentUser().CurrentLeague
				   ||
					 calendar.Dates[iMatchDay].Event != EventDefinitions.Season.None
				   && league == GameManager.Instance.GetClubOfCurrentUser().CurrentLeague)
				{
					iMatchDay += 2;
				}
			}
			return matchDays;
		}

		/// <summary>
		/// Returns the calendar index of the matchDay-th marked day, counted from 1, or -1 if there
		/// are fewer marked days.
		/// </summary>
		private int GetIndexOfMatchDay(bool[] matchDays, int matchDay)
		{
			var count = 0;
			for(var i = 0; i < matchDays.Length; i++)
			{
				if(matchDays[i])
				{
					++count;
					if(count == matchDay)
					{
						return i;
					}
				}
			}

			return -1;
		}
	}
}
