using System.Linq;
using StateMachines;
using StateMachines.GameMenuStates.HomeStates;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start: through the host's scene builders and the stand-in, the new-game walk of the start menu
/// (scene 0) reaches the game (scene 1), whose home screen shows the ticker, with the chosen club as the user's club
/// in GameManager's data.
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
	}
}
