/*
 * Stands in for a competitor that a competition decides, such as the holder of a ranking position.
 * Every access resolves through the selector. Once the competition reports finished, the selection
 * is stored and returned from then on without asking the competition again. Before that, the
 * ShowCurrentIfUnfinished variant returns the selector's current pick on each call, while
 * ShowUndefinedIfUnfinished returns the shared undefined competitor.
 */
namespace Competitions
{
    public class CompetitorFromCompetition : ICompetitorProxy
    {
        /// <summary>
        /// Use <paramref name="selectCurrent"/> to decide wether a competitor should be selected, if the <paramref name="competition"/> isn't over yet.
        /// </summary>
        private CompetitorFromCompetition(ICompetition competition, ICompetitorSelector selector, bool selectCurrent)
        {
            this.competition = competition;
            this.selector = selector;
            this.showCurrent = selectCurrent;
        }
        
        private ICompetition competition;
        private ICompetitor final;
        private ICompetitorSelector selector;
        private bool showCurrent;
        
        /// <summary>
        /// Venue queries go through Resolve, so they follow whatever the proxy currently resolves
        /// to.
        /// </summary>
        public IVenue OwnedVenue => Resolve().OwnedVenue;

        public static CompetitorFromCompetition ShowCurrentIfUnfinished(ICompetition competition, ICompetitorSelector selector)
        {
            return new CompetitorFromCompetition(competition, selector, true);
        }

        public static CompetitorFromCompetition ShowUndefinedIfUnfinished(ICompetition competition, ICompetitorSelector selector)
        {
            return new CompetitorFromCompetition(competition, selector, false);
        }

        public bool OwnsVenue(IVenue venue)
        {
            return Resolve().OwnsVenue(venue);
        }

        public ICompetitor Resolve()
        {
            if (final != null)
            {
                return final;
            }
            return GetCurrent();
        }

        public override string ToString()
        {
            return $"Proxy: {Resolve()}";
        }

        private ICompetitor GetCurrent()
        {
            if (competition.IsFinished)
            {
                // The cache is set only here; if the selector returns null, final stays null and
                // the next call selects again.
                final = selector.SelectFrom(competition);
                return final;
            }
            else if (showCurrent)
            {
                return selector.SelectFrom(competition);
            }
            return UndefinedCompetitor.INSTANCE;
        }
    }
}
