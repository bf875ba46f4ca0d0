using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The finance jobs as a player does them through the host: the overview with its bank statement, its balance-sheet,
/// bank-statement and graph pop-ups and a graph dot's bookings, a credit taken in the credit pop-up, a main sponsor
/// signed through the big-sponsor negotiation (and a second-league club's offer showing its negotiation's fine share)
/// and a perimeter sponsor through the small one, a batch of merchandise bought into storage (and the amount box of a
/// product's purchase pop-up counting pieces).
/// </summary>
public class FinanceJobTests
{
	[Fact]
	public void OverviewShowsBalanceCreditLimitAndBankStatement()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnFinances", "show CWOverview(Clone)" }).ToArray());

		Assert.Matches("_creditLimitValueTxt \"[0-9.]+ €\"", output);
		Assert.DoesNotContain("_creditLimitValueTxt \"0 €\"", output);
		Assert.Contains("BankAccountRow(Clone)", output);
		Assert.Matches("Income \"\\+[0-9.]+ €\"", output);
	}

	[Fact]
	public void OverviewPopUpsOpenAndAGraphDotShowsItsBookings()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click _balanceSheetPopUpButton", "show PopUpAnchor", "click CWBalanceSheet(Clone)/PopUpCloseButton",
			"click _balancePopUpButton", "show PopUpAnchor", "click CWAccount(Clone)/PopUpCloseButton",
			"click _incomeExpensesGraphPopUpButton", "show PopUpAnchor", "click CWDetailedGraphView(Clone)/_popUpCloseButton",
			"click GraphDot(Clone)", "show PopUpAnchor",
		}).ToArray());

		string[] popups = output.Split("> show PopUpAnchor").TakeLast(4).ToArray();
		Assert.DoesNotContain("Popup without IPopup Interface spawned", output);
		Assert.Contains("LeftText \"5.000.000 €\"", popups[0]);
		Assert.Contains("AmountTxt \"5.000.000 €\"", popups[1]);
		Assert.Contains("seasonOverviewTable", popups[2]);
		Assert.Matches("TxtPreviousSeasonMoneyValue \"-\"\n\\s+TxtSelectedSeasonMoneyValue \"5.000.000 €\"", popups[2]);
		Assert.Contains("IncomeExpensesDetailPopUp(Clone)", popups[3]);
		Assert.Contains("CellContent(Clone) \"+5.000.000 €\"", popups[3]);
	}

	[Fact]
	public void TakingACreditRaisesTheCurrentCredit()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "show _currentCreditsValueTxt", "click _creditsPopUpButton", "type SpinBox/InputField 1000000",
			"click BtnTakeCredit", "show _currentCreditsValueTxt",
		}).ToArray());

		string after = output.Split("> click BtnTakeCredit").Last();
		Assert.Contains("_currentCreditsValueTxt \"0 €\"", output);
		Assert.Contains("BANKER:the loan was successfuly transferred into your account", after);
		Assert.Matches("_currentCreditsValueTxt \"[0-9.]+ €\"", after);
		Assert.DoesNotContain("_currentCreditsValueTxt \"0 €\"", after);
	}

	/// <summary>The sponsor's duration is raised by two years with the duration box's Up button and offered; the signed
	/// contract has the sponsor's demand after that offer (which follows the offer only partly, at random), and the
	/// signed sponsor's row offers Terminate only.</summary>
	[Fact]
	public void MainSponsorIsSignedThroughTheNegotiation()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click Sponsors", "show MainSponsorFullValue", "click PositiveContainer/NegotiateBtn", "show DurationSB/InputField",
			"click DurationSB/UpButton", "click DurationSB/UpButton", "show DurationSB/InputField",
			"click BigSponsorNegotiation(Clone)/NegotiateBtn", "show DurationOffer", "click AcceptNegotiationBtn", "show TxtTitle",
			"click NegotiationSuccessFailPopUp(Clone)/BtnAccept", "show MainSponsorFullValue", "click MainSponsorSlot/SponsorSlotBtn",
			"show DurationValue", "show CWSponsors(Clone)",
		}).ToArray());

		Assert.Contains("Negotiations_Head_Successful", output);
		string after = output.Split("> show MainSponsorFullValue").Last();
		Assert.Matches("MainSponsorFullValue \"[0-9.]+ €\"", after);
		Assert.DoesNotContain("MainSponsorFullValue \"0 €\"", after);
		int[] typed = Regex.Matches(output.Substring(output.IndexOf("> show DurationSB/InputField")), "InputField \\[input \"([0-9]+) ").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(typed[0] + 2, typed[1]);
		string demand = Regex.Match(output.Substring(output.LastIndexOf("> show DurationOffer")), "DurationOffer \"([0-9]+) ").Groups[1].Value;
		Assert.NotEqual("", demand);
		Assert.Contains("DurationValue \"" + demand + " ", after);
		string row = output.Substring(output.LastIndexOf("> show CWSponsors(Clone)"));
		Assert.Contains("TerminateBtn", row);
		Assert.DoesNotContain("NegotiateBtn", row);
	}

	/// <summary>At a second-league club (League 2 picked in the new game; sponsor money is scaled to a tenth) the main
	/// sponsor's offer shows its relegation fine as the share of base pay that its negotiation opens with.</summary>
	[Fact]
	public void SecondLeagueSponsorOfferShowsTheFineShareOfItsNegotiation()
	{
		var commands = HostRun.NewGameWalk.ToList();
		commands.Insert(commands.LastIndexOf("click CountrySelectPrefab(Clone)/Carousel/RightButton") + 3, "click LeagueSelectPrefab(Clone)/Carousel/RightButton");
		commands.AddRange(new[] { "click BtnFinances", "click Sponsors", "show RelegationFineValue", "click PositiveContainer/NegotiateBtn", "show RelegationFineOffer" });
		string output = HostRun.Program(commands.ToArray());

		string shown = Regex.Match(output, "RelegationFineValue \"([0-9]+) %\"").Groups[1].Value;
		Assert.NotEqual("", shown);
		Assert.Contains("RelegationFineOffer \"" + shown + " %\"", output);
	}

	[Fact]
	public void PerimeterSponsorIsSignedThroughTheSmallNegotiation()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click Sponsors", "click PerimeterSponsorSlotAnchor/SponsorSlotPrefab(Clone)/SponsorSlotBtn",
			"click PositiveContainer/NegotiateBtn", "show PopUpAnchor", "click SmallSponsorNegotiation(Clone)/NegotiateBtn", "click AcceptNegotiationBtn",
			"click NegotiationSuccessFailPopUp(Clone)/BtnAccept", "show PerimeterSponsorFullValue",
		}).ToArray());

		Assert.DoesNotContain("SmallSponsorNegotiationsPopUp.Update", output);
		Assert.DoesNotContain("BigSponsor.ClubBigSponsorNegotiation.", output);
		Assert.Contains("SmallSponsorNegotiation(Clone)", output.Split("> show PopUpAnchor").Last());
		Assert.Matches("PerimeterSponsorFullValue \"[0-9.]+ €\"", output);
		Assert.DoesNotContain("PerimeterSponsorFullValue \"0 €\"", output);
	}

	[Fact]
	public void MerchandiseBatchIsBoughtIntoStorage()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click Localized Text not found: \"Merchandising\"", "show StorageTableContent",
			"click SmallContainer/OrderButton", "click ConfirmButton", "show StorageTableContent", "click StorageButton",
			"type AmountSpinBox/InputField 2500", "show AmountSpinBox/InputField",
		}).ToArray());

		string before = output.Split("> click SmallContainer/OrderButton")[0];
		string after = output.Split("> click ConfirmButton").Last();
		Assert.Contains("StorageAmount \"0\"", before);
		Assert.Contains("ProductName \"Localized Text not found: \"Merch_Jerseys\"\"", after);
		Assert.DoesNotContain("StorageAmount \"0\"", after);
		Assert.Contains("InputField [input \"2.500\"]", after);
	}

	/// <summary>The main sponsor's opening offer (most of its demand, as the negotiation opens) is accepted when it is
	/// offered: the sponsor answers without a counter proposal.</summary>
	[Fact]
	public void MainSponsorAcceptsAnOfferNearItsDemand()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click Sponsors", "click PositiveContainer/NegotiateBtn", "click BigSponsorNegotiation(Clone)/NegotiateBtn",
		}).ToArray());

		string round = output.Split("> click BigSponsorNegotiation(Clone)/NegotiateBtn").Last();
		Assert.Contains("BigSponsor: was proposal Accepted? = True", round);
		Assert.DoesNotContain("KI did not accept Proposal", round);
	}
}
