/*
 * Wraps an already known competitor in the proxy interface so it can sit beside pending proxies in
 * a competitor array; Resolve always returns the wrapped instance, and venue calls pass straight
 * to it.
 */
namespace Competitions
{
    public class FixedCompetitor : ICompetitorProxy
    {
        private ICompetitor competitor;

        public FixedCompetitor(ICompetitor competitor)
        {
            this.competitor = competitor;
        }

        public IVenue OwnedVenue => competitor.OwnedVenue;

        public bool OwnsVenue(IVenue venue)
        {
            return competitor.OwnsVenue(venue);
        }

        public ICompetitor Resolve()
        {
            return competitor;
        }

        public override string ToString()
        {
            return $"{nameof(FixedCompetitor)} ({Resolve()})";
        }
    }
}
