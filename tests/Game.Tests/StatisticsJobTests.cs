using System.Linq;
using Xunit;

/// <summary>
/// The statistics jobs as a player does them through the host: the league table of the user's league and of another
/// country, its match days (the fixtures of a match day, stepped back and forth), and the eternal table, the national
/// cup, the four rankings and the international history.
/// </summary>
public class StatisticsJobTests
{
	[Fact]
	public void LeagueTableListsTheClubsOfTheUsersLeague()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnStatistics", "show CWLeagueTableView(Clone)" }).ToArray());

		Assert.Contains("LeagueTableLinePrefab(Clone)", output);
		Assert.Contains("ComponentText \"SV Berlin\"", output);
		Assert.Contains("ComponentText \"FC Hamburg\"", output);
	}

	[Fact]
	public void LeagueTableOfAnotherCountryShowsAfterChoosingIt()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStatistics", "type _countryDD Localized Text not found: \"FRA\"", "show LeagueTableDataTable",
		}).ToArray());

		string after = output.Split("> show LeagueTableDataTable").Last();
		Assert.Contains("ComponentText \"FC Paris\"", after);
		Assert.DoesNotContain("ComponentText \"SV Berlin\"", after);
	}

	[Fact]
	public void MatchDaysShowTheFixturesOfAMatchDay()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStatistics", "click StatsFixture", "show CWMatchDayView(Clone)", "click CWMatchDayView(Clone)/PrevButton",
			"click CWMatchDayView(Clone)/NextButton", "show CWMatchDayView(Clone)/MatchDayDD",
		}).ToArray());

		string first = output.Split("> show CWMatchDayView(Clone)")[1];
		Assert.Contains("LeagueInformationPrefab(Clone)", first);
		Assert.Contains("SV Berlin", first);
		Assert.Contains("MatchDayDD [dropdown \"1. ", first);
		Assert.Contains("MatchDayDD [dropdown \"2. ", output.Split("> show CWMatchDayView(Clone)/MatchDayDD").Last());
		Assert.DoesNotContain("KeyNotFoundException", output);
	}

	[Fact]
	public void EternalTableCupRankingsAndHistoryShowTheirClubs()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStatistics", "click StatsEternalTable", "show LeagueAnchor",
			"click Localized Text not found: \"CupCompetitions\"", "show CompAnchor",
			"click Rankings", "show RankingsAnchor", "click StatsRankKickers", "show RankingsAnchor",
			"click StatsRankFiveYear", "show RankingsAnchor", "click StatsRankEternalTable", "show RankingsAnchor",
			"click History", "show CWHistoryView(Clone)", "click Rankings", "show RankingsAnchor",
		}).ToArray());

		string[] views = output.Split("> show ").TakeLast(8).ToArray();
		Assert.Contains("CWEternalTableView(Clone)", views[0]);
		Assert.Contains("ComponentText \"SV Berlin\"", views[0]);
		Assert.Contains("Club1 \"", views[1]);
		Assert.Contains("CWClubsView(Clone)", views[2]);
		Assert.Contains("ComponentText \"SV Berlin\"", views[2]);
		Assert.Contains("PlayerName", views[3]);
		Assert.Contains("Season1Points", views[4]);
		Assert.Contains("CWEternalView(Clone)", views[5]);
		Assert.Contains("ComponentText \"SV Berlin\"", views[5]);
		Assert.Contains("headerText \"Localized Text not found: \"ChampionsLeague\"\"", views[6]);
		// Back on the rankings, the eternal table that was left open is shown again.
		Assert.Contains("CWEternalView(Clone)", views[7]);
	}

	/// <summary>Spain (ID 45) and Italy (ID 27) have IDs above the number of countries (22); the club and eternal
	/// rankings' country dropdowns list them all the same.</summary>
	[Fact]
	public void RankingsCountryDropdownsListEveryPlayableCountry()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnStatistics", "click Rankings", "type _countryDD Localized Text not found: \"ESP\"", "show RankingsAnchor",
			"click StatsRankEternalTable", "type _countryDD Localized Text not found: \"ITA\"", "show RankingsAnchor",
		}).ToArray());

		string[] views = output.Split("> show RankingsAnchor").TakeLast(2).ToArray();
		Assert.DoesNotContain("no option", output);
		Assert.Contains("ComponentText \"CD Madrid\"", views[0]);
		Assert.Contains("ComponentText \"US Roma\"", views[1]);
	}
}
