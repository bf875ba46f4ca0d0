/*
 * Pairs a competitor with its goals in one match, printed as "competitor [goals]".
 */
namespace Competitions
{
    public class CompetitorResult : ICompetitorResult
    {
        public ICompetitor Competitor { get; set; }
        public int Goals { get; set; }

        public override string ToString()
        {
            return $"{Competitor} [{Goals}]";
        }
    }
}
