/*
 * Shows visitor, goal, card and result statistics for the user's current league at the end of a
 * match day. On entry it spawns the GUI and takes MDES_StatisticsGUI from its root. It then fills
 * the header, the visitor figures and the match figures, in that order. Visitor figures come from
 * the previous pairings plus running league totals held in the ticket data holder, which this
 * state also updates. Match figures are summed over every match day's stored statistics back to
 * day one, and the spawned object is destroyed on exit.
 */
using System;
using System.Linq;
using LeaguesV2;

using UnityEngine;

namespace StateMachines.GameMenuStates.MatchDayStates.EndScreenStates
{
    public class MDES_ShowStatistics : State<MatchDayEndScreensGUIProcessor>
    {
        private static MDES_ShowStatistics
            _instance;

        private MatchDayEndScreensGUIProcessor
            _Owner;

        private GameObject
            localGORef;

        /// <summary>
        /// Found on the spawned root with GetComponent, so the prefab must carry it there rather
        /// than on a child.
        /// </summary>
        private MDES_StatisticsGUI statisticsGUILib;

        public override StateIDs ID
        {
            get
            {
                return StateIDs.MDESStatistics;
            }
            set
            {
                base.ID = value;
            }
        }

        private MDES_ShowStatistics()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static MDES_ShowStatistics Instance
        {
            get
            {
                if (_instance == null)
                {
                    new MDES_ShowStatistics();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchDayEndScreensGUIProcessor _owner)
        {
            _Owner = _owner;

            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MDESStatistics, true, _Owner.GUIRef.Anchor);

            // Must be set before the Init calls below, all of which write into it.
            statisticsGUILib = localGORef.GetComponent<MDES_StatisticsGUI>();

            ILeague league = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
            InitHeader(league);
            InitVisitorStats(league);
            InitMatchStats(league);
        }

        private void InitHeader(ILeague league)
        {
            var leagueName = SettingsService.GetLocalizedWord(league.Type.GetLocalizationKey());

            var matchDay = SettingsService.GetLocalizedWord("StatisticOfXMatchDay");
            // XXX in the localized template becomes the last match day count.
            matchDay = matchDay.Replace("XXX", league.GetLastMatchDayCount().ToString());

            statisticsGUILib.HeaderText.text = leagueName + ", " + SettingsService.GetLocalizedCountryByID(league.CountryID) + ": " + matchDay;
        }

        private void InitVisitorStats(ILeague league)
        {
            // Zero doubles as 'nothing recorded yet' for both extremes, so a real count of 0 is
            // replaced by the next match's count.
            var highestValue = 0;
            var lowestValue = 0;
            var totalVisitorLastMatchDay = 0;
            Club highestClub = null;
            Club lowestClub = null;

            // The calculator serves other clubs' home matches; the data holder supplies the user's
            // own attendance and keeps the league-wide running totals.
            var visitorCalculator = GameManager.Instance.TicketMgr.VisitorCalculator;
            var ticketDataHolder = GameManager.Instance.TicketMgr.TicketDataHolder;

            var pairings = league.GetPreviousPairings();
            var userHome = GameManager.Instance.GetClubOfCurrentUser();
            bool userHasBeenInHomeSlot = false;

            //sold out matches
            int soloutMatchCount = 0;

            // Each previous pairing is one match; the user's home match is skipped here and
            // handled after the loop from recorded ticket data.
            foreach (var pairing in pairings)
            {
                if (pairing.HomeClub != userHome)
                {
                    // Other clubs' home matches use the calculator's maximum visitor count for
                    // that home and away pairing.
                    var visitorCount = visitorCalculator.GetMaxVisitorAmountForMatch(pairing.HomeClub, pairing.AwayClub);

                    if (highestValue == 0 || highestValue < visitorCount)
                    {
                        highestClub = pairing.HomeClub;
                        highestValue = visitorCount;
                    }

                    if (lowestValue == 0 || lowestValue > visitorCount)
                    {
                        lowestClub = pairing.HomeClub;
                        lowestValue = visitorCount;
                    }

                    // A match counts as sold out only when the count equals the home stadium's
                    // total seat capacity exactly.
                    if(visitorCount == pairing.HomeClub.Stadium.GetTotalSeatCapacity())
                    {
                        soloutMatchCount++;
                    }

                    totalVisitorLastMatchDay += visitorCount;
                }
                else
                {
                    userHasBeenInHomeSlot = true;
                }
            }

            if (userHasBeenInHomeSlot)
            {
                // The last entry of this season's per-match viewer list is taken as the user's
                // latest home attendance, so the list must not be empty here.
                var ticketsPerMatch = ticketDataHolder.GetViewerCountPerMatchCurrentSeason();
                var visitorCount = ticketsPerMatch[ticketsPerMatch.Count-1];

                totalVisitorLastMatchDay += visitorCount;

                // Strict comparisons keep the other club when the counts tie.
                if (visitorCount > highestValue)
                {
                    highestValue = visitorCount;
                    highestClub = userHome;
                }

                if (visitorCount < lowestValue)
                {
                    lowestValue = visitorCount;
                    lowestClub = userHome;
                }

                if(visitorCount == GameManager.Instance.GetClubOfCurrentUser().Stadium.GetTotalSeatCapacity())
                {
                    soloutMatchCount++;
                }
            }

            // Read, add and write back: each call adds this match day's total to the league
            // running total again, so entering the state twice for one day counts that day twice.
            ticketDataHolder.SetTotalVisitorCountCurrentLeague(ticketDataHolder.GetTotalVisitorCountOfCurrentLeague() + totalVisitorLastMatchDay);
            // One pairing per match: 9 pairings and 270000 visitors give 270000 / 9 = 30000.
            // Integer division truncates, and no pairings would divide by zero.
            var averageCountAllMatches = totalVisitorLastMatchDay / pairings.Count;
            var totalCount = ticketDataHolder.GetTotalVisitorCountOfCurrentLeague();
            // Integer division of the running total by the count GetTotalMatchDayResults returns,
            // e.g. 810000 / 27 = 30000.
            var averageAllMatchDays = totalCount / league.GetTotalMatchDayResults().Count;

            // Same read, add and write update for the sold-out count.
            ticketDataHolder.SetSoldoutMatchesOfCurrentLeague(ticketDataHolder.GetSoldoutMatchesCountOfCurrentLeague()+soloutMatchCount);
            int totalSoldoutMatches = ticketDataHolder.GetSoldoutMatchesCountOfCurrentLeague();

            statisticsGUILib.InitVisitorGUI(
                highestValue,
                highestClub,
                lowestValue,
                lowestClub,
                totalVisitorLastMatchDay,
                averageCountAllMatches,
                totalCount,
                averageAllMatchDays,
                soloutMatchCount,
                totalSoldoutMatches);
        }

        private void InitMatchStats(ILeague league)
        {
            var maxGoals = 0;
            var averageGoalsLastMatchDay = 0.0f;
            var totalGoals = 0;
            var averageGoalsAlLMatches = 0.0f;
            var shotsLastMatchDay = 0;
            var totalFoulsMatch = 0;
            var averageFoulsMatch = 0.0f;
            var totalFoulsMatchDay = 0;
            var averageFoulsMatchDay = 0.0f;
            var fouls = 0;
            var yellowCards = 0;
            var yellowRedCards = 0;
            var redCards = 0;
            var yellowMatch = 0;
            var yellowRedMatch = 0;
            var redMatch = 0;
            var penalties = 0;
            var penaltyGoals = 0;
            var totalPenalties = 0;
            var totalPenaltyGoals = 0;
            var homeWin = 0;
            var awayWin = 0;
            var draw = 0;
            var totalHomeWin = 0;
            var totalAwayWin = 0;
            var totalDraw = 0;

            // Walks backwards from the current match day count down to day 1, so the first pass
            // covers the latest day.
            for (var matchDay = league.GetCurrentMatchDayCount(); matchDay > 0; matchDay--)
            {
                // Every match day's stored results are read, not only the latest, to build the
                // season totals.
                var allResults = league.LatestStatistics.GetCurrentMatchStats(matchDay);

                var matchDayGoals = 0;
                var matchDayShots = 0;
                var matchDayPenalty = 0;
                var matchDayPenaltyGoal = 0;
                var matchDayYellowCards = 0;
                var matchDayYellowRedCards = 0;
                var matchDayRedCards = 0;
                var matchDayHomeWin = 0;
                var matchDayAwayWin = 0;
                var matchDayDraw = 0;
                var matchDayFouls = 0;
                foreach (var result in allResults)
                {
                    // Both clubs' goals count toward the day's total; a Winner equal to Clubs[0]
                    // counts as a home win and one equal to Clubs[1] as an away win.
                    matchDayGoals += result.Goals[0];
                    matchDayGoals += result.Goals[1];

                    if (result.Winner == result.Clubs[0])
                    {
                        matchDayHomeWin++;
                    }
                    else if (result.Winner == result.Clubs[1])
                    {
                        matchDayAwayWin++;
                    }
                    else
                    {
                        // Any other Winner, null included, counts as a draw.
                        matchDayDraw++;
                    }

                    // Every shot adds to the shot count; penalties are counted, and penalty shots
                    // with a Goal result also count as penalty goals.
                    foreach (var shot in result.Shots)
                    {
                        matchDayShots++;

                        if (shot.ShotType == MatchData.Shot.Type.Penality)
                        {
                            matchDayPenalty++;

                            if (shot.ResultType == MatchData.Shot.Result.Goal)
                            {
                                matchDayPenaltyGoal++;
                            }
                        }
                    }

                    // Every foul counts once; yellow, yellow-red and red punishments are also
                    // tallied separately, and any other punishment counts only as a foul.
                    foreach (var foul in result.Fouls)
                    {
                        matchDayFouls++;

                        if (foul.Type == MatchData.Foul.Punishment.YellowCard)
                        {
                            matchDayYellowCards++;
                        }
                        else if (foul.Type == MatchData.Foul.Punishment.YellowRedCard)
                        {
                            matchDayYellowRedCards++;
                        }
                        else if (foul.Type == MatchData.Foul.Punishment.RedCard)
                        {
                            matchDayRedCards++;
                        }
                    }
                }

                // The single-day figures are filled while maxGoals is still 0. Walking backwards,
                // the latest day with at least one goal fixes them, and if no day has a goal they
                // end up holding day 1.
                if (maxGoals == 0)
                {
                    maxGoals = matchDayGoals;
                    // Rounded to two decimals, e.g. 25 goals over 9 matches is 2.777… and shows as
                    // 2.78; a day with no results gives 0 / 0 = NaN instead of throwing.
                    averageGoalsLastMatchDay =
                        (float)Math.Round(matchDayGoals / (float)allResults.Count, 2);
                    averageFoulsMatchDay =
                        (float)Math.Round(matchDayShots / (float)allResults.Count, 2);
                    yellowMatch = matchDayYellowCards;
                    yellowRedMatch = matchDayYellowRedCards;
                    redMatch = matchDayRedCards;
                    fouls = matchDayFouls;
                    shotsLastMatchDay = matchDayShots;
                    penalties = matchDayPenalty;
                    penaltyGoals = matchDayPenaltyGoal;
                    homeWin = matchDayHomeWin;
                    awayWin = matchDayAwayWin;
                    draw = matchDayDraw;
                }

                // The totals grow on every pass, whichever day fixed the single-day figures.
                totalGoals += matchDayGoals;
                totalFoulsMatchDay += matchDayShots;
                yellowCards += matchDayYellowCards;
                yellowRedCards += matchDayYellowRedCards;
                redCards += matchDayRedCards;
                totalFoulsMatch += matchDayFouls;
                totalPenaltyGoals += matchDayPenaltyGoal;
                totalPenalties += matchDayPenalty;
                totalHomeWin += matchDayHomeWin;
                totalAwayWin += matchDayAwayWin;
                totalDraw += matchDayDraw;
            }

            // Divides by the current day's result count times the last match day count, e.g. 250 /
            // (9 × 10) = 2.78; this equals the real match count only when every day had as many
            // matches as the current one.
            averageGoalsAlLMatches = (float)Math.Round(totalGoals /
                                                       (float)(league.GetCurrentMatchDayResults().Count *
                                                               league.GetLastMatchDayCount()), 2);

            averageFoulsMatch = (float)Math.Round(totalFoulsMatchDay /
                                                  (float)(league.GetCurrentMatchDayResults().Count *
                                                          league.GetLastMatchDayCount()), 2);

            //Goals
            statisticsGUILib.InitGoalsGUI(
                maxGoals,
                averageGoalsLastMatchDay,
                totalGoals,
                averageGoalsAlLMatches,
                shotsLastMatchDay,
                averageFoulsMatchDay,
                totalFoulsMatchDay,
                averageFoulsMatch);

            //Cards
            statisticsGUILib.InitCardsGUI(
                yellowMatch,
                yellowRedMatch,
                redMatch,
                yellowCards,
                yellowRedCards,
                redCards,
                fouls,
                totalFoulsMatch,
                penalties,
                totalPenalties,
                penaltyGoals,
                totalPenaltyGoals);

            //Results
            statisticsGUILib.InitResultsGUI(
                homeWin,
                awayWin,
                draw,
                totalHomeWin,
                totalAwayWin,
                totalDraw);
        }

        public override void ExitState(MatchDayEndScreensGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
