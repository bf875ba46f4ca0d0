using System.Collections.Generic;

namespace LeaguesV2
{
    /// <summary>
    /// A league or cup as the rulesets, schedulers, finalizers and matches see it: its clubs, its
    /// schedule and statistics, and its place in the tree of leagues of a country.
    /// CompetitionBase and Competitions.LeagueV2Bridge implement it.
    /// </summary>
    public interface ICompetitionBase
    {
        int ID { get; }
        string Name { get; }
        List<Club> Group { get; }
        ContestSchedule Schedule { get; }
        List<ContestStatistics> Statistics { get; }
        ContestStatistics LatestStatistics { get; }
        CompetitionRulesetBase Ruleset { get; }
        int CurrentMatchDayCount { get; }
        bool SkipLeague { get; }

        /// <summary>
        /// The league one tier above, or null for the top league.
        /// </summary>
        ICompetitionBase ParentLeague { get; }
        IReadOnlyList<ICompetitionBase> ChildLeagues { get; }

        int CalcLeagueHierarchyDepth();
        void SetParentLeague(ICompetitionBase parent);

        Dictionary<int, List<IMatch>> GetAllPairings();
        int GetLastMatchIndex();
        List<Club> GetRankedClubs();
    }
}
