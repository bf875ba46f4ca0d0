/*
 * Closes Competition over the base ruleset and match interfaces, so callers can build one without
 * naming generic arguments; it only forwards its constructor arguments.
 */
namespace Competitions
{
    public sealed class DefaultCompetition : Competition<ICompetitionRuleset, IScheduledMatch>
    {
        public DefaultCompetition(string name,
            ICompetitionRuleset rules,
            ICompetitionScheduler<ICompetitionRuleset, IScheduledMatch> scheduler,
            ICompetitionRankingStrategy ranking,
            ICompetitorProxy[] competitors)
            : base(name, rules, scheduler, ranking, competitors)
        {

        }
    }
}
