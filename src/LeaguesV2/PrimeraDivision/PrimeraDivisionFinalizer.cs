/*
 * Runs a relegation playoff in the root league's first child league. Ranks three to six meet in
 * two home-and-away ties on the first two relegation days, and the tie winners play a single final
 * on the third. UpdateRelegationMatches seeds empty matches from the standings. Once the second
 * legs are past, it rekeys the final day's statistics record to the new pairing before naming the
 * finalists. IsRelegationResultValid judges each played result and may fill a final slot, and
 * GetRelegationWinnersPerLeague reports the final's winner. Every method needs the child league's
 * scheduler to be a PrimeraDivisionScheduler with at least three relegation day indices.
 */
using System.Collections.Generic;
using System.Linq;

namespace LeaguesV2.PrimeraDivision
{
    public class PrimeraDivisionFinalizer : CompetitionFinalizerBase
    {
        public PrimeraDivisionFinalizer(ICompetitionBase rootLeague) : base(rootLeague) { }

        /// <summary>
        /// Builds a fresh dictionary on each read. The five matches are ordered as the first tie's
        /// legs, the second tie's legs, then the final, which must stay last.
        /// </summary>
        public override Dictionary<ILeague, List<IMatch>> RelegationMatches
        {
            get
            {
                // The list is null until the scheduler's GetPairingsPerDay has run, and a
                // scheduler of another type makes the cast null.
                var RelegationMatchDays =
                    ((RootLeague.ChildLeagues[0].Ruleset.Scheduler as PrimeraDivisionScheduler))
                   .GetRelegationMatchDayIndices();

                return new Dictionary<ILeague, List<IMatch>>
                       {
                           {
                               RootLeague.ChildLeagues[0] as ILeague, new List<IMatch>()
                                                                      {
                                                                          RootLeague.ChildLeagues[0].Schedule
                                                                                    .PairingsPerDay[
                                                                                         RelegationMatchDays[0]][0],
                                                                          RootLeague.ChildLeagues[0].Schedule
                                                                                    .PairingsPerDay[
                                                                                         RelegationMatchDays[1]][0],
                                                                          RootLeague.ChildLeagues[0].Schedule
                                                                                    .PairingsPerDay[
                                                                                         RelegationMatchDays[0]][1],
                                                                          RootLeague.ChildLeagues[0].Schedule
                                                                                    .PairingsPerDay[
                                                                                         RelegationMatchDays[1]][1],
                                                                          RootLeague.ChildLeagues[0].Schedule
                                                                                    .PairingsPerDay[
                                                                                         RelegationMatchDays[2]][0]
                                                                      }
                           }
                       };
            }
        }

        /// <summary>
        /// Always empty: the playoff names no losers.
        /// </summary>
        public override Dictionary<ILeague, List<Club>> GetRelegationLosersPerLeague()
        { return new Dictionary<ILeague, List<Club>>(); }

        public override Dictionary<ILeague, List<Club>> GetRelegationWinnersPerLeague()
        {
            // Read once, since each read of the property rebuilds it.
            var RelegationMatches = this.RelegationMatches;
            Dictionary<ILeague, List<Club>> retDictionary = new Dictionary<ILeague, List<Club>>();
            // The league is cast to ILeague for the add and to League for the lookup. Both are the
            // same object, so the lookup finds this entry.
            retDictionary.Add(RootLeague.ChildLeagues[0] as ILeague,
                              new List<Club>
                              {
                                  (RelegationMatches[(RootLeague.ChildLeagues[0] as League)].Last().Winner)
                              });

            // A final without a winner yields null, and the third-ranked club (standings index 2)
            // is used in its place.
            if (retDictionary[RootLeague.ChildLeagues[0] as ILeague][0] == null)
            {
                retDictionary[RootLeague.ChildLeagues[0] as ILeague][0] =
                    RootLeague.ChildLeagues[0].GetRankedClubs()[2];
            }

            return retDictionary;
        }

        public override bool IsRelegationResultValid(MatchData currentMatchData)
        {
            var RelegationMatchDayIndices =
                ((RootLeague.ChildLeagues[0].Ruleset.Scheduler as PrimeraDivisionScheduler))
               .GetRelegationMatchDayIndices();
            // Becomes the first-leg record of the current match's tie when the current match is a
            // second leg; otherwise it stays null.
            MatchData ResultDataFromLastSublegueMatch = null;
            // Positions 0 and 1 of the first relegation day are the first legs of tie one and tie
            // two.
            IMatch FirstMatch = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDayIndices[0]][0];
            IMatch SecondMatch = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDayIndices[0]][1];

            // The final has no earlier leg, so it is valid exactly when it has a winner.
            if (currentMatchData.MatchDayIndex == RelegationMatchDayIndices[2])
            {
                return currentMatchData.Winner != null;
            }

            // Both first legs share a day index, so this only asks whether the current match comes
            // after the first relegation day.
            if (SecondMatch.MatchDayIndex < currentMatchData.MatchDayIndex &&
                FirstMatch.MatchDayIndex < currentMatchData.MatchDayIndex)
            {
                // Matching uses the current home club alone. In a second leg that club played away
                // in the first leg, so it is still found among that leg's clubs.
                if (currentMatchData.Clubs[0] == FirstMatch.HomeClub || currentMatchData.Clubs[0] == FirstMatch.AwayClub)
                {
                    ResultDataFromLastSublegueMatch = FirstMatch.GetResultData();
                }
                else if (currentMatchData.Clubs[0] == SecondMatch.HomeClub ||
                         currentMatchData.Clubs[0] == SecondMatch.AwayClub)
                {
                    ResultDataFromLastSublegueMatch = SecondMatch.GetResultData();
                }
            }

            // For a second leg, IsWinnerOfBothMatchesFound must return a club. For example, tie
            // one's winner fills the empty home slot of the final, and tie two's winner, validated
            // later, fills the away slot.
            if (ResultDataFromLastSublegueMatch != null &&
                IsWinnerOfBothMatchesFound(ResultDataFromLastSublegueMatch, currentMatchData) != null)
            {
                if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDayIndices[2]][0].HomeClub ==
                    null)
                {
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDayIndices[2]][0].HomeClub =
                        IsWinnerOfBothMatchesFound(ResultDataFromLastSublegueMatch, currentMatchData);
                }
                else if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDayIndices[2]][0].AwayClub ==
                         null)
                {
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDayIndices[2]][0].AwayClub =
                        IsWinnerOfBothMatchesFound(ResultDataFromLastSublegueMatch, currentMatchData);
                }

                return true;
            }
            else if (ResultDataFromLastSublegueMatch == null && currentMatchData.Winner != null)
            {
                // First Match
                return true;
            }

            // False for a first leg without a winner, and for a second leg whose tie has no winner
            // over both legs.
            return false;
        }

        public override void UpdateRelegationMatches()
        {
            // Ranks are re-read on each call, but clubs are only written into matches still
            // missing one, so pairings already set are never reseeded.
            var LeagueRankedClubs                              = RootLeague.ChildLeagues[0].GetRankedClubs();
            var RelegationMatchDays =
                ((RootLeague.ChildLeagues[0].Ruleset.Scheduler as PrimeraDivisionScheduler))
               .GetRelegationMatchDayIndices();
            // First legs: index 5 at home to index 2, and index 4 at home to index 3. The second
            // match is written whenever the first one is incomplete.
            if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDays[0]][0].HomeClub == null ||
                RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDays[0]][0].AwayClub == null)
            {
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[0]][0].HomeClub =
                    LeagueRankedClubs[5];
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[0]][0].AwayClub =
                    LeagueRankedClubs[2];
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[0]][1].HomeClub =
                    LeagueRankedClubs[4];
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[0]][1].AwayClub =
                    LeagueRankedClubs[3];
            }

            // Update relegation match day 2
            if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDays[1]][0].HomeClub == null ||
                RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDays[1]][0].AwayClub == null)
            {
                // The second legs reverse the venues of the first legs.
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[1]][0].HomeClub =
                    LeagueRankedClubs[2];
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[1]][0].AwayClub =
                    LeagueRankedClubs[5];
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[1]][1].HomeClub =
                    LeagueRankedClubs[3];
                RootLeague.ChildLeagues[0].Schedule
                          .PairingsPerDay[RelegationMatchDays[1]][1].AwayClub =
                    LeagueRankedClubs[4];
            }

            // Update Final
            // Check if the first and second match has been played, these are indexes that we know of in the pairings per day.
            if (RootLeague.ChildLeagues[0].CurrentMatchDayCount > RelegationMatchDays[1])
            {
                // if challenger for final is not found
                if (RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDays[2]][0].HomeClub == null ||
                    RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDays[2]][0].AwayClub == null)
                {
                    // Get the winners of both relegation rounds
                    var firstChallenger =
                        IsWinnerOfBothMatchesFound(RootLeague.ChildLeagues[0].Schedule
                                                            .PairingsPerDay[RelegationMatchDays[0]][0]
                                                            .GetResultData(),
                                                   RootLeague.ChildLeagues[0].Schedule
                                                             .PairingsPerDay[RelegationMatchDays[1]][0]
                                                             .GetResultData());
                    // Each challenger is whatever IsWinnerOfBothMatchesFound returns for one tie's
                    // two legs, null included. This block runs only after CurrentMatchDayCount has
                    // passed the second relegation day.
                    var secondChallenger =
                        IsWinnerOfBothMatchesFound(RootLeague.ChildLeagues[0].Schedule
                                                            .PairingsPerDay[RelegationMatchDays[0]][1]
                                                            .GetResultData(),
                                                   RootLeague.ChildLeagues[0].Schedule
                                                             .PairingsPerDay[RelegationMatchDays[1]][1]
                                                             .GetResultData());

                    // Runs before the final's clubs are set, so the final day's statistics record
                    // is rekeyed to the pairing the schedule is about to hold.
                    CheckAndCorrectFinalsStatistics(firstChallenger, secondChallenger, RelegationMatchDays[2],
                                                    RootLeague.ChildLeagues[0] as League);

                    // Figure out who is playing in the third match.
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDays[2]][0].HomeClub = firstChallenger;
                    // Both slots are replaced, including one already filled by
                    // IsRelegationResultValid, with tie one's winner at home.
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDays[2]][0].AwayClub = secondChallenger;
                }
            }
        }

        /// <summary>
        /// Acts only when the final day's statistics hold exactly one record. If that record's
        /// clubs differ from home and away, the record is changed in place and moved to the key
        /// (home.ID, away.ID). For example, a record under (7, 9) for clubs 7 and 9, with finalists
        /// 3 and 5, ends with clubs 3 and 5 under key (3, 5), and key (7, 9) is removed.
        /// </summary>
        private void CheckAndCorrectFinalsStatistics(Club home, Club away, int matchDayIndex, League league)
        {
            MatchData ResultDataFromLastSublegueMatch = null;
            Dictionary<KeyValuePair<int, int>, MatchData> matches;
            if (league.LatestStatistics.MatchDays.TryGetValue(matchDayIndex, out matches) &&
                matches.Count == 1)
            {
                ResultDataFromLastSublegueMatch = league.LatestStatistics.MatchDays[matchDayIndex].First().Value;
                if (ResultDataFromLastSublegueMatch.Clubs[0] != home ||
                    ResultDataFromLastSublegueMatch.Clubs[1] != away)
                {
                    // The old clubs are saved first because their IDs form the key to remove after
                    // the record is rewritten.
                    var firstClub  = ResultDataFromLastSublegueMatch.Clubs[0];
                    var secondClub = ResultDataFromLastSublegueMatch.Clubs[1];

                    ResultDataFromLastSublegueMatch.Clubs[0] = home;
                    ResultDataFromLastSublegueMatch.Clubs[1] = away;

                    // The same record object is stored under the new key before the old key is
                    // removed.
                    league.LatestStatistics.MatchDays[matchDayIndex]
                          .Add(new KeyValuePair<int, int>(home.ID, away.ID), ResultDataFromLastSublegueMatch);
                    league.LatestStatistics.MatchDays[matchDayIndex]
                          .Remove(new KeyValuePair<int, int>(firstClub.ID, secondClub.ID));
                }
            }
        }
    }
}
