/*
 * Declares what a country's league must offer: calls that set up, schedule, record and close a
 * season; table lookups by position; and match-day queries over its fixtures, relegation matches
 * included. Because it extends ICompetitionBase, one object serves both league-specific callers
 * and code written for leagues and cups alike.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LeaguesV2
{
    /// <summary>
    /// A league of a country as the rest of the game uses it: its season, its table, its fixtures
    /// and relegation, and promotion and demotion at the season's end. League and
    /// Competitions.LeagueV2Bridge implement it.
    /// </summary>
    public interface ILeague : ICompetitionBase
    {
        RulesStore.LeagueID Type { get; }
        int CountryID { get; }

        /// <summary>
        /// The interface only carries these strength figures and places no range or ordering on
        /// them; any relation between the average and the bounds is left to the implementer.
        /// </summary>
        float LeagueAverageStrength { get; set; }
        float LowerStrengthBound { get; set; }
        float UpperStrengthBound { get; set; }

        RulesStore.LeagueID GetLeagueID();

        #region season

        void InitLeague(CompetitionData compData);
        void InitRelegation();
        void StartNewSeason(CompetitionData compData);
        void OnSeasonLoad(CompetitionData compData);
        void CreateSchedule(ICalendarUgly calendar);
        void SetScheduleLimit(CompetitionBase.ScheduleLimitOption round);
        /// <summary>
        /// updateChildParents is optional and defaults to true, so a caller that omits it passes
        /// true.
        /// </summary>
        void SetChildLeagues(List<ICompetitionBase> children, bool updateChildParents = true);
        void ComputeMatchesForDay(ICalDate date);
        void AddResult(MatchData matchData, CalDate currentDate);
        void MarkRankingAsComputed();
        void EndSeason();
        void Destroy();
        void Save(IDbCommand dbcmd, List<string> parameters);

        #endregion

        #region table

        /// <summary>
        /// The club on the given place of the table, counted from 1.
        /// </summary>
        Club GetClub(int position);
        int GetPositionOfClub(Club club);
        Club GetWinner();
        List<Club> GetPromotions();
        List<Club> GetDemotions();

        #endregion

        #region match days

        int GetCurrentMatchDayCount();
        int GetLastMatchDayCount();
        bool IsFirstSeasonHalfDone();
        bool IsNextMatchRelegation();
        bool IsRelegationIndex(int matchIndex);
        TimePeriod GetWinterBreak();
        /// <summary>
        /// The array holds one flag per index, and this contract does not say which match day each
        /// index maps to.
        /// </summary>
        bool[] GetMatchDayIndexesForClub(Club c);

        List<MatchData> GetCurrentMatchDayResults();
        List<MatchData> GetTotalMatchDayResults();
        MatchData GetMatchDayResultOfPairing(KeyValuePair<Club, Club> pair);

        List<IMatch> GetPreviousPairings();
        IEnumerable<IMatch> GetMatchesOnMatchDay(int matchDay);
        IMatch GetMatchOnDay(Club competitor, ICalDate date);
        IReadOnlyList<IMatch> GetMatchesOfClub(Club club);
        /// <summary>
        /// Overload of the line above: the extra TimePeriod argument lets callers ask for a club's
        /// matches within a period instead of all of them.
        /// </summary>
        IReadOnlyList<IMatch> GetMatchesOfClub(Club club, TimePeriod period);
        IReadOnlyList<IMatch> GetRelegationMatchesOfClub(Club club, TimePeriod period);
        List<IMatch> GetRelegationMatchesOnMatchDay(DateTime date);
        Club GetLastEnemy(Club club);

        #endregion
    }
}
