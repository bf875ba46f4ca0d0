/*
 * Mutable per-competitor tallies that CompetitorRecordUpdater accumulates and ranking strategies
 * sort on.
 */
namespace Competitions
{
    public class CompetitorRecord
    {
        public int awayGoals, goalDiff, goals, homeGoals, score;
    }
}
