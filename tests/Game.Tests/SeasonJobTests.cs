using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// A season to its end and the start of the next, through the host as a player plays it: the new game of the walk is
/// saved, the save is moved on to 25 June 2025 (its turn counters, as if the days up to then had been played), and the
/// saved game is continued from the main menu.
/// </summary>
public class SeasonJobTests
{
	/// <summary>On 28 June 2025 the season end pop-up opens with its pages (the promoted clubs of each league first) and
	/// its Next closes it once the club's result pop-up above it (promotion, relegation or title) is closed; the next Next starts
	/// the new season: its preseason screen opens and the frame shows the new season's first match.</summary>
	[Fact]
	public void SeasonEndsWithItsPopUpAndTheNextSeasonStartsWithItsPreseason()
	{
		string dataPath = HostRun.NewDataPath();
		HostRun.ProgramIn(dataPath, HostRun.NewGameWalk.Concat(new[] { "click BtnOptions", "click Saved games",
			"type nameInputField Spiel1", "click NewSaveButton", "wait 300" }).ToArray());
		using (var save = new SQLiteConnection("Data Source=" + Path.Combine(dataPath, "SaveGames", "Spiel1.db")))
		{
			save.Open();
			using (SQLiteCommand command = save.CreateCommand())
			{
				command.CommandText = "UPDATE counts SET Turns = @turns, SeasonalTurns = @turns";
				command.Parameters.AddWithValue("@turns", 360);
				command.ExecuteNonQuery();
			}
		}

		string output = HostRun.ProgramIn(dataPath, new[] { "wait 400", "click ButtonContinue", "wait 400" }.Concat(HostRun.NextWeek)
			.Concat(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText", "show PopUpAnchor", "click CompetitionResultPopup(Clone)/NextButton",
				"wait 20", "click SeasonEndPopup(Clone)/NextButton", "wait 20", "show PopUpAnchor" }).Concat(HostRun.NextWeek)
			.Concat(new[] { "show GameFrameCanvas/GameMenu(Clone)", "show SeasonPrepCanvas" }).ToArray()).Replace("\r", "");

		string seasonEnd = output.Substring(output.IndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText"));
		Assert.Contains("DateText \"6 / 28 / 2025\"", seasonEnd);
		string popUp = seasonEnd.Substring(0, seasonEnd.IndexOf("> click SeasonEndPopup"));
		Assert.Contains("SeasonEndPopup(Clone)", popUp);
		Assert.Contains("LeagueTitle \"2. Bundesliga\"", popUp);
		Assert.Contains("_cellTemplate(Clone)", popUp);
		string closed = seasonEnd.Substring(seasonEnd.LastIndexOf("> show PopUpAnchor"));
		Assert.DoesNotContain("SeasonEndPopup(Clone)", closed.Substring(0, closed.IndexOf("> click BtnNextTurn")));
		string newSeason = output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)"));
		Assert.Contains("TxtNGClubA \"SV Berlin\"", newSeason);
		Assert.DoesNotContain("EndOfSeason", newSeason);
		Assert.Contains("PreseasonOverView(Clone)", newSeason);
		Assert.Contains("UserText \"Erika Muster\"", newSeason);
	}
}
