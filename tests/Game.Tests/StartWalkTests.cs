using System.Linq;
using StateMachines;
using StateMachines.GameMenuStates.HomeStates;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start: through the host's scene builders and the stand-in, the new-game walk of the start menu
/// (scene 0) reaches the game (scene 1), whose home screen shows the ticker, with the chosen club as the user's club
/// in GameManager's data; the leagues of the new game carry their countries' play-offs.
/// </summary>
[Collection("engine")]
public class StartWalkTests
{
	[Fact]
	public void NewGameReachesTheHomeScreenWithTheChosenClub()
	{
		string output = HostRun.InProcess(HostRun.NewGameWalk.Concat(new[] { "show GameFrameCanvas", "show MainCanvasAnchor" }).ToArray());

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

		// Italy's play-off opens on 1 June with two single matches between Serie B clubs (places 4 to 7), no Serie A club.
		LeaguesV2.ILeague serieB = GameManager.Instance.Data.Clubs.Values.Select(c => c.CurrentLeague).First(l => l != null && l.Name == "Serie B");
		var playOff = serieB.GetRelegationMatchesOnMatchDay(new System.DateTime(2025, 6, 1));
		Assert.Equal(2, playOff.Count);
		Assert.All(playOff, m => Assert.Equal(new[] { "Serie B", "Serie B" }, new[] { m.HomeClub.CurrentLeague.Name, m.AwayClub.CurrentLeague.Name }));
	}
}
