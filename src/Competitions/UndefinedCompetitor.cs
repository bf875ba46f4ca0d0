/*
 * Provides one shared placeholder competitor for slots with no decided team, reachable directly or
 * wrapped as a fixed proxy. It owns no venue, and equality is reference identity with the single
 * instance, so the placeholder compares equal only to itself.
 */
using System;

namespace Competitions
{
    public class UndefinedCompetitor : ICompetitor
    {
        public static readonly UndefinedCompetitor INSTANCE = new UndefinedCompetitor();

        public static readonly ICompetitorProxy INSTANCE_PROXY = new FixedCompetitor(INSTANCE);

        private class NoVenue : IVenue
        {
            public static readonly NoVenue INSTANCE = new NoVenue();

            private NoVenue()
            {

            }
        }

        private UndefinedCompetitor()
        {

        }

        public IVenue OwnedVenue => NoVenue.INSTANCE;

        public override bool Equals(object other)
        {
            return other == INSTANCE;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(66310417);
        }

        public bool OwnsVenue(IVenue venue)
        {
            return false;
        }
    }
}
