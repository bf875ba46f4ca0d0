/*
 * Schedules a season as the base round-robin followed, unless the league is skipped, by two
 * relegation days. Each relegation day holds one match with no clubs, and the scheduler keeps the
 * day keys so the finalizer can fill them later.
 */
using System.Collections.Generic;

namespace LeaguesV2.Bundesliga
{
	public class BundesligaScheduler : CompetitionSchedulerBase
	{

		ICompetitionBase _competition;
		List<int> relegationMatchDayIndices;
		int relegationMatchCount = 2;
		public BundesligaScheduler(ICompetitionBase competition)
		{
			_competition = competition;
		}

		public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
		{
			Dictionary<int, List<IMatch>> pairingsPerDayMain = SetPairingsRoundRobin(_competition.Group, _competition);

			relegationMatchDayIndices = new List<int>();

			if (!_competition.SkipLeague) // check if the league is skipped, no relegation if it is true
			{
				for (int i = 1; i <= relegationMatchCount; i++)
				{
					// The placeholder match has no clubs until the finalizer sets them. With 34
					// round-robin days, the new keys are 35 and 36. The index list stays null
					// until this method runs.
					pairingsPerDayMain.Add(pairingsPerDayMain.Count + 1, new List<IMatch> { new Match(null, null, pairingsPerDayMain.Count + 1, _competition) });
					relegationMatchDayIndices.Add(pairingsPerDayMain.Count);
				}
			}

			return pairingsPerDayMain;
		}

		public int GetRelegationMatchCount()
		{
			return relegationMatchCount;
		}

		public override List<int> GetRelegationMatchDayIndices()
		{
			return relegationMatchDayIndices;
		}
	}
}
