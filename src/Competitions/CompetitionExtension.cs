/*
 * Filters a competition's scheduled matches down to those in which a given competitor plays on
 * either side. Each side is a proxy resolved at the moment of the check, so a slot still held by a
 * pending proxy matches only what it currently resolves to. The enumerable overloads are lazy
 * iterators: nothing is read until the caller enumerates, and each enumeration asks the
 * competition for its matches again.
 */
using System.Collections.Generic;
using System;

namespace Competitions
{
    public static class CompetitionExtension
    {
        public static IEnumerable<IScheduledMatch> FindScheduledMatchesForCompetitor(this ICompetition competition, ICompetitor competitor)
        {
            IEnumerable<IScheduledMatch> matches = competition.GetScheduledMatches();
            foreach (IScheduledMatch match in matches)
            {
                if (competitor.Equals(match.Competitor1.Resolve()) ||
                    competitor.Equals(match.Competitor2.Resolve()))
                {
                    yield return match;
                }
            }
        }

        /// <summary>
        /// Same filter as the first overload, but it keeps the competition's own match type, so
        /// callers get typed matches without casting.
        /// </summary>
        public static IEnumerable<Match> FindScheduledMatchesForCompetitor<Rules, Match>(this ICompetition<Rules, Match> competition, ICompetitor competitor) where Rules : ICompetitionRuleset where Match : IScheduledMatch
        {
            IEnumerable<Match> matches = competition.GetScheduledMatches();
            foreach (Match match in matches)
            {
                if (competitor.Equals(match.Competitor1.Resolve()) ||
                    competitor.Equals(match.Competitor2.Resolve()))
                {
                    yield return match;
                }
            }
        }

        public static IEnumerable<IScheduledMatch> FindScheduledMatchesForCompetitor(this ICompetition competition, ICompetitor competitor, TimePeriod period)
        {
            IEnumerable<IScheduledMatch> matches = competition.GetScheduledMatches();
            foreach (IScheduledMatch match in matches)
            {
                // The date test runs first, so proxies are resolved only for matches inside the
                // period.
                if (period.IsInsidePeriod(match.Date))
                {
                    if (competitor.Equals(match.Competitor1.Resolve()) ||
                        competitor.Equals(match.Competitor2.Resolve()))
                    {
                        yield return match;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first match found on that day for the competitor, or null when it has none.
        /// </summary>
        public static IScheduledMatch FindScheduledMatchForCompetitorOnDay(this ICompetition competition, ICompetitor competitor, DateTime date)
        {
            foreach (IScheduledMatch match in competition.GetScheduledMatchesOnDay(date))
            {
                if (competitor.Equals(match.Competitor1.Resolve())
                    || competitor.Equals(match.Competitor2.Resolve()))
                {
                    return match;
                }
            }

            return null;
        }
    }
}
