using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// A league match played live through the host's commands after the new-game walk: the cup match of 7 August is
/// calculated (the announcement's interactive match turned off), and on the first league match day the player turns
/// the interactive match on again and plays it to the final whistle.
/// </summary>
public class LiveLeagueMatchJobTests
{
	/// <summary>The live feed runs with its league table to the final whistle (the player keeps the line-up and gives
	/// the first topic at halftime), the table counting each club's matches played as it does from the standings after
	/// the whistle; the report shows the score and the MVP, and after the end screens the league table
	/// of the statistics gives SV Berlin that one match with its goals and points. The 3D replays stay on, as a new
	/// player has them: each goal's replay runs through before the match goes on.</summary>
	[Fact]
	public void LiveLeagueMatchResultStandsInTheLeagueTable()
	{
		string[] matchDay = { "click BtnLineUpView", "wait 50", "click BtnStartMatchDay", "click WarningPopUp(Clone)/BtnAccept", "wait 100",
			"click InteractiveMatchDayToggle", "click MatchDay(Clone)/NextButton" };
		string[] endScreens = { "click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100",
			"click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100" };
		var walk = new StringBuilder();
		string live = null, stretch = "";
		using (var host = new SteppedHost())
		{
			var commands = new List<string>(HostRun.NewGameWalk);
			for (int i = 0; i < 14; i++)
			{
				commands.AddRange(HostRun.NextWeekAfterLateOverlay);
			}
			commands.AddRange(matchDay.Append("wait 100").Concat(endScreens));
			walk.Append(host.Run(commands.ToArray()));
			// Next until the first league match day that the schedule draws has its live feed (a week's pop-up or a slow
			// week routine may stop a Next early).
			string[] nextToMatchDay = HostRun.NextWeek.Append("wait 200").Concat(matchDay).Append("wait 50").Append("show LeagueTableAnchor").ToArray();
			for (int i = 0; i < 10 && !stretch.Contains("> show LeagueTableAnchor\nLeagueTableAnchor"); i++)
			{
				stretch = host.Run(nextToMatchDay);
				walk.Append(stretch);
			}
			walk.Append(host.Run("type SliderPlaySpeed 2"));
			stretch = "";
			// Stretch after stretch until the final whistle brings the live feed's Next (goal replays and stoppage time
			// make a match longer); a stretch's league table is live when Next is not there yet after it.
			for (int i = 0; i < 40 && !stretch.Contains("> show BtnNext/button/ThisButton\nThisButton"); i++)
			{
				stretch = host.Run("wait 200", "click SubstitutionPopup(Clone)/Anchor/SubstitutionLineUpView/Save",
					"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechTopics/Topic1/Button",
					"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechTopics/ProceedSpeechBtn/ThisButton", "wait 80",
					"click HalftimeSpeechPopup(Clone)/halftimeSpeechView/SpeechBubbles/FinishSpeechBtn", "show LeagueTableAnchor",
					"show BtnNext/button/ThisButton");
				walk.Append(stretch);
				// (A row whose name slides to a new place shows it on copies meanwhile: such a table is passed over.)
				bool whole = Regex.Matches(stretch, "ClubName \"").Count == 18;
				live = whole && !stretch.Contains("> show BtnNext/button/ThisButton\nThisButton") ? stretch : live;
			}
			var end = new List<string> { "show LeagueTableAnchor", "click BtnNext/button/ThisButton", "wait 100", "show MatchDayCanvas" };
			end.AddRange(endScreens);
			end.AddRange(new[] { "click BtnStatistics", "show CWLeagueTableView(Clone)" });
			walk.Append(host.Run(end.ToArray())).Append(host.Quit());
		}
		string output = walk.ToString();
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
		// During the match each club of the live table counts the matches it played, as the table does after the whistle
		// (the day's other matches, already played when the day began, once; a club that plays on a later day, none).
		Assert.NotNull(live);
		string whistle = output.Substring(output.LastIndexOf("> show LeagueTableAnchor"));
		whistle = whistle.Substring(0, whistle.IndexOf("> click BtnNext/button/ThisButton"));
		Func<string, string> counts = shown => string.Join(", ", Regex.Matches(shown, "ClubName \"([^\"]+)\"\n(?:.*\n)*?\\s+ClubMatchCount \"(\\d+)\"")
			.Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).OrderBy(club => club));
		Assert.Equal(counts(whistle), counts(live));
	}
}

/// <summary>The host program fed a few commands at a time, so that a walk can go on until what it waits for came.</summary>
sealed class SteppedHost : IDisposable
{
	readonly Process host;
	readonly StringBuilder errors = new StringBuilder();
	readonly Timer limit;

	public SteppedHost()
	{
		host = HostRun.Start(HostRun.NewDataPath());
		host.ErrorDataReceived += (sender, e) => { lock (errors) errors.Append(e.Data).Append('\n'); };
		host.BeginErrorReadLine();
		// A host that hangs is ended, which ends its output.
		limit = new Timer(_ => host.Kill(true), null, 900000, Timeout.Infinite);
	}

	/// <summary>Runs the commands; what they printed (up to the echo of the closing `wait 0`).</summary>
	public string Run(params string[] commands)
	{
		host.StandardInput.Write(string.Join("\n", commands) + "\nwait 0\n");
		host.StandardInput.Flush();
		var output = new StringBuilder();
		for (string line = host.StandardOutput.ReadLine(); line != "> wait 0"; line = host.StandardOutput.ReadLine())
		{
			if (line == null)
				throw new EndOfStreamException("the host ended early:\n" + output + errors);
			output.Append(line).Append('\n');
		}
		return output.ToString();
	}

	/// <summary>Quits the host; what it printed to its error output.</summary>
	public string Quit()
	{
		host.StandardInput.Write("quit\n");
		host.StandardInput.Close();
		host.WaitForExit();
		lock (errors) return errors.ToString();
	}

	public void Dispose()
	{
		limit.Dispose();
		if (!host.HasExited)
			host.Kill(true);
		host.Dispose();
	}
}
