/*
 * Adapts per-country league setup to an ILeagueSystem. Leagues are supplied one at a time through
 * the setters, and the system is only built once all three are present. Bridges are registered per
 * country in a static dictionary shared by all instances. The query methods forward to the built
 * system, partly through LeagueSystemMatchFinder's extension methods.
 */
using System.Collections.Generic;
using LeaguesV2;

namespace Competitions
{
	public class LeagueSystemBridge
	{
		/// <summary>
		/// Every constructor call registers the new bridge here, so a country holds at most one
		/// bridge; constructing a second bridge for the same country throws from Dictionary.Add.
		/// </summary>
		protected static Dictionary<Country.NAME_ID, LeagueSystemBridge> instances = new Dictionary<Country.NAME_ID, LeagueSystemBridge>();

		protected readonly Country.NAME_ID countryID;
		protected ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league1;
		protected ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league2;
		protected ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> league3;
		protected ILeagueSystem leagueSystem;

		public LeagueSystemBridge(Country.NAME_ID countryID)
		{
			this.countryID = countryID;
			instances.Add(countryID, this);
		}

		public static LeagueSystemBridge GetBridge(Country.NAME_ID countryID)
		{
			if (!instances.TryGetValue(countryID, out LeagueSystemBridge bridge))
			{
				// The constructor has already added the bridge, so this assignment just stores the
				// same instance again.
				bridge = instances[countryID] = new LeagueSystemBridge(countryID);
			}

			return bridge;
		}

		/// <summary>
		/// These forwards need leagueSystem, which stays unset until all three leagues have been
		/// supplied.
		/// </summary>
		public ICompetitor[] GetDemotionsLeague1() => leagueSystem.GetDemotionsLeague1();
		public ICompetitor[] GetDemotionsLeague2() => leagueSystem.GetDemotionsLeague2();
		public ICompetitor[] GetDemotionsLeague3() => leagueSystem.GetDemotionsLeague3();
		public IEnumerable<IMatch> GetLeagueMatches(ICompetitor competitor) => leagueSystem.GetLeagueMatches(competitor);
		public IEnumerable<IMatch> GetLeagueMatches(ICompetitor competitor, TimePeriod period) => leagueSystem.GetLeagueMatches(competitor, period);
		public ICompetitor[] GetPromotionsLeague2() => leagueSystem.GetPromotionsLeague2();
		public ICompetitor[] GetPromotionsLeague3() => leagueSystem.GetPromotionsLeague3();
		public IEnumerable<IMatch> GetRelegationMatches(ICompetitor competitor) => leagueSystem.GetRelegationMatches(competitor);
		public IEnumerable<IMatch> GetRelegationMatches(ICompetitor competitor, TimePeriod period) => leagueSystem.GetRelegationMatches(competitor, period);

		/// <summary>
		/// Only the leagues are cleared; the previously built system stays in place until all three
		/// leagues are set again.
		/// </summary>
		public void Reset()
		{
			league1 = null;
			league2 = null;
			league3 = null;
		}

		public void SetLeague1(ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> competition)
		{
			league1 = competition;
			TryInstantiateLeagueSystem();
		}

		public void SetLeague2(ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> competition)
		{
			league2 = competition;
			TryInstantiateLeagueSystem();
		}

		public void SetLeague3(ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> competition)
		{
			league3 = competition;
			TryInstantiateLeagueSystem();
		}

		public bool TryGetRelegationOf(ICompetition league, out ICompetition relegation)
		{
			relegation = leagueSystem.GetRelegationOf(league);
			return relegation != null;
		}

		protected virtual void TryInstantiateLeagueSystem()
		{
			// Every setter call made after the third league arrives builds a fresh system, which
			// also creates new relegation competitions.
			if (league1 != null && league2 != null && league3 != null)
			{
				leagueSystem = new EuropeanLeagueSystem(GameManager.Instance.Calendar, league1, league2, league3);
			}
		}
	}
}
