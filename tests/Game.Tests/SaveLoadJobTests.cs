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

	static readonly string[] SaveSpiel1 = { "click BtnOptions", "click Saved games", "type nameInputField Spiel1", "click NewSaveButton", "wait 60" };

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
}
