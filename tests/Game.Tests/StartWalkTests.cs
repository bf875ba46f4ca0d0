using System.Linq;
using StateMachines;
using StateMachines.GameMenuStates.HomeStates;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start: through the host's scene builders and the stand-in, the new-game walk of the start menu
/// (scene 0) reaches the game (scene 1), whose home screen shows the ticker, with the chosen club as the user's club
/// in GameManager's data, and a kit reset on the preseason screen goes back to the kit saved before; the leagues of the
/// new game carry their countries' play-offs.
/// </summary>
[Collection("engine")]
public class StartWalkTests
{
	[Fact]
	public void NewGameReachesTheHomeScreenWithTheChosenClub()
	{
		// On the preseason screen, before Ready: the home shirt takes the third swatch colour, the overview is opened anew
		// (its kit designer starts from the saved kits) and the home kit is reset.
		string[] kit = { "click BtnJerseyColorPicker", "click ColorSwatchPrefab(Clone)#3/BtnPickerSelector", "click ticketsButton/ThisButton",
			"click overviewButton/ThisButton", "wait 40", "click BtnResetJersey" };
		string[] walk = HostRun.NewGameWalk;
		string output = HostRun.InProcess(walk.Take(walk.Length - 2).Concat(kit).Concat(walk.TakeLast(2)).Concat(new[] { "show GameFrameCanvas", "show MainCanvasAnchor" }).ToArray());

		Assert.Contains("TxtWarningText \"Localized Text not found: \"UserSelection_EnterFirstAndLastName\"\"", output);
		Assert.Contains("ClubText \"SV Berlin\"", output);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(GameManager.Instance.LoadingCompleted);
		Assert.Same(ShowTicker.Instance, SMUtils.Select<HomeGUIProcessor>().currentState);
		Assert.Contains("Ticker(Clone)", output);
		Assert.Contains("TxtClubName \"SV Berlin\"", output);
		Assert.Contains("TxtTrainerName \"Erika Muster\"", output);
		Assert.Equal("SV Berlin", GameManager.Instance.GetClubOfCurrentUser().Name);
		Assert.Equal("Erika", GameManager.Instance.GetCoachOfCurrentUser().FirstName);
		Assert.Equal(2, GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][0].JerseyColorID);

		// Italy's play-off opens on 1 June with two single matches between Serie B clubs (places 4 to 7), no Serie A club.
		LeaguesV2.ILeague serieB = GameManager.Instance.Data.Clubs.Values.Select(c => c.CurrentLeague).First(l => l != null && l.Name == "Serie B");
		var playOff = serieB.GetRelegationMatchesOnMatchDay(new System.DateTime(2025, 6, 1));
		Assert.Equal(2, playOff.Count);
		Assert.All(playOff, m => Assert.Equal(new[] { "Serie B", "Serie B" }, new[] { m.HomeClub.CurrentLeague.Name, m.AwayClub.CurrentLeague.Name }));
	}
}
