using System;

namespace Competitions
{
    /// <summary>
    /// This is a static factory class for creating simple match results.
    /// All methods return a <see cref="SimpleMatchResult"/>.
    /// </summary>
    public static class MatchResultFactory
    {
        /// <summary>
        /// Goals are given from goalsFor's view and mapped onto the match's Competitor1/Competitor2
        /// order. Any competitor that is not Competitor1 is treated as Competitor2.
        /// </summary>
        public static IMatchResult CreateResultWithGoals(IScheduledMatch match, ICompetitor goalsFor, int goals, int goalsOther)
        {
            if (goalsFor.Equals(match.Competitor1.Resolve()))
            {
                return FromScheduledMatch(match, goals, goalsOther);
            }

            return FromScheduledMatch(match, goalsOther, goals);
        }

        public static IMatchResult CreateWithGoals(ICompetitor competitor1, ICompetitor competitor2, int goals1, int goals2, DateTime date,
            IVenue venue)
        {
            var competitorResult1 = new CompetitorResult {Competitor = competitor1, Goals = goals1};
            var competitorResult2 = new CompetitorResult {Competitor = competitor2, Goals = goals2};
            return new SimpleMatchResult(competitorResult1, competitorResult2, date, venue);
        }

        /// <summary>
        /// Goals[0] is taken as the home side's goals and Goals[1] as the away side's. The result
        /// is ordered home then away, not by Competitor1/Competitor2. At a neutral ground, where
        /// no side is home, Goals[0] goes to data.Clubs[0] and Goals[1] to the other side.
        /// </summary>
        public static IMatchResult FromMatchData(IScheduledMatch match, MatchData data)
        {
            if (!match.TryGetHomeCompetitor(out var homeCompetitor) || !match.TryGetAwayCompetitor(out var awayCompetitor))
            {
                return CreateResultWithGoals(match, new ClubCompetitor(data.Clubs[0]), data.Goals[0], data.Goals[1]);
            }

            var competitorResult1 = new CompetitorResult{Competitor = homeCompetitor.Resolve(), Goals = data.Goals[0]};
            var competitorResult2 = new CompetitorResult {Competitor = awayCompetitor.Resolve(), Goals = data.Goals[1]};
            return new SimpleMatchResult(competitorResult1, competitorResult2, match.Date, match.Venue.Resolve());
        }

        /// <summary>
        /// goals1 belongs to Competitor1 and goals2 to Competitor2, and the date and venue are
        /// copied from the match.
        /// </summary>
        public static IMatchResult FromScheduledMatch(IScheduledMatch match, int goals1, int goals2)
        {
            var competitorResult1 = new CompetitorResult {Competitor = match.Competitor1.Resolve(), Goals = goals1};
            var competitorResult2 = new CompetitorResult {Competitor = match.Competitor2.Resolve(), Goals = goals2};
            return new SimpleMatchResult(competitorResult1, competitorResult2, match.Date, match.Venue.Resolve());
        }
    }
}
