/*
 * Drives the team menu's jobs through the host after the new-game walk: each test sends its
 * commands through Run and checks the text the host prints for what it shows. Run trims the output
 * to start at the test's first command, and After cuts out the part printed for one command. Tests
 * that write files, such as training plans and exported move sets, delete them in finally blocks.
 * The move editor test is in the "engine" collection, so xUnit does not run it in parallel with
 * other tests of that collection.
 */
using System;
using System.IO;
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
	internal static string Run(params string[] commands)
	{
		// Removing "\r" lets the assertions' patterns use "\n" alone, whatever line endings the
		// host writes.
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray()).Replace("\r", "");
		// Output printed during the walk is cut off, so no assertion can match text the walk
		// produced. The first command must appear in the output with "> " before it; otherwise
		// IndexOf returns -1 and Substring throws.
		return output.Substring(output.IndexOf("> " + commands[0]));
	}

	[Fact]
	public void LineUpTakesTheSystemOfPlayChosenInItsPopUp()
	{
		// Formation4 is chosen in the pop-up and applied; the left wing-back panel shown
		// afterwards is expected to hold a kicker.
		string output = Run("click BtnTeam", "show interactiveTableScrollRect", "click systemOfPlayButton",
			"click LineUpPlayingSystemsPopUp(Clone)/PlayingSystemGUI/Formations/Formation4/ThisButton", "click ApplyButton", "show leftWingBackPanel");

		Assert.Contains("Name \"T. Richter\"", output);
		// Searching only from this command on keeps the kicker prefabs listed by the earlier table
		// dump from satisfying the check.
		string wingBack = output.Substring(output.IndexOf("> show leftWingBackPanel"));
		Assert.Contains("KickerOnFieldPrefab(Clone)", wingBack);
	}

	[Fact]
	public void TacticalInstructionsKeepTheAttackSide()
	{
		// Leaving for the systems-of-play tab and coming back to the instructions checks that the
		// left attack side survives the view being opened again.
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
		// Expects a Name header with a "word, word" text two spaces deeper, the form the
		// individual training table gives each kicker's name.
		Assert.Matches("  Name\n    ComponentText \"\\w+, \\w+\"", output);
		// After one click on the over-70-minutes group, the line right below its name is expected
		// to read Normal.
		Assert.Contains("Over70Minutes\n  Normal\n", output);
	}

	[Fact]
	public void KickerDataSheetOpensFromTheLineUpAndPages()
	{
		string output = Run("click BtnTeam", "click KickerDetailsPrefab(Clone)", "show TxtKickerName", "click BtnContractTab", "show KickerTabAnchor",
			"click BtnShowNextKicker", "show TxtKickerName");

		Assert.Contains("ContractTabPrefab(Clone)", output);
		// A failed Match gives an empty Value, so the two NotEqual("") checks make sure both names
		// were found. Without them, one missing name would still pass the final NotEqual.
		string first = Regex.Match(output, "TxtKickerName \"#[^\"]+\"").Value;
		// Taken from the last show of the name, after BtnShowNextKicker, so it is the second
		// kicker's name.
		string next = Regex.Match(output.Substring(output.LastIndexOf("> show TxtKickerName")), "TxtKickerName \"#[^\"]+\"").Value;
		Assert.NotEqual("", first);
		Assert.NotEqual("", next);
		Assert.NotEqual(first, next);
	}

	[Fact]
	public void U23AndYouthShowTheirSquads()
	{
		string output = Run("click BtnTeam", "click U23", "click U23Results", "click Tactics", "click U23", "show U23View(Clone)/Anchor",
			"click U23Squad", "show TableContent", "click Localized Text not found: \"YouthKickers\"", "click YouthManagement", "show TeamAnchor");

		// Back on the U23, the results tab that was left open is shown again.
		Assert.Contains("ResultsAndTablesPrefab(Clone)", After(output, "show U23View(Clone)/Anchor"));
		// Checked over the whole output: the U23 squad table rows appear after U23Squad, which has
		// no show command of its own.
		Assert.Contains("TableRowPrefab(Clone)", output);
		Assert.Contains("CWManagementView(Clone)", output);
		Assert.Contains("KickerName \"", output.Substring(output.IndexOf("> show TeamAnchor")));
	}

	/// <summary>The part of the output from the command on to the next command.</summary>
	internal static string After(string output, string command)
	{
		// The +2 skips the "> " before the command, so rest starts right after the command text.
		// For example, with "show X" found at index 100, rest starts at 100 + 6 + 2 = 108. Only
		// the first occurrence of the command counts.
		string rest = output.Substring(output.IndexOf("> " + command) + command.Length + 2);
		// The next "\n> " prompt ends the part. For the last command there is none, so the rest
		// runs to the end, including the standard error Run keeps at the end.
		int next = rest.IndexOf("\n> ");
		return next < 0 ? rest : rest.Substring(0, next);
	}

	[Fact]
	public void LineUpTakesKickersOnTheFieldTheBenchAndBackToTheList()
	{
		// Leaving for Statistics and coming back to Team rebuilds the view, so the shows after it
		// check what the line-up kept rather than what the drags left on screen.
		string output = Run("click BtnTeam", "show KickerDetailsPrefab(Clone)#12", "show centerForwardPanel/PlaceholderPrefab(Clone)",
			"drag KickerDetailsPrefab(Clone)#12 leftBackPanel/PlaceholderPrefab(Clone)", "drag centerForwardPanel/PlaceholderPrefab(Clone) BenchPanel/Slot1",
			"show KickerDetailsPrefab(Clone)#3", "drag KickerDetailsPrefab(Clone)#3 interactiveTableScrollRect", "click BtnStatistics", "click BtnTeam",
			"show leftBackPanel", "show BenchPanel/Slot1", "show interactiveTableScrollRect/Content");

		string benched = Regex.Match(After(output, "show KickerDetailsPrefab(Clone)#12"), "Name \"\\w\\. (\\S+)\"").Groups[1].Value;
		// The full "X. Surname" of kicker #3, the one dragged back to the list.
		string listed = Regex.Match(After(output, "show KickerDetailsPrefab(Clone)#3"), "Name \"(\\w\\. \\S+)\"").Groups[1].Value;
		string forward = Regex.Match(After(output, "show centerForwardPanel/PlaceholderPrefab(Clone)"), "NameText \"(\\S+)\"").Groups[1].Value;
		Assert.Contains("NameText \"" + benched + "\"", After(output, "show leftBackPanel"));
		Assert.Contains("NameText \"" + forward + "\"", After(output, "show BenchPanel/Slot1"));
		// The lazy group steps over the row's other four-space lines to its IsOnPosition; "-"
		// marks a kicker with no position.
		Assert.Matches("Name \"" + Regex.Escape(listed) + "\"\n(    .*\n)*?    IsOnPosition \"-\"", After(output, "show interactiveTableScrollRect/Content"));
		// Kicker #12, dragged onto the left back placeholder, must show a position containing
		// LeftDefender.
		Assert.Matches("Name \"\\w\\. " + benched + "\"\n(    .*\n)*?    IsOnPosition \".*LeftDefender.*\"", After(output, "show interactiveTableScrollRect/Content"));
	}

	[Fact]
	public void EnemyAnalysisPlacesTheWingMidfielders()
	{
		// Changing the play style to CounterPressing brings up a warning pop-up, which is accepted
		// before Formation1 is picked.
		string output = Run("click BtnTeam", "click systemOfPlayButton", "click LineUpPlayingSystemsPopUp(Clone)/PlayingSystemGUI/PlayStyles/CounterPressing/ThisButton",
			"click WarningPopUp(Clone)/BtnAccept", "click LineUpPlayingSystemsPopUp(Clone)/PlayingSystemGUI/Formations/Formation1/ThisButton", "click ApplyButton",
			"click LineUpEnemy", "show LineUpEnemyPrefab(Clone)/userFieldLib/leftWingPanel");

		Assert.Contains("_kickerPositionText \"Localized Text not found: \"LeftWideMidfielder\"\"", output);
		// Exceptions are logged to standard error, which Run keeps at the end of the output, so
		// this checks the whole run.
		Assert.DoesNotContain("KeyNotFoundException", output);
	}

	[Fact]
	public void ShortTermTrainingSetsAUnitForADay()
	{
		string output = Run("click BtnTeam", "click Training", "click TrainingShortterm", "click WeekPlanSetting/Thursday/TrainingUnitPrefab(Clone)#2",
			"click TrainingUnitSelectionPopUp(Clone)/PlayStyleContainer/UnitPrefab(Clone)#3", "show WeekPlanSetting/Thursday");

		Assert.Contains("TrainingUnitPrefab(Clone) \"Localized Text not found: \"TrainingUnit_TikiTakaStyle\"\" [button]", After(output, "show WeekPlanSetting/Thursday"));
	}

	[Fact]
	public void TrainingPlanIsSavedAndListedForLoading()
	{
		// The "N" format gives 32 hex digits without dashes, so the plan name cannot clash with a
		// plan left by another run.
		string name = "TeamTest" + Guid.NewGuid().ToString("N");
		try
		{
			string output = Run("click BtnTeam", "click Training", "show WeekListContent/WeekEntryPrefab(Clone)#52", "click CoTrainerPlanBtn", "click SavePlanBtn",
				"type NameInputField " + name, "click TrainingPlanPopUpSave(Clone)/SaveButton", "click LoadPlanBtn", "show TrainingPlanPopUpLoad(Clone)/TableContent");

			Assert.Contains("TrainingWeek_Balanced", After(output, "show WeekListContent/WeekEntryPrefab(Clone)#52"));
			Assert.Contains("ComponentText \"" + name + "\"", After(output, "show TrainingPlanPopUpLoad(Clone)/TableContent"));
			Assert.DoesNotContain("ArgumentOutOfRangeException", output);
		}
		finally
		{
			// Runs whether or not the assertions pass, removing the plan file the save wrote.
			File.Delete(Path.Combine(UnityEngine.Application.streamingAssetsPath, "Training", "Plans", name + ".json"));
		}
	}

	[Fact]
	public void TrainingStatisticsShowTheirLegendsOnTheFirstDay()
	{
		string output = Run("click BtnTeam", "click Training", "click TrainingStatistics", "show injuriesGraphAnchor");

		Assert.Contains("GraphName \"Localized Text not found: \"Stamina\"\"", After(output, "show injuriesGraphAnchor"));
		Assert.DoesNotContain("ArgumentOutOfRangeException", output);
	}

	[Fact]
	public void U23KickerSheetSwitchesItsTabs()
	{
		string output = Run("click BtnTeam", "click U23", "click U23Squad", "click TableRowPrefab(Clone)/RowButton", "click BtnContractTab", "show KickerTabAnchor");

		Assert.Contains("ContractTabPrefab(Clone)", After(output, "show KickerTabAnchor"));
		// Checked over the whole output, not only the tab's part.
		Assert.DoesNotContain("Button_Interaction_NoMasks", output);
	}

	/// <summary>A U23 kicker dismissed from his sheet leaves the professionals' average strength in the club rankings as
	/// it was.</summary>
	[Fact]
	public void U23KickerDismissedLeavesTheProfessionalsAverageStrength()
	{
		string output = Run("click BtnStatistics", "click Rankings", "show RankingsAnchor", "click BtnTeam", "click U23", "click U23Squad",
			"click TableRowPrefab(Clone)/RowButton", "click BtnDismiss", "click WarningPopUp(Clone)/BtnAccept", "click BtnStatistics", "click Rankings",
			"show RankingsAnchor");

		// Skip(1) drops the text before the first show, so rankings[0] is from before the
		// dismissal and rankings[1] from after it.
		string[] rankings = output.Split("> show RankingsAnchor").Skip(1).ToArray();
		// Lazily skips from SV Berlin's row to its AverageStrength cell and captures that cell's
		// text.
		string average = "ComponentText \"SV Berlin\"\n(?:.*\n)*?\\s*AverageStrength\n\\s*ComponentText \"([^\"]+)\"";
		string before = Regex.Match(rankings[0], average).Groups[1].Value;
		// An empty match would make the Equal below pass on two empty strings, so the value before
		// must be found first.
		Assert.NotEqual("", before);
		Assert.Equal(before, Regex.Match(rankings[1], average).Groups[1].Value);
	}

	[Fact]
	public void YouthAcademyCountsTheSeatedYouths()
	{
		// One academy seat and one mentoring seat are assigned, each confirmed in its warning
		// pop-up, before the academy view is opened.
		string output = Run("click BtnTeam", "click Localized Text not found: \"YouthKickers\"", "click YouthManagement", "click tableRow(Clone)/RowButton",
			"click AcademyAssignSeatButton", "click WarningPopUp(Clone)/BtnAccept", "click MentoringAssignSeatButton", "click WarningPopUp(Clone)/BtnAccept",
			"click YouthDataSheetPopUp(Clone)/CloseButton", "click YouthAcademy", "show CWAcademyView(Clone)");

		string academy = After(output, "show CWAcademyView(Clone)");
		Assert.Contains("FilledAcademySeatsText \"1\"", academy);
		Assert.Contains("FilledMentoringSeatsText \"1\"", academy);
	}

	[Fact]
	public void KickerSheetOfAnotherClubShowsOnlyItsButtons()
	{
		string output = Run("click BtnTeam", "click LineUpEnemy", "click enemyFieldLib/keeperPanel/EnemyAnalysisPlaceholderPrefab(Clone)/_kickerSheetButton",
			"show KickerData(Clone)");

		string sheet = After(output, "show KickerData(Clone)");
		Assert.Contains("BtnNegotiate", sheet);
		Assert.Contains("WatchList \"Localized Text not found: \"Favorite\"\"", sheet);
		// Buttons that act on the user's own kickers must not appear on another club's sheet.
		Assert.DoesNotContain("BtnDismiss", sheet);
		Assert.DoesNotContain("BtnTransferOption", sheet);
	}
}

/// <summary>
/// The move editor's job through the host. The move sets live in StreamingAssets/&lt;coach&gt;&lt;club&gt;/MoveSets, which every
/// host of a new game (Erika Muster at SV Berlin) deletes when it quits, so this test runs while no other host runs.
/// </summary>
[Collection("engine")]
public class TeamMoveEditorJobTests
{
	[Fact]
	public void MoveEditorSavesExportsAndImportsAMove()
	{
		string name = "TeamTest" + Guid.NewGuid().ToString("N");
		// The folder the export writes under the unique name; finally deletes it.
		string export = Path.Combine(UnityEngine.Application.streamingAssetsPath, "ExportedMoveSets", name);
		try
		{
			// A new free-kick variant is created and kicker 7 is dragged onto kicker 10. Going
			// Home and back reopens the editor before exporting, importing the first listed set
			// and loading it.
			string output = TeamJobTests.Run("click BtnTeam", "click Tactics", "click TacticsMoveEditor", "click NewFreeKicksPenaltyLineCenter/createNewMoveVariantButton",
				"drag MoveEditorPrefab(Clone)/Kicker7 MoveEditorPrefab(Clone)/Kicker10", "click BtnHome", "click BtnTeam", "click Tactics", "click TacticsMoveEditor",
				"show CornersOffensivLeftSide", "show FreeKicksPenaltyLineCenter", "click exportMoveSetButton", "type ExportName " + name,
				"click ExportMoveSetsPopUp(Clone)/ExportButton", "click importMoveSetButton", "click ImportMoveSetsPopup(Clone)/Content/RowTemplate(Clone)",
				"click ImportMoveSetsPopup(Clone)/LoadButton", "show MoveEditorPrefab(Clone)");

			string corners = TeamJobTests.After(output, "show CornersOffensivLeftSide"), freeKicks = TeamJobTests.After(output, "show FreeKicksPenaltyLineCenter");
			Assert.Contains("\n  MoveVariant(Clone)\n", corners);
			Assert.Contains("NameInputField [input \"OffensivLeftSide\"]", corners);
			Assert.Contains("\n  MoveVariant(Clone)\n", freeKicks);
			Assert.Contains("NameInputField [input \"PenaltyLineCenter\"]", freeKicks);
			// Only one drag was made, and Single requires exactly one _endPosition object in the
			// exported file.
			string move = File.ReadAllText(Path.Combine(export, "FreeKicks", "PenaltyLineCenter", "PenaltyLineCenter.json"));
			Assert.Single(Regex.Matches(move, "\"_endPosition\": \\{"));
			Assert.Contains("NameInputField [input \"PenaltyLineCenter\"]", TeamJobTests.After(output, "show MoveEditorPrefab(Clone)"));
			// After the import, the editor must list exactly two variants at the top child level.
			Assert.Equal(2, Regex.Matches(TeamJobTests.After(output, "show MoveEditorPrefab(Clone)"), "  MoveVariant\\(Clone\\)\n").Count);
			// A stack frame from MoveEditor in the logged errors would show that an exception
			// passed through it.
			Assert.DoesNotContain("at MoveEditor.", output);
		}
		finally
		{
			// The export may never have happened if the test failed early; Directory.Delete with
			// true removes the folder and everything in it.
			if (Directory.Exists(export))
			{
				Directory.Delete(export, true);
			}
		}
	}
}
