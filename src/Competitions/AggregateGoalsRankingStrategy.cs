using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
    /// <summary>
    /// This implements the ranking system for the UEFA competitions. The rule is
    /// A) total goals
    /// B) away goals for away team
    /// C) manual placement resolution
    /// </summary>
    public class AggregateGoalsRankingStrategy : ICompetitionRankingStrategy
    {
        /// <summary>
        /// Records are added as results arrive. A competitor first seen in a result joins the
        /// ranking after the next Reevaluate.
        /// </summary>
        protected readonly Dictionary<ICompetitor, CompetitorRecord> records;

        /// <summary>
        /// This stores the current ranking.
        /// </summary>
        protected IRanking currentRanking;

        public AggregateGoalsRankingStrategy() : this(new ICompetitor[0]) { }

        public AggregateGoalsRankingStrategy(ICompetitor[] competitors)
        {
            records = new Dictionary<ICompetitor, CompetitorRecord>();

            foreach (var c in competitors)
            {
                AddIfNeeded(c);
            }

            // Ranks the initial competitors with zero goals, so GetRanking never returns null.
            Reevaluate();
        }
        
        public void AddMatchResult(IMatchResult matchResult)
        {
            var competitor1 = matchResult.Competitor1.Competitor;
            var competitor2 = matchResult.Competitor2.Competitor;
            AddIfNeeded(competitor1);
            AddIfNeeded(competitor2);
            // Called with no win or draw score, so only the goal totals change here.
            CompetitorRecordUpdater.UpdateRecordsByMatchResult(matchResult, records[competitor1], records[competitor2]);
        }

        /// <summary>
        /// This returns the current ranking.
        /// </summary>
        public IRanking GetRanking()
        {
            return currentRanking;
        }

        public virtual void Reevaluate()
        {
            // Negated keys sort in descending order. OrderBy is stable, so full ties keep
            // dictionary order until resolved by hand.
            currentRanking = new SimpleRanking(records.Keys
                .OrderBy(c => -records[c].goals)
                .ThenBy(c => -records[c].awayGoals)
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
