using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The main menu's and the new game's jobs through the host's commands: the country selection with each country's
/// clubs, the Real Manager Career, whose coach starts without a club and signs with one of the clubs that offer, and
/// the settings with their language and defaults, and the changelog of the version button, and the leagues the new game
/// offers, each played.
/// </summary>
public class MainMenuJobTests
{
	[Fact]
	public void CountrySelectionShowsEachCountrysClubs()
	{
		string output = HostRun.Program("wait 400", "until ButtonStartWithFixedClub", "click ButtonStartWithFixedClub", "wait 40", "type firstName Erika",
			"type lastName Muster", "click ButtonNext", "wait 40",
			"click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
			"show CountrySelectPrefab(Clone)").Replace("\r", "");

		Assert.Contains("RightSide \"82.79m\n5\n67\n", output);
		Assert.Contains("RightSide \"60.59m\n8\n85\n", output);
	}

	/// <summary>The carousel's last league of Italy (seven clicks to the right, as far as the carousel goes) is League 3,
	/// and ten random clubs (Back and Next draw anew) are each in League 1 to 3; the last one drawn and Italy's League 3
	/// each start and play their first league match day: the frame's next match is match day 2.</summary>
	[Fact]
	public void NewGameOffersOnlyLeaguesThatPlay()
	{
		List<string> walk = HostRun.NewGameWalk.ToList();
		walk.Insert(walk.IndexOf("click CountrySelectPrefab(Clone)/Carousel/RightButton"), "click CountrySelectPrefab(Clone)/Carousel/RightButton");
		walk.InsertRange(walk.LastIndexOf("click CountrySelectPrefab(Clone)/Carousel/RightButton") + 3,
			Enumerable.Repeat("click LeagueSelectPrefab(Clone)/Carousel/RightButton", 7));
		var random = new List<string> { "wait 400", "until ButtonStartWithFixedClub", "click ButtonStartWithFixedClub", "wait 40", "type firstName Erika",
			"type lastName Muster", "click ButtonNext", "wait 40", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40" };
		for (int i = 0; i < 9; i++)
		{
			random.AddRange(new[] { "show SummarySelectPrefab(Clone)/LeagueNumber", "click ButtonBack", "wait 40", "click ButtonNext", "wait 40" });
		}
		random.AddRange(new[] { "show SummarySelectPrefab(Clone)/LeagueNumber", "click ButtonNext", "wait 400", "until readyButton/ThisButton", "click readyButton/ThisButton",
			"wait 40" });
		Task<string> italy = Task.Run(() => HostRun.Program(walk.Concat(ToTheLeagueMatchDays()).ToArray()));
		string randomClub = HostRun.Program(random.Concat(ToTheLeagueMatchDays()).ToArray()).Replace("\r", "");

		Assert.Contains("LeagueNumber \"3\"", italy.Result);
		Assert.Matches("TxtNGAdditionalData [^\n]*\"Matchday\" 2\"", italy.Result);
		MatchCollection drawn = Regex.Matches(randomClub, "LeagueNumber \"(\\d)\"");
		Assert.Equal(10, drawn.Count);
		Assert.All(drawn, league => Assert.InRange(int.Parse(league.Groups[1].Value), 1, 3));
		Assert.Matches("TxtNGAdditionalData [^\n]*\"Matchday\" 2\"", randomClub);
	}

	/// <summary>From the preseason's end on: the weeks to the first match day (the cup's, calculated: the announcement's
	/// interactive match turned off), then seven weeks with their match days; the frame's next match after each.</summary>
	static IEnumerable<string> ToTheLeagueMatchDays()
	{
		string[] matchDay = { "click BtnLineUpView", "wait 50", "click BtnStartMatchDay", "click WarningPopUp(Clone)/BtnAccept", "wait 100" };
		string[] endScreens = Enumerable.Repeat(new[] { "click MatchDay(Clone)/NextButton", "wait 100" }, 5).SelectMany(c => c)
			.Append("show GameFrameCanvas/GameMenu(Clone)/TxtNGAdditionalData").ToArray();
		var commands = new List<string> { "until BtnNextTurn" };
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(matchDay.Append("until InteractiveMatchDayToggle").Append("click InteractiveMatchDayToggle").Concat(endScreens));
		for (int i = 0; i < 7; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay.Concat(matchDay).Concat(endScreens));
		}
		return commands;
	}

	/// <summary>Random offers: the interested clubs show, each with a title bonus apart from its bonus per cup round and
	/// with its sliders (market worth, age, strongest player, salary, bonuses, stadium) set;
	/// the club refuses a far higher salary (220.000 €, 9 years) and moves its offer up, accepts 100.000 € without a
	/// counter proposal, and the coach accepts its offer, which is then his contract (its salary and the duration moved
	/// from 10 years toward the typed 9); the game reaches the home screen of that club.</summary>
	[Fact]
	public void RealManagerCareerSignsWithAnInterestedClub()
	{
		string output = HostRun.Program("wait 400", "until ButtonStartRealManagerCareer", "click ButtonStartRealManagerCareer", "wait 40", "type firstName Erika",
			"type lastName Muster", "click ButtonNext", "wait 40", "click ModeSelectPrefab(Clone)/Carousel/RightButton", "click ButtonNext", "wait 40",
			"click ButtonNext", "wait 400", "until InterestedClubColumn(Clone)/NegotiateButton", "show InterestedClubColumnContainer",
			"click InterestedClubColumn(Clone)/NegotiateButton", "show SalaryOffer", "type SalarySB/InputField 220000", "type DurationSB/InputField 9",
			"click NegotiateBtn", "wait 40", "show SalaryOffer", "type SalarySB/InputField 100000", "click NegotiateBtn", "wait 40",
			"show ClubCoachNegotiation(Clone)", "click AcceptNegotiationBtn", "click NegotiationSuccessFailPopUp(Clone)/BtnAccept", "wait 400",
			"until BtnNextTurn", "show GameFrameCanvas", "show MainCanvasAnchor").Replace("\r", "");

		Assert.Equal(3, Regex.Matches(output, "NegotiateButtonText").Count);
		MatchCollection bonuses = Regex.Matches(output, "PerCupText (.*)\n *PerTitleSlider .*\n *PerTitleText (.*)\n");
		Assert.Equal(3, bonuses.Count);
		foreach (Match bonus in bonuses)
		{
			Assert.NotEqual(bonus.Groups[1].Value, bonus.Groups[2].Value);
		}
		string columns = output.Substring(output.IndexOf("> show InterestedClubColumnContainer"));
		columns = columns.Substring(0, columns.IndexOf("> click InterestedClubColumn(Clone)/NegotiateButton"));
		Assert.Equal(27, Regex.Matches(columns, "Slider \\[slider ").Count);
		Assert.DoesNotContain("Slider [slider 0]", columns);
		string[] rounds = output.Split("> click NegotiateBtn");
		Assert.Contains("KI did not accept Proposal", rounds[1]);
		Assert.DoesNotContain("Current AI is happy with offer", rounds[1]);
		MatchCollection offers = Regex.Matches(output, "SalaryOffer \"([0-9.]+) €\"");
		Assert.True(decimal.Parse(offers[1].Groups[1].Value.Replace(".", "")) > decimal.Parse(offers[0].Groups[1].Value.Replace(".", "")));
		Assert.Contains("KI Accepted Proposal", rounds[2]);
		Assert.DoesNotContain("NaN %", output);
		string salary = offers[2].Groups[1].Value.Replace(".", "");
		string duration = Regex.Match(rounds[2], "DurationOffer \"([0-9]+) ").Groups[1].Value;
		Assert.NotEqual("10", duration);
		Assert.Matches("CurrentContract:\nSalary: " + salary + "\n[^>]*\nDuration: " + duration + "\n", output);
		string club = Regex.Match(output, "ClubName \"([^\"]+)\"").Groups[1].Value;
		Assert.Contains("TxtClubName \"" + club + "\"", output.Substring(output.IndexOf("> show GameFrameCanvas")));
		Assert.Contains("Ticker(Clone)", output.Substring(output.IndexOf("> show MainCanvasAnchor")));
	}

	/// <summary>German and a lower master volume are accepted in the settings and kept after a restart; the reset
	/// brings back the defaults (full volume, English).</summary>
	[Fact]
	public void SettingsKeepGermanAndResetToTheDefaults()
	{
		string dataPath = HostRun.NewDataPath();
		HostRun.ProgramIn(dataPath, "wait 400", "until ButtonSettingsState", "click ButtonSettingsState", "wait 40", "type SldMaster 0.3", "type LanguageDropdown German",
			"click BtnAccept", "wait 100");

		string output = HostRun.ProgramIn(dataPath, "wait 400", "until ButtonSettingsState", "click ButtonSettingsState", "wait 40", "show Settings(Clone)",
			"click BtnReset", "wait 100", "show Settings(Clone)").Replace("\r", "");

		string restarted = output.Substring(output.IndexOf("> show Settings(Clone)"), output.IndexOf("> click BtnReset") - output.IndexOf("> show Settings(Clone)"));
		Assert.Contains("LanguageDropdown [dropdown \"Deutsch\"]", restarted);
		Assert.DoesNotContain("SldMaster [slider 1]", restarted);
		string reset = output.Substring(output.LastIndexOf("> show Settings(Clone)"));
		Assert.Contains("LanguageDropdown [dropdown \"English\"]", reset);
		Assert.Contains("SldMaster [slider 1]", reset);
		Assert.Contains("ResolutionDropdown [dropdown \"1920 x 1080 @ 60Hz\"]", reset);
	}

	/// <summary>The version button opens the changelog pop-up with the text of ChangeLog.txt; its close button closes
	/// it.</summary>
	[Fact]
	public void VersionButtonShowsTheChangeLog()
	{
		string output = HostRun.Program("wait 400", "until VersionDisplayer/Btn", "click VersionDisplayer/Btn", "wait 20", "show PopUpAnchor",
			"click ChangeLogPopUp(Clone)/BtnClose", "wait 20", "show PopUpAnchor").Replace("\r", "");

		string opened = output.Substring(output.IndexOf("> show PopUpAnchor"), output.IndexOf("> click ChangeLogPopUp") - output.IndexOf("> show PopUpAnchor"));
		Assert.Contains("txtChangeLog \"Version 1.0.1.127", opened);
		Assert.DoesNotContain("ChangeLogPopUp(Clone)", output.Substring(output.LastIndexOf("> show PopUpAnchor")));
	}

	/// <summary>A second click on the version button closes the changelog pop-up that it opened over the new game's
	/// warning (empty names); the warning stays as it was, without the changelog's text.</summary>
	[Fact]
	public void VersionButtonClosesTheChangeLogOverAWarning()
	{
		string output = HostRun.Program("wait 400", "until ButtonStartWithFixedClub", "click ButtonStartWithFixedClub", "click ButtonNext",
			"click VersionDisplayer/Btn", "wait 20", "click VersionDisplayer/Btn", "wait 20", "show PopUpAnchor").Replace("\r", "");

		string shown = output.Substring(output.LastIndexOf("> show PopUpAnchor"));
		Assert.Contains("WarningPopUp(Clone)", shown);
		Assert.DoesNotContain("txtChangeLog", shown);
		Assert.DoesNotContain("ChangeLogPopUp(Clone)", shown);
	}
}
