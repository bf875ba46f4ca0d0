/*
 * Decides the relegation play-offs between three tiers: the root league, its first child league
 * and that child's first child. UpdateRelegationMatches writes the two-legged ties into the empty
 * relegation days that BundesligaScheduler appends. RelegationMatches reads those days back, and
 * the winner, loser and validity methods judge the ties from their results. DoCalculateChanges
 * then turns the final rankings and both tie results into the list of club moves between tiers.
 * Every tier's scheduler must be a BundesligaScheduler whose GetPairingsPerDay has already run,
 * because the relegation day indices come from it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LeaguesV2.Bundesliga
{
	public class BundesligaFinalizer : CompetitionFinalizerBase
	{
		public BundesligaFinalizer(ICompetitionBase rootLeague) : base(rootLeague)
		{
		}

		public override Dictionary<ILeague, List<IMatch>> RelegationMatches
		{
			get
			{
				// Each list holds the two relegation day keys of its tier, first leg first. Only
				// the first match on each of those days is the tie, so every tier maps to exactly
				// two legs. These reads need tiers that were not skipped, since a skipped league
				// gets no relegation days.
				List<int> relegationMatchDayIndices = (RootLeague.Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
				List<int> relegationMatchDayIndices2 = (RootLeague.ChildLeagues[0].Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
				List<int> relegationMatchDayIndices3 = (RootLeague.ChildLeagues[0].ChildLeagues[0].Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
				Dictionary<ILeague, List<IMatch>> result = new Dictionary<ILeague, List<IMatch>>
				{
					{
						(ILeague)RootLeague,
						new List<IMatch>
						{
							RootLeague.Schedule.PairingsPerDay[relegationMatchDayIndices[0]][0],
							RootLeague.Schedule.PairingsPerDay[relegationMatchDayIndices[1]][0]
						}
					},
					{
						(ILeague)RootLeague.ChildLeagues[0],
						new List<IMatch>
						{
							RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[relegationMatchDayIndices2[0]][0],
							RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[relegationMatchDayIndices2[1]][0]
						}
					},
					{
						(ILeague)RootLeague.ChildLeagues[0].ChildLeagues[0],
						new List<IMatch>
						{
							RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[relegationMatchDayIndices3[0]][0],
							RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[relegationMatchDayIndices3[1]][0]
						}
					}
				};
				return result;
			}
		}

		public override void UpdateRelegationMatches()
		{
			// The rankings are copied into new lists so the Reverse calls below do not reorder the
			// lists that GetRankedClubs returned.
			List<Club> topTierClubs = new List<Club>(RootLeague.GetRankedClubs());
			List<Club> secondTierClubs = new List<Club>(RootLeague.ChildLeagues[0].GetRankedClubs());
			List<Club> thirdTierClubs = new List<Club>(RootLeague.ChildLeagues[0].ChildLeagues[0].GetRankedClubs());
			Club clubOfCurrentUser = GameManager.Instance.GetClubOfCurrentUser();
			List<int> topTierIndices = (RootLeague.Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
			List<int> secondTierIndices = (RootLeague.ChildLeagues[0].Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
			List<int> thirdTierIndices = (RootLeague.ChildLeagues[0].ChildLeagues[0].Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
			// After reversing, index 0 is the top tier's last-placed club, so decentPlace counts
			// from the bottom. For example, RelegationDecentPlaces[0] = 3 gives decentPlace 2,
			// which picks the third-last club.
			topTierClubs.Reverse();
			int decentPlace = GameDesignData.League.GetLeagueData((RootLeague as League)).RelegationDecentPlaces[0] - 1;
			int decentPlace2 = GameDesignData.League.GetLeagueData((RootLeague.ChildLeagues[0] as League)).RelegationDecentPlaces[0] - 1;
			// The top-versus-second-tier tie pairs that club with the second tier's third-placed
			// club (index 2 of the unreversed ranking), with the top-tier club at home in the
			// first leg. The tie goes on the second tier's relegation days when the user's club is
			// that third-placed club, and on the root league's days otherwise.
			if (secondTierClubs[2] == clubOfCurrentUser)
			{
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[0]][0].HomeClub = topTierClubs[decentPlace];
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[0]][0].AwayClub = secondTierClubs[2];
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[1]][0].HomeClub = secondTierClubs[2];
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[1]][0].AwayClub = topTierClubs[decentPlace];
			}
			else
			{
				RootLeague.Schedule.PairingsPerDay[topTierIndices[0]][0].HomeClub = topTierClubs[decentPlace];
				RootLeague.Schedule.PairingsPerDay[topTierIndices[0]][0].AwayClub = secondTierClubs[2];
				RootLeague.Schedule.PairingsPerDay[topTierIndices[1]][0].HomeClub = secondTierClubs[2];
				RootLeague.Schedule.PairingsPerDay[topTierIndices[1]][0].AwayClub = topTierClubs[decentPlace];
			}

			// The second-versus-third-tier tie pairs the second tier's club at decentPlace2 from
			// the bottom with the third tier's third-placed club. If the user's club is third in
			// either of those tiers, the tie goes on the third tier's relegation days. This keeps
			// it off the second-tier days that the first tie may already occupy.
			if (thirdTierClubs[2] == clubOfCurrentUser || secondTierClubs[2] == clubOfCurrentUser)
			{
				// Reversed only now, because secondTierClubs[2] above must still be the second tier's
				// third-placed club.
				secondTierClubs.Reverse();
				// Statistics already stored for these days are re-keyed before the clubs are
				// overwritten, because CheckAndCorrectStatistics finds the old entry through the
				// clubs still set on the match.
				CheckAndCorrectStatistics(secondTierClubs[decentPlace2], thirdTierClubs[2], thirdTierIndices[0], (RootLeague.ChildLeagues[0].ChildLeagues[0] as League));
				CheckAndCorrectStatistics(thirdTierClubs[2], secondTierClubs[decentPlace2], thirdTierIndices[1], (RootLeague.ChildLeagues[0].ChildLeagues[0] as League));
				RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[thirdTierIndices[0]][0].HomeClub = secondTierClubs[decentPlace2];
				RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[thirdTierIndices[0]][0].AwayClub = thirdTierClubs[2];
				RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[thirdTierIndices[1]][0].HomeClub = thirdTierClubs[2];
				RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[thirdTierIndices[1]][0].AwayClub = secondTierClubs[decentPlace2];
			}
			else
			{
				// The list is reversed here as well, so decentPlace2 counts from the bottom of the
				// second tier.
				secondTierClubs.Reverse();
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[0]][0].HomeClub = secondTierClubs[decentPlace2];
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[0]][0].AwayClub = thirdTierClubs[2];
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[1]][0].HomeClub = thirdTierClubs[2];
				RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[1]][0].AwayClub = secondTierClubs[decentPlace2];
			}
		}

		/// <summary>
		/// Checks if in the given matchday is the correct match. If not it will correct the steatistics and the result
		/// </summary>
		private void CheckAndCorrectStatistics(Club home, Club away, int matchDayIndex, League league)
		{
			// Nothing happens unless the day exists, holds a match, and that match already has a
			// home club. An unfilled day has no statistics to re-key.
			List<IMatch> matches;
			if (league.Schedule.PairingsPerDay.TryGetValue(matchDayIndex, out matches) && matches?.Count != 0 && matches[0].HomeClub != null)
			{
				// When the stored pairing differs from the wanted one, the statistics entry under
				// the old (home ID, away ID) key is moved under the new pair, with its Clubs
				// rewritten. For example, key (5, 9) becomes (12, 7) for home club 12 and away
				// club 7.
				if (league.Schedule.PairingsPerDay[matchDayIndex][0].HomeClub != home || league.Schedule.PairingsPerDay[matchDayIndex][0].AwayClub != away)
				{
					var changedClub = league.Schedule.PairingsPerDay[matchDayIndex][0].HomeClub;
					var outDatedClub = league.Schedule.PairingsPerDay[matchDayIndex][0].AwayClub;
					var matchStatistics = league.LatestStatistics.MatchDays[matchDayIndex][new KeyValuePair<int, int>(changedClub.ID, outDatedClub.ID)];
					matchStatistics.Clubs[0] = home;
					matchStatistics.Clubs[1] = away;
					league.LatestStatistics.MatchDays[matchDayIndex].Add(new KeyValuePair<int, int>(home.ID, away.ID), matchStatistics);
					league.LatestStatistics.MatchDays[matchDayIndex].Remove(new KeyValuePair<int, int>(changedClub.ID, outDatedClub.ID));
				}
			}
		}

		public override Dictionary<ILeague, List<Club>> GetRelegationWinnersPerLeague()
		{
			Dictionary<ILeague, List<IMatch>> relMatches = RelegationMatches;
			Dictionary<ILeague, List<Club>> winnersPerLeague = new Dictionary<ILeague, List<Club>>();
			// Legs without both clubs are skipped, and match remembers the previous filled leg. A
			// decision is therefore made only at the second filled leg, and a tie with just one
			// filled leg records nothing.
			foreach (KeyValuePair<ILeague, List<IMatch>> item in relMatches)
			{
				List<IMatch> legs = item.Value;
				IMatch match = null;
				foreach (IMatch leg in legs)
				{
					if (!(leg.HomeClub == null) && !(leg.AwayClub == null))
					{
						// Legs with different winners are settled on aggregate. First-leg goals at
						// index 0 and 1 are added to the second-leg goals at the indices that
						// GetRelegationClubIndicesForSecondMatchDay returns.
						if (match != null && match.Winner != leg.Winner)
						{
							MatchData firstLegResult = match.GetResultData();
							MatchData secondLegResult = leg.GetResultData();
							GetRelegationClubIndicesForSecondMatchDay(firstLegResult, secondLegResult, out var homeClubIndex, out var awayClubIndex);
							// For example, a first leg of 2:1 and a second leg of 1:2, with
							// homeClubIndex 1 and awayClubIndex 0, give 2+2 = 4 against 1+1 = 2,
							// so this branch is taken. A club is listed only when its league ID is
							// greater than its opponent's, and it is filed under its current
							// league.
							if (firstLegResult.Goals[0] + secondLegResult.Goals[homeClubIndex] > firstLegResult.Goals[1] + secondLegResult.Goals[awayClubIndex])
							{
								if (secondLegResult.Clubs[1].CurrentLeague.GetLeagueID() > secondLegResult.Clubs[0].CurrentLeague.GetLeagueID())
								{
									if (!winnersPerLeague.ContainsKey(secondLegResult.Clubs[1].CurrentLeague))
									{
										winnersPerLeague.Add(secondLegResult.Clubs[1].CurrentLeague, new List<Club>());
									}
									winnersPerLeague[secondLegResult.Clubs[1].CurrentLeague].Add(secondLegResult.Clubs[1]);
								}
							}
							else if (firstLegResult.Goals[0] + secondLegResult.Goals[homeClubIndex] < firstLegResult.Goals[1] + secondLegResult.Goals[awayClubIndex])
							{
								if (secondLegResult.Clubs[0].CurrentLeague.GetLeagueID() > secondLegResult.Clubs[1].CurrentLeague.GetLeagueID())
								{
									if (!winnersPerLeague.ContainsKey(secondLegResult.Clubs[0].CurrentLeague))
									{
										winnersPerLeague.Add(secondLegResult.Clubs[0].CurrentLeague, new List<Club>());
									}
									winnersPerLeague[secondLegResult.Clubs[0].CurrentLeague].Add(secondLegResult.Clubs[0]);
								}
							}
							else
							{
								// An aggregate draw is treated as impossible here. The exception
								// carries the full relegation log.
								throw new Exception("RelegationResult shouldnt be possible, check ResultValidation\n\n" + PrintDetailedRelevationLog(relMatches, match, firstLegResult, secondLegResult));
							}
						}
						else if (match != null)
						{
							// Either the same winner took both legs, or the second leg was a draw,
							// in which case the first-leg winner is used. If both legs were drawn,
							// winner is null and nothing is recorded.
							Club winner = leg.HasWinner ? leg.Winner : match.Winner;
							// The loser is whichever first-leg club is not the winner. The winner
							// is listed only if its league ID is greater than the loser's.
							Club loser = match.HomeClub == winner ? match.AwayClub : match.HomeClub;
							if (winner != null && loser != null && winner.CurrentLeague.GetLeagueID() > loser.CurrentLeague.GetLeagueID())
							{
								if (!winnersPerLeague.ContainsKey(winner.CurrentLeague))
								{
									winnersPerLeague.Add(winner.CurrentLeague, new List<Club>());
								}
								winnersPerLeague[winner.CurrentLeague].Add(winner);
							}
						}
						match = leg;
					}
				}
			}
			return winnersPerLeague;
		}

		/// <summary>
		/// Builds a multi-line diagnostic of every tier's relegation legs: clubs, day indices and
		/// scores, followed by the disputed first match and both results. Null clubs print as
		/// (NULL). A GetResultData failure is written as text rather than thrown, so building this
		/// log while raising an exception does not replace the original error.
		/// </summary>
		private string PrintDetailedRelevationLog(Dictionary<ILeague, List<IMatch>> relegationMatches, IMatch firstMatch, MatchData firstResults, MatchData secondResults)
		{
			StringBuilder stringBuilder = new StringBuilder("---------- START ----------\n");
			int leagueNumber = 0;
			foreach (KeyValuePair<ILeague, List<IMatch>> relegationMatch in relegationMatches)
			{
				stringBuilder.AppendLine($"League {leagueNumber}: ID {relegationMatch.Key.ID}");
				int matchNumber = 0;
				foreach (IMatch item in relegationMatch.Value)
				{
					stringBuilder.AppendLine($"\tMatch {matchNumber}: {item.HomeClub?.ToString() ?? "(NULL)"} : {item.AwayClub?.ToString() ?? "(NULL)"} on day {item.MatchDayIndex}");
					if (item.HomeClub != null && item.AwayClub != null)
					{
						try
						{
							MatchData resultData = item.GetResultData();
							stringBuilder.AppendLine($"\t\t{resultData.Goals[0]} : {resultData.Goals[1]}");
						}
						catch
						{
							stringBuilder.AppendLine("\t\tFAILED TO RETRIEVE RESULTS");
						}
					}
					matchNumber++;
				}
				leagueNumber++;
			}
			stringBuilder.AppendLine("\n");
			stringBuilder.AppendLine($"First Match: {firstMatch?.HomeClub} : {firstMatch?.AwayClub} on day {firstMatch?.MatchDayIndex}");
			stringBuilder.AppendLine($"First Results: {firstResults?.Goals[0]} : {firstResults?.Goals[1]} on day {firstResults?.MatchDayIndex}");
			stringBuilder.AppendLine($"Second Results: {secondResults?.Goals[0]} : {secondResults?.Goals[1]} on day {secondResults?.MatchDayIndex}");
			stringBuilder.AppendLine();
			stringBuilder.AppendLine("Current match day count: " + (RootLeague != null ? RootLeague.CurrentMatchDayCount.ToString() : "(NULL)"));
			stringBuilder.AppendLine("---------- END ----------");
			return stringBuilder.ToString();
		}

		public override bool IsRelegationResultValid(MatchData currentMatchResults)
		{
			// The method picks the first-leg result of the tie that the given result belongs to.
			// It uses the root's days when a FirstLeague club plays, unless this is the user's
			// match and the user is in the German second league. It uses the third tier's days for
			// the user's German third-league match, or when the user is third in the second
			// league. Otherwise it uses the second tier's days.
			List<int> topTierIndices = (RootLeague.Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
			List<int> secondTierIndices = (RootLeague.ChildLeagues[0].Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
			List<int> thirdTierIndices = (RootLeague.ChildLeagues[0].ChildLeagues[0].Ruleset.Scheduler as BundesligaScheduler).GetRelegationMatchDayIndices();
			bool isUserMatch = currentMatchResults.GetUserClubIndex() != -1;
			bool isUserLeagueGerman = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID == (int)Country.NAME_ID.Deutschland;
			RulesStore.LeagueID leagueID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID();
			MatchData matchData = null;
			if (currentMatchResults.Clubs[0].CurrentLeague.GetLeagueID() == RulesStore.LeagueID.FirstLeague || currentMatchResults.Clubs[1].CurrentLeague.GetLeagueID() == RulesStore.LeagueID.FirstLeague)
			{
				matchData = ((!(isUserLeagueGerman && leagueID == RulesStore.LeagueID.SecondLeague) || !isUserMatch) ? RootLeague.Schedule.PairingsPerDay[topTierIndices[0]][0].GetResultData() : RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[0]][0].GetResultData());
			}
			else if (isUserLeagueGerman && ((leagueID == RulesStore.LeagueID.ThirdLeague && isUserMatch) || (leagueID == RulesStore.LeagueID.SecondLeague && RootLeague.ChildLeagues[0].GetRankedClubs()[2] == GameManager.Instance.GetClubOfCurrentUser())))
			{
				matchData = RootLeague.ChildLeagues[0].ChildLeagues[0].Schedule.PairingsPerDay[thirdTierIndices[0]][0].GetResultData();
			}
			else
			{
				matchData = RootLeague.ChildLeagues[0].Schedule.PairingsPerDay[secondTierIndices[0]][0].GetResultData();
			}
			// The result is valid when it falls on the first leg's own day. A later day is valid
			// only when IsWinnerOfBothMatchesFound returns non-null for the two results, and an
			// earlier day is never valid.
			if (matchData.MatchDayIndex == currentMatchResults.MatchDayIndex)
			{
				return true;
			}
			if (currentMatchResults.MatchDayIndex > matchData.MatchDayIndex)
			{
				if (IsWinnerOfBothMatchesFound(matchData, currentMatchResults) != null)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		public override Dictionary<ILeague, List<Club>> GetRelegationLosersPerLeague()
		{
			Dictionary<ILeague, List<IMatch>> relMatches = RelegationMatches;
			Dictionary<ILeague, List<Club>> losersPerLeague = new Dictionary<ILeague, List<Club>>();
			// This mirrors GetRelegationWinnersPerLeague with each comparison reversed. Where that
			// method lists Clubs[1] or Clubs[0] as a winner for a greater league ID, this one
			// lists it as a loser for a smaller one.
			foreach (KeyValuePair<ILeague, List<IMatch>> item in relMatches)
			{
				List<IMatch> legs = item.Value;
				IMatch match = null;
				foreach (IMatch leg in legs)
				{
					if (!(leg.HomeClub == null) && !(leg.AwayClub == null))
					{
						if (match != null && match.Winner != leg.Winner)
						{
							MatchData firstLegResult = match.GetResultData();
							MatchData secondLegResult = leg.GetResultData();
							GetRelegationClubIndicesForSecondMatchDay(firstLegResult, secondLegResult, out var homeClubIndex, out var awayClubIndex);
							if (firstLegResult.Goals[0] + secondLegResult.Goals[homeClubIndex] < firstLegResult.Goals[1] + secondLegResult.Goals[awayClubIndex])
							{
								if (secondLegResult.Clubs[1].CurrentLeague.GetLeagueID() < secondLegResult.Clubs[0].CurrentLeague.GetLeagueID())
								{
									if (!losersPerLeague.ContainsKey(secondLegResult.Clubs[1].CurrentLeague))
									{
										losersPerLeague.Add(secondLegResult.Clubs[1].CurrentLeague, new List<Club>());
									}
									losersPerLeague[secondLegResult.Clubs[1].CurrentLeague].Add(secondLegResult.Clubs[1]);
								}
							}
							else if (firstLegResult.Goals[0] + secondLegResult.Goals[homeClubIndex] > firstLegResult.Goals[1] + secondLegResult.Goals[awayClubIndex])
							{
								if (secondLegResult.Clubs[0].CurrentLeague.GetLeagueID() < secondLegResult.Clubs[1].CurrentLeague.GetLeagueID())
								{
									if (!losersPerLeague.ContainsKey(secondLegResult.Clubs[0].CurrentLeague))
									{
										losersPerLeague.Add(secondLegResult.Clubs[0].CurrentLeague, new List<Club>());
									}
									losersPerLeague[secondLegResult.Clubs[0].CurrentLeague].Add(secondLegResult.Clubs[0]);
								}
							}
							else
							{
								// Unlike the winners case, an aggregate draw here throws without
								// the detailed log.
								throw new Exception("RelegationResult shouldnt be possible, check ResultValidation");
							}
						}
						else if (match != null)
						{
							// If both legs are drawn, winner is null and no loser is recorded.
							Club winner = (leg.HasWinner ? leg.Winner : match.Winner);
							// When both legs have the same winner, the first-leg club that is not
							// the winner is listed, but only if its league ID is smaller than the
							// winner's.
							Club loser = ((match.HomeClub == winner) ? match.AwayClub : match.HomeClub);
							if (winner != null && loser != null && loser.CurrentLeague.GetLeagueID() < winner.CurrentLeague.GetLeagueID())
							{
								if (!losersPerLeague.ContainsKey(loser.CurrentLeague))
								{
									losersPerLeague.Add(loser.CurrentLeague, new List<Club>());
								}
								losersPerLeague[loser.CurrentLeague].Add(loser);
							}
						}
						match = leg;
					}
				}
			}
			return losersPerLeague;
		}

		protected override List<ClubChange> DoCalculateChanges(List<Match> relegationMatches)
		{
			// Only a German root league produces changes; any other country gets an empty list.
			League league = RootLeague as League;
			if (league.CountryID == (int)Country.NAME_ID.Deutschland)
			{
				ICompetitionBase rootLeague = RootLeague;
				ICompetitionBase competitionBase = RootLeague.ChildLeagues[0];
				ICompetitionBase childLeague = competitionBase.ChildLeagues[0];
				List<Club> rankedClubs = rootLeague.GetRankedClubs();
				List<Club> rankedClubs2 = competitionBase.GetRankedClubs();
				List<Club> rankedClubs3 = childLeague.GetRankedClubs();
				// relegationMatches[0] is read as the top-versus-second-tier tie, and [1] as the
				// second-versus-third-tier tie. A swap is recorded only when the away club won, so
				// a home win leaves both entries for that tie null.
				Match match = relegationMatches[0];
				ClubChange clubChange = null;
				ClubChange clubChange2 = null;
				if (match.Winner == match.AwayClub)
				{
					clubChange = new ClubChange(match.HomeClub, rootLeague, competitionBase, 16, 3, match);
					clubChange2 = new ClubChange(match.AwayClub, competitionBase, rootLeague, 3, 16, match);
				}
				match = relegationMatches[1];
				ClubChange clubChange3 = null;
				ClubChange clubChange4 = null;
				if (match.Winner == match.AwayClub)
				{
					clubChange3 = new ClubChange(match.HomeClub, competitionBase, childLeague, 16, 3, match);
					clubChange4 = new ClubChange(match.AwayClub, childLeague, competitionBase, 3, 16, match);
				}
				// Besides the two optional swaps, each tier pair exchanges the upper tier's 17th
				// and 18th clubs (indices 16 and 17) with the lower tier's first two, so every
				// ranking needs at least 18 clubs. The numbers mirror each other: 17 and 1 for a
				// club going down, 1 and 17 for the club coming up.
				List<ClubChange> changes = new List<ClubChange>
				{
					clubChange,
					clubChange2,
					new ClubChange(rankedClubs[16], rootLeague, competitionBase, 17, 1, null),
					new ClubChange(rankedClubs[17], rootLeague, competitionBase, 18, 2, null),
					new ClubChange(rankedClubs2[0], competitionBase, rootLeague, 1, 17, null),
					new ClubChange(rankedClubs2[1], competitionBase, rootLeague, 2, 18, null),
					clubChange3,
					clubChange4,
					new ClubChange(rankedClubs2[16], competitionBase, childLeague, 17, 1, null),
					new ClubChange(rankedClubs2[17], competitionBase, childLeague, 18, 2, null),
					new ClubChange(rankedClubs3[0], childLeague, competitionBase, 1, 17, null),
					new ClubChange(rankedClubs3[1], childLeague, competitionBase, 2, 18, null)
				};
				// Null swaps are dropped, which leaves 8 changes when neither tie was won by the
				// away club and 12 when both were.
				changes.RemoveAll((ClubChange c) => c == null);
				return changes;
			}
			return new List<ClubChange>();
		}
	}
}
