/*
 * Ranks a fixed set of league competitors by points (3 per win, 1 per draw), then goal difference,
 * then goals scored. Match results update the records immediately, but the ranking only changes
 * when Reevaluate is called.
 */
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
    public sealed class LeagueRankingStrategy : ICompetitionRankingStrategy
    {
        private const int SCORE_PER_DRAW = 1;
        private const int SCORE_PER_WIN = 3;

        private readonly ICompetitor[] competitors;
        private readonly Dictionary<ICompetitor, CompetitorRecord> records;

        private IRanking currentRanking;

        public LeagueRankingStrategy(ICompetitor[] competitors)
        {
            this.competitors = competitors;
            records = new Dictionary<ICompetitor, CompetitorRecord>();

            foreach (var c in competitors)
            {
                records[c] = new CompetitorRecord();
            }

            Reevaluate();
        }

        /// <summary>
        /// Both competitors must be among those given to the constructor; the dictionary indexer
        /// throws for any other.
        /// </summary>
        public void AddMatchResult(IMatchResult matchResult)
        {
            CompetitorRecordUpdater.UpdateRecordsByMatchResult(matchResult, records[matchResult.Competitor1.Competitor],
                records[matchResult.Competitor2.Competitor], SCORE_PER_WIN, SCORE_PER_DRAW);
        }

        public IRanking GetRanking()
        {
            return currentRanking;
        }

        public void Reevaluate()
        {
            // Negated keys sort descending. OrderBy is stable, so competitors tied on all three
            // keys keep their constructor order.
            currentRanking = new SimpleRanking(competitors
                .OrderBy(c => -records[c].score)
                .ThenBy(c => -records[c].goalDiff)
                .ThenBy(c => -records[c].goals)
                .ToArray());
        }
    }
}
