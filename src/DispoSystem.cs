/*
 * Tracks the club's overdraft limit and current overdraft, reading and writing them through the
 * FinancesData object passed to Initialize, which must run before any property is used.
 * UpdateDispo copies a negative balance into CurrentDispo, and OnSeasonStart sets AllowedDispo
 * from the seed capital. DailyUpdate counts down a bankruptcy timer once the overdraft goes below
 * the limit and shows the game-over screen when the timer runs out. CalculateDailyInterest charges
 * interest on the overdraft at twice the rate while bankruptcy is imminent.
 */
using System;
using UnityEngine;

public class DispoSystem
{
    private FinancesData data;

    private decimal rate;
    private decimal seedcapital;

    public decimal AllowedDispo
    {
        get
        {
            return data.DispoAllowed;
        }
        private set
        {
            data.DispoAllowed = value;
        }
    }
    public decimal CurrentDispo
    {
        get
        {
            return data.DispoCurrent;
        }
        private set
        {
            data.DispoCurrent = value;
        }
    }

    public bool bankruptcyImminent
    {
        get
        {
            return data.BankruptcyImminent;
        }
        private set
        {
            data.BankruptcyImminent = value;
        }
    }
    public int DaysUntilBankruptcy
    {
        get
        {
            return data.DaysUntilBankruptcy;
        }
        private set
        {
            data.DaysUntilBankruptcy = value;
        }
    }

    private decimal minimumDispo { get; set; }
    public decimal Rate
    {
        get
        {
            if(bankruptcyImminent == true)
            {
                 return rate * 2M;
            } else
            {
                return rate;
            }

        }
        private set
        {
            rate = value;
        }
    }
    private decimal dispoFactor { get; set; }

    private int DaysPerYear = 365;

    public DispoSystem()
    {
    }

    public void UpdateDispo(decimal Balance)
    {

        // Example: a balance of -5000 sets CurrentDispo to -5000; a balance of zero or more sets
        // it to 0.
        if(Balance < 0M)
        {
            CurrentDispo = Balance;
        } else
        {
            CurrentDispo = 0M;
        }
    }

    public void Initialize(Difficulty difficulty, FinancesData data)
    {
        minimumDispo = difficulty.GetMinimumDispo();
        Rate = difficulty.GetDispoRate();
        dispoFactor = difficulty.GetDispoFactor();
        seedcapital = difficulty.GetSeedCapital();
        this.data = data;
        DaysUntilBankruptcy = data.DaysUntilBankruptcy;
    }

    public void OnSeasonStart(Club uClub, int profitableYearsDelta)
    {
        // Sets the limit only while it is zero or positive, so a negative limit already stored in
        // the data stays through later seasons.
        if (AllowedDispo >= 0M)
        {
            AllowedDispo = -CalculateAllowedDispo(uClub, seedcapital, profitableYearsDelta);
        }
    }

    private decimal CalculateAllowedDispo(Club userClub, decimal AccountBalance, int profitableYearsDelta)
    {
        CalculateAllowedDispoFuture(userClub, AccountBalance, profitableYearsDelta);
        // The result is the larger of the rounded seed-capital share and minimumDispo. Example:
        // seed 1,000,000 at factor 0.2 gives 200,000, which OnSeasonStart stores as -200,000.
        decimal dispo = Math.Round(AccountBalance * dispoFactor);
        if (dispo > minimumDispo)
        {
            return dispo;
        }

        return minimumDispo;
    }

    private decimal CalculateAllowedDispoFuture(Club userClub, decimal AccountBalance, int profitableYearsDelta)
    {
        decimal clubMarketworth = userClub.GetClubKickerMarketworth(Club.SquadType.Professional) + AccountBalance;

        decimal factor = (decimal)((profitableYearsDelta * 0.1d) + 1d);

        decimal dispo = clubMarketworth * factor * dispoFactor * -1M;

        if (dispo < 0M)
        {
            return dispo;
        }

        return minimumDispo;
    }

    public decimal CalculateDailyInterest()
    {
        // Rate is a yearly percentage spread over 365 days. Example: CurrentDispo -365,000 at rate
        // 10 gives 365,000 × 10 / 36,500 = 100 per day; with no overdraft the result is 0.
        return -CurrentDispo * Rate * 1M / (decimal)(DaysPerYear * 100);
    }

    public void DailyUpdate(int seasonCount)
    {
        // Because the countdown runs before the toggle, the day bankruptcy first becomes imminent
        // does not use up a day.
        GameOverCheck(seasonCount);
        ToggleBankruptcyCheck();
    }

    private void GameOverCheck(int seasonCount)
    {
        if (bankruptcyImminent)
        {
            DaysUntilBankruptcy--;
        }

        // Fires only on the day the counter reaches exactly zero. In season 0 the timer is reset
        // instead of ending the game.
        if (DaysUntilBankruptcy == 0)
        {
            if (seasonCount == 0)
            {
                ResetBankruptcyValues();
            } else
            {
                // A CurrentDispo below AllowedDispo, e.g. -250,000 against -200,000, means the
                // overdraft still exceeds the limit.
                if (CurrentDispo < AllowedDispo)
                {
                    //GAMEOVER
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.GameOverScreen));
                }
                else
                {
                    ResetBankruptcyValues();
                    Debug.Log("Bankcruptcy prevented. [Need a Popup here] SeasonCount is: " + seasonCount);
                }
            }
        }
    }

    private void ResetBankruptcyValues()
    {
        bankruptcyImminent = false;
        DaysUntilBankruptcy = DaysPerYear;
    }

    private void ToggleBankruptcyCheck()
    {
        // Only raises the flag; ResetBankruptcyValues is the only place that clears it.
        if (CurrentDispo < AllowedDispo && !bankruptcyImminent)
        {
            bankruptcyImminent = true;
        }
    }

}
