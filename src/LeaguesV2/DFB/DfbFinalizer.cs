/*
 * Finalizer that adds nothing to the base and only forwards the root league.
 */
namespace LeaguesV2.DFB
{
    public class DfbFinalizer : CompetitionFinalizerBase
    {
        public DfbFinalizer(ICompetitionBase rootLeague) : base(rootLeague)
        {
        }
    }
}
