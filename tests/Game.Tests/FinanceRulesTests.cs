using Xunit;

/// <summary>
/// The money rules behind the finance jobs: the credit line (CreditSystem, which
/// FinanceManager.TakeCredit checks against) and the overdraft with its bankruptcy countdown
/// (DispoSystem, run daily). The state lives in FinancesData; Difficulty holds the rates. The
/// ScriptableObjects are made with new, so no engine message is sent.
/// </summary>
public class FinanceRulesTests
{
	[Fact]
	public void CreditRoomIsTheLimitLessTheDebtAndInterestRunsOnTheDebt()
	{
		// The state CalculateCreditLimit leaves at season start: limit 1,000,000, all of it open.
		var data = new FinancesData(1, 0) { CreditLimit = 1000000m, CreditPossible = 1000000m };
		var credit = new CreditSystem();
		credit.Initialize(new Difficulty { CreditRate = Value(5f) }, data);

		credit.Loan(300000m);
		credit.Loan(200000m);
		Assert.Equal(500000m, credit.Amount);
		Assert.Equal(500000m, credit.Possible);

		// 5 % a year on 500,000 over 365 days.
		Assert.Equal(68.49m, decimal.Round(credit.CalculateDailyInterest(), 2));

		credit.Pay(100000m);
		Assert.Equal(400000m, credit.Amount);
		Assert.Equal(600000m, credit.Possible);
	}

	[Fact]
	public void OverdraftBeyondTheAllowedLimitDoublesTheRateUntilTheCountdownEnds()
	{
		var data = new FinancesData(1, 1) { DispoAllowed = -100000m, DaysUntilBankruptcy = 3 };
		var dispo = new DispoSystem();
		dispo.Initialize(new Difficulty
		{
			MinimumDispo = Value(100000f), DispoRate = Value(10f), DispoFactor = Value(0.1f), SeedCapital = Value(1000000f)
		}, data);

		// Within the allowed overdraft: normal rate, no countdown.
		dispo.UpdateDispo(-50000m);
		dispo.DailyUpdate(1);
		Assert.False(dispo.bankruptcyImminent);
		Assert.Equal(10m, dispo.Rate);

		// Beyond it: the countdown starts and the rate doubles.
		dispo.UpdateDispo(-150000m);
		dispo.DailyUpdate(1);
		Assert.True(dispo.bankruptcyImminent);
		Assert.Equal(20m, dispo.Rate);
		Assert.Equal(150000m * 20m / 36500m, dispo.CalculateDailyInterest());

		// The countdown runs day by day; back within the limit when it runs out, the club is
		// saved and the countdown starts over at a year.
		dispo.DailyUpdate(1);
		dispo.UpdateDispo(-50000m);
		dispo.DailyUpdate(1);
		Assert.True(dispo.bankruptcyImminent);
		Assert.Equal(1, dispo.DaysUntilBankruptcy);
		dispo.DailyUpdate(1);
		Assert.False(dispo.bankruptcyImminent);
		Assert.Equal(365, dispo.DaysUntilBankruptcy);
		Assert.Equal(10m, dispo.Rate);
	}

	static FloatVariable Value(float value) => new FloatVariable { Value = value };
}
