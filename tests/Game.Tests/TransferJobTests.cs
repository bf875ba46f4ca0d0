using System.Linq;
using Xunit;

/// <summary>
/// The jobs of the transfer menu, each through the host's commands from the home screen of a new game: the squad
/// lists, the transfer market (clubs and their kickers) and the kicker search.
/// </summary>
public class TransferJobTests
{
	[Fact]
	public void SquadListsShowTheUsersKickersWithTheirPerformanceAndContracts()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnTransfer", "show CWMarketWorthView(Clone)", "click SquadPerformance", "show CWPerformanceView(Clone)", "click SquadContractData", "show CWContractDataView(Clone)" }).ToArray());

		Assert.Contains("MarketworthKickerCell(Clone)", output);
		Assert.Contains("KMarketworth", output);
		Assert.Contains("KScorerPoints", output);
		Assert.Contains("KickerSalary", output);
		Assert.Contains("ComponentText \"Richter, Tim\"", output);
	}

	[Fact]
	public void TransferMarketListsTheCountriesAndTheKickersOfOtherClubs()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnTransfer", "click Transfer market", "show WorldMap(Clone)" }).ToArray());

		Assert.Contains("OptionTableRow(Clone)", output);
		Assert.Contains("KickerTableRow(Clone)", output);
		Assert.Matches("KickerName\\s+ComponentText \"[^\"]+, [^\"]+\"", output);
		Assert.Matches("Marketworth\\s+ComponentText \"¤ [0-9]+\"", output);
	}

	[Fact]
	public void KickerSearchListsKickersWithItsFilters()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnTransfer", "click Search", "show TransferAnchor" }).ToArray());

		Assert.Contains("CWTransferSearchView(Clone)", output);
		Assert.Contains("KickerTableCell(Clone)", output);
		Assert.Matches("Name\\s+ComponentText \"[^\"]+, [^\"]+\"", output);
		Assert.Contains("ageFromDropdown", output);
	}
}
