using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
    /// <summary>
    /// This takes an existing ranking strategy and overrules the choice from the arrangement done on total goals in a
    /// match, by placing the provided competitor at a forced position regardless of its current position.
    ///
    /// This can be used to implement the scenario where one team should gain an advantage without it having any
    /// underlying substance, such as a spouse winning a dispute.
    /// </summary>
    public class ForceCompetitorPositionRankingStrategy : ICompetitionRankingStrategy
    {
        private readonly ICompetitor competitor;

        private readonly int forcedPosition;

        /// <summary>
        /// This strategy acts as a forwarder for match result entries to the internal ranking strategy.
        /// </summary>
        private readonly LeagueRankingStrategy leagueRankingStrategy;

        /// <summary>
        /// This stores the current ranking.
        /// </summary>
        private IRanking currentRanking;

        /// <summary>
        /// forcedPosition must lie between 0 and the number of competitors minus one, or Insert
        /// throws.
        /// </summary>
        public ForceCompetitorPositionRankingStrategy(
            ICompetitor[] competitors,
            ICompetitor competitor,
            int forcedPosition)
        {
            leagueRankingStrategy = new LeagueRankingStrategy(competitors);
            this.competitor = competitor;
            this.forcedPosition = forcedPosition;
            Reevaluate();
        }

        /// <summary>
        /// This will add a match result to the internal league ranking strategy.
        /// </summary>
        public void AddMatchResult(IMatchResult matchResult)
        {
            leagueRankingStrategy.AddMatchResult(matchResult);
        }

        /// <summary>
        /// This returns the current ranking.
        /// </summary>
        public IRanking GetRanking()
        {
            return currentRanking;
        }

        /// <summary>
        /// This will update the "swap competitor" ranking strategy to match the most up to date matches
        ///
        /// Note that this function does not undo the overruling of the competitor ranking position by reevaluating the
        /// internal strategy. Therefore, repeatedly calling this function will generate the same rank every time.
        /// </summary>
        public void Reevaluate()
        {
            // Rebuilds the ranking from the inner league table each time, then reapplies the
            // override. The forced spot therefore survives every reevaluation.
            leagueRankingStrategy.Reevaluate();

            var ranking = leagueRankingStrategy.GetRanking().ToList();
            // If the competitor is not in the table, Remove does nothing and the insert adds it as
            // an extra entry.
            ranking.Remove(competitor);
            ranking.Insert(forcedPosition, competitor);
            currentRanking = new SimpleRanking(ranking.ToArray());
        }
    }
}
