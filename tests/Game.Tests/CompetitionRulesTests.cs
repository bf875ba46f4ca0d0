using System;
using System.Collections.Generic;
using System.Linq;
using Competitions;
using Xunit;

/// <summary>
/// The rules of the league and cup competitions (Competitions/*): the league schedule that
/// CompetitionFactory.CreateEuropeanLeague builds (the path LeagueV2Bridge takes), the league
/// table, and the two-legged ties of the relegation play-offs. Pure logic, no engine.
/// </summary>
public class CompetitionRulesTests
{
	[Fact]
	public void LeagueScheduleIsDoubleRoundRobinOneMatchPerClubAndDayOutsideTheBreaks()
	{
		ClubCompetitor[] clubs = Clubs(18);
		var league = CompetitionFactory.CreateEuropeanLeague(LeagueConfigDataFactory.Germany1(), 2024, Proxies(clubs), 0);
		var matches = league.GetScheduledMatches().ToList();

		// Every club hosts every other club exactly once: 18 * 17 distinct (home, away) pairs.
		Assert.Equal(18 * 17, matches.Count);
		Assert.All(matches, m => Assert.True(m.IsCompetitor1Home ^ m.IsCompetitor2Home));
		var homeAway = matches.Select(m => m.IsCompetitor1Home
			? (m.Competitor1.Resolve(), m.Competitor2.Resolve())
			: (m.Competitor2.Resolve(), m.Competitor1.Resolve())).ToList();
		Assert.All(homeAway, p => Assert.NotEqual(p.Item1, p.Item2));
		Assert.Equal(18 * 17, homeAway.Distinct().Count());

		// 34 match days in date order; on each, every club plays once.
		var days = matches.GroupBy(m => m.MatchDay).OrderBy(d => d.Key).ToList();
		Assert.Equal(Enumerable.Range(1, 34), days.Select(d => d.Key));
		Assert.All(days, d => Assert.Equal(18, d.SelectMany(m => new[] { m.Competitor1.Resolve(), m.Competitor2.Resolve() }).Distinct().Count()));
		for (int i = 1; i < days.Count; i++)
		{
			Assert.True(days[i - 1].Max(m => m.Date) < days[i].Min(m => m.Date));
		}

		// No match in July, in the winter break (23.12. - 16.1.) or after 30 May.
		Assert.All(matches, m =>
		{
			Assert.True(m.Date >= new DateTime(2024, 8, 2) && m.Date < new DateTime(2025, 5, 31), m.ToString());
			Assert.False(m.Date >= new DateTime(2024, 12, 23) && m.Date <= new DateTime(2025, 1, 16), m.ToString());
		});
	}

	[Fact]
	public void LeagueTableRanksByPointsThenGoalDifferenceThenGoalsScored()
	{
		ClubCompetitor[] c = Clubs(6);
		ClubCompetitor a = c[0], b = c[1], cc = c[2], w = c[3], d = c[4], i = c[5];
		// Entered in reverse, so the order of entry cannot produce the expected table.
		var league = CompetitionFactory.CreateEuropeanLeague(LeagueConfigDataFactory.Germany1(), 2024,
			Proxies(new[] { i, d, w, cc, b, a }), 0);
		var matches = league.GetScheduledMatches().ToList();

		var results = new List<MatchAndResult>
		{
			Result(matches, a, w, 3, 0),
			Result(matches, w, i, 1, 0),
			Result(matches, b, i, 4, 3),
			Result(matches, cc, i, 3, 2),
		};
		// Both legs of d against i end 0-0.
		foreach (var m in matches.Where(m => m.IsPlaying(d) && m.IsPlaying(i)))
		{
			results.Add(new MatchAndResult(m, MatchResultFactory.CreateResultWithGoals(m, d, 0, 0)));
		}
		Assert.Equal(6, results.Count);
		league.AddMatchResults(results);

		// a 3 pts +3 (3 goals), b 3 +1 (4), cc 3 +1 (3), w 3 -2 (1), d 2 0 (0), i 2 -3 (5):
		// a over b on goal difference though b scored more, b over cc on goals, w (one win) over
		// d (two draws) on points though d's goal difference is better.
		Assert.Equal(new ICompetitor[] { a, b, cc, w, d, i }, league.GetCurrentRanking().ToArray());
	}

	[Fact]
	public void TwoLeggedTieGoesToAggregateGoalsThenAwayGoals()
	{
		ClubCompetitor[] c = Clubs(2);
		ClubCompetitor x = c[0], y = c[1];
		var period = new TimePeriod(2025, 6, 1, 2025, 6, 14);

		// Each side hosts one leg, the first leg before the second.
		var tie = CompetitionFactory.CreateTwoLeggedTie("tie", Proxies(c), period);
		var legs = tie.GetScheduledMatches().OrderBy(m => m.Date).ToArray();
		Assert.Equal(2, legs.Length);
		Assert.True(legs[0].Date < legs[1].Date);
		Assert.Equal(new ICompetitor[] { x, y }, legs.Select(m => m.IsCompetitor1Home ? m.Competitor1.Resolve() : m.Competitor2.Resolve()));

		// 1-2 at x, 1-0 for x at y: 2-2 on aggregate, y scored two away goals, x one.
		Assert.Equal(y, Winner(tie, x, 1, 2, 1, 0));
		// 3-2 at x, 0-0 at y: x wins on aggregate although y scored more away goals.
		Assert.Equal(x, Winner(CompetitionFactory.CreateTwoLeggedTie("tie", Proxies(c), period), x, 3, 2, 0, 0));
		// Without the away rule the 2-2 tie is not given to y for its away goals (entry order stays).
		Assert.Equal(x, Winner(CompetitionFactory.CreateTwoLeggedTie_NoAwayRule("tie", Proxies(c), period), x, 1, 2, 1, 0));
	}

	/// <summary>
	/// Plays both legs (x's goals first in each) and returns the competitor ranked first.
	/// </summary>
	static ICompetitor Winner(ICompetition tie, ICompetitor x, int leg1X, int leg1Other, int leg2X, int leg2Other)
	{
		var legs = tie.GetScheduledMatches().OrderBy(m => m.Date).ToArray();
		tie.AddMatchResults(new[]
		{
			new MatchAndResult(legs[0], MatchResultFactory.CreateResultWithGoals(legs[0], x, leg1X, leg1Other)),
			new MatchAndResult(legs[1], MatchResultFactory.CreateResultWithGoals(legs[1], x, leg2X, leg2Other)),
		});
		return tie.GetCurrentRanking()[0];
	}

	/// <summary>
	/// The result of the first scheduled match between the two, with the first one's goals first.
	/// </summary>
	static MatchAndResult Result(List<IScheduledEuropeanLeagueMatch> matches, ICompetitor one, ICompetitor other, int goals, int goalsOther)
	{
		var match = matches.Where(m => m.IsPlaying(one) && m.IsPlaying(other)).OrderBy(m => m.Date).First();
		return new MatchAndResult(match, MatchResultFactory.CreateResultWithGoals(match, one, goals, goalsOther));
	}

	static ClubCompetitor[] Clubs(int count) =>
		Enumerable.Range(1, count).Select(id => new ClubCompetitor(new Club(id) { Name = "Club " + id })).ToArray();

	static ICompetitorProxy[] Proxies(IEnumerable<ClubCompetitor> clubs) =>
		clubs.Select(c => (ICompetitorProxy)new FixedCompetitor(c)).ToArray();
}
