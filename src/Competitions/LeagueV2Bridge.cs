/*
 * Adapts one national league tier to the interface the rest of the game expects, running the
 * actual fixtures, results and rankings in a league engine object built per season. StartNewSeason
 * (or OnSeasonLoad on load) fills the club group, padding odd counts with Club.NONE, and opens a
 * fresh statistics record. CreateSchedule then builds the engine league from a country and tier
 * config, copies its fixtures into the day-keyed Schedule and registers the league with the
 * country's system bridge. Daily, ComputeMatchesForDay plays the fixtures due and AddResult feeds
 * each result into both the statistics and the engine. From 1 June of the calendar's final year,
 * both calls switch to the relegation competition the country bridge keeps for this league.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using LeaguesV2;
using LeaguesV2.Generic;
using UnityEngine;

namespace Competitions
{
    /// <summary>
    ///     Bridge from the old league system to the new one.
    ///     Will internally convert everything to the new system and return the right data
    /// </summary>
    public sealed class LeagueV2Bridge : ILeague, ICompetitionBase
    {
        #region private static members

        /// <summary>
        ///     If this key is set to a value larger than 0, then the [i]value[/i]-th club in the final ranking will be the
        ///     user's club, provided the user's club takes part in this league.
        /// </summary>
        private const string FORCE_USER_RANKING_PREF_KEY = "FORCE_USER_RANKING";

        #endregion

        /// <summary>
        /// Country-wide system bridge fetched by country in the constructor; CreateSchedule
        /// registers this league with it under its tier, and it supplies relegations, promotions
        /// and demotions.
        /// </summary>
        private LeagueSystemBridge bridge;
        /// <summary>
        /// May be null; the list passed to SetChildLeagues is kept as given.
        /// </summary>
        private List<ICompetitionBase> childLeagues;
        private Country.NAME_ID countryId;
        /// <summary>
        /// Season start year taken in CreateSchedule and passed to the engine factory; it stays 0
        /// until the first schedule is built.
        /// </summary>
        private int leagueStartYear;
        /// <summary>
        /// Seed for the engine scheduler. A value of -1 selects OldLeagueScheduler in
        /// InitScheduler, and StartNewSeason replaces -1 with a random positive value.
        /// </summary>
        private int seed;

        /// <summary>
        /// Logs the five country bridges' Instance properties, which also evaluates each of them
        /// once when this type is first used.
        /// </summary>
        static LeagueV2Bridge()
        {
            Debug.Log(EnglishLeagueSystemBridge.Instance);
            Debug.Log(GermanLeagueSystemBridge.Instance);
            Debug.Log(SpanishLeagueSystemBridge.Instance);
            Debug.Log(FrenchLeagueSystemBridge.Instance);
            Debug.Log(ItalianLeagueSystemBridge.Instance);
        }

        /// <summary>
        /// One entry per season started with StartNewSeason; LatestStatistics and the result
        /// getters read only the last entry, so they throw while the list is empty.
        /// </summary>
        public List<ContestStatistics> Statistics { get; set; } = new List<ContestStatistics>();

        /// <summary>
        /// Only stores identity and builds empty containers. The engine league is not created here,
        /// so League stays null until CreateSchedule.
        /// </summary>
        public LeagueV2Bridge(int id, RulesStore.LeagueID type, int countryID, string name, int seed)
        {
            Type = type;
            countryId = (Country.NAME_ID) countryID;
            ID = id;
            this.seed = seed;
            Name = name;
            Group = new List<Club>();
            Schedule = new ContestSchedule();
            Ruleset = CreateRuleset();
            // The country ID selects which league system bridge is used; leagues of the same
            // country ask for it with the same key.
            bridge = LeagueSystemBridge.GetBridge(countryId);
        }

        public IReadOnlyList<ICompetitionBase> ChildLeagues => childLeagues;

        public int CountryID => (int) countryId;

        public int CurrentMatchDayCount { get; set; }

        public List<Club> Group { get; set; }

        public int ID { get; set; }

        public ContestStatistics LatestStatistics => Statistics.Last();

        public float LeagueAverageStrength { get; set; }

        public float LowerStrengthBound { get; set; }

        public string Name { get; set; }

        public ICompetitionBase ParentLeague { get; set; }

        public CompetitionRulesetBase Ruleset { get; set; }

        public ContestSchedule Schedule { get; set; }

        /// <summary>
        /// Fixed value, written to the database by Save; SetScheduleLimit does not change it.
        /// </summary>
        public int ScheduleLimit => 329;

        /// <summary>
        /// Tiers below the third get no engine league: CreateSchedule returns early, and
        /// GetDemotions and GetPromotions yield empty lists for them.
        /// </summary>
        public bool SkipLeague => Type > RulesStore.LeagueID.ThirdLeague;

        public RulesStore.LeagueID Type { get; set; }

        public float UpperStrengthBound { get; set; }

        /// <summary>
        /// Null until CreateSchedule and again after StartNewSeason; most methods below dereference
        /// it, so they need a built schedule.
        /// </summary>
        private ICompetition<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> League { get; set; }

        /// <summary>
        /// Statistics always receive the result. Standings change only outside the relegation event
        /// and when both clubs currently belong to the same league. The engine copy goes to the
        /// league or to the relegation depending on the date.
        /// </summary>
        public void AddResult(MatchData matchData, CalDate currentDate)
        {
            LatestStatistics.AddStatistics(matchData.MatchDayIndex, new KeyValuePair<Club, Club>(matchData.Clubs[0], matchData.Clubs[1]), matchData);
            if (currentDate.Event != EventDefinitions.Season.MatchRelegation && matchData.Clubs[0].CurrentLeague == matchData.Clubs[1].CurrentLeague)
            {
                LatestStatistics.UpdateStandings(matchData);
            }

            if (!IsLeagueFinished(currentDate.ToDateTime()))
            {
                AddLeagueResult(matchData, currentDate);
            }
            else
            {
                AddRelegationResult(matchData, currentDate);
            }
        }

        /// <summary>
        /// Counts the steps up the ParentLeague chain. A top league gives 0, and a child of a child
        /// of a top league gives 2.
        /// </summary>
        public int CalcLeagueHierarchyDepth()
        {
            int depth = 0;
            ICompetitionBase l = this;
            while (l.ParentLeague != null)
            {
                l = l.ParentLeague;
                depth++;
            }

            return depth;
        }

        /// <summary>
        /// Plays the matches due on the date. Any exception is logged with ID, country and tier and
        /// then swallowed, so one broken league does not stop the day for others.
        /// </summary>
        public void ComputeMatchesForDay(ICalDate date)
        {
            try
            {
                DateTime dt = date.ToDateTime();
                var userClub = GameManager.Instance.GetClubOfCurrentUser();
                var matchMgr = GameManager.Instance.MatchMgr;
                if (!IsLeagueFinished(date.ToDateTime()))
                {
                    ComputeLeagueMatches(dt, userClub, matchMgr);

                    // Checked after the day's matches ran: once the engine reports the league
                    // complete, the counter moves one step further.
                    if (League.IsFinished)
                    {
                        CurrentMatchDayCount++;
                    }
                }
                else
                {
                    // After the league's end date, only a relegation that exists and has not
                    // finished plays matches.
                    if (bridge.TryGetRelegationOf(League, out ICompetition relegation) && !relegation.IsFinished)
                    {
                        ComputeRelegationMatches(dt, userClub, matchMgr, relegation);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"Exception in {ID} {countryId} {Type}");
                Debug.LogException(ex);
            }
        }
        /// <summary>
        /// Must follow StartNewSeason, which sets the group and seed. The steps run in order: the
        /// start year is needed by the engine factory, the engine league by BuildSchedule, and both
        /// before the league is handed to the country bridge.
        /// </summary>
        public void CreateSchedule(ICalendarUgly calendar)
        {
            if (SkipLeague)
            {
                return;
            }

            leagueStartYear = calendar.CurrentSeason.start.Year;
            CreateLeagueObjectBasedOnCountry(ConstraintsFromSeasonPlan(calendar));
            BuildSchedule();
            // Tiers below the third never reach this point because of SkipLeague, so no default
            // branch is needed.
            switch (Type)
            {
                case RulesStore.LeagueID.FirstLeague:
                    bridge.SetLeague1(League);
                    break;
                case RulesStore.LeagueID.SecondLeague:
                    bridge.SetLeague2(League);
                    break;
                case RulesStore.LeagueID.ThirdLeague:
                    bridge.SetLeague3(League);
                    break;
            }
        }

        /// <summary>
        /// Destroy and EndSeason do the same thing: they clear the country bridge that this league
        /// was registered with.
        /// </summary>
        public void Destroy()
        {
            bridge.Reset();
        }

        public void EndSeason()
        {
            bridge.Reset();
        }

        /// <summary>
        /// Keys are the engine's match days as they are, unlike Schedule, whose keys are shifted by
        /// one. Before scheduling the result is an empty dictionary.
        /// </summary>
        public Dictionary<int, List<IMatch>> GetAllPairings()
        {
            if (League != null)
            {
                return
                    League.GetScheduledMatches()
                        .GroupBy(m => m.MatchDay)
                        .ToDictionary(group => group.Key, group => ScheduledMatchToBridge(group).ToList());
            }

            return new Dictionary<int, List<IMatch>>();
        }

        /// <summary>
        ///     The club on the given place of the current ranking, counted from 1.
        /// </summary>
        public Club GetClub(int position)
        {
            // Position 1 is the leader; 0 or a number past the group size throws.
            return GetRankedClubs()[position - 1];
        }

        public int GetCurrentMatchDayCount()
        {
            return CurrentMatchDayCount;
        }

        public List<MatchData> GetCurrentMatchDayResults()
        {
            return Statistics.Last().GetCurrentMatchStats(CurrentMatchDayCount);
        }

        /// <summary>
        /// Each tier asks the country bridge for its own demotions. Every returned competitor must
        /// be a ClubCompetitor, or the cast throws.
        /// </summary>
        public List<Club> GetDemotions()
        {
            ICompetitor[] competitors;
            switch (Type)
            {
                case RulesStore.LeagueID.FirstLeague:
                    competitors = bridge.GetDemotionsLeague1();
                    break;
                case RulesStore.LeagueID.SecondLeague:
                    competitors = bridge.GetDemotionsLeague2();
                    break;
                case RulesStore.LeagueID.ThirdLeague:
                    competitors = bridge.GetDemotionsLeague3();
                    break;
                default:
                    competitors = new ICompetitor[0];
                    break;
            }

            return competitors.Cast<ClubCompetitor>().Select(cc => cc.Club).ToList();
        }

        /// <summary>
        /// Returns the opponent in the first previous pairing that involves the club, or null if
        /// none does.
        /// </summary>
        public Club GetLastEnemy(Club club)
        {
            Club lastEnemy = null;
            foreach (IMatch match in GetPreviousPairings())
            {
                if (match.HomeClub == club)
                {
                    lastEnemy = match.AwayClub;
                    break;
                }

                if (match.AwayClub == club)
                {
                    lastEnemy = match.HomeClub;
                    break;
                }
            }

            return lastEnemy;
        }

        public int GetLastMatchDayCount()
        {
            return CurrentMatchDayCount;
        }

        /// <summary>
        /// Takes the latest date among the league's scheduled matches and converts it to the
        /// calendar's day index; it throws if the league has no scheduled matches.
        /// </summary>
        public int GetLastMatchIndex()
        {
            DateTime lastDay = League.GetScheduledMatches().Max(m => m.Date);
            return GameManager.Instance.Calendar.ComputeIndex(new CalDate(lastDay.Ticks, EventDefinitions.Season.None));
        }

        public RulesStore.LeagueID GetLeagueID()
        {
            return Type;
        }

        /// <summary>
        ///     true if the given club plays on the matchday with the matchDayIndex
        /// </summary>
        public bool[] GetMatchDayIndexesForClub(Club c)
        {
            // One slot per calendar day index, so every index that ComputeIndex returns for a
            // league match must be below 366.
            bool[] indexes = new bool[366];

            foreach (IScheduledMatch match in League.FindScheduledMatchesForCompetitor(new ClubCompetitor(c)))
            {
                int matchIdx = GameManager.Instance.Calendar.ComputeIndex(new CalDate(match.Date.Ticks, EventDefinitions.Season.None));
                indexes[matchIdx] = true;
            }

            return indexes;
        }

        public MatchData GetMatchDayResultOfPairing(KeyValuePair<Club, Club> pair)
        {
            return Statistics.Last().GetMatchStatsOfPairing(CurrentMatchDayCount, pair);
        }

        /// <summary>
        /// Both overloads return a copied array from the country bridge, optionally limited to a
        /// time period.
        /// </summary>
        public IReadOnlyList<IMatch> GetMatchesOfClub(Club club)
        {
            ClubCompetitor cc = new ClubCompetitor(club);
            return bridge.GetLeagueMatches(cc).ToArray();
        }

        public IReadOnlyList<IMatch> GetMatchesOfClub(Club club, TimePeriod period)
        {
            ClubCompetitor cc = new ClubCompetitor(club);
            return bridge.GetLeagueMatches(cc, period).ToArray();
        }

        public IEnumerable<IMatch> GetMatchesOnMatchDay(int matchDay)
        {
            // A league index reads the league schedule, and a relegation index falls through to
            // the relegation competition.
            if (!IsRelegationIndex(matchDay))
            {
                return ScheduledMatchToBridge(
                    League.GetScheduledMatches().Where(m => m.MatchDay == matchDay));
            }

            if (bridge.TryGetRelegationOf(League, out ICompetition relegation))
            {
                return ScheduledMatchToBridge(relegation.GetScheduledMatches().Where(m => m.MatchDay == matchDay));
            }

            return Enumerable.Empty<IMatch>();
        }

        /// <summary>
        /// Looks in the league first and only then in the relegation; the result is null when the
        /// club plays in neither on that day.
        /// </summary>
        public IMatch GetMatchOnDay(Club competitor, ICalDate date)
        {
            DateTime dt = date.ToDateTime();
            ICompetitor c = new ClubCompetitor(competitor);
            
            var matchV2 = League.FindScheduledMatchForCompetitorOnDay(c, date.ToDateTime());
            if (matchV2 != null)
            {
                return new MatchV2Bridge(matchV2);
            }
            return GetRelegationOnDay(competitor, dt);
        }

        /// <summary>
        /// Scans only today's league matches and returns the opponent in the first match that
        /// involves the club, or null.
        /// </summary>
        public Club GetNextEnemy(Club club, bool hasToBeHomeMatch = false)
        {
            Club rivalClub = null;
            foreach (IScheduledMatch match in League.GetScheduledMatchesOnDay(GameManager.Instance.Calendar.Today))
            {
                var m = new MatchV2Bridge(match);
                if (m.HomeClub == club)
                {
                    rivalClub = m.AwayClub;
                    break;
                }

                if (m.AwayClub == club)
                {
                    rivalClub = m.HomeClub;
                    break;
                }

                if (m.HomeClub == club && !hasToBeHomeMatch)
                {
                    rivalClub = m.AwayClub;
                    break;
                }
            }

            return rivalClub;
        }

        public int GetPositionOfClub(Club club)
        {
            // One-based place in the ranking. A club that is missing gives FindIndex -1, so the
            // result is 0.
            return GetRankedClubs().FindIndex(c => c.Equals(club)) + 1;
        }

        public List<IMatch> GetPreviousPairings()
        {
            // The schedule's keys are the engine's match days plus one (see BuildSchedule).
            return Schedule.GetLastPairing(CurrentMatchDayCount + 1, Group);
        }

        /// <summary>
        /// The first tier has no promotions. Any failure is logged and gives an empty list instead
        /// of throwing.
        /// </summary>
        public List<Club> GetPromotions()
        {
            try
            {
                ICompetitor[] competitors;
                switch (Type)
                {
                    case RulesStore.LeagueID.SecondLeague:
                        competitors = bridge.GetPromotionsLeague2();
                        break;
                    case RulesStore.LeagueID.ThirdLeague:
                        competitors = bridge.GetPromotionsLeague3();
                        break;
                    default:
                        competitors = new ICompetitor[0];
                        break;
                }

                return competitors.Cast<ClubCompetitor>().Select(cc => cc.Club).ToList();
            }
            catch (Exception ex)
            {
                Debug.LogError(this);
                Debug.LogException(ex);
                return new List<Club>();
            }
        }

        /// <summary>
        /// Before scheduling this returns the Group list itself, in group order and including any
        /// Club.NONE padding, so changes to the result change Group.
        /// </summary>
        public List<Club> GetRankedClubs()
        {
            if (League == null)
            {
                Debug.LogWarning("Do not call me before scheduling!");
                return Group;
            }

            // Every ranked competitor is cast to ClubCompetitor to read back its club.
            return League.GetCurrentRanking().Select(c => ((ClubCompetitor) c).Club).ToList();
        }

        public IReadOnlyList<IMatch> GetRelegationMatchesOfClub(Club club, TimePeriod period)
        {
            ClubCompetitor cc = new ClubCompetitor(club);
            return bridge.GetRelegationMatches(cc, period).ToArray();
        }

        /// <summary>
        /// An empty list if the country bridge has no relegation for this league.
        /// </summary>
        public List<IMatch> GetRelegationMatchesOnMatchDay(DateTime date)
        {
            if (bridge.TryGetRelegationOf(League, out ICompetition relegation))
            {
                return relegation.GetScheduledMatchesOnDay(date).Select(m => (IMatch) new MatchV2Bridge(m)).ToList();
            }
            
            return new List<IMatch>();
        }

        public List<IMatch> GetScheduledMatchesOnDay(ICalDate date)
        {
            return ScheduledMatchToBridge(League.GetScheduledMatchesOnDay(date.ToDateTime())).ToList();
        }

        public List<MatchData> GetTotalMatchDayResults()
        {
            return Statistics.Last().GetTotalMatchStats();
        }

        /// <summary>
        /// The leader of GetRankedClubs, which before scheduling is simply the first club in the
        /// group.
        /// </summary>
        public Club GetWinner()
        {
            return GetRankedClubs().First();
        }

        public TimePeriod GetWinterBreak()
        {
            return League.Ruleset.WinterBreak;
        }

        /// <summary>
        /// First lets each statistics record restore itself from the loaded data, then replays the
        /// stored league results into the engine. League must already exist.
        /// </summary>
        public void InitLeague(CompetitionData compData)
        {
            foreach (ContestStatistics stats in Statistics)
            {
                stats.OnSeasonLoad(compData);
            }

            LoadLeagueResultsFromStatistics();
        }

        public void InitRelegation()
        {
            LoadRelegationResultsFromStatistics();
        }

        #region special cases and ui helper

        public bool IsFirstSeasonHalfDone()
        {
            // A double round robin has Group.Count - 1 match days per half. With 18 clubs that is
            // 17, so this is true from match day 18 on.
            return CurrentMatchDayCount > Group.Count - 1;
        }

        public bool IsNextMatchRelegation()
        {
            // Asks whether the match day after the current one lies past the league's match days.
            return IsRelegationIndex(CurrentMatchDayCount + 1);
        }

        public bool IsPlayingAtHome(Club club)
        {
            IScheduledMatch match = League.FindScheduledMatchForCompetitorOnDay(new ClubCompetitor(club), GameManager.Instance.Calendar.Today);
            if (match != null)
            {
                var matchBridge = new MatchV2Bridge(match);
                return matchBridge.HomeClub == club;
            }

            return false;
        }

        public bool IsRelegationIndex(int matchIndex)
        {
            // League match days number (Group.Count - 1) * 2. With 18 clubs that is 34, so index
            // 35 and above count as relegation. Group.Count includes the Club.NONE padding.
            return matchIndex > (Group.Count - 1) * 2;
        }

        public void MarkRankingAsComputed()
        {
        }

        /// <summary>
        /// Sets up the group exactly as StartNewSeason does, but keeps the existing statistics,
        /// seed and engine league.
        /// </summary>
        public void OnSeasonLoad(CompetitionData compData)
        {
            Group = compData.SeasonalContenders[0][ID];
            // An odd club count gets Club.NONE added so that the count is even.
            if (Group.Count % 2 != 0)
            {
                Group.Add(Club.NONE);
            }

            foreach (Club c in Group)
            {
                c.CurrentLeague = this;
            }
        }

        /// <summary>
        /// The parameter names must be in this exact order: ID, country, name, tier, current match
        /// day, schedule limit and seed. The command runs immediately after they are set.
        /// </summary>
        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            DBBase.SetParameterValue(parameters[0], ID);
            DBBase.SetParameterValue(parameters[1], CountryID);
            DBBase.SetParameterValue(parameters[2], Name);
            DBBase.SetParameterValue(parameters[3], Type);
            DBBase.SetParameterValue(parameters[4], CurrentMatchDayCount);
            DBBase.SetParameterValue(parameters[5], ScheduleLimit);
            DBBase.SetParameterValue(parameters[6], seed);
            dbcmd.ExecuteNonQuery();
        }

        public void ScheduleRelegationMatches(ICalendarUgly calendar)
        {
            // does nothing, scheduled combined with league
        }

        /// <summary>
        /// Stores the list even when it is null. Only when updateChildParents is true is each child
        /// pointed back at this league.
        /// </summary>
        public void SetChildLeagues(List<ICompetitionBase> children, bool updateChildParents = true)
        {
            childLeagues = children;
            if (updateChildParents)
            {
                if (childLeagues != null)
                {
                    foreach (ICompetitionBase child in childLeagues)
                    {
                        child.SetParentLeague(this);
                    }
                }
            }
        }

        public void SetParentLeague(ICompetitionBase parent)
        {
            ParentLeague = parent;
        }

        public void SetScheduleLimit(CompetitionBase.ScheduleLimitOption round)
        {
        }

        public void StartNewSeason(CompetitionData compData)
        {
            Group = compData.SeasonalContenders[0][ID];
            if (Group.Count % 2 != 0)
            {
                Group.Add(Club.NONE);
            }

            foreach (Club c in Group)
            {
                c.CurrentLeague = this;
            }

            // The last season's engine league goes with it: until CreateSchedule builds the new one,
            // the ranking is the new group's order (GetRankedClubs), as before a new game's first
            // schedule, so the national cup's draw finds every club of the new group.
            League = null;

            // The counter restarts at 1 each season.
            CurrentMatchDayCount = 1;
            if (seed == -1)
            {
                // Unity's integer Range excludes the upper bound, so the seed is between 1 and
                // int.MaxValue - 1. From then on InitScheduler picks the seeded scheduler.
                seed = UnityEngine.Random.Range(1, int.MaxValue);
            }

            // The new record is appended, which makes it LatestStatistics for everything that
            // follows.
            ContestStatistics stats = new ContestStatistics(ID, compData.SeasonalLeagueStatistics, Group);
            stats.CreateStandings(Group);
            AddStatistics(stats);
        }

        #endregion

        public override string ToString()
        {
            return $"{nameof(LeagueV2Bridge)}: {nameof(ID)}={ID}, {nameof(Type)}={Type}, {nameof(countryId)}={countryId}";
        }

        #region utility functions

        /// <summary>
        /// The days that the season plan has already reserved (cups, draws, training camps) are no
        /// league match days.
        /// </summary>
        private static IEnumerable<ITimeConstraint> ConstraintsFromSeasonPlan(ICalendarUgly calendar)
        {
            // Lazily yields one single-day constraint for every calendar date that carries an
            // event; days without an event yield nothing.
            foreach(var cupDate in calendar.GetDates().Where(d => d.GetEvent() != EventDefinitions.Season.None)) 
            {
                yield return new TimeConstraint(TimePeriod.OneDay(cupDate.ToDateTime()));
            }
        }

        /// <summary>
        /// Each competitor proxy is resolved first. Competitors that are not ClubCompetitor never
        /// match.
        /// </summary>
        private static bool MatchContainsClub(IScheduledMatch match, Club c)
        {
            return (match.Competitor1.Resolve() is ClubCompetitor cc1 && cc1.Club.Equals(c))
                   || (match.Competitor2.Resolve() is ClubCompetitor cc2 && cc2.Club.Equals(c));
        }

        /// <summary>
        /// Lazy wrapping: each scheduled match becomes a MatchV2Bridge only as it is enumerated.
        /// </summary>
        private static IEnumerable<IMatch> ScheduledMatchToBridge(IEnumerable<IScheduledMatch> matches)
        {
            foreach (IScheduledMatch sm in matches)
            {
                yield return new MatchV2Bridge(sm);
            }
        }

        #endregion

        /// <summary>
        /// Finds the match on that day that involves both clubs of the result; First throws if
        /// there is none. The result then goes to the engine as a one-element batch.
        /// </summary>
        private void AddLeagueResult(MatchData matchData, CalDate currentDate)
        {
            IScheduledMatch sm = League
                .GetScheduledMatchesOnDay(currentDate.ToDateTime())
                .First(m => MatchContainsClub(m, matchData.Clubs[0]) && MatchContainsClub(m, matchData.Clubs[1]));
            var results = new[]
            {
                new MatchAndResult(sm, MatchResultFactory.FromMatchData(sm, matchData))
            };
            League.AddMatchResults(results);
        }

        /// <summary>
        /// Does the same as AddLeagueResult, but on the relegation competition, and only logs an
        /// error when the country bridge has none.
        /// </summary>
        private void AddRelegationResult(MatchData matchData, CalDate currentDate)
        {
            if (bridge.TryGetRelegationOf(League, out ICompetition relegation))
            {
                IScheduledMatch match = relegation
                    .GetScheduledMatchesOnDay(currentDate.ToDateTime())
                    .First(m => MatchContainsClub(m, matchData.Clubs[0]) && MatchContainsClub(m, matchData.Clubs[1]));
                MatchAndResult[] results = { new MatchAndResult(match, MatchResultFactory.FromMatchData(match, matchData)) };
                relegation.AddMatchResults(results);
            }
            else
            {
                Debug.LogError($"No relegation found for {this}");
            }
        }

        private void AddStatistics(ContestStatistics stats)
        {
            Statistics.Add(stats);
        }

        /// <summary>
        /// Rebuilds the day-keyed Schedule from the engine fixtures, with each key one higher than
        /// the engine match day. After the last key, two placeholder days are added with club-less
        /// Match entries. If the last enumerated match has engine day 33, it lands on key 34 and
        /// the placeholders on 35 and 36.
        /// </summary>
        private void BuildSchedule()
        {
            Schedule = new ContestSchedule();
            // Holds the key of the last match enumerated, which is not necessarily the largest
            // key. With no matches it stays 0, and the placeholders land on 1 and 2.
            int lastMatchDayIdx = 0;
            foreach (IScheduledEuropeanLeagueMatch match in League.GetScheduledMatches().Cast<IScheduledEuropeanLeagueMatch>())
            {
                int matchDayIdx = match.MatchDay + 1;
                lastMatchDayIdx = matchDayIdx;
                // The first match of a day creates that day's list; later ones append to it.
                if (!Schedule.PairingsPerDay.ContainsKey(matchDayIdx))
                {
                    Schedule.PairingsPerDay[matchDayIdx] = new List<IMatch>(); // add list for new day
                }

                Schedule.PairingsPerDay[matchDayIdx].Add(new MatchV2Bridge(match));
            }

            int npcSelectionDay = lastMatchDayIdx + 1;
            var npcSelection = new List<IMatch>();
            npcSelection.Add(new Match(null, null, npcSelectionDay, this));
            Schedule.PairingsPerDay[npcSelectionDay] = npcSelection;

            int uiPairingDay = lastMatchDayIdx + 2;
            var uiPairings = new List<IMatch>();
            uiPairings.Add(new Match(null, null, uiPairingDay, this));
            Schedule.PairingsPerDay[uiPairingDay] = uiPairings;
        }

        private void ComputeLeagueMatches(DateTime dt, Club userClub, MatchManager matchMgr)
        {
            // Turned into an array so the matches are enumerated once and can be both checked and
            // passed on.
            IMatch[] enumerable = ScheduledMatchToBridge(League.GetScheduledMatchesOnDay(dt)).ToArray();
            if (enumerable.Any())
            {
                CompetitionSetupHelper.ComputeLeagueMatches(userClub, matchMgr, this, enumerable);
                // The counter follows the match day index reported by the first bridged match of
                // the day. Days without league matches leave it unchanged.
                CurrentMatchDayCount = enumerable.First().MatchDayIndex;
            }
        }

        private void ComputeRelegationMatches(DateTime dt, Club userClub, MatchManager matchMgr, ICompetition relegation)
        {
            IMatch[] enumerable = ScheduledMatchToBridge(relegation.GetScheduledMatchesOnDay(dt)).ToArray();
            if (enumerable.Length > 0)
            {
                // The current counter is passed before it moves on, so this relegation day is
                // played under the previous index and the next one gets the following index.
                CompetitionSetupHelper.ComputeRelegationMatches(userClub, matchMgr, this, enumerable, CurrentMatchDayCount);
                CurrentMatchDayCount++;
            }
        }

        /// <summary>
        /// Five countries each have their own configs for the top three tiers. Any other country or
        /// tier falls back to CreateDefaultLeagueConfig.
        /// </summary>
        private void CreateLeagueObjectBasedOnCountry(IEnumerable<ITimeConstraint> additionalConstraints)
        {
            LeagueConfigData cfg;
            switch (countryId)
            {
                case Country.NAME_ID.Deutschland:
                    if (Type == RulesStore.LeagueID.FirstLeague)
                    {
                        cfg = LeagueConfigDataFactory.Germany1();
                    }
                    else if (Type == RulesStore.LeagueID.SecondLeague)
                    {
                        cfg = LeagueConfigDataFactory.Germany2();
                    }
                    else if (Type == RulesStore.LeagueID.ThirdLeague)
                    {
                        cfg = LeagueConfigDataFactory.Germany3();
                    }
                    else
                    {
                        cfg = CreateDefaultLeagueConfig();
                    }

                    break;
                case Country.NAME_ID.England:
                    if (Type == RulesStore.LeagueID.FirstLeague)
                    {
                        cfg = LeagueConfigDataFactory.England1();
                    }
                    else if (Type == RulesStore.LeagueID.SecondLeague)
                    {
                        cfg = LeagueConfigDataFactory.England2();
                    }
                    else if (Type == RulesStore.LeagueID.ThirdLeague)
                    {
                        cfg = LeagueConfigDataFactory.England3();
                    }
                    else
                    {
                        cfg = CreateDefaultLeagueConfig();
                    }

                    break;
                case Country.NAME_ID.Spanien:
                    if (Type == RulesStore.LeagueID.FirstLeague)
                    {
                        cfg = LeagueConfigDataFactory.Spain1();
                    }
                    else if (Type == RulesStore.LeagueID.SecondLeague)
                    {
                        cfg = LeagueConfigDataFactory.Spain2();
                    }
                    else if (Type == RulesStore.LeagueID.ThirdLeague)
                    {
                        cfg = LeagueConfigDataFactory.Spain3();
                    }
                    else
                    {
                        cfg = CreateDefaultLeagueConfig();
                    }

                    break;
                case Country.NAME_ID.Italien:
                    if (Type == RulesStore.LeagueID.FirstLeague)
                    {
                        cfg = LeagueConfigDataFactory.Italy1();
                    }
                    else if (Type == RulesStore.LeagueID.SecondLeague)
                    {
                        cfg = LeagueConfigDataFactory.Italy2();
                    }
                    else if (Type == RulesStore.LeagueID.ThirdLeague)
                    {
                        cfg = LeagueConfigDataFactory.Italy3();
                    }
                    else
                    {
                        cfg = CreateDefaultLeagueConfig();
                    }

                    break;
                case Country.NAME_ID.Frankreich:
                    if (Type == RulesStore.LeagueID.FirstLeague)
                    {
                        cfg = LeagueConfigDataFactory.France1();
                    }
                    else if (Type == RulesStore.LeagueID.SecondLeague)
                    {
                        cfg = LeagueConfigDataFactory.France2();
                    }
                    else if (Type == RulesStore.LeagueID.ThirdLeague)
                    {
                        cfg = LeagueConfigDataFactory.France3();
                    }
                    else
                    {
                        cfg = CreateDefaultLeagueConfig();
                    }

                    break;
                default:
                    cfg = CreateDefaultLeagueConfig();
                    break;
            }

            // handoff creation of league logic based on the physical environment to v2 bridge
            InitLeague(additionalConstraints, cfg);
        }

        /// <summary>
        /// Built from the league's ID and tier name, with match-day periods Saturday to Monday and
        /// Tuesday to Thursday and a fixed winter break.
        /// </summary>
        private LeagueConfigData CreateDefaultLeagueConfig()
        {
            return new LeagueConfigData(ID, Type.ToString(), 0, 2,
                new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday),
                new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday),
                new WinterBreak(12, 31, 1, 1)); // vacation
        }

        private CompetitionRulesetBase CreateRuleset()
        {
            return new GenericRuleset(this);
        }

        private FixedCompetitor[] GetFixedCompetitors()
        {
            // One fixed competitor per group club, in group order and including Club.NONE padding.
            return Group.Select((c) => new FixedCompetitor(new ClubCompetitor(c))).ToArray();
        }

        /// <summary>
        /// Selects the fixture of the first club that also involves the second club and is played
        /// at a venue the first club owns, so Clubs[0] is taken as the home side. If nothing
        /// matches, it dumps every competitor and scheduled match to the log and rethrows.
        /// </summary>
        private IScheduledEuropeanLeagueMatch GetMatchFromMatchData(MatchData data)
        {
            ClubCompetitor c1 = new ClubCompetitor(data.Clubs[0]);
            ClubCompetitor c2 = new ClubCompetitor(data.Clubs[1]);
            try
            {
                return League.FindScheduledMatchesForCompetitor(c1)
                    .First(m => m.IsPlaying(c2) && c1.OwnsVenue(m.Venue.Resolve()));
            }
            catch (Exception ex)
            {
                Debug.LogError($"{c1} {c2} {data.MatchDayIndex} {IsRelegationIndex(data.MatchDayIndex - 1)}");
                StringBuilder sb = new StringBuilder();
                foreach (ICompetitorProxy cp in League.GetCompetitors())
                {
                    sb.AppendLine(cp.ToString());
                }
                Debug.LogError(sb);

                sb = new StringBuilder();
                foreach (var match in League.GetScheduledMatches())
                {
                    sb.AppendLine(match.ToString());
                }
                Debug.LogError(sb);
                Debug.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Works like GetMatchFromMatchData, but on the relegation competition. It returns null
        /// when the country bridge has none, and a failed lookup is logged and rethrown.
        /// </summary>
        private IScheduledMatch GetRelegationMatchFromMatchData(MatchData data)
        {
            ClubCompetitor c1 = new ClubCompetitor(data.Clubs[0]);
            ClubCompetitor c2 = new ClubCompetitor(data.Clubs[1]);
            bool success = bridge.TryGetRelegationOf(League, out ICompetition relegation);
            try
            {
                if (success)
                {
                    return relegation.FindScheduledMatchesForCompetitor(c1)
                        .First(m => m.IsPlaying(c2) && c1.OwnsVenue(m.Venue.Resolve()));
                }
                else
                {
                    Debug.LogError($"No relegation found for {this}");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError($"{c1}" + " " + $"{c2}" + " " + data.MatchDayIndex );
                if (success == true)
                {
                    foreach (var match in relegation.GetScheduledMatches())
                    {
                        Debug.LogError(match);
                    }
                }

                Debug.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null when there is no relegation or when the club has no relegation match on
        /// that date.
        /// </summary>
        private IMatch GetRelegationOnDay(Club competitor, DateTime date)
        {
            if (!bridge.TryGetRelegationOf(League, out ICompetition relegation))
            {
                return null;
            }

            var scheduledMatch = relegation.FindScheduledMatchForCompetitorOnDay(new ClubCompetitor(competitor), date);
            if (scheduledMatch == null)
            {
                return null;
            }
            
            return new MatchV2Bridge(scheduledMatch);
        }

        /// <summary>
        /// A plain league ranking is built first and then handed to InitRanking, which may replace
        /// it. The scheduler, ranking, config, start year, seed and date constraints together
        /// create the engine league.
        /// </summary>
        private void InitLeague(IEnumerable<ITimeConstraint> additionalConstraints, LeagueConfigData config)
        {
            FixedCompetitor[] competitors = GetFixedCompetitors();
            ICompetitionRankingStrategy ranking = new LeagueRankingStrategy(competitors.Select(c => c.Resolve()).ToArray());
            ICompetitionScheduler<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> scheduler = InitScheduler();
            ranking = InitRanking(competitors, ranking);
            League = CompetitionFactory.CreateEuropeanLeague(
                    config, leagueStartYear, competitors,
                    seed, additionalConstraints, ranking, scheduler
                );
        }

        private ICompetitionRankingStrategy InitRanking(FixedCompetitor[] competitors, ICompetitionRankingStrategy ranking)
        {
            // With the preference set to 3, the user's club is forced onto zero-based position 2,
            // which is third place. A value of 0, or no value, keeps the ranking passed in.
            int forcedUserClubRank = PlayerPrefs.GetInt(FORCE_USER_RANKING_PREF_KEY, 0);
            if (forcedUserClubRank > 0)
            {
                Club userClub = GameManager.Instance.GetClubOfCurrentUser();
                FixedCompetitor userComp = competitors.FirstOrDefault(c => ((ClubCompetitor) c.Resolve()).Club.Equals(userClub));
                // Nothing is forced when the user's club is not in this league's group.
                if (userComp != null) // if the user club is in the current competition scope, force its competitor rank
                {
                    ranking = new ForceCompetitorPositionRankingStrategy(competitors.Select(c => c.Resolve()).ToArray(), userComp.Resolve(),
                        forcedUserClubRank - 1);
                }
            }

            return ranking;
        }

        private ICompetitionScheduler<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> InitScheduler()
        {
            ICompetitionScheduler<IEuropeanLeagueRuleset, IScheduledEuropeanLeagueMatch> scheduler;
            // Only a seed of -1 gets OldLeagueScheduler, which receives this league; every other
            // seed drives the default engine scheduler.
            if (seed == -1)
            {
                scheduler = new OldLeagueScheduler(this);
            }
            else
            {
                scheduler = new DefaultEuropeanLeagueScheduler(seed);
            }

            return scheduler;
        }

        private bool IsLeagueFinished(DateTime date)
        {
            // If the calendar ends in year Y, every day from 1 June of Y on counts as past the
            // league and belongs to the relegation.
            return date >= new DateTime(GameManager.Instance.Calendar.GetEndDate().Year, 6, 1);
        }

        /// <summary>
        /// Replays every stored result whose match day index is a league index into the engine
        /// league. Each result must match a scheduled fixture, or GetMatchFromMatchData throws.
        /// </summary>
        private void LoadLeagueResultsFromStatistics()
        {
            IEnumerable<MatchAndResult> results = LatestStatistics.GetTotalMatchStats().Where(data => !IsRelegationIndex(data.MatchDayIndex))
                .Select(data => MatchDataToResult(data));
            League.AddMatchResults(results);
        }

        private void LoadRelegationResultsFromStatistics()
        {
            // Only the second and third tiers replay relegation results.
            if (Type > RulesStore.LeagueID.FirstLeague && Type <= RulesStore.LeagueID.ThirdLeague)
            {
                // Results are sorted by match day and grouped, so each relegation day is added as
                // its own batch and in the order it was played.
                IEnumerable<IGrouping<int, MatchData>> results = LatestStatistics.GetTotalMatchStats().OrderBy(data => data.MatchDayIndex)
                    .Where(data => IsRelegationIndex(data.MatchDayIndex))
                    .GroupBy(data => data.MatchDayIndex);
                if (bridge.TryGetRelegationOf(League, out ICompetition relegation))
                {
                    foreach (IGrouping<int, MatchData> group in results)
                    {
                        relegation.AddMatchResults(group.Select(data => RelegationMatchDataToResult(data)));
                    }
                }
                else
                {
                    Debug.LogError($"No relegation found for {this}");
                }
            }
        }

        /// <summary>
        /// Pairs the engine fixture found for the stored match with a result built from the same
        /// data.
        /// </summary>
        private MatchAndResult MatchDataToResult(MatchData data)
        {
            IScheduledEuropeanLeagueMatch match = GetMatchFromMatchData(data);
            return new MatchAndResult(match, MatchResultFactory.FromMatchData(match, data));
        }

        /// <summary>
        /// Same as MatchDataToResult, but looks up the fixture in the relegation competition.
        /// </summary>
        private MatchAndResult RelegationMatchDataToResult(MatchData data)
        {
            IScheduledMatch match = GetRelegationMatchFromMatchData(data);
            return new MatchAndResult(match, MatchResultFactory.FromMatchData(match, data));
        }
    }
}
