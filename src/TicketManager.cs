/*
 * Computes and records the user club's ticket income: season pass income per day, gate income per
 * match, and projections of income for the whole season. Start builds the interest, sold-ticket
 * and visitor calculators around this manager and takes the current user's ticket data holder.
 * That holder stores prices, quotas, seat counts and the income and viewer tallies that the
 * methods here read and append to. Values per seat type travel as five-entry lists indexed by
 * TicketSeatType. The projection methods dereference UserClub, so SetUserClub has to run before
 * them.
 */
using LeaguesV2;
using StadiumSpace;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TicketManager : MonoBehaviour
{
    public SoldTicketCalculator SoldTicketCalculator;
    public VisitorCalculator VisitorCalculator;
    public InterestCalculator InterestCalculator;
    public TicketDataHolder TicketDataHolder;
    public ReputationManager ReputationManager;

    /// <summary>
    /// Only assigned through SetUserClub; the projection methods dereference it and
    /// CalcHomeMatchCount compares home clubs against it.
    /// </summary>
    private Club UserClub;

    private void Start()
    {
        // The calculators receive this manager; TicketDataHolder and ReputationManager are
        // assigned after them, from the current user and the game manager.
        this.InterestCalculator = new InterestCalculator(this);
        this.SoldTicketCalculator = new SoldTicketCalculator(this);
        this.VisitorCalculator = new VisitorCalculator(this);

        this.TicketDataHolder = GameManager.Instance.GetCurrentUser().ticketDataHolder;

        this.ReputationManager = GameManager.Instance.ReputationMgr;
    }

    public void SetUserClub(Club userClub) => this.UserClub = userClub;

    public void UpdateTotalNumberOfSeats()
    {
        Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        // Entries are added in TicketSeatType order (VIP, RoofedSeat, Seat, RoofedStand, Stand),
        // so index 0 holds the VIP count and index 4 the count for places with neither roof nor
        // seats.
        List<int> numberOfSeatsPerTribunes = new List<int>();

        // create a list with the data, numbers can be switched as long as function doesnt change
        //VIP
        numberOfSeatsPerTribunes.Add(stadium.GetNumberOfVIPSeats());
        //Dach && Sitze
        numberOfSeatsPerTribunes.Add(stadium.GetTotalSeatAmountBySetting(true, true));
        //kein Dach aber Sitze
        numberOfSeatsPerTribunes.Add(stadium.GetTotalSeatAmountBySetting(false, true));
        //Dach aber keine Sitze
        numberOfSeatsPerTribunes.Add(stadium.GetTotalSeatAmountBySetting(true, false));
        //keins
        numberOfSeatsPerTribunes.Add(stadium.GetTotalSeatAmountBySetting(false, false));

        this.TicketDataHolder.SetTotalNumberOfSeatsPerSeatType(numberOfSeatsPerTribunes);
    }

    public void OnSeasonStart()
    {
        TicketDataHolder.SetupForNewSeason();
    }

    /// <summary>
    /// func calculates the daily income from sold season passes per seat typ
    /// </summary>
    public decimal CalcDailySeasonPassIncome(Club club)
    {
        // determine season pass income for the day per seat type type
        bool allZero = true;
        IReadOnlyList<int> allQuotas = TicketDataHolder.GetQuotasPerSeatType();
        IReadOnlyList<decimal> ticketPricesOfSeatTypes = TicketDataHolder.GetPricesWithBonusAndDiscountPerSeatType(EventDefinitions.Season.MatchLeague, false, true);

        // A new list is built from the stored running totals so they can be updated per seat type
        // and written back in one call.
        List<decimal> allIncomes = new List<decimal>(TicketDataHolder.GetTotalSeasonPassIncome());

        // check if all quotes are zero
        foreach(int quote in allQuotas)
        {
            if (quote > 0)
            {
                allZero = false;
            }
        }

        // With no quota on any seat type, the method returns before touching the stored totals.
        if(allZero == true)
        {
            return 0;
        }

        List<int> incomeForSeatTypes = SoldTicketCalculator.CalcSoldSeasonPasses(club);
        decimal dailyIncome = 0;

        // for every seat income
        for (int i=0; i < incomeForSeatTypes.Count; i++)
        {
            // calculate the income for the day
            decimal value = incomeForSeatTypes[i] * ticketPricesOfSeatTypes[i];

            // Each seat type adds sold passes times its price: 40 passes at 12.50 add 500 to both
            // the day's sum and that type's running total. The loop runs over the length of the
            // sold list, so the price and total lists need at least as many entries.
            dailyIncome += value;

            // update the income list
            allIncomes[i] = allIncomes[i] + value;
        }

        // Writing back is needed because allIncomes is a separate list from the holder's totals.
        TicketDataHolder.SetTotalSeasonPassIncome(allIncomes);

        return dailyIncome; 
    }

    /// <summary>
    /// Returns a match's gate income and books it only when the user club is the first entry in
    /// stats.Clubs. Any other match returns 0. Null stats log an error and return 0.
    /// </summary>
    public decimal CalcTodaysTicketIncome(MatchData stats, EventDefinitions.Season MatchType)
    {
        if (stats != null)
        {
            IReadOnlyList<decimal> ticketPricesOfSeatTypes = TicketDataHolder.GetPricesWithBonusAndDiscountPerSeatType(MatchType, true);
            decimal todaysTicketIncome;

            todaysTicketIncome = 0;
            // Five zeros, one per seat type, so a match with no ticket sales still books zero
            // income and zero viewers.
            List<int> soldTicketsThisDay = new List<int>() {0,0,0,0,0 };

            if (stats.Clubs[0] == GameManager.Instance.GetClubOfCurrentUser())
            {
                if(!stats.MatchAbort.Key || stats.MatchAbort.Value != 0) // matchAbort.value == 0 == awarded (0:2), so no real game has been played / no tickets sold
                    soldTicketsThisDay = SoldTicketCalculator.CalcSoldTickets(stats.Clubs[0], stats.Clubs[1], MatchType);

                for (int i = 0; i < soldTicketsThisDay.Count; i++)
                {
                    // Example: 300 tickets at the RoofedSeat index priced 15 add 4500.
                    todaysTicketIncome += soldTicketsThisDay[i] * ticketPricesOfSeatTypes[i];
                }

                // assign income to according list
                if (stats.LeagueID == RulesStore.LeagueID.AmateurCup)
                {
                    // AmateurCup income goes to the international cup list as well as the overall
                    // total.
                    TicketDataHolder.AddInternationCupIncomeToIncomeList(todaysTicketIncome);
                    TicketDataHolder.AddIncomeToTotalIncomeList(todaysTicketIncome);
                }

                else if (stats.LeagueID == RulesStore.LeagueID.NationalCup)
                {
                    TicketDataHolder.AddNationalCupIncomeToIncomeList(todaysTicketIncome);
                    TicketDataHolder.AddIncomeToTotalIncomeList(todaysTicketIncome);
                }

                else if(stats.LeagueID == RulesStore.LeagueID.ForeignLeague)
                {
                    // ForeignLeague income is booked as friendly match income only and is not
                    // added to the overall total list.
                    TicketDataHolder.AddFriendlyMatchIncomeToIncomeList(todaysTicketIncome);
                }

                else 
                {
                    // Every other league id counts as league income and is added to the total.
                    TicketDataHolder.AddLeagueIncomeToIncomeList(todaysTicketIncome);
                    TicketDataHolder.AddIncomeToTotalIncomeList(todaysTicketIncome);
                }

                // The viewer count is the sum of tickets sold across all five seat types.
                TicketDataHolder.AddViewerCountToViewerCountList(soldTicketsThisDay.Sum());

                return todaysTicketIncome;
            }

            else
            {
                if(stats.Clubs[0] == GameManager.Instance.GetClubOfCurrentUser())
                    TicketDataHolder.AddToAllMatchCapacities(new List<float>() { 0, 0, 0, 0, 0 });

                return todaysTicketIncome;
            }
           
        }
        
        Debug.LogError($"{this.GetType()}.CalcTodaysTicketIncome() - MatchData stats is null!");
        return 0;
    }

    public decimal CalcTotalCalculatedTicketIncomeForCurrentSeason()
    {
        // Sum of the three projections below; each returns 0 when the club has no such
        // competition.
        return CalcCalculatedNatCupTicketIncome() + CalcCalculatedInterNatCupTicketIncome() + CalcCalculatedLeagueTicketIncome();
    }

    public decimal CalcCalculatedNatCupTicketIncome()
    {
        int count = 0;
        // Safe to call before the null check because CalcHomeMatchCount handles a null competition
        // itself and leaves count at 0.
        CalcHomeMatchCount(UserClub.CurrentNatCup, ref count);

        if (UserClub.CurrentNatCup != null)
        {
            Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
            int incomePerMatch = 0;
            IReadOnlyList<decimal> ticketPricesOfSeatTypes = TicketDataHolder.GetPricesWithBonusAndDiscountPerSeatType(EventDefinitions.Season.MatchNatCup, true);

            // Iterates the ticket value entries of the club's current league, indexed by league
            // type minus one. The seat types considered therefore come from the league table,
            // while the prices are national cup prices, so CurrentLeague must be set here too.
            foreach (var seatType in GameDesignData.AllLeagueTicketValues.GetTicketValues()[(int)UserClub.CurrentLeague.Type-1].TicketValuesPerType)
            {
                switch (seatType.GetSeatType()) // use prices with bonus and discount!
                {
                    // Each price is truncated to a whole number before it is multiplied by full
                    // capacity, so 500 standing places at 9.80 add 4500, not 4900.
                    case TicketSeatType.Stand: incomePerMatch += stadium.GetTotalSeatAmountBySetting(false, false) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.Stand];
                        break;

                    case TicketSeatType.RoofedStand: incomePerMatch += stadium.GetTotalSeatAmountBySetting(true, false) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.RoofedStand];
                        break;

                    case TicketSeatType.Seat: incomePerMatch += stadium.GetTotalSeatAmountBySetting(false, true) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.Seat];
                        break;

                    case TicketSeatType.RoofedSeat: incomePerMatch += stadium.GetTotalSeatAmountBySetting(true, true) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.RoofedSeat];
                        break;

                    case TicketSeatType.VIP: incomePerMatch += stadium.GetNumberOfVIPSeats() * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.VIP];
                        break;
                }
            }

            // Assumes a sold-out stadium at every home match: 3 home ties at 20000 per match
            // return 60000.
            return incomePerMatch * count;
        }

        return 0;
    }

    public decimal CalcCalculatedInterNatCupTicketIncome()
    {
        int count = 0;
        CalcHomeMatchCount(UserClub.CurrentAMCup, ref count);

        // The estimate is the league table's average ticket value times the club's maximum visitor
        // amount per home match. An average of 15, 2000 visitors and 2 home matches give 60000.
        if (UserClub.CurrentAMCup != null)
        {
            // this calc doesnt consider missing pitch. Bc UAPL teams hardly visit again and prices for other leagues are only estimated since a  target price can not be calculated in advance (different economy with added variation)
           return (decimal)(GameDesignData.AllLeagueTicketValues.GetTicketValues()[(int)UserClub.CurrentLeague.Type-1].TicketValuesPerType.Average(x => x.GetValue()) * VisitorCalculator.GetMaxVisitorAmount(UserClub)) * count;
        }

        return 0;
    }

    public decimal CalcCalculatedLeagueTicketIncome()
    {
        int count = 0;
        CalcHomeMatchCount(UserClub.CurrentLeague, ref count);

        if (UserClub.CurrentLeague != null)
        {
            Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
            int incomePerMatch = 0;
            // Uses league prices with the same capacity sum per seat type and the same integer
            // truncation as the national cup projection.
            IReadOnlyList<decimal> ticketPricesOfSeatTypes = TicketDataHolder.GetPricesWithBonusAndDiscountPerSeatType(EventDefinitions.Season.MatchLeague, true);

            foreach (var seatType in GameDesignData.AllLeagueTicketValues.GetTicketValues()[(int)UserClub.CurrentLeague.Type-1].TicketValuesPerType)
            {
                switch (seatType.GetSeatType()) // use prices with bonus and discount!
                {
                    case TicketSeatType.Stand: incomePerMatch += stadium.GetTotalSeatAmountBySetting(false, false) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.Stand];
                        break;

                    case TicketSeatType.RoofedStand: incomePerMatch += stadium.GetTotalSeatAmountBySetting(true, false) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.RoofedStand];
                        break;

                    case TicketSeatType.Seat: incomePerMatch += stadium.GetTotalSeatAmountBySetting(false, true) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.Seat];
                        break;

                    case TicketSeatType.RoofedSeat: incomePerMatch += stadium.GetTotalSeatAmountBySetting(true, true) * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.RoofedSeat];
                        break;

                    case TicketSeatType.VIP: incomePerMatch += stadium.GetNumberOfVIPSeats() * (int)ticketPricesOfSeatTypes[(int)TicketSeatType.VIP];
                        break;
                }
            }

            return incomePerMatch * count;
        }

        return 0;
    }

    /// <summary>
    /// Counts pairings across all rounds whose home club is the user club and writes the result
    /// through count. Count is reset first, so a null competition yields 0.
    /// </summary>
    public void CalcHomeMatchCount(ILeague competition, ref int count)
    {
        count = 0;

        if (competition != null)
        {
            var dictionary = competition.GetAllPairings();
            // Reads keys 1 through the dictionary's count, so the pairings are expected to be
            // keyed by consecutive numbers starting at 1.
            for (int i = 1; i <= dictionary.Count; i++)
            {
                foreach (var match in dictionary[i])
                {
                    if (match.HomeClub == this.UserClub)
                    {
                        count++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same counting as the ILeague overload, for a CompetitionBase.
    /// </summary>
    public void CalcHomeMatchCount(CompetitionBase competition, ref int count)
    {
        count = 0;

        if (competition != null)
        {
            var dictionary = competition.GetAllPairings();
            for (int i = 1; i <= dictionary.Count; i++)
            {
                foreach (var match in dictionary[i])
                {
                    if (match.HomeClub == this.UserClub)
                    {
                        count++;
                    }
                }
            }
        }
    }

    long calcFinalCupIncome(int visitors)
    {
        // Random.Range with integers excludes the upper bound, so the factor is 18 to 22. The
        // product is halved with integer division: 1001 visitors at 19 give 19019 / 2 = 9509.
        long income = visitors * Random.Range(18, 23) / 2; // cost half! of ticket prices
        return income;
    }

    /// <summary>
    /// Values 0 to 4 serve as indices into the five-entry lists of prices, seat counts and sold
    /// tickets kept per seat type.
    /// </summary>
    public enum TicketSeatType
    {
        VIP,
        RoofedSeat,
        Seat,
        RoofedStand,
        Stand
    }
}
