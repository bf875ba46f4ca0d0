/*
 * Pairs the Primera Division scheduler with the Primera Division finalizer, building each around
 * the competition handed to its factory method.
 */
namespace LeaguesV2.PrimeraDivision
{
    public class PrimeraDivisionRuleset : CompetitionRulesetBase
    {
        public PrimeraDivisionRuleset(ICompetitionBase competition) : base(competition) { }


        public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
        {
            return new PrimeraDivisionScheduler(competition);
        }

        public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
        {
            return new PrimeraDivisionFinalizer(competition);
        }
    }
}
