using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The game's core loop, each through the host's commands after the new-game walk (SV Berlin, 30 June 2024, 38 days
/// to the first match, the national cup on 7 August): the Next button's week routine, and the match day.
/// </summary>
public class TurnJobTests
{
	/// <summary>One Next click as a player makes it: the week routine runs until it stops (a Sunday, a match day, a
	/// pop-up); the pop-ups it may raise at random (a game event, a contract notice, an offer for a kicker, the cup
	/// draw) are answered, and the week overlay is left through its office button.</summary>
	static readonly string[] NextWeek =
	{
		"click BtnNextTurn", "wait 100", "click acceptButton", "click BtnAccept", "click RejectBtn",
		"click KoDrawPopUp(Clone)/NextButton", "wait 20", "click KoDrawPopUp(Clone)/NextButton", "wait 20",
		"click BtnAccept", "click BtnWeekCycleGoToOffice", "wait 20",
	};

	/// <summary>A match day from the week overlay's line-up button to the office: the announcement, the calculated
	/// match (the interactive match once turned off stays off), the report, the end screens and the training result.</summary>
	static readonly string[] PlayMatchDay =
	{
		"click BtnLineUpView", "wait 50", "click BtnStartMatchDay", "wait 100", "click MatchDay(Clone)/NextButton",
		"wait 100", "click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100",
		"click MatchDay(Clone)/NextButton", "wait 100",
	};

	/// <summary>The host's output from the first command after the walk on.</summary>
	static string Run(params string[] commands)
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray()).Replace("\r", "");
		return output.Substring(output.IndexOf("> " + commands[0]));
	}

	[Fact]
	public void NextMovesTheDateOnAndCountsDownToTheMatch()
	{
		string output = Run(NextWeek.Concat(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText",
			"show GameFrameCanvas/GameMenu(Clone)/TxtDaysUntilNextGame" }).ToArray());

		string frame = output.Substring(output.IndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"7 / ", frame);
		Assert.DoesNotContain("TxtDaysUntilNextGame \"38\"", frame);
	}

	/// <summary>On the cup match day the week overlay offers the line-up instead of Next; the match day starts with
	/// the announcement, the player turns the interactive match off, and the match is calculated: the report and the
	/// end screens with the cup results follow.</summary>
	[Fact]
	public void CupMatchDayIsPlayedToTheEndScreens()
	{
		var commands = new List<string>();
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(NextWeek);
		}
		commands.AddRange(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText", "click BtnLineUpView", "wait 50",
			"click BtnStartMatchDay", "wait 100", "show MatchDayCanvas", "click InteractiveMatchDayToggle",
			"click MatchDay(Clone)/NextButton", "wait 100", "show MatchDayCanvas", "click MatchDay(Clone)/NextButton",
			"wait 100", "show MatchDayCanvas" });
		string output = Run(commands.ToArray());

		string end = output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"8 / 7 / 2024\"", end);
		Assert.Contains("ContentWindowHeader \"Nat. Cup", end);
		Assert.Contains("MatchDayMatchReportPrefab(Clone)", end);
		Assert.Contains("MDESCupResults(Clone)", end);
	}

	/// <summary>After the cup match and the first league match day, the second league match day (23 August) offers
	/// the line-up again, and its match is played on its day.</summary>
	[Fact]
	public void SecondLeagueMatchDayIsPlayedOnItsDay()
	{
		var commands = new List<string>();
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(NextWeek);
		}
		commands.AddRange(PlayMatchDay.Take(4));
		commands.Add("click InteractiveMatchDayToggle");
		commands.AddRange(PlayMatchDay.Skip(4));
		commands.AddRange(NextWeek.Concat(NextWeek).Concat(PlayMatchDay).Concat(NextWeek));
		commands.AddRange(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText", "show GameFrameCanvas/GameMenu(Clone)/BtnLineUpView" });
		commands.AddRange(PlayMatchDay);
		commands.Add("show GameFrameCanvas/GameMenu(Clone)/TxtNGAdditionalData");
		string output = Run(commands.ToArray());

		string day = output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"8 / 23 / 2024\"", day);
		Assert.Contains("BtnLineUpView [button]", day);
		Assert.Contains("TxtNGAdditionalData \"Localized Text not found: \"Matchday\" 3\"", day);
	}
}
