/*
 * Assembles competitions from a ruleset, a scheduler and a ranking strategy. The country builders
 * fix the name from the season year, take the ruleset from LeaguesRulesetFactory, and pair it with
 * a default league scheduler and a league ranking filled with the resolved competitors.
 * CreateEuropeanLeague takes its name from the config and lets the caller supply the scheduler and
 * ranking. The three knockout builders pass the same basic ruleset arguments and differ only in
 * which scheduler and aggregate-goals ranking class they use.
 */
using System.Linq;
using System.Collections.Generic;

namespace Competitions
{
    public static class CompetitionFactory
    {
        public static ICompetition CreateEnglishLeague(int year, ICompetitorProxy[] competitors, IEnumerable<ITimeConstraint> additionalConstraints = null)
        {
            // Year N gives "EFL N/N+1", so the name spans two calendar years.
            string name = $"EFL {year}/{year+1}";
            IEuropeanLeagueRuleset ruleset = LeaguesRulesetFactory.CreateEnglishLeague(year, competitors.Length, additionalConstraints);
            // No seed is passed here, unlike CreateEuropeanLeague, which forwards its seed
            // argument.
            DefaultEuropeanLeagueScheduler scheduler = new DefaultEuropeanLeagueScheduler();
            // Proxies are resolved once here, so the array handed to the ranking is a snapshot of
            // what they point to at creation time; an unfinished proxy may put the undefined
            // competitor into it.
            LeagueRankingStrategy ranking = new LeagueRankingStrategy(competitors.Select(c => c.Resolve()).ToArray());
            return new Competition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>(name, ruleset, scheduler, ranking, competitors);
        }

        public static ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> CreateEuropeanLeague(LeagueConfigData config,
                                                                                                                int year,
                                                                                                                ICompetitorProxy[] competitors,
                                                                                                                int seed,
                                                                                                                IEnumerable<ITimeConstraint> additionalConstraints = null,
                                                                                                                ICompetitionRankingStrategy ranking = null,
                                                                                                                ICompetitionScheduler<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> scheduler = null)
        {
            // The ruleset is sized by the length of the competitor array.
            IEuropeanLeagueRuleset ruleset = LeaguesRulesetFactory.CreateLeagueRuleset(config, year, competitors.Length, additionalConstraints);
            // A null scheduler or ranking falls back to the defaults, and the seed is used only in
            // that fallback; a scheduler supplied by the caller ignores it.
            if (scheduler == null)
            {
                scheduler = new DefaultEuropeanLeagueScheduler(seed);
            }
            if (ranking == null)
            {
                ranking = new LeagueRankingStrategy(competitors.Select(c => c.Resolve()).ToArray());
            }
            // Unlike the country builders, the name comes from config.name, and the return type
            // keeps the generic ruleset and match types.
            return new Competition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>(config.name, ruleset, scheduler, ranking, competitors);
        }

        public static ICompetition CreateGermanLeague(int year, ICompetitorProxy[] competitors, IEnumerable<ITimeConstraint> additionalConstraints = null)
        {
            string name = $"Bundesliga {year}/{year+1}";
            // Same assembly as the English builder, with the Bundesliga name and the German
            // ruleset.
            IEuropeanLeagueRuleset ruleset = LeaguesRulesetFactory.CreateGermanLeague(year, competitors.Length, additionalConstraints);
            DefaultEuropeanLeagueScheduler scheduler = new DefaultEuropeanLeagueScheduler();
            LeagueRankingStrategy ranking = new LeagueRankingStrategy(competitors.Select(c => c.Resolve()).ToArray());
            return new Competition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>(name, ruleset, scheduler, ranking, competitors);
        }

        public static ICompetition CreateItalianLeague(int year, ICompetitorProxy[] competitors, IEnumerable<ITimeConstraint> additionalConstraints = null)
        {
            string name = $"IFL {year}/{year+1}";
            // Same assembly again, with the Italian name and ruleset.
            IEuropeanLeagueRuleset ruleset = LeaguesRulesetFactory.CreateItalianLeague(year, competitors.Length, additionalConstraints);
            DefaultEuropeanLeagueScheduler scheduler = new DefaultEuropeanLeagueScheduler();
            LeagueRankingStrategy ranking = new LeagueRankingStrategy(competitors.Select(c => c.Resolve()).ToArray());
            return new Competition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch>(name, ruleset, scheduler, ranking, competitors);

        }

        /// <summary>
        /// The single-match builder and both two-legged builders return a DefaultCompetition built
        /// from the same ruleset call; only the scheduler and ranking classes vary.
        /// </summary>
        public static DefaultCompetition CreateSingleMatch(string name, ICompetitorProxy[] competitors, TimePeriod period)
        {
            ICompetitionRuleset ruleset = SimpleCompetitionRulesetFactory.CreateBasicCompetitionRuleset(period, 2, competitors.Length);
            AggregateGoalsRankingStrategy ranking = new AggregateGoalsRankingStrategy();
            SingleMatchScheduler scheduler = new SingleMatchScheduler();
            return new DefaultCompetition(name, ruleset, scheduler, ranking, competitors);
        }

        public static DefaultCompetition CreateTwoLeggedTie(string name, ICompetitorProxy[] competitors, TimePeriod period)
        {
            ICompetitionRuleset ruleset = SimpleCompetitionRulesetFactory.CreateBasicCompetitionRuleset(period, 2, competitors.Length);
            AggregateGoalsRankingStrategy ranking = new AggregateGoalsRankingStrategy();
            TwoLeggedTieScheduler scheduler = new TwoLeggedTieScheduler();
            return new DefaultCompetition(name, ruleset, scheduler, ranking, competitors);
        }

        public static DefaultCompetition CreateTwoLeggedTie_NoAwayRule(string name, ICompetitorProxy[] competitors, TimePeriod period)
        {
            ICompetitionRuleset ruleset = SimpleCompetitionRulesetFactory.CreateBasicCompetitionRuleset(period, 2, competitors.Length);
            AggregateGoalsRanking_NoAwayRule_Strategy ranking = new AggregateGoalsRanking_NoAwayRule_Strategy();
            TwoLeggedTieScheduler scheduler = new TwoLeggedTieScheduler();
            return new DefaultCompetition(name, ruleset, scheduler, ranking, competitors);
        }
    }
}
