/*
 * Counts from the bottom of the current ranking, logging any exception and returning the undefined
 * competitor instead.
 */
using UnityEngine;

namespace Competitions
{
    public class SelectByRankingInversed : ICompetitorSelector
    {
        private int index;

        public SelectByRankingInversed(int index)
        {
            this.index = index + 1;
        }

        public ICompetitor SelectFrom(ICompetition competition)
        {
            try
            {
                IRanking ranking = competition.GetCurrentRanking();
                // With 18 ranked entries and index 0, the stored value 1 gives position 17, the
                // last entry.
                int i = ranking.Count - index;
                return ranking[i];
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
                return UndefinedCompetitor.INSTANCE;
            }
        }
    }
}
