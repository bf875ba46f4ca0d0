/*
 * Pairs a scheduler and a finalizer for one competition, both created once through the abstract
 * factory methods and then fixed as readonly.
 */
namespace LeaguesV2
{
    /// <summary>
    /// Bundles Competition related classes together.
    /// </summary>
    public abstract class CompetitionRulesetBase
    {
        public readonly CompetitionSchedulerBase Scheduler;
        public readonly CompetitionFinalizerBase Finalizer;

        public abstract CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition);
        public abstract CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition);

        /// <summary>
        /// The factories run inside the base constructor, before any subclass constructor body, so
        /// they cannot rely on fields that body assigns.
        /// </summary>
        public CompetitionRulesetBase(ICompetitionBase competition)
        {
            Scheduler = CreateScheduler(competition);
            Finalizer = CreateFinalizer(competition);
        }

      
    }
}
