/*
 * Pairs the Premier League scheduler with the Premier League finalizer, building each around the
 * competition passed to its factory method.
 */
namespace LeaguesV2.PremierLeague
{
    public class PremierLeagueRuleset : CompetitionRulesetBase
    {
        public PremierLeagueRuleset(ICompetitionBase competition) : base(competition) { }


        public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
        {
            return new PremierLeagueScheduler(competition);
        }

        public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
        {
            return new PremierLeagueFinalizer(competition);
        }
    }
}
