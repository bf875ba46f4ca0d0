using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs of the transfer menu, each through the host's commands from the home screen of a new game: the squad
/// lists, the transfer market (clubs and their kickers), the kicker search and a negotiation with a kicker.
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

	[Fact]
	public void NegotiationWithAClublessKickerBringsHimIntoTheSquad()
	{
		string[] nextTurn = { "click BtnNextTurn", "wait 100", "click acceptButton", "click WarningPopUp(Clone)/BtnAccept" };
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnNextTurn", "wait 200", "click acceptButton", "click BtnTransfer", "click Search", "click clublessToggle", "wait 20", "click BtnCellKicker", "show TxtKickerName", "click BtnNegotiate", "click _button", "click BtnBack" })
			.Concat(Enumerable.Repeat(nextTurn, 4).SelectMany(c => c))
			.Concat(new[] { "click KickerPurchaseNegotiation(Clone)/Salary/UpButton", "click KickerPurchaseNegotiation(Clone)/RenegotiateBtn", "wait 20", "show KickerPurchaseNegotiation(Clone)/Feedback", "click KickerPurchaseNegotiation(Clone)/AcceptBtn", "wait 20", "click SquadNumberSelectorPopUp(Clone)/AcceptButton", "wait 20", "click BtnTransfer", "click Squad", "show CWMarketWorthView(Clone)" }).ToArray());

		string kicker = Regex.Match(output, "TxtKickerName \"#0 ([^\"]+)\"").Groups[1].Value;
		Assert.NotEqual("", kicker);
		Assert.Matches("Feedback \"[^\"]*Negotiation_KickerPurchaseLease_Mood_", output);
		Assert.Contains("ComponentText \"" + kicker + "\"", output.Substring(output.LastIndexOf("> show CWMarketWorthView(Clone)")));
	}
}
