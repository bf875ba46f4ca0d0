using System.Linq;
using Xunit;

/// <summary>
/// The options menu's jobs, each through the host's commands after the new-game walk (Erika Muster at SV Berlin):
/// game and general settings, credits, saving a game, and back to the main menu to continue the saved game.
/// </summary>
public class SaveLoadJobTests
{
	/// <summary>The host's output from the first options command on (its standard error follows at the end).</summary>
	static string Run(params string[] commands)
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(commands).ToArray()).Replace("\r", "");
		return output.Substring(output.IndexOf("> " + commands[0]));
	}

	static readonly string[] SaveSpiel1 = { "click BtnOptions", "click Saved games", "type nameInputField Spiel1", "click NewSaveButton", "wait 300" };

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

	[Fact]
	public void MainMenuContinuesTheSavedGame()
	{
		string output = Run(SaveAndGoToMainMenu.Concat(new[] { "show ButtonContinue", "click ButtonContinue", "wait 400", "show GameFrameCanvas" }).ToArray());

		Assert.Contains("ButtonContinue [button]", output.Substring(output.IndexOf("> show ButtonContinue")));
		AssertSavedGameLoaded(output);
	}

	[Fact]
	public void LoadGameListLoadsTheSavedGame()
	{
		string output = Run(SaveAndGoToMainMenu.Concat(new[] { "click ButtonLoadGame", "wait 40", "show contentParent",
			"click saveGameTemplate(Clone)/LoadButton", "wait 400", "show GameFrameCanvas" }).ToArray());

		Assert.Contains("SaveName \"Spiel1\"", output.Substring(output.IndexOf("> show contentParent")));
		AssertSavedGameLoaded(output);
	}

	[Fact]
	public void LoadGameListDeletesTheSavedGame()
	{
		string output = Run(SaveAndGoToMainMenu.Concat(new[] { "click ButtonLoadGame", "wait 40", "click saveGameTemplate(Clone)/DeleteButton",
			"click WarningPopUp(Clone)/BtnAccept", "wait 20", "show SaveGame(Clone)" }).ToArray());

		string list = output.Substring(output.IndexOf("> show SaveGame(Clone)"));
		Assert.Contains("contentParent", list);
		Assert.DoesNotContain("Spiel1", list);
	}
}
