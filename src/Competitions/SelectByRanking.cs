/*
 * Picks the competitor at a fixed zero-based position in the competition's current ranking. Any
 * exception from fetching or indexing the ranking is logged through Unity and yields the undefined
 * competitor instead of propagating.
 */
using UnityEngine;

namespace Competitions
{
    public class SelectByRanking : ICompetitorSelector
    {
        private int index;

        public SelectByRanking(int index)
        {
            this.index = index;
        }

        public ICompetitor SelectFrom(ICompetition competition)
        {
            try
            {
                return competition.GetCurrentRanking()[index];
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
                return UndefinedCompetitor.INSTANCE;
            }
        }
    }
}
