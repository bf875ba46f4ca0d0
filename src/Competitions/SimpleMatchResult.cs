/*
 * Mutable match result holding both competitors' goals, the date and the venue.
 */
using System;

namespace Competitions
{
    public class SimpleMatchResult : IMatchResult
    {
        public SimpleMatchResult(ICompetitorResult competitor1, ICompetitorResult competitor2, DateTime date, IVenue venue)
        {
            Competitor1 = competitor1;
            Competitor2 = competitor2;
            Date = date;
            Venue = venue;
        }

        public ICompetitorResult Competitor1 { get; set; }
        public ICompetitorResult Competitor2 { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Computed from the current goals, so a 0–0 or 2–2 counts as a draw, and changing Goals
        /// later changes the answer.
        /// </summary>
        public bool IsDraw => Competitor1.Goals == Competitor2.Goals;
        public IVenue Venue { get; set; }

        public override string ToString()
        {
            return $"c1={Competitor1}, c2={Competitor2}";
        }
    }
}
