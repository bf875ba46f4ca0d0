/*
 * Ruleset that pairs any competition passed to its factory overrides with a SeriaAScheduler, which
 * adds the play-off days, and a SeriaAFinalizer, which fills them.
 */
namespace LeaguesV2.ItalianLeague
{
    public class SeriaARuleset : CompetitionRulesetBase
    {
        public SeriaARuleset(ICompetitionBase competition) : base(competition)
        {
        }

        public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
        {
            return new SeriaAScheduler(competition);
        }

        public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
        {
            return new SeriaAFinalizer(competition);
        }
    }
}
