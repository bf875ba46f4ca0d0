/*
 * Plain settable ruleset for a European league whose unavailable time is exactly its
 * TimeConstraints list.
 */
using System.Collections.Generic;

namespace Competitions
{
    /// <summary>
    /// A simple implementation so we have something to work with. This may not be the definitive representation.
    /// </summary>
    public class EuropeanLeagueRuleset : IEuropeanLeagueRuleset
    {
        private TimePeriod winterBreak;
        public virtual ITimePeriod CompetitionDuration { get; set; }
        public virtual int CompetitorCount { get; set; }
        public int DirectDemotionPlaces { get; set; }
        public int DirectPromotionPlaces { get; set; }
        public virtual IMatchDayPeriod MatchDayPeriod { get; set; }
        public virtual int MinRestDays { get; set; }
        public IMatchDayPeriod SecondaryMatchDayPeriod { get; set; }
        public virtual List<ITimeConstraint> TimeConstraints { get; set; }

        public TimePeriod WinterBreak
        {
            get => winterBreak;
            // Setting WinterBreak also appends it as a time constraint, so TimeConstraints must be
            // non-null first. Each assignment adds another entry without removing the previous
            // one.
            set
            {
                winterBreak = value;
                TimeConstraints.Add(new TimeConstraint(value));
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so later additions are visible to callers.
        /// </summary>
        public IReadOnlyList<ITimeConstraint> GetUnavailableTime()
        {
            return TimeConstraints;
        }
    }
}
