using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The game events of the week, through the host as a player answers them.
/// </summary>
public class GameEventJobTests
{
	/// <summary>The new game's preseason weeks (up to the first match day), each event with several answers answered with
	/// its second: that one alone stays ticked (the answers are one group), so it is the one applied, as accepting applies
	/// the first ticked (an event that came only after the click is passed over). Events come at random, so about one new
	/// game of two brings none with several answers: the game is started anew (up to sixteen times) until one does.</summary>
	[Fact]
	public void ChosenAnswerAloneStaysTicked()
	{
		string[] week = new[] { "click BtnWeekCycleGoToOffice", "click BtnNextTurn", "wait 100", "click choiceTemplate(Clone)#2", "show choiceContainer" }
			.Concat(HostRun.NextWeek.Skip(2)).ToArray();
		string[] ticks = { };
		for (int game = 0; game < 16 && !ticks.Any(t => t.Length > 1); game++)
		{
			string output = HostRun.Program(HostRun.NewGameWalk.Concat(Enumerable.Repeat(week, 6).SelectMany(x => x)).ToArray()).Replace("\r", "");
			// An event raised only after the click (the week routine slower than its wait) was not answered: its click
			// found no answer, and it is passed over.
			ticks = Regex.Matches(output, "> click choiceTemplate\\(Clone\\)#2\n(?!no active object)(?:[^>\n][^\n]*\n)*> show choiceContainer\nchoiceContainer\n.*?\n> ", RegexOptions.Singleline)
				.Select(answers => string.Concat(Regex.Matches(answers.Value, "choiceTemplate\\(Clone\\) \\[(.)\\]").Select(m => m.Groups[1].Value))).ToArray();
		}

		Assert.Contains(ticks, t => t.Length > 1);
		Assert.All(ticks, t => Assert.Equal(" x", t.TrimEnd()));
	}
}
