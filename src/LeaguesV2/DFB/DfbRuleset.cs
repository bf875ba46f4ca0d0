/*
 * Ruleset whose two factory overrides return a new DfbFinalizer and DfbScheduler for whichever
 * competition is passed to them.
 */
namespace LeaguesV2.DFB
{
    public class DfbRuleset : CompetitionRulesetBase
    {
        public DfbRuleset(ICompetitionBase competition) : base(competition)
        {
        }

        public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
        {
            return new DfbFinalizer(competition);
        }

        public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
        {
            return new DfbScheduler(competition);
        }
    }
}
