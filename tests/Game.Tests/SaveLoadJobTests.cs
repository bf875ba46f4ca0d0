using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The options menu's jobs, each through the host's commands after the new-game walk (Erika Muster at SV Berlin):
/// game and general settings, credits, saving a game, and back to the main menu to continue the saved game; a save of
/// an older build, updated as it loads; the game over of a save deep in debt.
/// </summary>
public class SaveLoadJobTests
{
	/// <summary>The host's output from the first options command on (its standard error follows at the end).</summary>
	static string Run(params string[] commands)
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray()).Replace("\r", "");
		return output.Substring(output.IndexOf("> " + commands[0]));
	}

	static readonly string[] SaveSpiel1 = { "click BtnOptions", "click Saved games", "type nameInputField Spiel1", "click NewSaveButton", "wait 300",
		"until NewSaveButton" };

	/// <summary>Saves as Spiel1, then back to the main menu through the quit pop-up (scene 0 again).</summary>
	static readonly string[] SaveAndGoToMainMenu = SaveSpiel1.Concat(new[] { "click GameBeingSavedPopUp(Clone)/BtnAccept", "click BtnQuit",
		"click Button_ReturnToStartScreen", "click WarningPopUp(Clone)/BtnAccept", "wait 400" }).ToArray();

	/// <summary>The game frame after a saved game was loaded: the same coach, club and date as when it was saved.</summary>
	static void AssertSavedGameLoaded(string output)
	{
		Assert.Contains("GameManager: Hiding LoadScreen after Loading a SaveGame", output);
		string frame = output.Substring(output.LastIndexOf("> show GameFrameCanvas"));
		Assert.Contains("TxtTrainerName \"Erika Muster\"", frame);
		Assert.Contains("TxtClubName \"SV Berlin\"", frame);
		Assert.Contains("DateText \"6 / 30 / 2024\"", frame);
	}

	[Fact]
	public void GameSettingsKeepAChangedOption()
	{
		string output = Run("click BtnOptions", "click MoodAndPatience", "click GameSettingsGeneral", "click GameSettings",
			"show GameMenuGameSettingsPrefab(Clone)");

		Assert.Contains("MoodAndPatience [x]", output.Substring(output.IndexOf("> show")));
	}

	[Fact]
	public void GeneralSettingsKeepAnAcceptedChange()
	{
		string output = Run("click BtnOptions", "click GameSettingsGeneral", "click MusicToggle", "click BtnAccept", "wait 40",
			"click GameSettings", "click GameSettingsGeneral", "show GameMenuGeneralSettingsPrefab(Clone)");

		Assert.Contains("MusicToggle [ ]", output.Substring(output.IndexOf("> show")));
	}

	[Fact]
	public void CreditsOpenInTheOptions()
	{
		string output = Run("click BtnOptions", "click Credits", "show OptionsMenu(Clone)");

		Assert.Contains("CreditsPrefab(Clone)", output.Substring(output.IndexOf("> show")));
	}

	[Fact]
	public void SavedGameIsListed()
	{
		string output = Run(SaveSpiel1.Concat(new[] { "show PopUpAnchor", "show tableContent" }).ToArray());

		Assert.Contains("\"GameHasBeenSaved\"", output);
		Assert.Contains("TxtSaveName \"Spiel1\"", output.Substring(output.IndexOf("> show tableContent")));
	}

	/// <summary>A save named Spiel#1 is written as Spiel1.db; a new save typed as Spiel1 goes to the same file, so the
	/// game asks before overwriting it, and the listed row then shows the new save.</summary>
	[Fact]
	public void SaveUnderAListedSavesFileNameAsksAndRefreshesItsRow()
	{
		string output = Run("click BtnOptions", "click Saved games", "type nameInputField Spiel#1", "click NewSaveButton", "wait 300",
			"until NewSaveButton", "click GameBeingSavedPopUp(Clone)/BtnAccept", "type nameInputField Spiel1", "click NewSaveButton",
			"show PopUpAnchor", "click WarningPopUp(Clone)/BtnAccept", "wait 300", "until NewSaveButton", "show tableContent");

		Assert.Contains("TxtTitle \"Localized Text not found: \"OverwriteSaveGame\"\"", output.Substring(output.IndexOf("> show PopUpAnchor")));
		string list = output.Substring(output.IndexOf("> show tableContent"));
		Assert.Contains("TxtSaveName \"Spiel1\"", list);
		Assert.DoesNotContain("Spiel#1", list);
	}

	/// <summary>A name of letters that the file name does not keep (ÄÖÜ) leaves the new-save button off, and a listed
	/// save's overwrite button with that name typed overwrites that save: no save or week plan without a file name.</summary>
	[Fact]
	public void NameWithoutFileNameLettersWritesNoNamelessSave()
	{
		string dataPath = HostRun.NewDataPath();
		string output = HostRun.ProgramIn(dataPath, HostRun.NewGameWalk.Concat(SaveSpiel1).Concat(new[] { "click GameBeingSavedPopUp(Clone)/BtnAccept",
			"type nameInputField ÄÖÜ", "show NewSaveButton", "click NewSaveButton", "wait 300", "click GameBeingSavedPopUp(Clone)/BtnAccept",
			"click saveGameTemplate(Clone)/OverWriteButton", "click WarningPopUp(Clone)/BtnAccept", "wait 300", "until saveGameTemplate(Clone)/OverWriteButton",
			"show PopUpAnchor", "show tableContent" }).ToArray()).Replace("\r", "");

		string saves = Path.Combine(dataPath, "SaveGames");
		Assert.Contains("NewSaveButton [button, not interactable]", output.Substring(output.IndexOf("> show NewSaveButton")));
		Assert.False(File.Exists(Path.Combine(saves, ".db")));
		Assert.False(File.Exists(Path.Combine(saves, "WeekPlan_.json")));
		Assert.Contains("\"GameHasBeenSaved\"", output.Substring(output.LastIndexOf("> show PopUpAnchor")));
		string list = output.Substring(output.LastIndexOf("> show tableContent"));
		Assert.Contains("TxtSaveName \"Spiel1\"", list);
		Assert.DoesNotContain("ÄÖÜ", list);
	}

	/// <summary>The continued game goes on as a new one: the weeks pass the national cup's draw (27 July) to its first
	/// match day (7 August), which is played.</summary>
	[Fact]
	public void MainMenuContinuesTheSavedGame()
	{
		var commands = SaveAndGoToMainMenu.Concat(new[] { "until ButtonContinue", "show ButtonContinue", "click ButtonContinue", "wait 400",
			"until BtnNextTurn", "show GameFrameCanvas" }).ToList();
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText", "click BtnLineUpView", "wait 50", "until BtnStartMatchDay", "click BtnStartMatchDay",
			"click WarningPopUp(Clone)/BtnAccept", "wait 100", "until InteractiveMatchDayToggle", "click InteractiveMatchDayToggle" });
		for (int i = 0; i < 4; i++)
		{
			commands.AddRange(new[] { "click MatchDay(Clone)/NextButton", "wait 100" });
		}
		commands.Add("show GameFrameCanvas/GameMenu(Clone)/DateText");
		string output = Run(commands.ToArray());

		Assert.Contains("ButtonContinue [button]", output.Substring(output.IndexOf("> show ButtonContinue")));
		AssertSavedGameLoaded(output.Substring(0, output.IndexOf("> click BtnNextTurn")));
		Assert.DoesNotContain("is not available at this tournament", output);
		string cupDay = output.Substring(output.IndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"8 / 7 / 2024\"", cupDay.Substring(0, cupDay.IndexOf("> click BtnLineUpView")));
		Assert.Contains("DateText \"8 / 8 / 2024\"", output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText")));
	}

	[Fact]
	public void LoadGameListLoadsTheSavedGame()
	{
		string output = Run(SaveAndGoToMainMenu.Concat(new[] { "until ButtonLoadGame", "click ButtonLoadGame", "wait 40", "show contentParent",
			"click saveGameTemplate(Clone)/LoadButton", "wait 400", "until BtnNextTurn", "show GameFrameCanvas" }).ToArray());

		Assert.Contains("SaveName \"Spiel1\"", output.Substring(output.IndexOf("> show contentParent")));
		AssertSavedGameLoaded(output);
	}

	[Fact]
	public void LoadGameListDeletesTheSavedGame()
	{
		string output = Run(SaveAndGoToMainMenu.Concat(new[] { "until ButtonLoadGame", "click ButtonLoadGame", "wait 40", "click saveGameTemplate(Clone)/DeleteButton",
			"click WarningPopUp(Clone)/BtnAccept", "wait 20", "show SaveGame(Clone)" }).ToArray());

		string list = output.Substring(output.IndexOf("> show SaveGame(Clone)"));
		Assert.Contains("contentParent", list);
		Assert.DoesNotContain("Spiel1", list);
	}

	/// <summary>
	/// A save of build 130 (without leagues.Seed, which the 130→131 updater adds) is updated by DBUpdater and loads; a
	/// copy marked as build 121, which no updater leads on from, is listed as incompatible and its pop-up deletes it.
	/// With the updater's seed -1 the old scheduler plans SV Berlin's league, whose second half starts after the
	/// winter training camp: the next week comes.
	/// </summary>
	[Fact]
	public void SaveOfAnOlderBuildIsUpdatedAndLoaded()
	{
		string dataPath = HostRun.NewDataPath();
		HostRun.ProgramIn(dataPath, HostRun.NewGameWalk.Concat(SaveSpiel1).ToArray());
		string saves = Path.Combine(dataPath, "SaveGames");
		File.Copy(Path.Combine(saves, "Spiel1.db"), Path.Combine(saves, "Alt.db"));
		Sql(Path.Combine(saves, "Spiel1.db"), "ALTER TABLE leagues DROP COLUMN Seed; UPDATE savegamesnippet SET BuildNumber = @build;", ("@build", 130));
		Sql(Path.Combine(saves, "Alt.db"), "UPDATE savegamesnippet SET BuildNumber = @build, PathToSaveGame = @path, Description = @name, SaveGameDateRL = SaveGameDateRL - 1;",
			("@build", 121), ("@path", "Alt.db"), ("@name", "Alt"));

		string output = HostRun.ProgramIn(dataPath, new[] { "wait 400", "until ButtonLoadGame", "click ButtonLoadGame", "wait 40", "show contentParent",
			"click saveGameTemplate(Clone)#2/LoadButton", "show MultiOptionWarningPopUp(Clone)", "click OptionButton(Clone)/Frame/Button", "wait 40",
			"until saveGameTemplate(Clone)/LoadButton", "click saveGameTemplate(Clone)/LoadButton", "wait 400", "until BtnNextTurn" }
			.Concat(HostRun.NextWeek).Append("show GameFrameCanvas").ToArray()).Replace("\r", "");

		Assert.Contains("SaveName \"Localized Text not found: \"SaveGameNotCompatibleMarker\"Alt\"", output);
		Assert.Contains("Text \"Localized Text not found: \"Delete\"\"", output);
		Assert.False(File.Exists(Path.Combine(saves, "Alt.db")));
		Assert.Contains("Updating from 130 to 131", output);
		Assert.Contains("GameManager: Hiding LoadScreen after Loading a SaveGame", output);
		string frame = output.Substring(output.LastIndexOf("> show GameFrameCanvas"));
		Assert.Contains("TxtClubName \"SV Berlin\"", frame);
		Assert.DoesNotContain("TrainingCampBlocker", output);
		Assert.Matches("DateText \"7 / [1-7] / 2024\"", frame);
	}

	/// <summary>A save of the second season whose debt is past the allowed overdraft on the last day of the bankruptcy
	/// countdown: the next day ends the game with the game over screen (a game event of that day, raised over it, is
	/// answered first), whose button goes back to the main menu.</summary>
	[Fact]
	public void DebtPastTheLimitEndsTheGame()
	{
		string dataPath = HostRun.NewDataPath();
		HostRun.ProgramIn(dataPath, HostRun.NewGameWalk.Concat(SaveSpiel1).ToArray());
		Sql(Path.Combine(dataPath, "SaveGames", "Spiel1.db"), "UPDATE counts SET Seasons = @season; UPDATE financeData SET Season = @season, "
			+ "Balance = @debt, DispoCurrent = @debt, DaysUntilBankruptcy = @days, BankruptcyImminent = @imminent;",
			("@season", 1), ("@debt", -90000000), ("@days", 1), ("@imminent", 1));

		string output = HostRun.ProgramIn(dataPath, "wait 400", "until ButtonContinue", "click ButtonContinue", "wait 400", "until BtnNextTurn", "click BtnNextTurn",
			"wait 100", "until GameOverScreen(Clone)/BtnBack", "show PopUpAnchor", "click acceptButton", "click acceptButton", "click GameOverScreen(Clone)/BtnBack",
			"wait 400", "until ButtonContinue", "show MainCanvasAnchor").Replace("\r", "");

		Assert.Contains("GameOverScreen(Clone)", output.Substring(output.IndexOf("> show PopUpAnchor")));
		Assert.Contains("ButtonContinue [button]", output.Substring(output.IndexOf("> show MainCanvasAnchor")));
	}

	static void Sql(string db, string sql, params (string Name, object Value)[] values)
	{
		using (var connection = new SQLiteConnection("Data Source=" + db))
		{
			connection.Open();
			using (var command = new SQLiteCommand(sql, connection))
			{
				foreach (var value in values)
				{
					command.Parameters.AddWithValue(value.Name, value.Value);
				}
				command.ExecuteNonQuery();
			}
		}
	}
}
