/*
 * Builds multi-stage play-off competitions whose participants are proxies, resolved later from
 * league standings or from earlier rounds. The English and Italian formats feed the winners of
 * earlier ties, picked with SelectByRanking(0), into a final SuperCompetition that owns the
 * earlier rounds. The German format is a single two-legged tie between two leagues. Every date is
 * derived from the start argument by adding day offsets.
 */
using System;

namespace Competitions
{
	public static class RelegationFactory
	{
		/// <summary>
		/// Pairs league ranking indices 2 v 5 and 3 v 4, on the same scale where index 0 picks a
		/// tie's winner. With start S, both first-round ties fall in S to S+3 and the final is
		/// played on S+6.
		/// </summary>
		public static ICompetition CreateEnglishStyleRelegation(string name, ICompetition league, DateTime start)
		{
			//https://en.wikipedia.org/wiki/EFL_Championship_play-offs
			ICompetitorProxy[] finalists = new ICompetitorProxy[4];
			// League places use ShowCurrentIfUnfinished, whereas the later rounds use
			// ShowUndefinedIfUnfinished for their winners.
			finalists[0] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(2));
			finalists[1] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(3));
			finalists[2] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(4));
			finalists[3] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(5));

			var relegationRound1 = new TimePeriod(start, start.AddDays(3));
			DefaultCompetition relegationRound1_game1 = CompetitionFactory.CreateTwoLeggedTie_NoAwayRule(name + " Round 1, Game 1", new ICompetitorProxy[] { finalists[0], finalists[3] }, relegationRound1);
			DefaultCompetition relegationRound1_game2 = CompetitionFactory.CreateTwoLeggedTie_NoAwayRule(name + " Round 1, Game 2", new ICompetitorProxy[] { finalists[1], finalists[2] }, relegationRound1);

			ICompetitorProxy[] finalists_2 = new ICompetitorProxy[2];
			finalists_2[0] = CompetitorFromCompetition.ShowUndefinedIfUnfinished(relegationRound1_game1, new SelectByRanking(0));
			finalists_2[1] = CompetitorFromCompetition.ShowUndefinedIfUnfinished(relegationRound1_game2, new SelectByRanking(0));

			// Start and end are the same day, three days after round one ends.
			var relegationRound2 = new TimePeriod(relegationRound1.end.AddDays(3), relegationRound1.end.AddDays(3));
			ICompetitionRuleset relegationFinalRuleset = SimpleCompetitionRulesetFactory.CreateBasicCompetitionRuleset(relegationRound2, 2, 2);
			ICompetitionRankingStrategy relegationRankingStrategy = new TournamentRankingStrategy();
			SingleMatchScheduler relegationScheduler = new SingleMatchScheduler();

			// The two round-one ties are passed in as subcompetitions, and the two winner proxies
			// become the final's entrants.
			return new SuperCompetition<ICompetitionRuleset, IScheduledMatch>(
				name,
				relegationFinalRuleset,
				relegationScheduler,
				relegationRankingStrategy,
				finalists_2,
				new DefaultCompetition[] { relegationRound1_game1, relegationRound1_game2 }
			);
		}

		/// <summary>
		/// Uses ranking indices 2 to 7. Indices 4 v 7 and 5 v 6 play single matches on S. Their
		/// winners then meet indices 2 and 3 respectively in two-legged ties, and the two tie
		/// winners contest a two-legged final.
		/// </summary>
		public static ICompetition CreateItalianStyleRelegation(string name, ICompetition league, DateTime start)
		{
			ICompetitorProxy[] finalists = new ICompetitorProxy[6];
			finalists[0] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(2));
			finalists[1] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(3));
			finalists[2] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(4));
			finalists[3] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(5));
			finalists[4] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(6));
			finalists[5] = CompetitorFromCompetition.ShowCurrentIfUnfinished(league, new SelectByRanking(7));

			var relegationRound1 = new TimePeriod(start, start);
			DefaultCompetition relegationRound1_game1 = CompetitionFactory.CreateSingleMatch(name + " Round 1, Game 1", new ICompetitorProxy[] { finalists[2], finalists[5] }, relegationRound1);
			DefaultCompetition relegationRound1_game2 = CompetitionFactory.CreateSingleMatch(name + " Round 1, Game 2", new ICompetitorProxy[] { finalists[3], finalists[4] }, relegationRound1);

			ICompetitorProxy[] finalists_2 = new ICompetitorProxy[2];
			finalists_2[0] = CompetitorFromCompetition.ShowUndefinedIfUnfinished(relegationRound1_game1, new SelectByRanking(0));
			finalists_2[1] = CompetitorFromCompetition.ShowUndefinedIfUnfinished(relegationRound1_game2, new SelectByRanking(0));

			var relegationRound2 = new TimePeriod(relegationRound1.end.AddDays(3), relegationRound1.end.AddDays(6));
			// Round two uses CreateTwoLeggedTie rather than the NoAwayRule variant used by the
			// English format.
			DefaultCompetition relegationRound2_game1 = CompetitionFactory.CreateTwoLeggedTie(name + " Round 2, Game 1", new ICompetitorProxy[] { finalists_2[0], finalists[0] }, relegationRound2);
			DefaultCompetition relegationRound2_game2 = CompetitionFactory.CreateTwoLeggedTie(name + " Round 2, Game 2", new ICompetitorProxy[] { finalists_2[1], finalists[1] }, relegationRound2);

			ICompetitorProxy[] finalists_3 = new ICompetitorProxy[2];
			finalists_3[0] = CompetitorFromCompetition.ShowUndefinedIfUnfinished(relegationRound2_game1, new SelectByRanking(0));
			finalists_3[1] = CompetitorFromCompetition.ShowUndefinedIfUnfinished(relegationRound2_game2, new SelectByRanking(0));

			// Each round starts three days after the previous one ends, so round two runs S+3 to
			// S+6 and the final S+9 to S+12.
			var relegationRound3 = new TimePeriod(relegationRound2.end.AddDays(3), relegationRound2.end.AddDays(6));
			ICompetitionRuleset relegationFinalRuleset = SimpleCompetitionRulesetFactory.CreateBasicCompetitionRuleset(relegationRound3, 2, 2);
			ICompetitionRankingStrategy relegationRankingStrategy = new TournamentRankingStrategy();
			TwoLeggedTieScheduler relegationScheduler = new TwoLeggedTieScheduler();

			return new SuperCompetition<ICompetitionRuleset, IScheduledMatch>(
				name,
				relegationFinalRuleset,
				relegationScheduler,
				relegationRankingStrategy,
				finalists_3,
				new DefaultCompetition[] { relegationRound1_game1, relegationRound1_game2, relegationRound2_game1, relegationRound2_game2 }
			);
		}

		/// <summary>
		/// Takes index 2 counted through SelectByRankingInversed from upperLeague and index 2 of
		/// lowerLeague. It returns the tie itself rather than wrapping it in a SuperCompetition,
		/// and the tie runs from S to S+3.
		/// </summary>
		public static ICompetition CreateGermanStyleRelegation(string name, ICompetition upperLeague, ICompetition lowerLeague, DateTime start)
		{
			// https://en.wikipedia.org/wiki/Promotion_and_relegation_in_German_football
			var finalists = new ICompetitorProxy[2];
			finalists[0] = CompetitorFromCompetition.ShowCurrentIfUnfinished(upperLeague, new SelectByRankingInversed(2));
			finalists[1] = CompetitorFromCompetition.ShowCurrentIfUnfinished(lowerLeague, new SelectByRanking(2));

			var relegationRound = new TimePeriod(start, start.AddDays(3));
			return CompetitionFactory.CreateTwoLeggedTie(name, finalists, relegationRound);
		}
	}
}
