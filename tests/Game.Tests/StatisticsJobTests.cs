using System.Linq;
using Xunit;

/// <summary>
/// The statistics jobs as a player does them through the host: the league table of the user's league, and its
/// match days (the fixtures of a match day).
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
	public void MatchDaysShowTheFixturesOfAMatchDay()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnStatistics", "click StatsFixture", "show CWMatchDayView(Clone)" }).ToArray());

		Assert.Contains("LeagueInformationPrefab(Clone)", output);
		Assert.Contains("SV Berlin", output.Split("> show CWMatchDayView(Clone)").Last());
	}
}
