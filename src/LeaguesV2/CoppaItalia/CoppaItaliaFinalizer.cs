/*
 * Coppa Italia finalizer that forwards the root league to the base class and keeps its own
 * reference to it.
 */
namespace LeaguesV2.CoppaItalia
{
    public class CoppaItaliaFinalizer : CompetitionFinalizerBase
    {
        private ICompetitionBase _competition;

        public CoppaItaliaFinalizer(ICompetitionBase rootLeague) : base(rootLeague)
        {
            _competition = rootLeague;
        }
    }
}
