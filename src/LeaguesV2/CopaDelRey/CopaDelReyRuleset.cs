/*
 * Supplies the Copa del Rey scheduler and finalizer, each built for the competition passed to the
 * factory method.
 */
namespace LeaguesV2.CopaDelRey
{
    public class CopaDelReyRuleset : CompetitionRulesetBase
    {
        public CopaDelReyRuleset(ICompetitionBase competition) : base(competition) { }

        public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
        {
            return new CopaDelReyScheduler(competition);
        }

        public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
        {
            return new CopaDelReyFinalizer(competition);
        }
    }
}
