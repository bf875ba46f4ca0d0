/*
 * Default ruleset that gives any competition passed to its factory overrides a GenericScheduler
 * and a GenericFinalizer with no play-offs.
 */
namespace LeaguesV2.Generic
{
    public class GenericRuleset : CompetitionRulesetBase
    {
        public GenericRuleset(ICompetitionBase Competition) : base(Competition)
        {
        }

        public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
        {
            return new GenericScheduler(competition);
        }

        public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
        {
            return new GenericFinalizer(competition);
        }
    }
}
