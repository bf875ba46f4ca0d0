/*
 * Ordered list of competitors, best first, copied from the given array so later changes to that
 * array do not affect it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Competitions
{
    /// <summary>
    /// This represents a simple ranking.
    /// </summary>
    public class SimpleRanking : IRanking
    {
        private readonly List<ICompetitor> ranked;

        public SimpleRanking() : this(new ICompetitor[0]) { }

        public SimpleRanking(ICompetitor[] ranked)
        {
            this.ranked = ranked.ToList();
        }

        public int Count => ranked.Count;
        public ICompetitor this[int index] => ranked[index];

        public IEnumerator<ICompetitor> GetEnumerator()
        {
            return ranked.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Walks the ranking from the top and returns the first competitor found among the
        /// arguments, or UndefinedCompetitor.INSTANCE if none is ranked. For example, with ranking
        /// A, B, C, asking for C and B yields B.
        /// </summary>
        public ICompetitor GetHighestAmong(params ICompetitor[] competitors)
        {
            foreach (var c in ranked)
            {
                if (competitors.Contains(c)) return c;
            }

            return UndefinedCompetitor.INSTANCE;
        }
    }
}
