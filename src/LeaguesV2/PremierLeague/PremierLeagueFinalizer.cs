/*
 * Runs a relegation playoff inside the root league's first child league. Its ranks three to six
 * play two two-legged ties on the first two relegation days, and the tie winners meet once on the
 * third. UpdateRelegationMatches fills empty scheduled matches from the standings and, once the
 * second legs are past, seeds the final. IsRelegationResultValid accepts or rejects each played
 * result and can also seed a final slot, while GetRelegationWinnersPerLeague reads the final's
 * winner. All of them need the child league's scheduler to be a PremierLeagueScheduler that
 * produced at least three relegation day indices.
 */
using System.Collections.Generic;
using System.Linq;

namespace LeaguesV2.PremierLeague
{
    public class PremierLeagueFinalizer : CompetitionFinalizerBase
    {
        public PremierLeagueFinalizer(ICompetitionBase rootLeague) : base(rootLeague) { }

        /// <summary>
        /// No club is reported as a relegation loser; the result is always empty.
        /// </summary>
        public override Dictionary<ILeague, List<Club>> GetRelegationLosersPerLeague()
        { return new Dictionary<ILeague, List<Club>>(); }

        public override Dictionary<ILeague, List<IMatch>> RelegationMatches
        {
            get
            {
                // The cast yields null if the child league's scheduler is of another type. The
                // index list is only filled once that scheduler's GetPairingsPerDay has run.
                var RelegationMatchDays =
                    ((RootLeague.ChildLeagues[0].Ruleset.Scheduler as PremierLeagueScheduler))
                   .GetRelegationMatchDayIndices();
                // Lists the five playoff matches in a fixed order: tie one first leg, tie one
                // second leg, tie two first leg, tie two second leg, then the final.
                // GetRelegationWinnersPerLeague depends on the final being last, and each read
                // builds a new dictionary.
                var RelegationMatches = new Dictionary<ILeague, List<IMatch>>
                                        {
                                            {
                                                RootLeague.ChildLeagues[0] as ILeague, new List<IMatch>()
                                                                                       {
                                                                                           RootLeague.ChildLeagues[0]
                                                                                                     .Schedule
                                                                                                     .PairingsPerDay[
                                                                                                          RelegationMatchDays[
                                                                                                              0]][0],
                                                                                           RootLeague.ChildLeagues[0]
                                                                                                     .Schedule
                                                                                                     .PairingsPerDay[
                                                                                                          RelegationMatchDays[
                                                                                                              1]][0],
                                                                                           RootLeague.ChildLeagues[0]
                                                                                                     .Schedule
                                                                                                     .PairingsPerDay[
                                                                                                          RelegationMatchDays[
                                                                                                              0]][1],
                                                                                           RootLeague.ChildLeagues[0]
                                                                                                     .Schedule
                                                                                                     .PairingsPerDay[
                                                                                                          RelegationMatchDays[
                                                                                                              1]][1],
                                                                                           RootLeague.ChildLeagues[0]
                                                                                                     .Schedule
                                                                                                     .PairingsPerDay[
                                                                                                          RelegationMatchDays[
                                                                                                              2]][0]
                                                                                       }
                                            }
                                        };
                return RelegationMatches;
            }
        }

        /// <summary>
        /// Maps the child league to a one-club list naming the playoff winner.
        /// </summary>
        public override Dictionary<ILeague, List<Club>> GetRelegationWinnersPerLeague()
        {
            // Each read of the property rebuilds the dictionary, so it is read once here.
            var RelegationMatches = this.RelegationMatches;
            Dictionary<ILeague,
                List<Club>> retDictionary = new Dictionary<ILeague, List<Club>>();
            ILeague Season2010To2011FirstDivisionLeague = (RootLeague.ChildLeagues[0] as ILeague);
            // The single club is the winner of the final, which is the last match in
            // RelegationMatches.
            retDictionary.Add(Season2010To2011FirstDivisionLeague,
                              new List<Club>
                              {
                                  (RelegationMatches[Season2010To2011FirstDivisionLeague].Last().Winner)
                              });

            // With no final winner yet, because the final is unplayed or undecided, the club
            // ranked third (standings index 2) is reported instead.
            if (retDictionary[Season2010To2011FirstDivisionLeague][0] == null)
            {
                // Assume that the third place of the league is automatically the winner
                retDictionary[Season2010To2011FirstDivisionLeague][0] =
                    RootLeague.ChildLeagues[0].GetRankedClubs()[2];
            }

            return retDictionary;
        }

        /// <summary>
        /// Receives a played result and returns whether it stands as a playoff result. As a side
        /// effect it may place a tie winner into the final.
        /// </summary>
        public override bool IsRelegationResultValid(MatchData currentMatchData)
        {
            var RelegationMatchDayIndices =
                ((RootLeague.ChildLeagues[0].Ruleset.Scheduler as PremierLeagueScheduler))
               .GetRelegationMatchDayIndices();
            // Holds the first-leg record of the current match's tie. It stays null for a first leg
            // and for a club found in neither tie.
            MatchData ResultDataFromLastSublegueMatch = null;
            // Both first legs sit on the first relegation day at positions 0 and 1. FirstMatch and
            // SecondMatch are therefore the two ties' first legs, not two legs of one tie.
            IMatch FirstMatch =
                RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDayIndices[0]][0];
            IMatch SecondMatch =
                RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[RelegationMatchDayIndices[0]][1];

            if (currentMatchData.MatchDayIndex == RelegationMatchDayIndices[2])
            {
                // The third match does not have a sublegue before it to get the results from, so we assume it is valid if it contains a winner.
                return currentMatchData.Winner != null;
            }

            // Both first legs share one day index, so this only asks whether the current match
            // comes after the first relegation day, which makes it a second leg.
            if (SecondMatch.MatchDayIndex < currentMatchData.MatchDayIndex &&
                FirstMatch.MatchDayIndex < currentMatchData.MatchDayIndex)
            {
                // The tie is found by the current home club alone. The second legs reuse the first
                // legs' clubs with venues swapped, so that club appears in its tie's first leg.
                if (currentMatchData.Clubs[0] == FirstMatch.HomeClub ||
                    currentMatchData.Clubs[0] == FirstMatch.AwayClub)
                {
                    ResultDataFromLastSublegueMatch = FirstMatch.GetResultData();
                }
                else if (currentMatchData.Clubs[0] == SecondMatch.HomeClub ||
                         currentMatchData.Clubs[0] == SecondMatch.AwayClub)
                {
                    ResultDataFromLastSublegueMatch = SecondMatch.GetResultData();
                }
            }

            // A second leg counts only when IsWinnerOfBothMatchesFound returns a club for its two
            // legs. A null, as for an undecided tie, falls through to false.
            if (ResultDataFromLastSublegueMatch != null &&
                IsWinnerOfBothMatchesFound(ResultDataFromLastSublegueMatch, currentMatchData) != null)
            {
                // Schedule the current match accordingly.
                if (RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDayIndices[2]][0].HomeClub == null)
                {
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDayIndices[2]][0].HomeClub =
                        IsWinnerOfBothMatchesFound(ResultDataFromLastSublegueMatch, currentMatchData);
                }
                else if (RootLeague.ChildLeagues[0].Schedule
                                   .PairingsPerDay[RelegationMatchDayIndices[2]][0].AwayClub == null)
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

            // Reached for a first leg without a winner and for a second leg whose tie has no
            // winner over both legs.
            return false;
        }

        public override void UpdateRelegationMatches()
        {
            // Standings are read on every call but written only into matches whose clubs are still
            // missing. Once a day's pairings are set, later ranking changes do not move them.
            var LeagueRankedClubs                              = RootLeague.ChildLeagues[0].GetRankedClubs();
            var RelegationMatchDays =
                ((RootLeague.ChildLeagues[0].Ruleset.Scheduler as PremierLeagueScheduler))
               .GetRelegationMatchDayIndices();
            // Day one puts sixth (index 5) at home to third (index 2), and fifth (index 4) at home
            // to fourth (index 3). Only the first match's clubs are checked, but both matches are
            // written together.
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
                // Day two repeats the same ties with home and away swapped, which makes each tie
                // two-legged.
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
                    // two legs, and it can be null if that tie has no winner.
                    var secondChallenger =
                        IsWinnerOfBothMatchesFound(RootLeague.ChildLeagues[0].Schedule
                                                            .PairingsPerDay[RelegationMatchDays[0]][1]
                                                            .GetResultData(),
                                                   RootLeague.ChildLeagues[0].Schedule
                                                             .PairingsPerDay[RelegationMatchDays[1]][1]
                                                             .GetResultData());

                    // Figure out who is playing in the third match.
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDays[2]][0].HomeClub = firstChallenger;
                    // Both final slots are replaced, including one already filled by
                    // IsRelegationResultValid. Tie one's winner is always put at home here.
                    RootLeague.ChildLeagues[0].Schedule
                              .PairingsPerDay[RelegationMatchDays[2]][0].AwayClub = secondChallenger;
                }
            }
        }
    }
}
