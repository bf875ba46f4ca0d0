namespace Competitions
{
    public static class MatchHelper
    {
        /// <summary>
        /// This gets away competitor from match competitors.
        /// </summary>
        /// <remarks>If there no away competitor this will return null.</remarks>
        public static ICompetitorProxy GetAwayCompetitor(this IScheduledMatch match)
        {
            TryGetAwayCompetitor(match, out var competitor);
            return competitor;
        }

        /// <summary>
        /// This gets home competitor from match competitors.
        /// </summary>
        /// <remarks>If there no home competitor this will return null.</remarks>
        public static ICompetitorProxy GetHomeCompetitor(this IScheduledMatch match)
        {
            TryGetHomeCompetitor(match, out var competitor);
            return competitor;
        }

        /// <summary>
        /// Compares proxies by Equals without resolving them. The ICompetitor overload resolves
        /// both match sides first.
        /// </summary>
        public static bool IsCompeting(this IScheduledMatch match, ICompetitorProxy competitor)
        {
            return competitor.Equals(match.Competitor1) || competitor.Equals(match.Competitor2);
        }

        public static bool IsCompeting(this IScheduledMatch match, ICompetitor competitor)
        {
            return competitor.Equals(match.Competitor1.Resolve()) || competitor.Equals(match.Competitor2.Resolve());
        }

        public static bool IsCompeting(this IScheduledMatch match, ICompetitorProxy competitor1, ICompetitorProxy competitor2)
        {
            return match.IsCompeting(competitor1) && match.IsCompeting(competitor2);
        }

        public static bool IsCompeting(this IScheduledMatch match, ICompetitor competitor1, ICompetitor competitor2)
        {
            return match.IsCompeting(competitor1) && match.IsCompeting(competitor2);
        }

        /// <summary>
        /// This attempts to get away competitor from match competitors.
        /// </summary>
        /// <remarks>If there no away competitor this will return false.</remarks>
        public static bool TryGetAwayCompetitor(this IScheduledMatch match, out ICompetitorProxy competitor)
        {
            // Competitor1 is checked first. If neither side owns the venue, for example at a
            // neutral ground, Competitor1 is reported as away. If both own it, Competitor1 is
            // reported as home.
            if (!match.IsCompetitor1Home)
            {
                competitor = match.Competitor1;
                return true;
            }

            if (!match.IsCompetitor2Home)
            {
                competitor = match.Competitor2;
                return true;
            }

            competitor = null;
            return false;
        }

        /// <summary>
        /// This attempts to get home competitor from match competitors.
        /// </summary>
        /// <remarks>If there no home competitor this will return false.</remarks>
        public static bool TryGetHomeCompetitor(this IScheduledMatch match, out ICompetitorProxy competitor)
        {
            if (match.IsCompetitor1Home)
            {
                competitor = match.Competitor1;
                return true;
            }

            if (match.IsCompetitor2Home)
            {
                competitor = match.Competitor2;
                return true;
            }

            competitor = null;
            return false;
        }
    }
}
