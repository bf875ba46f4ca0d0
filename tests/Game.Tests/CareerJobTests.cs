using System.Linq;
using Xunit;

/// <summary>
/// The career jobs as a player does them through the host: the personal view with the contract, the experience and
/// the quests, a talent point spent in the talent tree, an asset bought in private matters (its card offering Buy, then
/// Sell only), the trainer achievements after the first (cup) match, and the national team's view with its four tabs.
/// </summary>
public class CareerJobTests
{
	[Fact]
	public void PersonalViewShowsContractAndQuests()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnCareer", "show PersonalView(Clone)" }).ToArray());

		Assert.Contains("SeasonObjectiveValue \"Localized Text not found: \"Quest_SeasonLeague_Placement\"\"", output);
		Assert.Contains("TotalEXPValue \"0\"", output);
		Assert.Contains("CurrentEXPValue \"0\"", output);
		Assert.Contains("NeededEXPForNextLevelValue \"100\"", output);
		Assert.Contains("SideQuestText0 \"Localized Text not found: \"Quest_NextEnemy_TwoGoals\"\"", output);
	}

	[Fact]
	public void TalentPointIsSpentInTheTalentTree()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnCareer", "click Localized Text not found: \"TalentTree\"", "show AvailablePoints",
			"click Negotiator/One/Left/SlotBtn", "show AvailablePoints", "show Negotiator/One/Left/PointText",
		}).ToArray());

		Assert.Contains("AvailablePoints \"1\"", output);
		Assert.Contains("AvailablePoints \"0\"", output);
		Assert.Contains("PointText \"1 / 4\"", output);
	}

	[Fact]
	public void PrivateAssetIsBoughtFromThePrivateAccount()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnCareer", "click Private matters", "click VehiclesButton", "show privateAccountBalanceValue", "show AssetHolderPrefab(Clone)",
			"click buyButton", "click PrivateLifeBuyConfirmPopupPrefab(Clone)/ConfirmButton", "show privateAccountBalanceValue",
			"show assetsAndInvestmentsValue", "show AssetHolderPrefab(Clone)",
		}).ToArray());

		Assert.Contains("privateAccountBalanceValue \"100.000 €\"", output);
		Assert.Contains("privateAccountBalanceValue \"60.000 €\"", output);
		Assert.Contains("assetsAndInvestmentsValue \"28.000 €\"", output);
		string[] cards = output.Split("> show AssetHolderPrefab(Clone)");
		Assert.StartsWith("\nAssetHolderPrefab(Clone)\n  buyButton [button]\n  assetImage", cards[1]);
		Assert.StartsWith("\nAssetHolderPrefab(Clone)\n  sellButton [button]\n  assetImage", cards[2]);
	}

	/// <summary>Fourteen weeks on (the week's random pop-ups answered, as TurnJobTests does) to the national cup's first
	/// round on 7 August (seven Next clicks, more for the pop-ups that stop a week; on the match day Next is not there)
	/// (the co-trainer fills a line-up that injuries left short), calculated, and through its end screens; the trainer
	/// achievements then count the cup match.</summary>
	[Fact]
	public void TrainerAchievementsCountTheCupMatchPlayed()
	{
		var commands = HostRun.NewGameWalk.ToList();
		for (int i = 0; i < 14; i++)
		{
			commands.AddRange(HostRun.NextWeekAfterLateOverlay);
		}
		commands.AddRange(new[]
		{
			"show GameFrameCanvas/GameMenu(Clone)/DateText", "click BtnLineUpView", "wait 50", "until BtnStartMatchDay", "click BtnStartMatchDay", "wait 50",
			"click WarningPopUp(Clone)/BtnAccept", "wait 50", "click WarningPopUp(Clone)/BtnAccept", "wait 100", "until InteractiveMatchDayToggle",
			"click InteractiveMatchDayToggle",
			"click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 100",
			"click MatchDay(Clone)/NextButton", "wait 100", "click MatchDay(Clone)/NextButton", "wait 200",
			"click BtnCareer", "click Achievements", "show TrainerAchievements(Clone)",
		});
		string output = HostRun.Program(commands.ToArray());

		string achievements = output.Substring(output.LastIndexOf("> show TrainerAchievements(Clone)"));
		Assert.Contains("leagueGames \"0\"", achievements);
		Assert.Contains("cupMatches \"1\"", achievements);
	}

	[Fact]
	public void NationalTeamTabsOpenAndTheOtherMenusStillOpen()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnNationalTeam", "show MainCanvasAnchor", "click Localized Text not found: \"NationalTeamSquad\"",
			"click Localized Text not found: \"NationalTeamCompetitions\"", "click Localized Text not found: \"NationalTeamStatistics\"",
			"show MainCanvasAnchor", "click BtnCareer", "show MainCanvasAnchor",
		}).ToArray());

		string[] views = output.Split("> show MainCanvasAnchor").TakeLast(3).ToArray();
		Assert.Contains("NationalTeamOverview(Clone)", views[0]);
		Assert.Contains("NationalTeamStatistics(Clone)", views[1]);
		Assert.Contains("PersonalView(Clone)", views[2]);
		Assert.DoesNotContain("ShowNationalTeamOverview.EnterState", output);
	}
}
