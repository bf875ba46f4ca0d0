/*
 * Folds one match result into two competitors' running records: first points from the win or draw
 * outcome, then goal totals split into home and away goals, plus goal difference. The two records
 * are mutated in place, so callers pass the stored records for Competitor1 and Competitor2 in that
 * order.
 */
namespace Competitions
{
    public static class CompetitorRecordUpdater
    {
        /// <summary>
        /// scorePerWin and scorePerDraw default to 0, so callers that omit them leave score
        /// untouched and only the goal fields change.
        /// </summary>
        public static void UpdateRecordsByMatchResult(
            IMatchResult matchResult, 
            CompetitorRecord competitor1Record,
            CompetitorRecord competitor2Record,
            int scorePerWin = 0, 
            int scorePerDraw = 0)
        {
            var goals1 = matchResult.Competitor1.Goals;
            var goals2 = matchResult.Competitor2.Goals;

            AddScores(competitor1Record, competitor2Record, scorePerWin, scorePerDraw, goals1, goals2);

            AddGoals(matchResult, competitor1Record, competitor2Record, goals1, goals2);
        }

        private static void AddGoals(IMatchResult matchResult, CompetitorRecord competitor1Record,
            CompetitorRecord competitor2Record, int g1, int g2)
        {
            competitor1Record.goals += g1;
            competitor2Record.goals += g2;

            // Home is decided by whether the competitor owns the result's venue; a side that does
            // not own it counts as away, so at a neutral venue both sides' goals go to awayGoals.
            if (IsCompetitor1Home(matchResult))
            {
                competitor1Record.homeGoals += g1;
            }
            else
            {
                competitor1Record.awayGoals += g1;
            }

            if (IsCompetitor2Home(matchResult))
            {
                competitor2Record.homeGoals += g2;
            }
            else
            {
                competitor2Record.awayGoals += g2;
            }

            // Example: a 3–1 result adds +2 to Competitor1's goalDiff and −2 to Competitor2's.
            competitor1Record.goalDiff += g1 - g2;
            competitor2Record.goalDiff += g2 - g1;
        }

        private static void AddScores(CompetitorRecord competitor1Record, CompetitorRecord competitor2Record, 
            int scorePerWin, int scorePerDraw, int g1, int g2)
        {
            if (g1 > g2) competitor1Record.score += scorePerWin;
            else if (g1 < g2) competitor2Record.score += scorePerWin;
            else
            {
                competitor1Record.score += scorePerDraw;
                competitor2Record.score += scorePerDraw;
            }
        }

        private static bool IsCompetitor1Home(IMatchResult matchResult)
        {
            return matchResult.Competitor1.Competitor.OwnsVenue(matchResult.Venue);
        }
        
        private static bool IsCompetitor2Home(IMatchResult matchResult)
        {
            return matchResult.Competitor2.Competitor.OwnsVenue(matchResult.Venue);
        }
    }
}
