using System.Linq;
using Xunit;

/// <summary>
/// The career jobs as a player does them through the host: the personal view with the contract and the quests, and
/// a talent point spent in the talent tree, an asset bought
/// in private matters.
/// </summary>
public class CareerJobTests
{
	[Fact]
	public void PersonalViewShowsContractAndQuests()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnCareer", "show PersonalView(Clone)" }).ToArray());

		Assert.Contains("SeasonObjectiveValue \"Localized Text not found: \"Quest_SeasonLeague_Placement\"\"", output);
		Assert.Contains("TotalEXPValue \"0\"", output);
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
			"click BtnCareer", "click Private matters", "click VehiclesButton", "show privateAccountBalanceValue", "click buyButton",
			"click PrivateLifeBuyConfirmPopupPrefab(Clone)/ConfirmButton", "show privateAccountBalanceValue", "show assetsAndInvestmentsValue",
		}).ToArray());

		Assert.Contains("privateAccountBalanceValue \"100.000 €\"", output);
		Assert.Contains("privateAccountBalanceValue \"60.000 €\"", output);
		Assert.Contains("assetsAndInvestmentsValue \"28.000 €\"", output);
	}
}
