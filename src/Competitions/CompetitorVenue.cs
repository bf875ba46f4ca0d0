/*
 * Venue proxy that looks up the venue the given competitor owns each time Resolve is called.
 */
namespace Competitions
{
	public class CompetitorVenue : IVenueProxy
	{
		private ICompetitorProxy competitorProxy;

		public CompetitorVenue(ICompetitorProxy competitorProxy)
		{
			this.competitorProxy = competitorProxy;
		}

		public IVenue Resolve()
		{
			return competitorProxy.Resolve().OwnedVenue;
		}
	}
}
