using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game's core loop, each through the host's commands after the new-game walk (SV Berlin, 30 June 2024, 38 days
/// to the first match, the national cup on 7 August): the Next button's week routine, and the match day.
/// </summary>
public class TurnJobTests
{
	/// <summary>The host's output from the first command after the walk on.</summary>
	static string Run(params string[] commands)
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray()).Replace("\r", "");
		return output.Substring(output.IndexOf("> " + commands[0]));
	}

	/// <summary>The week overlay lists each message of the week once, on its day, and the frame shows the account
	/// balance.</summary>
	[Fact]
	public void NextMovesTheDateOnAndCountsDownToTheMatch()
	{
		string output = Run(HostRun.NextWeek.Concat(new[] { "until BtnNextTurn", "show GameFrameCanvas/GameMenu(Clone)/DateText",
			"show GameFrameCanvas/GameMenu(Clone)/TxtDaysUntilNextGame", "show GameFrameCanvas/GameMenu(Clone)/TxtAccountBalance",
			"show weeklySchedule/DaySelectDataTable" }).ToArray());

		string frame = output.Substring(output.IndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"7 / ", frame);
		Assert.DoesNotContain("TxtDaysUntilNextGame \"38\"", frame);
		Assert.Matches("TxtAccountBalance \"[^\"]*[0-9]", frame);
		string week = frame.Substring(frame.IndexOf("> show weeklySchedule/DaySelectDataTable"));
		Assert.Single(Regex.Matches(week, "NewSponsorOfferTitle"));
	}

	/// <summary>The week routine up to the cup match day (7 August) and the match day as the player starts it: the
	/// line-up (filled up by the co-trainer when a training injury left a place empty), the announcement with the
	/// sponsor bet, and the interactive match turned off.</summary>
	static List<string> ToTheCupMatch(params string[] onTheAnnouncement)
	{
		var commands = new List<string>();
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText", "click BtnLineUpView", "wait 50", "until BtnStartMatchDay",
			"click BtnStartMatchDay", "click WarningPopUp(Clone)/BtnAccept", "wait 100", "until InteractiveMatchDayToggle", "show MatchDayCanvas" });
		commands.AddRange(onTheAnnouncement);
		commands.AddRange(new[] { "click InteractiveMatchDayToggle", "click MatchDay(Clone)/NextButton", "wait 100" });
		return commands;
	}

	/// <summary>On the cup match day the week overlay offers the line-up instead of Next; the match day starts with
	/// the announcement, the player bets on a win and turns the interactive match off, and the match is calculated:
	/// the report (the score, the goals, the comparison, the bet paid after a home win), the end screens with the cup
	/// results and the training result follow; the statistics' cup view shows the second round full (16 pairings of
	/// the 64 clubs' winners), with SV Berlin when it won; the bank statement holds the home match's ticket income, the
	/// report's crowd income.</summary>
	[Fact]
	public void CupMatchDayIsPlayedToTheEndScreens()
	{
		List<string> commands = ToTheCupMatch("click SponsorBetGUI/WinButton");
		commands.AddRange(new[] { "show MatchDayCanvas", "click MatchDay(Clone)/NextButton", "wait 100",
			"show MatchDayCanvas", "click MatchDay(Clone)/NextButton", "wait 100", "show MatchDayCanvas",
			"click MatchDay(Clone)/NextButton", "wait 100", "click BtnStatistics", "click Localized Text not found: \"CupCompetitions\"",
			"show CompAnchor", "click BtnFinances", "click _balancePopUpButton", "show PopUpAnchor" });
		string output = Run(commands.ToArray());

		string end = output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"8 / 7 / 2024\"", end);
		Assert.Contains("ContentWindowHeader \"Nat. Cup", end);
		Assert.Matches("Win \"[^\"]*400[.,]?000", end);
		string report = end.Substring(end.IndexOf("MatchDayMatchReportPrefab(Clone)"));
		report = report.Substring(0, report.IndexOf("> click"));
		Match score = Regex.Match(report, "scoreText \"(\\d+) : (\\d+)\"");
		Assert.True(score.Success);
		Assert.Contains("GoalsTableAnchor", report);
		Assert.Contains("LeftBarValue \"" + score.Groups[1].Value + "\"", report);
		bool home = report.Contains("_leftClubName \"SV Berlin\"");
		bool won = int.Parse(score.Groups[home ? 1 : 2].Value) > int.Parse(score.Groups[home ? 2 : 1].Value);
		bool homeWin = home && won;
		Assert.Equal(homeWin, Regex.IsMatch(report, "collectedRewardsValue \"[^\"]*400[.,]?000"));
		string cup = end.Substring(end.IndexOf("MDESCupResults(Clone)"));
		Assert.Contains("LeftClub \"SV Berlin (", cup);
		Assert.Contains("ResultFirstRound \"", cup);
		string secondRound = end.Substring(end.IndexOf("> show CompAnchor"));
		secondRound = secondRound.Substring(0, secondRound.IndexOf("> click"));
		Assert.Equal(16, Regex.Matches(secondRound, "CupRow\\(Clone\\)").Count);
		Assert.Equal(won, secondRound.Contains("\"SV Berlin\""));
		string ticketIncome = Regex.Match(report, "viewerIncomeValue \"([^\"]+)\"").Groups[1].Value;
		Assert.Matches("TicketIncome\" \"\n\\s+AmountTxt \"" + Regex.Escape(ticketIncome) + "\"", end.Substring(end.LastIndexOf("> show PopUpAnchor")));
		string training = end.Substring(end.LastIndexOf("> show MatchDayCanvas"));
		Assert.Contains("MatchTrainingResult(Clone)", training);
		Assert.Contains("KickerCell(Clone)", training);
	}

	/// <summary>After the cup match, seven Next clicks as a player makes them (the routine also stops on Sundays and
	/// for pop-ups), each followed by the match day where the week overlay offers the line-up: at least the first and
	/// the second league match day are each played on their day, and the end screens show the top eleven and the
	/// statistics of the match day (its average crowd over its nine matches).</summary>
	[Fact]
	public void LeagueMatchDaysArePlayedOnTheirDaysToTheEndScreens()
	{
		List<string> commands = ToTheCupMatch();
		commands.AddRange(new[] { "click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100",
			"click MatchDay(Clone)/NextButton", "wait 100" });
		for (int i = 0; i < 7; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
			commands.AddRange(new[] { "show GameFrameCanvas/GameMenu(Clone)/BtnLineUpView", "click BtnLineUpView", "wait 50",
				"click BtnStartMatchDay", "click WarningPopUp(Clone)/BtnAccept", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100",
				"click MatchDay(Clone)/NextButton", "wait 100", "click topElevenButton/ThisButton", "wait 50",
				"show MatchDayCanvas/MatchDay(Clone)/Anchor", "click statisticsButton/ThisButton", "wait 50",
				"show MatchDayCanvas/MatchDay(Clone)/Anchor", "click MatchDay(Clone)/NextButton", "wait 100",
				"click MatchDay(Clone)/NextButton", "wait 100" });
		}
		string output = Run(commands.ToArray());

		string league = output.Substring(output.IndexOf("> show GameFrameCanvas/GameMenu(Clone)/BtnLineUpView"));
		Assert.True(Regex.Matches(league, "^BtnLineUpView \\[button\\]", RegexOptions.Multiline).Count >= 2);
		Assert.Contains("KickerCardPrefab(Clone)", league);
		Match visitors = Regex.Match(league, "SummedVisitorCountOfMatchDay \"([\\d.]+)\"\n\\s+AverageVisitorCountOfMatchDay \"([\\d.]+)\"");
		Assert.Equal(int.Parse(visitors.Groups[1].Value.Replace(".", "")) / 9, int.Parse(visitors.Groups[2].Value.Replace(".", "")));
	}
}
