/*
 * Tracks a club's credit. The owed amount, the limit and the remaining borrowable sum live in the
 * shared FinancesData, while the yearly rate is kept here. Initialize must run before any credit
 * property is read or written, because they all go through that data object. Loan and Pay move the
 * owed amount and reset the remaining sum to the limit minus the owed amount. OnSeasonStart
 * refreshes the rate and recomputes the limit from squad worth, stadium worth and league.
 */
using System;

public class CreditSystem
{
    public decimal Amount
    {
        get => data.CreditAmount;
        private set => data.CreditAmount = value;
    }
    public decimal Limit
    {
        get => data.CreditLimit;
        private set => data.CreditLimit = value;
    }
    public decimal Possible
    {
        get => data.CreditPossible;
        private set => data.CreditPossible = value;
    }
    public decimal Rate { get; private set; }

    private int DaysPerYear = 365;
    private FinancesData data;

    public CreditSystem() 
    {
    }

    public void Initialize(Difficulty difficulty, FinancesData data)
    {
        Rate = difficulty.GetCreditRate();
        this.data = data;
    }

    public void OnSeasonStart(Difficulty difficulty, Club club)
    {
        Rate = difficulty.GetCreditRate();
        CalculateCreditLimit(club);
    }

    /// <summary>
    /// Treats Rate as a yearly percentage spread over 365 days. For example, 365000 owed at rate 5
    /// gives 365000 * 5 / 36500 = 50 per day.
    /// </summary>
    public decimal CalculateDailyInterest()
    {
        return Amount * Rate / (DaysPerYear * 100);
    }

    public void Pay(decimal Amount)
    {
        this.Amount -= Amount;
        Possible = Limit - this.Amount;
    }

    public void Loan(decimal Amount)
    {
        this.Amount += Amount;
        Possible = Limit - this.Amount;   
    }

    public void CalculateCreditLimit(Club club)
    {
        decimal newLimit = CalculateNewCreditLimit(club);

        // A rise in the limit adds the difference to the remaining borrowable sum. When the limit
        // drops, Possible is left as it is and only Limit changes.
        if(newLimit - Limit > 0)
        {
            Possible += newLimit - Limit;
        }
        Limit = newLimit;
    }

    decimal CalculateNewCreditLimit(Club club)
    {
        decimal squadPart = club.GetClubKickerMarketworth(Club.SquadType.Professional) / GameDesignData.CreditLimitSettings.SquadMarketWorthDivisor;
        decimal percentage = 0.01M;
        decimal stadiumPart = (StadiumCostCalculator.GetWorthInterior(club.Stadium) * GameDesignData.CreditLimitSettings.PercentageWorthOfConstructionCostInterior * percentage) + (StadiumCostCalculator.GetWorthBuildings(club.Stadium) * GameDesignData.CreditLimitSettings.PercentageWorthOfConstructionCostBuildings * percentage);

        RulesStore.LeagueID league = club.CurrentLeague.Type;
        // The league ID indexes LeagueRestrictions one-based, so league 1 reads element 0. The
        // restriction works as a percentage, so a sum of 1000000 with restriction 50 gives 500000.
        // That value is then clamped to MaxLimit and raised to MinLimit, and MinLimit wins if it
        // exceeds MaxLimit.
        decimal newLimitFloat = Math.Max(Math.Min((squadPart + stadiumPart) * GameDesignData.CreditLimitSettings.LeagueRestrictions[(int)league - 1] * percentage, GameDesignData.CreditLimitSettings.MaxLimit), GameDesignData.CreditLimitSettings.MinLimit);
        return GUIUtilities.GetCustomRoundedDecimal(newLimitFloat);
    }
}
