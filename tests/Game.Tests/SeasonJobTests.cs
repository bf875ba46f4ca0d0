using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A season to its end and the start of the next, through the host as a player plays it: the new game of the walk is
/// saved, the save is moved on to 25 June 2025 (its turn counters, as if the days up to then had been played), and the
/// saved game is continued from the main menu.
/// </summary>
public class SeasonJobTests
{
	/// <summary>The new game of the walk given, saved as Spiel1 and moved on to 25 June 2025; the save's folder.</summary>
	static string MovedSave(IEnumerable<string> walk)
	{
		string dataPath = HostRun.NewDataPath();
		HostRun.ProgramIn(dataPath, walk.Concat(new[] { "click BtnOptions", "click Saved games",
			"type nameInputField Spiel1", "click NewSaveButton", "wait 300", "until NewSaveButton" }).ToArray());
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
		return dataPath;
	}

	/// <summary>From the main menu, the saved game continued (once its save is loaded).</summary>
	static readonly string[] Continue = { "wait 400", "until ButtonContinue", "click ButtonContinue", "wait 400", "until BtnNextTurn" };

	/// <summary>On 28 June 2025 the season end pop-up opens with its pages (the promoted clubs of each league first) and
	/// its Next closes it once the club's result pop-up above it (promotion, relegation or title) is closed; the next Next starts
	/// the new season: its preseason screen opens and the frame shows the new season's first match.</summary>
	[Fact]
	public void SeasonEndsWithItsPopUpAndTheNextSeasonStartsWithItsPreseason()
	{
		string dataPath = MovedSave(HostRun.NewGameWalk);

		string output = HostRun.ProgramIn(dataPath, Continue.Concat(HostRun.NextWeek)
			.Concat(new[] { "until SeasonEndPopup(Clone)", "show GameFrameCanvas/GameMenu(Clone)/DateText", "show PopUpAnchor", "click CompetitionResultPopup(Clone)/NextButton",
				"wait 20", "click SeasonEndPopup(Clone)/NextButton", "wait 20", "show PopUpAnchor" }).Concat(HostRun.NextWeek)
			.Concat(new[] { "until readyButton/ThisButton", "show GameFrameCanvas/GameMenu(Clone)", "show SeasonPrepCanvas" }).ToArray()).Replace("\r", "");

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

	/// <summary>Italy's season change, from a new game at US Roma (Serie A; the third country to the right) moved on as
	/// above: the new season's national cup is drawn with four clubs in each pot of its first round (the top four of
	/// Serie C at home, Serie B from place 17 away, read from the new season's leagues), Ready closes the preseason,
	/// the weeks go on to the first match day (in August 2025, as the schedule draws it), which is played, and the frame shows the second.</summary>
	[Fact]
	public void ItalysSecondSeasonStartsWithItsCupAndPlaysItsFirstMatchDay()
	{
		List<string> walk = HostRun.NewGameWalk.ToList();
		walk.Insert(walk.IndexOf("click CountrySelectPrefab(Clone)/Carousel/RightButton"), "click CountrySelectPrefab(Clone)/Carousel/RightButton");
		string dataPath = MovedSave(walk);
		var commands = new List<string>(Continue);
		commands.AddRange(HostRun.NextWeek);
		commands.AddRange(new[] { "until SeasonEndPopup(Clone)", "click CompetitionResultPopup(Clone)/NextButton", "wait 20", "click SeasonEndPopup(Clone)/NextButton", "wait 20" });
		commands.AddRange(HostRun.NextWeek);
		commands.AddRange(new[] { "until readyButton/ThisButton", "click readyButton/ThisButton", "wait 40", "show SeasonPrepCanvas" });
		for (int i = 0; i < 18; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(new[] { "show GameFrameCanvas/GameMenu(Clone)/DateText", "click BtnLineUpView", "wait 50", "click BtnStartMatchDay",
			"click WarningPopUp(Clone)/BtnAccept", "wait 100", "click InteractiveMatchDayToggle" });
		for (int i = 0; i < 5; i++)
		{
			commands.AddRange(new[] { "click MatchDay(Clone)/NextButton", "wait 100" });
		}
		commands.Add("show GameFrameCanvas/GameMenu(Clone)");
		string output = HostRun.ProgramIn(dataPath, commands.ToArray()).Replace("\r", "");

		Assert.Contains("PreRoundClubs: Count Total: 8\nHomeSeed: 4 AwaySeed: 4", output);
		Assert.DoesNotContain("ArgumentOutOfRangeException", output);
		Assert.DoesNotContain("KeyNotFoundException", output);
		string ready = output.Substring(output.IndexOf("> show SeasonPrepCanvas"));
		Assert.DoesNotContain("PreseasonGUI(Clone)", ready.Substring(0, ready.IndexOf("> click BtnNextTurn")));
		string matchDay = Regex.Match(ready.Substring(ready.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)/DateText")), "DateText \"8 / \\d+ / 2025\"").Value;
		Assert.NotEmpty(matchDay);
		string played = output.Substring(output.LastIndexOf("> show GameFrameCanvas/GameMenu(Clone)"));
		Assert.DoesNotContain(matchDay, played);
		Assert.Contains("\"Matchday\" 2\"", played);
	}
}
