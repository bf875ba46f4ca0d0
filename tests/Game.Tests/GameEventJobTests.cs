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
	/// the first ticked. Events come at random, so a run may bring none with several answers.</summary>
	[Fact]
	public void ChosenAnswerAloneStaysTicked()
	{
		string[] week = new[] { "click BtnNextTurn", "wait 100", "click choiceTemplate(Clone)#2", "show choiceContainer" }
			.Concat(HostRun.NextWeek.Skip(2)).ToArray();
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(Enumerable.Repeat(week, 6).SelectMany(x => x)).ToArray()).Replace("\r", "");

		Assert.Contains("Next Click triggered", output);
		foreach (Match answers in Regex.Matches(output, "> show choiceContainer\nchoiceContainer\n.*?\n> ", RegexOptions.Singleline))
			Assert.Equal(" x", string.Concat(Regex.Matches(answers.Value, "choiceTemplate\\(Clone\\) \\[(.)\\]").Select(m => m.Groups[1].Value)).TrimEnd());
	}
}
