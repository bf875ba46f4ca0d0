using System.Linq;
using Xunit;

/// <summary>
/// The finance jobs as a player does them through the host: the overview with its bank statement, a credit taken in
/// the credit pop-up, and a main sponsor signed through the sponsor negotiation.
/// </summary>
public class FinanceJobTests
{
	[Fact]
	public void OverviewShowsBalanceCreditLimitAndBankStatement()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[] { "click BtnFinances", "show CWOverview(Clone)" }).ToArray());

		Assert.Contains("_creditLimitValueTxt \"¤ 42500000\"", output);
		Assert.Contains("BankAccountRow(Clone)", output);
		Assert.Contains("Income \"+¤ 4250000\"", output);
	}

	[Fact]
	public void TakingACreditRaisesTheCurrentCredit()
	{
		string output = HostRun.Program(HostRun.NewGameWalk.Concat(new[]
		{
			"click BtnFinances", "show _currentCreditsValueTxt", "click _creditsPopUpButton", "type SpinBox/InputField 1000000",
			"click BtnTakeCredit", "show _currentCreditsValueTxt",
		}).ToArray());

		Assert.Contains("_currentCreditsValueTxt \"¤ 0\"", output);
		Assert.Contains("BANKER:the loan was successfuly transferred into your account", output);
		Assert.Contains("_currentCreditsValueTxt \"¤ 850000\"", output);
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
		Assert.Contains("MainSponsorFullValue \"¤ ", after);
		Assert.DoesNotContain("MainSponsorFullValue \"¤ 0\"", after);
	}
}
