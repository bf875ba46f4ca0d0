/*
 * Bundesliga rules: the base ruleset gets a BundesligaScheduler for match days and a
 * BundesligaFinalizer for relegation and club moves, each built for the competition passed in.
 */
namespace LeaguesV2.Bundesliga
{
	/// <summary>
	/// Ruleset used for Bundesliga
	/// </summary>
	public class BundesligaRuleset : CompetitionRulesetBase
	{
		public BundesligaRuleset(ICompetitionBase competition) : base(competition) { }

		public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
		{
			return new BundesligaScheduler(competition);
		}

		public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
		{
			return new BundesligaFinalizer(competition);
		}
	}
}
