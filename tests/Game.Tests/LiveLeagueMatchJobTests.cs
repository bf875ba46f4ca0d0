using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A league match played live through the host's commands after the new-game walk: the cup match of 7 August is
/// calculated (the announcement's interactive match turned off), and on the first league match day the player turns
/// the interactive match on again and plays it to the final whistle.
/// </summary>
public class LiveLeagueMatchJobTests
{
	/// <summary>The live feed runs with its league table to the final whistle (the player keeps the line-up and gives
	/// the first topic at halftime); the report shows the score and the MVP, and after the end screens the league table
	/// of the statistics gives SV Berlin that one match with its goals and points. The 3D replays stay on, as a new
	/// player has them: each goal's replay runs through before the match goes on.</summary>
	[Fact]
	public void LiveLeagueMatchResultStandsInTheLeagueTable()
	{
		var commands = new List<string>(HostRun.NewGameWalk);
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(HostRun.NextWeek);
		}
		string[] matchDay = { "click BtnLineUpView", "wait 50", "click BtnStartMatchDay", "click WarningPopUp(Clone)/BtnAccept", "wait 100",
			"click InteractiveMatchDayToggle", "click MatchDay(Clone)/NextButton" };
		string[] endScreens = { "click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100",
			"click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100" };
		commands.AddRange(matchDay);
		commands.Add("wait 100");
		commands.AddRange(endScreens);
		for (int i = 0; i < 3; i++)
		{
			commands.AddRange(HostRun.NextWeek);
			commands.Add("wait 200");
		}
		commands.AddRange(matchDay);
		commands.Add("type SliderPlaySpeed 1");
		for (int i = 0; i < 8; i++)
		{
			commands.AddRange(new[] { "wait 200", "click SubstitutionPopup(Clone)/Anchor/SubstitutionLineUpView/Save",
				"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechTopics/Topic1/Button",
				"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechTopics/ProceedSpeechBtn/ThisButton", "wait 80",
				"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechBubbles/FinishSpeechBtn" });
		}
		commands.AddRange(new[] { "click BtnNext/button/ThisButton", "wait 100", "show MatchDayCanvas" });
		commands.AddRange(endScreens);
		commands.AddRange(new[] { "click BtnStatistics", "show CWLeagueTableView(Clone)" });
		string output = HostRun.Program(commands.ToArray()).Replace("\r", "");

		string report = output.Substring(output.LastIndexOf("> show MatchDayCanvas"));
		Assert.Contains("CURRENT DATE EVENT: MatchLeague", output.Substring(output.LastIndexOf("> click BtnNext/button/ThisButton")));
		Assert.Matches("mvpValue \"\\w\\. \\w+\"", report);
		Match score = Regex.Match(report, "scoreText \"(\\d+) : (\\d+)\"");
		Assert.True(score.Success);
		int home = int.Parse(score.Groups[1].Value), away = int.Parse(score.Groups[2].Value);
		bool atHome = report.Contains("_leftClubName \"SV Berlin\"");
		int own = atHome ? home : away, other = atHome ? away : home;
		// The 3D replays are left on: a goal's replay runs through on the stand-in and the match goes on.
		Assert.True(home + away == 0 || Regex.IsMatch(output, "Finished (goal-pos|penalty)/"));
		string table = output.Substring(output.LastIndexOf("> show CWLeagueTableView(Clone)"));
		string row = table.Substring(table.IndexOf("ComponentText \"SV Berlin\""));
		Assert.Equal((own > other ? 3 : own == other ? 1 : 0).ToString(), Regex.Match(row, "Points\n\\s+ComponentText \"(\\d+)\"").Groups[1].Value);
		Assert.Equal(own + " : " + other, Regex.Match(row, "Goals\n\\s+ComponentText \"([^\"]*)\"").Groups[1].Value);
		Assert.Equal("1", Regex.Match(row, "Matches\n\\s+ComponentText \"(\\d+)\"").Groups[1].Value);
	}
}
