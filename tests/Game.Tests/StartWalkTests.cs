using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StateMachines;
using StateMachines.GameMenuStates.HomeStates;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[CollectionDefinition("walk", DisableParallelization = true)]
public class WalkCollection { }

/// <summary>
/// Issue 14, the start: through the host's scene builders and the stand-in, from the start menu (scene 0) with a new
/// game at an English club to the game (scene 1), whose home screen shows the ticker, with that club as the user's
/// club in GameManager's data.
/// </summary>
[Collection("walk")]
public class StartWalkTests
{
	[Fact]
	public void NewGameReachesTheHomeScreenWithTheChosenClub()
	{
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-walk-" + Guid.NewGuid().ToString("N")));
		HostRun.Start();
		Assert.True(HostRun.WaitUntil(() => StartMenuControl.Instance != null && StartMenuControl.Instance.Data.selectableClubs.Count > 0, 400));

		// Scene 0 (until the new-game walk of the start menu comes in): the choices that walk makes, then StartGame,
		// which saves the user into use.db and loads scene 1.
		NewGameData data = StartMenuControl.Instance.Data;
		Club club = data.selectableClubs.Values.First(c => data.selectableCountries.Values.Any(country => country.ID == c.NationID && country.Name == "England"));
		data.selectedUser = data.Users[0] = new User(GameDesignData.Difficulties.list[2], CoreSystem.StrengthSystems.thirteen) { difficultyID = 2, CoachID = 99999 };
		data.userCoach = new Coach { ID = 99999, FirstName = "Erika", LastName = "Muster", IsPlayer = true, UserID = data.selectedUser.userID,
			NativeCountry = club.NationID, favouriteCountryID = club.NationID, favouriteClubID = club.ID };
		data.selectedGameMode = User.GameMode.SelectClub;
		data.selectedClub = club;
		StartMenuControl.Instance.StartCoroutine(StartMenuControl.Instance.StartGame());

		// Scene 1: GameManager loads use.db, sets up the season and opens the home screen with the ticker.
		Assert.True(HostRun.WaitUntil(() => GameManager.HasInstance && GameManager.Instance.LoadingCompleted, 2000));
		string home = HostRun.Run("wait 40", "show MainCanvas", "show GameFrameCanvas");

		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Same(ShowTicker.Instance, SMUtils.Select<HomeGUIProcessor>().currentState);
		Assert.Contains("Ticker(Clone)", home);
		Assert.Matches("Txt(Home|Away)ClubName \"" + Regex.Escape(club.Name) + "\"", home);
		Assert.Contains("TxtClubName \"" + club.Name + "\"", home);
		Assert.Equal(club.ID, GameManager.Instance.GetClubOfCurrentUser().ID);
		Assert.Equal(club.ID, GameManager.Instance.Data.Users[GameManager.Instance.GetCurrentUser().userID].currentClub.ID);
		Assert.Equal(99999, GameManager.Instance.GetCoachOfCurrentUser().ID);
	}
}
