using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
    /// <summary>
    /// This implements the ranking system for knock out competitions.
    /// For knock out competitions, the ranking strategy works simply based on the number
    /// of wins.
    /// </summary>
    public class TournamentRankingStrategy : ICompetitionRankingStrategy
    {
        protected readonly Dictionary<ICompetitor, CompetitorRecord> records;

        /// <summary>
        /// This stores the current ranking.
        /// </summary>
        private IRanking currentRanking;

        public TournamentRankingStrategy()
        {
            records = new Dictionary<ICompetitor, CompetitorRecord>();
            currentRanking = new SimpleRanking();
        }

        public void AddMatchResult(IMatchResult matchResult)
        {
            var competitor1 = matchResult.Competitor1.Competitor;
            var competitor2 = matchResult.Competitor2.Competitor;
            AddIfNeeded(competitor1);
            AddIfNeeded(competitor2);
            // One point per win and none for a draw. Entrants are added as they first play, and
            // the ranking starts empty.
            CompetitorRecordUpdater.UpdateRecordsByMatchResult(matchResult, records[competitor1], records[competitor2], 1);
        }
        
        /// <summary>
        /// This returns the current ranking.
        /// </summary>
        public IRanking GetRanking()
        {
            return currentRanking;
        }

        public void Reevaluate()
        {
            currentRanking = new SimpleRanking(records.Keys
                .OrderBy(c => -records[c].score)
                .ToArray()
            );
        }

        private void AddIfNeeded(ICompetitor c)
        {
            if (!records.ContainsKey(c))
            {
                records[c] = new CompetitorRecord();
            }
        }
    }
}
