/*
 * Mutable description of a planned match whose competitors and venue are proxies resolved on
 * demand. Competitors default to the undefined placeholder and MatchDay to −1 until assigned.
 */
using System;

namespace Competitions
{
    [Serializable]
    public class ScheduledMatch : IScheduledMatch
    {
        public ICompetitorProxy Competitor1 { get; set; } = UndefinedCompetitor.INSTANCE_PROXY;
        public ICompetitorProxy Competitor2 { get; set; } = UndefinedCompetitor.INSTANCE_PROXY;
        public DateTime Date { get; set; }
        public int MatchDay { get; set; } = -1;

        /// <summary>
        /// Home status is computed on each access by resolving the venue, so Venue must be set
        /// first. Both flags can be false at a neutral venue.
        /// </summary>
        public bool IsCompetitor1Home => Competitor1.OwnsVenue(Venue.Resolve());
        public bool IsCompetitor2Home => Competitor2.OwnsVenue(Venue.Resolve());

        public IVenueProxy Venue { get; set; }

        public bool IsPlaying(ICompetitor competitor)
        {
            return Competitor1.Resolve().Equals(competitor) || Competitor2.Resolve().Equals(competitor);
        }

        public bool IsPlaying(ICompetitorProxy competitor)
        {
            return Competitor1.Equals(competitor) || Competitor2.Equals(competitor);
        }

        public override string ToString()
        {
            return
                $"{nameof(ScheduledEuropeanLeagueMatch)}: {Competitor1} vs {Competitor2} on {Date} (Match Day: {MatchDay}) at {Venue}";
        }
    }
}
