using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The team menu's jobs, each through the host's commands after the new-game walk (SV Berlin, play style LongBalls):
/// line-up, tactics, training, the kicker data sheet, the U23 and the youth team.
/// </summary>
public class TeamJobTests
{
	/// <summary>The host's output from the first team command on (standard output; its standard error, with the logged
	/// exceptions of the whole run, follows at the end).</summary>
	static string Run(params string[] commands)
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray()).Replace("\r", "");
		return output.Substring(output.IndexOf("> " + commands[0]));
	}

	[Fact]
	public void LineUpTakesTheSystemOfPlayChosenInItsPopUp()
	{
		string output = Run("click BtnTeam", "show interactiveTableScrollRect", "click systemOfPlayButton",
			"click LineUpPlayingSystemsPopUp(Clone)/PlayingSystemGUI/Formations/Formation4/ThisButton", "click ApplyButton", "show leftWingBackPanel");

		Assert.Contains("Name \"T. Richter\"", output);
		string wingBack = output.Substring(output.IndexOf("> show leftWingBackPanel"));
		Assert.Contains("KickerOnFieldPrefab(Clone)", wingBack);
	}

	[Fact]
	public void TacticalInstructionsKeepTheAttackSide()
	{
		string output = Run("click BtnTeam", "click Tactics", "show Formations", "click TacticsTacticalInstructions",
			"click AttackSideButtons/left", "click TacticsSystemOfPlays", "click TacticsTacticalInstructions", "show AttackSideButtons");

		Assert.Contains("Text \"5-3-2\"", output);
		Assert.Contains("left [x]", output);
	}

	[Fact]
	public void IndividualTrainingRaisesAGroupsIntensity()
	{
		string output = Run("click BtnTeam", "click Training", "show WeekListContent", "click TrainingIndividual", "show _tableCellPrefab(Clone)",
			"click Over70Minutes/ButtonObject", "show Over70Minutes");

		Assert.Contains("ComponentText \"1. Localized Text not found: \"Week\"\"", output);
		Assert.Matches("  Name\n    ComponentText \"\\w+, \\w+\"", output);
		Assert.Contains("Over70Minutes\n  Normal\n", output);
	}

	[Fact]
	public void KickerDataSheetOpensFromTheLineUpAndPages()
	{
		string output = Run("click BtnTeam", "click KickerDetailsPrefab(Clone)", "show TxtKickerName", "click BtnContractTab", "show KickerTabAnchor",
			"click BtnShowNextKicker", "show TxtKickerName");

		Assert.Contains("ContractTabPrefab(Clone)", output);
		string first = Regex.Match(output, "TxtKickerName \"#[^\"]+\"").Value;
		string next = Regex.Match(output.Substring(output.LastIndexOf("> show TxtKickerName")), "TxtKickerName \"#[^\"]+\"").Value;
		Assert.NotEqual("", first);
		Assert.NotEqual("", next);
		Assert.NotEqual(first, next);
	}

	[Fact]
	public void U23AndYouthShowTheirSquads()
	{
		string output = Run("click BtnTeam", "click U23", "click U23Results", "click U23Squad", "show TableContent",
			"click Localized Text not found: \"YouthKickers\"", "click YouthManagement", "show TeamAnchor");

		Assert.Contains("TableRowPrefab(Clone)", output);
		Assert.Contains("CWManagementView(Clone)", output);
		Assert.Contains("KickerName \"", output.Substring(output.IndexOf("> show TeamAnchor")));
	}
}
