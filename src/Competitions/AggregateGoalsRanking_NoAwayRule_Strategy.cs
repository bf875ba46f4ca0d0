using System.Linq;

namespace Competitions
{
    /// <summary>
    /// This implements the ranking system for the UEFA competitions, save the away rule. The rule is
    /// A) total goals
    /// B) manual placement resolution
    /// </summary>
    public class AggregateGoalsRanking_NoAwayRule_Strategy : AggregateGoalsRankingStrategy
    {
        public AggregateGoalsRanking_NoAwayRule_Strategy()
        {
        }

        public AggregateGoalsRanking_NoAwayRule_Strategy(ICompetitor[] competitors) : base(competitors)
        {
        }
        
        /// <summary>
        /// Drops the away goals tiebreak and sorts by total goals alone.
        /// </summary>
        public override void Reevaluate()
        {
            currentRanking = new SimpleRanking(records.Keys
                .OrderBy(c => -records[c].goals)
                .ToArray()
            );
        }
    }
}
