/*
 * Holds a club's ticket pricing settings and its per-match attendance and income history, and
 * saves part of that state through the ISaveGame Load and Save pair. Base prices are stored once
 * per seat type in nationalPrices. The price getters derive league and cup prices on request by
 * scaling that base by a per-competition multiplier in tenths, optionally applying a percentage
 * discount, and rounding. Match results arrive through the Add methods, which append one entry per
 * match to the current-season lists; capacity history is averaged per seat type on demand.
 * SetupForNewSeason must run between seasons, and Save and Load must keep the same field and list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;

public class TicketDataHolder : ISaveGame
{
    //List indizes: 0 = vipSeat, 1 = roofedSeat, 2 = uncoveredSeat, 3 = roofedStand, 4 = uncoveredStand
    private List<decimal> nationalPrices = new List<decimal>() {0, 0, 0, 0, 0};
    //currently not used, all seats get discounted equally!
    private List<int> quotas = new List<int>() {0, 0, 0, 0, 0};
    /// <summary>
    /// Seat capacity per seat type. It feeds the season-ticket step size and the max-sales seat
    /// counts, which both scale with these totals.
    /// </summary>
    private List<int> totalNumberOfSeats = new List<int>() {1, 1, 1, 1, 1};
    /// <summary>
    /// Per-seat-type season pass totals, replaced wholesale by their setters and reset to zeros in
    /// SetupForNewSeason. Neither list is written by Save.
    /// </summary>
    private List<int> totalSoldSeasonPasses = new List<int>() {0, 0, 0, 0, 0};
    private List<decimal> totalSeasonPassesIncome = new List<decimal>() {0, 0, 0, 0, 0};

    //the private int "discount" is now just the number of times the discount button was pressed *
    //GameDesignData.TicketPriceSettings.DiscountStepSize
    private int totalVisitorCountOfCurrentLeague = 0;
    /// <summary>
    /// Set from outside and returned by the getters. SetupForNewSeason leaves these two league
    /// counters untouched.
    /// </summary>
    private int soldoutMatchesOfCurrentLeague = 0;
    /// <summary>
    /// The price getters read this as a plain percentage, so 5 gives a factor of 1 - 5/100 = 0.95.
    /// GetDiscount can instead return it multiplied by the design step size.
    /// </summary>
    private int discountstep;
    /// <summary>
    /// Position of the season-ticket slider; one position is worth
    /// GetCalcluatedSeasonTicketSalesStep seats.
    /// </summary>
    private int calculatedSeasonTicketSaleSliderValue;
    /// <summary>
    /// Price multiplier in tenths: 10 leaves prices unchanged, 12 raises them by 20% and 8 lowers
    /// them by 20%. SetupForNewSeason resets all three multipliers to 10.
    /// </summary>
    private int leaguePriceChangeForNextMatch;
    private int nationalCupPriceChangeForNextMatch;
    private int internationCupPriceChangeForNextMatch;
    /// <summary>
    /// Percentage of each seat type's capacity used by GetDiscountedSeatsPerType and
    /// GetTotalDiscountedSeatCount. SetupForNewSeason resets it to 50.
    /// </summary>
    private int maxSalesValue;

    /// <summary>
    /// Current-season history lists, each grown by one entry per match through the matching Add
    /// method and replaced by empty lists in SetupForNewSeason.
    /// </summary>
    private List<decimal> leagueIncomePerMatchCurrentSeason = new List<decimal>();
    private List<decimal> nationalIncomePerMatchCurrentSeason = new List<decimal>();
    private List<decimal> internationalIncomePerMatchCurrentSeason = new List<decimal>();
    private List<decimal> friendlyMatchIncomePerMatchCurrentSeason = new List<decimal>();
    private List<decimal> totalIncomePerMatchCurrentSeason = new List<decimal>();
    /// <summary>
    /// Viewer counts are not among the five lists that Save packs into IncomeData, so this list
    /// starts empty after Load.
    /// </summary>
    private List<int> viewerCountPerMatchCurrentSeason = new List<int>();

    /// <summary>
    /// Each inner list holds one match's capacity values per seat type.
    /// GetSeasonCapacityPerSeatType reads indices 0 to 4 of each, so every stored list needs at
    /// least five entries.
    /// </summary>
    private List<List<float>> nationalMatchCapacitiesCurrentSeason = new List<List<float>>();
    private List<List<float>> interNationalMatchCapacitiesCurrentSeason = new List<List<float>>();

    /// <summary>
    /// One averaged five-value list is appended per finished season by SetupForNewSeason; Save and
    /// Load do not touch these lists.
    /// </summary>
    private List<List<float>> nationalSeasonAverageCapacities = new List<List<float>>();
    private List<List<float>> internationalSeasonAverageCapacities = new List<List<float>>();

    /// <summary>
    /// The presets are loaded once per instance, at construction, and are indexed by league ID in
    /// GetPricePresetsForLeague.
    /// </summary>
    private TicketPricePresets.PricePresetsPerLeague pricePresets = TicketPricePresets.TicketPricePresetsSerializer.
        LoadPricePresets();

    public IReadOnlyList<decimal> GetNationalPricesPerSeatType()
    {
        return nationalPrices.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetLeaguePricesWithBonusPerSeatType()
    {
        List<decimal> priceListTemp = new List<decimal>(nationalPrices);
        for (int i = 0; i < priceListTemp.Count; i++)
        {
            // Multiplying before dividing by 10 keeps the decimal precision before the float
            // rounding. Example: a base of 25 with a multiplier of 12 gives 25 * 12 / 10 = 30.
            priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * leaguePriceChangeForNextMatch / 10));
        }

        return priceListTemp.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetNationalCupPricesWithBonusPerSeatType()
    {
        List<decimal> priceListTemp = new List<decimal>(nationalPrices);
        for (int i = 0; i < priceListTemp.Count; i++)
        {
            priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * nationalCupPriceChangeForNextMatch / 10));
        }

        return priceListTemp.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetInternationalCupPricesWithBonusPerSeatType()
    {
        List<decimal> priceListTemp = new List<decimal>(nationalPrices);
        for (int i = 0; i < priceListTemp.Count; i++)
        {
            priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * internationCupPriceChangeForNextMatch / 10));
        }

        return priceListTemp.AsReadOnly();
    }

    /// <summary>
    /// The two flags select which of the scalings apply. With both false, no branch runs, so the
    /// base prices come back copied but unrounded.
    /// </summary>
    public IReadOnlyList<decimal> GetLeaguePricesWithBonusAndDiscountPerSeatType(bool withBonus, bool withDiscount)
    {
        List<decimal> priceListTemp = new List<decimal>(nationalPrices);
        for (int i = 0; i < priceListTemp.Count; i++)
        {
            if (withBonus && withDiscount)
            {
                // The bonus is applied first and the discount on top of it, with a single rounding
                // at the end. Example: base 20, multiplier 12 and discountstep 5 give 20 * 12 / 10
                // * 0.95 = 22.8, which rounds to 23.
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * leaguePriceChangeForNextMatch / 10 *
                                                       ((1 - (decimal)discountstep / 100))));
            }
            else if (withBonus && !withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * leaguePriceChangeForNextMatch / 10));
            }
            else if (!withBonus && withDiscount)
            {
                // The discount alone uses a factor of 1 - discountstep/100, so discountstep 5
                // turns 40 into 38.
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * (1 - (decimal)discountstep / 100)));
            }
        }

        return priceListTemp.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetNationalCupPricesWithBonusAndDiscountPerSeatType(bool withBonus, bool withDiscount)
    {
        List<decimal> priceListTemp = new List<decimal>(nationalPrices);
        for (int i = 0; i < priceListTemp.Count; i++)
        {
            if (withBonus && withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * nationalCupPriceChangeForNextMatch / 10 *
                                                       ((1 - (decimal)discountstep / 100))));
            }
            else if (withBonus && !withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * nationalCupPriceChangeForNextMatch / 10));
            }
            else if (!withBonus && withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * (1 - (decimal)discountstep / 100)));
            }
        }

        return priceListTemp.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetInternationalCupPricesWithBonusAndDiscountPerSeatType(bool withBonus,
        bool withDiscount)
    {
        List<decimal> priceListTemp = new List<decimal>(nationalPrices);
        for (int i = 0; i < priceListTemp.Count; i++)
        {
            if (withBonus && withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * internationCupPriceChangeForNextMatch / 10 *
                                                       ((1 - (decimal)discountstep / 100))));
            }
            else if (withBonus && !withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * internationCupPriceChangeForNextMatch / 10));
            }
            else if (!withBonus && withDiscount)
            {
                priceListTemp[i] = (decimal)Mathf.Round((float)(priceListTemp[i] * (1 - (decimal)discountstep / 100)));
            }
        }

        return priceListTemp.AsReadOnly();
    }

    /// <summary>
    /// Any match type other than league, national cup or international cup, for example a friendly,
    /// falls through to the league multiplier.
    /// </summary>
    public IReadOnlyList<decimal> GetPricesWithBonusAndDiscountPerSeatType(EventDefinitions.Season matchType,
        bool withBonus, bool withDiscount = false)
    {
        switch (matchType)
        {
            case EventDefinitions.Season.MatchLeague:
                return GetLeaguePricesWithBonusAndDiscountPerSeatType(withBonus, withDiscount);
            case EventDefinitions.Season.MatchNatCup:
                return GetNationalCupPricesWithBonusAndDiscountPerSeatType(withBonus, withDiscount);
            case EventDefinitions.Season.MatchAmCup:
                return GetInternationalCupPricesWithBonusAndDiscountPerSeatType(withBonus, withDiscount);
            default:
                return GetLeaguePricesWithBonusAndDiscountPerSeatType(withBonus, withDiscount);
        }
    }


    public IReadOnlyList<int> GetQuotasPerSeatType()
    {
        return quotas.AsReadOnly();
    }

    public IReadOnlyList<int> GetTotalNumberOfSeatsPerSeatType()
    {
        return totalNumberOfSeats.AsReadOnly();
    }

    public IReadOnlyList<int> GetTotalSoldSeasonPasses()
    {
        return totalSoldSeasonPasses.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetTotalSeasonPassIncome()
    {
        return totalSeasonPassesIncome.AsReadOnly();
    }

    /// <summary>
    /// Averages each of the five seat-type slots over all matches of the chosen competition.
    /// Example: two matches with VIP values 0.8 and 0.6 give a VIP average of 0.7.
    /// </summary>
    public IReadOnlyList<float> GetSeasonCapacityPerSeatType(bool international)
    {
        List<float> seasonCapacity = new List<float>() {0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
        List<List<float>> matchCapacities = international
            ? interNationalMatchCapacitiesCurrentSeason
            : nationalMatchCapacitiesCurrentSeason;
        // With no matches recorded, the zero list is returned rather than dividing by a count of
        // zero.
        if (matchCapacities.Count < 1)
        {
            // Returned without AsReadOnly, so a caller receives a fresh List of five zeros.
            return seasonCapacity;
        }

        for (int i = 0; i < seasonCapacity.Count; i++)
        {
            foreach (var matchCapacity in matchCapacities)
            {
                seasonCapacity[i] += matchCapacity[i];
            }

            seasonCapacity[i] /= matchCapacities.Count;
        }

        return seasonCapacity.AsReadOnly();
    }

    public IReadOnlyList<float> GetLastMatchCapacity(bool international)
    {
        if (international)
        {
            if (interNationalMatchCapacitiesCurrentSeason.Count > 0)
            {
                // The stored inner list is wrapped, not copied, so later writes to that list show
                // through this view.
                return interNationalMatchCapacitiesCurrentSeason[interNationalMatchCapacitiesCurrentSeason.Count - 1].AsReadOnly();
            }
        }
        else
        {
            if (nationalMatchCapacitiesCurrentSeason.Count > 0)
            {
                return nationalMatchCapacitiesCurrentSeason[nationalMatchCapacitiesCurrentSeason.Count - 1].AsReadOnly();
            }
        }

        // The five-zero fallback is used when the chosen competition has no matches yet.
        return new List<float>() {0.0f, 0.0f, 0.0f, 0.0f, 0.0f};
    }

    public IReadOnlyList<decimal> GetLeagueIncomePerMatchCurrentSeason()
    {
        return leagueIncomePerMatchCurrentSeason.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetFriendlyMatchIncomePerMatchCurrentSeason()
    {
        return friendlyMatchIncomePerMatchCurrentSeason.AsReadOnly();
    }

    public IReadOnlyList<int> GetViewerCountPerMatchCurrentSeason()
    {
        return viewerCountPerMatchCurrentSeason.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetNationalCupIncomePerMatchCurrentSeason()
    {
        return nationalIncomePerMatchCurrentSeason.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetInternationCupIncomePerMatchCurrentSeason()
    {
        return internationalIncomePerMatchCurrentSeason.AsReadOnly();
    }

    public IReadOnlyList<decimal> GetTotalIncomePerMatchCurrentSeason()
    {
        return totalIncomePerMatchCurrentSeason.AsReadOnly();
    }

    /// <summary>
    /// The result is a new mutable list, so callers can change it without affecting
    /// totalNumberOfSeats.
    /// </summary>
    public List<int> GetDiscountedSeatsPerType()
    {
        var ret = new List<int>(totalNumberOfSeats);
        for (int i = 0; i < ret.Count; i++)
        {
            // The int product is taken first and then divided by 100.0f as a float. Example: 1000
            // seats at maxSalesValue 50 gives 50000 / 100 = 500.
            ret[i] = Mathf.RoundToInt(ret[i] * maxSalesValue / 100.0f);
        }

        return ret;
    }

    /// <summary>
    /// Passing false returns the raw step count that is stored and saved.
    /// </summary>
    public int GetDiscount(bool shouldMultiply = true)
    {
        if (shouldMultiply)
        {
            return discountstep * GameDesignData.TicketPriceSettings.DiscountStepSize;
        }

        return discountstep;
    }

    public int GetMaxSales()
    {
        return maxSalesValue;
    }

    public int GetTotalVisitorCountOfCurrentLeague()
    {
        return totalVisitorCountOfCurrentLeague;
    }

    public int GetSoldoutMatchesCountOfCurrentLeague()
    {
        return soldoutMatchesOfCurrentLeague;
    }

    /// <summary>
    /// One slider step is 1% of all seats across every seat type. Example: 20000 seats in total
    /// give 200 seats per step.
    /// </summary>
    public float GetCalcluatedSeasonTicketSalesStep()
    {
        float totalSeats = 0;
        foreach (var seats in GetTotalNumberOfSeatsPerSeatType())
        {
            totalSeats += seats;
        }

        return totalSeats / 100f;
    }

    public int GetCalculatedSeasonTicketSalesSliderValue()
    {
        return calculatedSeasonTicketSaleSliderValue;
    }

    /// <summary>
    /// Example: slider value 30 with 20000 seats gives 30 * 200 = 6000 season tickets.
    /// </summary>
    public float GetCaluclatedSeasonTicketSales()
    {
        return calculatedSeasonTicketSaleSliderValue * GetCalcluatedSeasonTicketSalesStep();
    }

    public int GetLeaguePriceChangeForNextMatch()
    {
        return leaguePriceChangeForNextMatch;
    }

    public int GetNationalCupPriceChangeForNextMatch()
    {
        return nationalCupPriceChangeForNextMatch;
    }

    public int GetInternationalCupPriceChangeForNextMatch()
    {
        return internationCupPriceChangeForNextMatch;
    }

    public int GetTotalDiscountedSeatCount()
    {
        // This uses the same percentage as GetDiscountedSeatsPerType, but rounds once over the
        // summed seats, so it can differ from the sum of the per-type values.
        return Mathf.RoundToInt(totalNumberOfSeats.Sum() * maxSalesValue / 100.0f);
    }

    public TicketPricePresets.PricePresetPerSeatType GetPricePresetsForLeague(RulesStore.LeagueID id)
    {
        // League IDs beyond the preset list fall back to the last preset. Example: with 3 presets,
        // ID 5 uses index 2.
        if ((int)id >= pricePresets.PricePresetsPerLeagueID.Count())
        {
            return pricePresets.PricePresetsPerLeagueID[pricePresets.PricePresetsPerLeagueID.Count() - 1];
        }
        else
        {
            return pricePresets.PricePresetsPerLeagueID[(int)id];
        }
    }

    public void SetNationalPricesPerSeatType(List<decimal> nationalPricesPerSeatType)
    {
        // The caller's list is stored by reference, so later changes the caller makes to it also
        // change the prices held here.
        this.nationalPrices = nationalPricesPerSeatType;
    }

    public void SetNationalPriceForSeatType(int seatTypeIndex, decimal price)
    {
        // The index follows the seat-type order of nationalPrices, from 0 to 4; an index outside
        // the list throws.
        this.nationalPrices[seatTypeIndex] = price;
    }

    public void SetQuotasPerSeatType(List<int> quotasPerSeatType)
    {
        this.quotas = quotasPerSeatType;
    }

    public void SetTotalNumberOfSeatsPerSeatType(List<int> totalNumberOfSeatsPerSeatType)
    {
        this.totalNumberOfSeats = totalNumberOfSeatsPerSeatType;
    }

    public void SetTotalSoldSeasonPassesPerSeatType(List<int> totalSoldSeasonPassesPerSeatType)
    {
        this.totalSoldSeasonPasses = totalSoldSeasonPassesPerSeatType;
    }

    public void AddLeagueIncomeToIncomeList(decimal todaysIncome)
    {
        leagueIncomePerMatchCurrentSeason.Add(todaysIncome);
    }

    public void AddFriendlyMatchIncomeToIncomeList(decimal todaysIncome)
    {
        friendlyMatchIncomePerMatchCurrentSeason.Add(todaysIncome);
    }

    public void AddViewerCountToViewerCountList(int todaysViewerCount)
    {
        viewerCountPerMatchCurrentSeason.Add(todaysViewerCount);
    }

    public void AddNationalCupIncomeToIncomeList(decimal value)
    {
        nationalIncomePerMatchCurrentSeason.Add(value);
    }

    public void AddInternationCupIncomeToIncomeList(decimal value)
    {
        internationalIncomePerMatchCurrentSeason.Add(value);
    }

    public void AddIncomeToTotalIncomeList(decimal value)
    {
        totalIncomePerMatchCurrentSeason.Add(value);
    }

    /// <summary>
    /// The flag routes the list to the capacity history that GetSeasonCapacityPerSeatType and
    /// GetLastMatchCapacity read for the same flag value.
    /// </summary>
    public void AddToAllMatchCapacities(List<float> todaysMatchCapacities, bool international = false)
    {
        if (international)
        {
            interNationalMatchCapacitiesCurrentSeason.Add(todaysMatchCapacities);
        }
        else
        {
            nationalMatchCapacitiesCurrentSeason.Add(todaysMatchCapacities);
        }
    }

    public void SetTotalSeasonPassIncome(List<decimal> totalSeasonPassIncomePerSeatType)
    {
        this.totalSeasonPassesIncome = totalSeasonPassIncomePerSeatType;
    }

    public void SetDiscount(int discountValue)
    {
        this.discountstep = discountValue;
    }

    public void SetMaxSalesValue(int maxSales)
    {
        maxSalesValue = maxSales;
    }

    public void SetTotalVisitorCountCurrentLeague(int newTotalVisitorCount)
    {
        totalVisitorCountOfCurrentLeague = newTotalVisitorCount;
    }

    public void SetSoldoutMatchesOfCurrentLeague(int newSoldoutMatchesCount)
    {
        soldoutMatchesOfCurrentLeague = newSoldoutMatchesCount;
    }

    public void SetLeaguePriceChangeForNextMatch(int priceChange)
    {
        leaguePriceChangeForNextMatch = priceChange;
    }

    public void SetCalculatedSeasonTicketSalesSliderValue(int value)
    {
        this.calculatedSeasonTicketSaleSliderValue = value;
    }

    public void SetNationalCupPriceChangeForNextMatch(int value)
    {
        nationalCupPriceChangeForNextMatch = value;
    }

    public void SetInternationCupPriceChangeForNextMatch(int value)
    {
        internationCupPriceChangeForNextMatch = value;
    }

    /// <summary>
    /// Call this once between seasons. It archives the finished season's data, resets the
    /// per-season state and reloads base prices.
    /// </summary>
    public void SetupForNewSeason()
    {
        // The averages must be taken before the match lists are replaced below, because
        // GetSeasonCapacityPerSeatType reads those lists. A competition with no matches adds no
        // archive entry.
        if (nationalMatchCapacitiesCurrentSeason.Count > 0)
        {
            nationalSeasonAverageCapacities.Add(GetSeasonCapacityPerSeatType(false).ToList());
        }

        if (interNationalMatchCapacitiesCurrentSeason.Count > 0)
        {
            internationalSeasonAverageCapacities.Add(GetSeasonCapacityPerSeatType(true).ToList());
        }

        // These defaults mean a 5% discount, 50% max sales and a multiplier of 10, which is
        // neutral in tenths.
        discountstep = 5;
        maxSalesValue = 50;
        nationalMatchCapacitiesCurrentSeason = new List<List<float>>();
        interNationalMatchCapacitiesCurrentSeason = new List<List<float>>();
        totalSoldSeasonPasses = new List<int>() {0, 0, 0, 0, 0};
        totalSeasonPassesIncome = new List<decimal>() {0, 0, 0, 0, 0};
        leaguePriceChangeForNextMatch = 10;
        nationalCupPriceChangeForNextMatch = 10;
        internationCupPriceChangeForNextMatch = 10;
        leagueIncomePerMatchCurrentSeason = new List<decimal>();
        nationalIncomePerMatchCurrentSeason = new List<decimal>();
        internationalIncomePerMatchCurrentSeason = new List<decimal>();
        friendlyMatchIncomePerMatchCurrentSeason = new List<decimal>();
        viewerCountPerMatchCurrentSeason = new List<int>();
        totalIncomePerMatchCurrentSeason = new List<decimal>();

        // Base prices are overwritten with the preset for the user's club's current league, so any
        // custom prices from the last season are lost. The preset's Prices are copied with ToList.
        SetNationalPricesPerSeatType(
            GetPricePresetsForLeague(GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID()).Prices
                .ToList());
    }

    /// <summary>
    /// Reads the columns that Save fills and puts the prices into seat-type index order. It always
    /// reports true.
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        List<decimal> priceListTemp = new List<decimal>();
        priceListTemp.Add((Convert.ToDecimal(dataRow["VIPPrice"])));
        priceListTemp.Add((Convert.ToDecimal(dataRow["SeatRoofedPrice"])));
        priceListTemp.Add((Convert.ToDecimal(dataRow["SeatPrice"])));
        priceListTemp.Add((Convert.ToDecimal(dataRow["StandRoofedPrice"])));
        priceListTemp.Add((Convert.ToDecimal(dataRow["StandPrice"])));
        SetNationalPricesPerSeatType(priceListTemp);

        discountstep = Convert.ToInt32(dataRow["Discountstep"]);
        calculatedSeasonTicketSaleSliderValue = Convert.ToInt32(dataRow["CalculatedSeasonTicketSaleValue"]);
        maxSalesValue = Convert.ToInt32(dataRow["MaxSalesValue"]);
        leaguePriceChangeForNextMatch = Convert.ToInt32(dataRow["LeaguePriceChangeForNextMatch"]);
        nationalCupPriceChangeForNextMatch = Convert.ToInt32(dataRow["NationalCupPriceChangeForNextMatch"]);
        internationCupPriceChangeForNextMatch = Convert.ToInt32(dataRow["InternationCupPriceChangeForNextMatch"]);

        // IncomeData holds five decimal lists in a fixed order: league, national cup,
        // international cup, friendly and total. The reads below must follow that same order.
        using (var reader = new SaveStringReader(Convert.ToString(dataRow["IncomeData"])))
        {
            // A list whose first value is -1 is the marker Save writes for an empty list. When the
            // marker is read, the field keeps its current value.
            List<decimal> emptyList = new List<decimal>() {-1};

            List<decimal> leagueIncomeTemp = reader.ReadDecimalList();
            if (leagueIncomeTemp[0] != emptyList[0])
            {
                leagueIncomePerMatchCurrentSeason = leagueIncomeTemp;
            }

            leagueIncomeTemp = reader.ReadDecimalList();
            if (leagueIncomeTemp[0] != emptyList[0])
            {
                nationalIncomePerMatchCurrentSeason = leagueIncomeTemp;
            }

            leagueIncomeTemp = reader.ReadDecimalList();
            if (leagueIncomeTemp[0] != emptyList[0])
            {
                internationalIncomePerMatchCurrentSeason = leagueIncomeTemp;
            }

            leagueIncomeTemp = reader.ReadDecimalList();
            if (leagueIncomeTemp[0] != emptyList[0])
            {
                friendlyMatchIncomePerMatchCurrentSeason = leagueIncomeTemp;
            }

            leagueIncomeTemp = reader.ReadDecimalList();
            if (leagueIncomeTemp[0] != emptyList[0])
            {
                totalIncomePerMatchCurrentSeason = leagueIncomeTemp;
            }
        }

        return (true);
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Parameter 0 holds the current user's ID; the rest are filled by position, so the
        // parameters list must be in this order.
        DBBase.SetParameterValue(parameters[0], GameManager.Instance.GetCurrentUser().userID);

        // Prices go out in reverse index order: parameter 1 gets stand (index 4) and parameter 5
        // gets VIP (index 0). The columns that parameters 1 to 5 are bound to must match this
        // order, so that Load reads each price back into the right seat type.
        DBBase.SetParameterValue(parameters[1], nationalPrices[4]);
        DBBase.SetParameterValue(parameters[2], nationalPrices[3]);
        DBBase.SetParameterValue(parameters[3], nationalPrices[2]);
        DBBase.SetParameterValue(parameters[4], nationalPrices[1]);
        DBBase.SetParameterValue(parameters[5], nationalPrices[0]);

        DBBase.SetParameterValue(parameters[6], discountstep);
        DBBase.SetParameterValue(parameters[7], calculatedSeasonTicketSaleSliderValue);
        DBBase.SetParameterValue(parameters[8], maxSalesValue);
        DBBase.SetParameterValue(parameters[9], leaguePriceChangeForNextMatch);
        DBBase.SetParameterValue(parameters[10], nationalCupPriceChangeForNextMatch);
        DBBase.SetParameterValue(parameters[11], internationCupPriceChangeForNextMatch);

        using (SaveStringWriter writer = new SaveStringWriter())
        {
            // An empty list is written as the single value -1, which Load recognises as the empty
            // marker. A real list whose first entry is -1 would be taken as empty when loaded.
            List<decimal> emptyListForSafety = new List<decimal>() {-1};
            if (leagueIncomePerMatchCurrentSeason.Count == 0)
            {
                writer.WriteDecimalList(emptyListForSafety);
            }
            else
            {
                writer.WriteDecimalList(leagueIncomePerMatchCurrentSeason);
            }

            if (nationalIncomePerMatchCurrentSeason.Count == 0)
            {
                writer.WriteDecimalList(emptyListForSafety);
            }
            else
            {
                writer.WriteDecimalList(nationalIncomePerMatchCurrentSeason);
            }

            if (internationalIncomePerMatchCurrentSeason.Count == 0)
            {
                writer.WriteDecimalList(emptyListForSafety);
            }
            else
            {
                writer.WriteDecimalList(internationalIncomePerMatchCurrentSeason);
            }


            if (friendlyMatchIncomePerMatchCurrentSeason.Count == 0)
            {
                writer.WriteDecimalList(emptyListForSafety);
            }
            else
            {
                writer.WriteDecimalList(friendlyMatchIncomePerMatchCurrentSeason);
            }

            if (totalIncomePerMatchCurrentSeason.Count == 0)
            {
                writer.WriteDecimalList(emptyListForSafety);
            }
            else
            {
                writer.WriteDecimalList(totalIncomePerMatchCurrentSeason);
            }


            // All five lists go into one string parameter, written in the order that Load reads
            // them.
            DBBase.SetParameterValue(parameters[12], writer.GetString());
        }

        // The command runs only after all thirteen parameters have been set.
        dbcmd.ExecuteNonQuery();
    }
}
