/*
 * Wraps a Club as a competitor whose identity is the club itself: two wrappers are equal when
 * their clubs are equal, and the hash follows the club. Each wrapper builds its own venue keyed by
 * the club's ID as text. Venue equality compares only that text, so a venue taken from another
 * wrapper of a club with the same ID also counts as owned.
 */
using System;
using System.Collections.Generic;

namespace Competitions
{
    public class ClubCompetitor : ICompetitor
    {
        public ClubCompetitor(Club club)
        {
            Club = club;
            OwnedVenue = new VenueMock(club.ID.ToString()); 
        }

        public Club Club { get; }
        public IVenue OwnedVenue { get; }

        public override bool Equals(object other)
        {
            return other is ClubCompetitor otherComp && EqualityComparer<Club>.Default.Equals(Club, otherComp.Club);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Club);
        }

        public bool OwnsVenue(IVenue venue)
        {
            // Null is checked before Equals, so a missing venue gives false.
            return venue != null && venue.Equals(OwnedVenue);
        }

        public override string ToString()
        {
            return "ClubCompetitor: " + Club.Name;
        }

        private class VenueMock : IVenue
        {
            public string id;

            public VenueMock(string id)
            {
                this.id = id;
            }

            public override bool Equals(object obj)
            {
                return obj is VenueMock other && id == other.id;
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(id);
            }
        }
    }
}
