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
	/// the first ticked (an event that the click did not reach is passed over). Events come at random, so about one new
	/// game of two brings none with several answers: the game is started anew (up to sixteen times) until one does.</summary>
	[Fact]
	public void ChosenAnswerAloneStaysTicked()
	{
		string[] week = new[] { "click BtnWeekCycleGoToOffice", "click BtnNextTurn", "wait 100", "click choiceTemplate(Clone)#2", "show PopUpAnchor" }
			.Concat(HostRun.NextWeek.Skip(2)).ToArray();
		string[] ticks = { };
		for (int game = 0; game < 16 && !ticks.Any(t => t.Length > 1); game++)
		{
			string output = HostRun.Program(HostRun.NewGameWalk.Concat(Enumerable.Repeat(week, 6).SelectMany(x => x)).ToArray()).Replace("\r", "");
			// An event that the click did not reach (raised only after it, the week routine slower than its wait, or
			// covered by a later pop-up: "nothing to click") was not answered, and it is passed over. The click reaches
			// the top pop-up's answer, so of events stacked the last shown is the one answered.
			ticks = Regex.Matches(output, "> click choiceTemplate\\(Clone\\)#2\n(?:(?!nothing to click at)[^>\n][^\n]*\n)*> show PopUpAnchor\n(.*?)\n> ", RegexOptions.Singleline)
				.Select(shown => shown.Groups[1].Value).Where(shown => shown.Contains("choiceContainer\n"))
				.Select(shown => string.Concat(Regex.Matches(shown.Substring(shown.LastIndexOf("choiceContainer\n")), "choiceTemplate\\(Clone\\) \\[(.)\\]")
					.Select(m => m.Groups[1].Value))).ToArray();
		}

		Assert.Contains(ticks, t => t.Length > 1);
		Assert.All(ticks, t => Assert.Equal(" x", t.TrimEnd()));
	}
}
