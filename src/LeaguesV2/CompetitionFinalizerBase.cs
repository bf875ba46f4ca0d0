using System;
using System.Collections.Generic;
using System.Linq;

namespace LeaguesV2
{
    /// <summary>
    /// Responsible for applying various changes after a competition finishes.
    /// Example: Promotions/Relegations
    /// </summary>
    public abstract class CompetitionFinalizerBase
    {
        /// <summary>
        /// This is the object of top level competition used at initialization of the object.
        /// If during competition changes any of its children, it must be updated. 
        /// </summary>
        public ICompetitionBase RootLeague;

        /// <summary>
        /// The relegation members are virtual: a competition without relegation, such as a cup,
        /// keeps these bodies, which have no relegation matches and accept every result.
        /// </summary>
        public virtual Dictionary<ILeague, List<IMatch>> RelegationMatches => new Dictionary<ILeague, List<IMatch>>();
        public virtual Dictionary<ILeague, List<Club>> GetRelegationWinnersPerLeague()
        {
            return new Dictionary<ILeague, List<Club>>();
        }

        /// <summary>
        /// Given the result of a relegation match, figure out if it is valid (i.e. can be processed)  or if it is still undetermined.
        /// </summary>
        /// <param name="currentMatchData"></param>
        /// <returns></returns>
        public virtual bool IsRelegationResultValid(MatchData currentMatchData)
        {
            return true;
        }

        public virtual Dictionary<ILeague, List<Club>> GetRelegationLosersPerLeague()
        {
            return new Dictionary<ILeague, List<Club>>();
        }
      
         public virtual void UpdateRelegationMatches()
         {
         }

        /// <summary>
        /// Applies the changes: a club that changes leagues leaves the group of its current league
        /// and joins the group of its next one, which becomes its current league.
        /// </summary>
        public virtual void ApplyChanges(List<ClubChange> Changes)
        {
            foreach (ClubChange change in Changes)
            {
                if (change.HasChangedLeagues)
                {
                    change.CurrentLeague.Group.Remove(change.Club);
                    change.NextLeague.Group.Add(change.Club);
                    change.Club.CurrentLeague = change.NextLeague as ILeague;
                }
            }
        }

        /// <summary>
        /// No club changes; a finalizer that moves clubs between tiers overrides this.
        /// </summary>
        protected virtual List<ClubChange> DoCalculateChanges(List<Match> relegationMatches)
        {
            return new List<ClubChange>();
        }

        public CompetitionFinalizerBase(ICompetitionBase rootLeague)
        {
            RootLeague = rootLeague;
        }


        /// <summary>
        /// Traverses the competition tree upwards from current object to root. 
        /// </summary>
        public void UpdateRootLeague()
        {
            // Walks up the ParentLeague links until it reaches the node that has no parent.
            ICompetitionBase local = RootLeague;
            while (local.ParentLeague != null)
            {
                local = local.ParentLeague;
            }
            RootLeague = local;
        }

        /// <summary>
        /// Well formed relegation match results only contain 1 match per day, but the position of teams in the match-up may have changed. This methods calculates the position. 
        /// </summary>
        /// <param name="firstMatch"></param>
        /// <param name="secondMatch"></param>
        /// <param name="teamAIndexDay2"></param>
        /// <param name="teamBIndexDay2"></param>
        protected static void GetRelegationClubIndicesForSecondMatchDay(MatchData firstMatch, MatchData secondMatch, out int teamAIndexDay2, out int teamBIndexDay2)
        {
            // Only Clubs[0] is compared. A club found at index 0 on both days keeps index 0, and
            // any other case counts as swapped.
            if (secondMatch.Clubs[0] == firstMatch.Clubs[0])
            {
                teamAIndexDay2 = 0;
            }
            else
            {
                teamAIndexDay2 = 1;
            }

            if (teamAIndexDay2 == 0)
            {
                teamBIndexDay2 = 1;
            }
            else
            {
                teamBIndexDay2 = 0;
            }
        }

        /// <summary>
        /// Tiebreaker determines the winner when two teams in relegation end up with equal points and without a match played in the relegation rounds.
        /// This method checks if the result is relevant for determining that scenario. This only applies for second leg matches in relegation matches, and in is the only place it is called.
        /// </summary>
        /// <param name="firstMatch"></param>
        /// <param name="currentMatchResults"></param>
        /// <returns>Returns the team that won both matches, otherwise the team with more goals over both matches, or null if the goals over both matches are level.</returns>
        public static Club IsWinnerOfBothMatchesFound(MatchData firstMatch, MatchData currentMatchResults)
        {
            // Different winners, or a draw on one day, fall through to aggregate goals. The same
            // winner on both days is returned directly.
            if (firstMatch.Winner != currentMatchResults.Winner)
            {
                GetRelegationClubIndicesForSecondMatchDay(firstMatch, currentMatchResults, out int teamAIndexDay2, out int teamBIndexDay2);

                // Example: day 1 is A 2-1 B and day 2 is B 3-1 A, with A at index 1. A has 2+1=3
                // and B has 1+3=4, so B wins.
                if (firstMatch.Goals[0] + currentMatchResults.Goals[teamAIndexDay2] > firstMatch.Goals[1] + currentMatchResults.Goals[teamBIndexDay2])
                {
                    return firstMatch.Clubs[0];
                }
                else if (firstMatch.Goals[0] + currentMatchResults.Goals[teamAIndexDay2] < firstMatch.Goals[1] + currentMatchResults.Goals[teamBIndexDay2])
                {
                    return firstMatch.Clubs[1];
                }
                return null;
            }
            return firstMatch.Winner;
        }

        public static void UpdatePairingsForNextRoundOfCup(NatCup cup)
        {
            
        }

        public virtual void UpdatePairingsForNextCupRound()
        {
            // This assumes RootLeague is a NatCup. Any other type gives null and throws on the
            // next line.
            NatCup cup = RootLeague as NatCup;
            if (cup.Schedule.PairingsPerDay.ContainsKey(cup.GetCurrentMatchDayCount()))
            {
                int counter = 0;
                var curMatchday = cup.GetCurrentMatchDayCount();
                // Winners are used in order. The counter consumes one for each empty slot and two
                // for a pairing with both sides empty.
                var previousroundwinners = cup.GetWinnersOfPreviousRound(curMatchday - 1);

                for (int i = 0; i < cup.Schedule.PairingsPerDay[curMatchday].Count; i++)
                {
                    // Pairings with both clubs fixed are rebuilt as fresh Match objects for the
                    // current matchday.
                    if (cup.Schedule.PairingsPerDay[curMatchday][i].HomeClub != null && cup.Schedule.PairingsPerDay[curMatchday][i].AwayClub != null)
                    {
                        cup.Schedule.PairingsPerDay[curMatchday][i] = new Match(
                            cup.Schedule.PairingsPerDay[curMatchday][i].HomeClub,
                            cup.Schedule.PairingsPerDay[curMatchday][i].AwayClub,
                            cup.GetCurrentMatchDayCount(), cup);

                        
                    }
                    else if (cup.Schedule.PairingsPerDay[curMatchday][i].HomeClub != null)
                    {
                        cup.Schedule.PairingsPerDay[curMatchday][i] = new Match(
                            cup.Schedule.PairingsPerDay[curMatchday][i].HomeClub,
                            previousroundwinners[counter],
                            cup.GetCurrentMatchDayCount(), cup);
                            
                           
                        counter++;
                    }
                    else if (cup.Schedule.PairingsPerDay[curMatchday][i].AwayClub != null)
                    {
                        cup.Schedule.PairingsPerDay[curMatchday][i] = new Match(
                            previousroundwinners[counter],
                            cup.Schedule.PairingsPerDay[curMatchday][i].AwayClub,
                            cup.GetCurrentMatchDayCount(), cup);
                          
                        counter++;
                    }
                    else
                    {
                        cup.Schedule.PairingsPerDay[curMatchday][i] = new Match(
                          previousroundwinners[counter],
                          previousroundwinners[counter + 1],
                            cup.GetCurrentMatchDayCount(), cup);
                 
                        counter += 2;
                    }
                }
         
                // Per-round bookkeeping is reset after the pairings are built, so match indices
                // start again at 1.
                cup.TemporaryWinnersPerMatch = new Dictionary<int, Club>();
                cup.currentMatchIndex = 1;
            }
        }

        public virtual bool IsCupRoundResultValid(MatchData currentMatchData)
        {
            // A draw gives no winner, which leaves the cup round undetermined.
            if(currentMatchData.Winner != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Selects the Clubs that qualify for the National cup.
        /// Uses its own rules for qualification.
        /// </summary>
        /// <returns></returns>
        public virtual List<Club> GetQualifiedClubs()
        {
            NatCup natcup = RootLeague as NatCup;
            List<Club> clubs = new List<Club>();
            // Leagues are visited in LeagueID order, so higher tiers fill the 64 slots first.
            foreach (var league in GameManager.Instance.Data.Countries[natcup.CountryID].leagues.OrderBy(x => x.GetLeagueID()).ToArray())
            {
                var leagueID = league.GetLeagueID();
                if (leagueID == RulesStore.LeagueID.FirstLeague ||
                leagueID == RulesStore.LeagueID.SecondLeague ||
                leagueID == RulesStore.LeagueID.ThirdLeague)
                {
                    foreach (var club in league.Group)
                    {
                        // The cap of 64 is checked for each club, so a league can be cut off
                        // partway through.
                        if (clubs.Count < 64)
                        {
                            // CurrentNatCup is set only for clubs that are actually added.
                            club.CurrentNatCup = natcup;
                            clubs.Add(club);
                        }
                    }
                }
                if (leagueID == RulesStore.LeagueID.FourthLeague)
                {
                    foreach (var club in league.Group)
                    {
                        // Takes positions below 7 from the fourth league and below 3 from the
                        // fifth and sixth leagues.
                        if (league.GetPositionOfClub(club) < 7 && clubs.Count < 64)
                        {
                            club.CurrentNatCup = natcup;
                            clubs.Add(club);
                        }
                    }
                }
                if (leagueID == RulesStore.LeagueID.FifthLeague
                    || leagueID == RulesStore.LeagueID.SixthLeague)
                {
                    foreach (var club in league.Group)
                    {
                        if (league.GetPositionOfClub(club) < 3 && clubs.Count < 64)
                        {
                            club.CurrentNatCup = natcup;
                            clubs.Add(club);
                        }
                    }
                }
                // Stops early once the field is full, so lower leagues are never visited.
                if (clubs.Count == 64)
                    break;

            }

            return clubs;
        }

        /// <summary>
        /// Analyzes the competitions in tree and calculated clubs to move between them or to change their position.
        /// </summary>
        /// <returns></returns>
        public List<ClubChange> CalculateChanges(List<Match> relegationMatches)
        {
            return DoCalculateChanges(relegationMatches);
        }

        /// <summary>
        /// Describes one club's move between leagues or within a league's ranking after a
        /// competition.
        /// </summary>
        public class ClubChange
        {
            public readonly Club Club;

            public readonly ICompetitionBase CurrentLeague;
            public readonly ICompetitionBase NextLeague;

            public readonly int CurrentRanking;

            /// <summary>
            /// NextRanking of -1 means Club is changing leagues, and exact position there is determined by league rules.
            /// </summary>
            public readonly int NextRanking;

            /// <summary>
            /// The relegation match that helped calculate current match result.
            /// </summary>
            public readonly Match RelegationMatch;

            /// <summary>
            /// Compares by reference, so it is true only when the two are different competition
            /// objects.
            /// </summary>
            public bool HasChangedLeagues => CurrentLeague != NextLeague;
            public bool HasChangedRanking => CurrentRanking != NextRanking;

            /// <summary>
            /// A deeper hierarchy means a lower tier. Moving to a greater depth counts as
            /// relegation.
            /// </summary>
            public bool WasRelegated => HasChangedLeagues && CurrentLeague.CalcLeagueHierarchyDepth() < NextLeague.CalcLeagueHierarchyDepth();

            public bool WasPromoted => HasChangedLeagues && CurrentLeague.CalcLeagueHierarchyDepth() > NextLeague.CalcLeagueHierarchyDepth();

            public ClubChange(Club club, ICompetitionBase currentLeague, ICompetitionBase nextLeague, int currentRanking, int nextRanking, Match relegationMatch = null)
            {
                Club = club;
                CurrentLeague = currentLeague;
                NextLeague = nextLeague;
                CurrentRanking = currentRanking;
                NextRanking = nextRanking;
                RelegationMatch = relegationMatch;
            }
        }
    }
}
