using System.Linq;
using Xunit;

/// <summary>
/// The finance jobs as a player does them through the host: the overview with its bank statement, a credit taken in
/// the credit pop-up, and a main sponsor signed through the sponsor negotiation, a
/// batch of merchandise bought into storage.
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

	[Fact]
	public void MainSponsorIsSignedThroughTheNegotiation()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click Sponsors", "show MainSponsorFullValue", "click PositiveContainer/NegotiateBtn",
			"click BigSponsorNegotiation(Clone)/NegotiateBtn", "click AcceptNegotiationBtn", "show TxtTitle",
			"click NegotiationSuccessFailPopUp(Clone)/BtnAccept", "show MainSponsorFullValue",
		}).ToArray());

		Assert.Contains("Negotiations_Head_Successful", output);
		string after = output.Split("> show MainSponsorFullValue").Last();
		Assert.Matches("MainSponsorFullValue \"[0-9.]+ €\"", after);
		Assert.DoesNotContain("MainSponsorFullValue \"0 €\"", after);
	}

	[Fact]
	public void MerchandiseBatchIsBoughtIntoStorage()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "click Localized Text not found: \"Merchandising\"", "show StorageTableContent",
			"click SmallContainer/OrderButton", "click ConfirmButton", "show StorageTableContent",
		}).ToArray());

		string before = output.Split("> click SmallContainer/OrderButton")[0];
		string after = output.Split("> click ConfirmButton").Last();
		Assert.Contains("StorageAmount \"0\"", before);
		Assert.Contains("ProductName \"Localized Text not found: \"Merch_Jerseys\"\"", after);
		Assert.DoesNotContain("StorageAmount \"0\"", after);
	}
}
