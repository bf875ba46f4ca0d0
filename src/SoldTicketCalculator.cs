/*
 * Turns the interest estimates from InterestCalculator into sold match tickets and sold season
 * passes for five seat types. Each type gets a percentage factor from its current price. Interest
 * is multiplied by that factor and capped by capacity. Season-pass sales also consume the stored
 * quota and add to the stored sold totals, so every call to CalcSoldSeasonPasses changes state
 * held by the ticket data holder.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldTicketCalculator
{
	/// <summary>
	/// Price-to-multiplier tables keyed by whole price; only an exact key match changes a factor,
	/// and any other price leaves it at 100.
	/// </summary>
	private static readonly Dictionary<int, float> stadionSeatsStandingMultiplicator = new Dictionary<int, float>
{
	{ 0, 1f },
	{ 5, 2f },
	{ 6, 1.9f },
	{ 7, 1.8f },
	{ 8, 1.7f },
	{ 9, 1.6f },
	{ 10, 1.5f },
	{ 12, 1.3f },
	{ 14, 1.1f },
	{ 16, 1f },
	{ 18, 0.9f },
	{ 20, 0.8f },
	{ 25, 0.7f },
	{ 30, 0.55f },
	{ 35, 0.5f },
	{ 40, 0.45f },
	{ 50, 0.4f },
	{ 60, 0.3f },
	{ 70, 0.25f },
	{ 80, 0.2f },
	{ 90, 0.17f },
	{ 100, 0.15f }
};

	private static readonly Dictionary<int, float> stadionSeatsStandingCoveredMultiplicator = new Dictionary<int, float>
{
	{ 0, 1f },
	{ 5, 2f },
	{ 6, 1.9f },
	{ 7, 1.8f },
	{ 8, 1.7f },
	{ 9, 1.6f },
	{ 10, 1.5f },
	{ 12, 1.3f },
	{ 14, 1.2f },
	{ 16, 1.1f },
	{ 18, 1.05f },
	{ 20, 1f },
	{ 25, 0.9f },
	{ 30, 0.85f },
	{ 35, 0.75f },
	{ 40, 0.65f },
	{ 50, 0.6f },
	{ 60, 0.55f },
	{ 70, 0.5f },
	{ 80, 0.45f },
	{ 90, 0.35f },
	{ 100, 0.2f }
};

	private static readonly Dictionary<int, float> stadionSeatsSittingMultiplicator = new Dictionary<int, float>
{
	{ 0, 1f },
	{ 5, 4f },
	{ 6, 3.8f },
	{ 7, 3.6f },
	{ 8, 3.4f },
	{ 9, 3.2f },
	{ 10, 3f },
	{ 12, 2.8f },
	{ 14, 2.5f },
	{ 16, 2.3f },
	{ 18, 2f },
	{ 20, 1.8f },
	{ 25, 1.5f },
	{ 30, 1.2f },
	{ 35, 1f },
	{ 40, 0.8f },
	{ 50, 0.7f },
	{ 60, 0.6f },
	{ 70, 0.5f },
	{ 80, 0.4f },
	{ 90, 0.35f },
	{ 100, 0.3f }
};

	private static readonly Dictionary<int, float> stadionSeatsSittingCoveredMultiplicator = new Dictionary<int, float>
{
	{ 0, 1f },
	{ 5, 5f },
	{ 6, 4.8f },
	{ 7, 4.6f },
	{ 8, 4.4f },
	{ 9, 4.2f },
	{ 10, 4f },
	{ 12, 3.5f },
	{ 14, 3.3f },
	{ 16, 3.1f },
	{ 18, 2.8f },
	{ 20, 2.6f },
	{ 25, 2.4f },
	{ 30, 2.2f },
	{ 35, 2f },
	{ 40, 1.5f },
	{ 50, 1.2f },
	{ 60, 1f },
	{ 70, 0.9f },
	{ 80, 0.8f },
	{ 90, 0.7f },
	{ 100, 0.6f }
};

	private static readonly Dictionary<int, float> stadionSeatsVIPMultiplicator = new Dictionary<int, float>
{
	{ 0, 1f },
	{ 5, 5f },
	{ 6, 4.8f },
	{ 7, 4.6f },
	{ 8, 4.4f },
	{ 9, 4.2f },
	{ 10, 4f },
	{ 12, 3.5f },
	{ 14, 3.3f },
	{ 16, 3.1f },
	{ 18, 2.8f },
	{ 20, 2.6f },
	{ 25, 2.4f },
	{ 30, 2.2f },
	{ 35, 2f },
	{ 40, 1.5f },
	{ 50, 1.2f },
	{ 60, 1f },
	{ 70, 0.9f },
	{ 80, 0.8f },
	{ 90, 0.7f },
	{ 100, 0.6f }
};

	private TicketManager tm;

	public SoldTicketCalculator(TicketManager TM)
	{
		tm = TM;
	}

	private List<int> calcPriceFactor(Club club, Club enemy, IReadOnlyList<decimal> prices, EventDefinitions.Season matchType, bool international = false)
	{
		// Factors are percentages: 100 passes interest through unchanged, 200 doubles it.
		List<int> priceFactors = new List<int> { 100, 100, 100, 100, 100 }; //multiplicator
		// Prices are truncated to int before lookup, so 12.9 is looked up as 12. Index 4 uses the
		// standing table, 3 standing covered, 2 sitting and 1 sitting covered.
		int price = (int)prices[4];
		if (stadionSeatsStandingMultiplicator.TryGetValue(price, out float multiplier))
		{
			priceFactors[4] = (int)(multiplier * 100f);
		}
		price = (int)prices[3];
		if (stadionSeatsStandingCoveredMultiplicator.TryGetValue(price, out multiplier))
		{
			priceFactors[3] = (int)(multiplier * 100f);
		}
		price = (int)prices[2];
		if (stadionSeatsSittingMultiplicator.TryGetValue(price, out multiplier))
		{
			priceFactors[2] = (int)(multiplier * 100f);
		}
		price = (int)prices[1];
		// E.g. a price of 12 here gives 3.5, stored as 350.
		if (stadionSeatsSittingCoveredMultiplicator.TryGetValue(price, out multiplier))
		{
			priceFactors[1] = (int)(multiplier * 100f);
		}
		price = (int)prices[0];
		priceFactors[0] = 100;
		// Index 0 uses price bands instead of a table: exactly 1000 doubles interest, 1001–5000
		// keeps it, and the higher bands cut it to 50, 25 and 15. Prices below 1000 or above 30000
		// keep 100.
		if (price == 1000)
		{
			priceFactors[0] = 200;
		}
		else if (price > 1000 && price <= 5000)
		{
			priceFactors[0] = 100;
		}
		else if (price > 5000 && price <= 10000)
		{
			priceFactors[0] = 50;
		}
		else if (price > 10000 && price <= 20000)
		{
			priceFactors[0] = 25;
		}
		else if (price > 20000 && price <= 30000)
		{
			priceFactors[0] = 15;
		}
		return priceFactors;
	}

	public List<int> CalcSoldTickets(Club club, Club enemy, EventDefinitions.Season matchType, bool international = false)
	{
		List<int> soldTickets = new List<int> { 0, 0, 0, 0, 0 };

		//prices
		bool includeDiscountedSeats = true;
		bool includeSeasonPassSeats = false;

		// Interest, factors and seat counts are combined index by index, so all three must follow
		// the same seat-type order.
		List<int> randomList = tm.InterestCalculator.CalcDailyInterestPerType(club);
		List<int> multiplicatorList = calcPriceFactor(
			club, enemy, tm.TicketDataHolder.GetPricesWithBonusAndDiscountPerSeatType(
				matchType, includeDiscountedSeats, includeSeasonPassSeats), matchType, international);

		IReadOnlyList<int> numberOfSeats = tm.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType();

		for (int i = 0; i < randomList.Count; i++)
		{
			// E.g. interest 750 with factor 350 gives 2625, which is then capped to a capacity of
			// 1000.
			soldTickets[i] = randomList[i] * multiplicatorList[i] / 100;
			if (soldTickets[i] > numberOfSeats[i])
			{
				soldTickets[i] = numberOfSeats[i];
			}
		}

		return soldTickets;
	}

	public List<int> CalcSoldSeasonPasses(Club club)
	{
		List<int> soldPasses = new List<int> { 0, 0, 0, 0, 0 };
		List<int> randomList = tm.InterestCalculator.CalcDailySeasonPassInterestPerType(club);

		// Copies are taken so that quotas and totals change locally and are written back together
		// after the loop.
		List<int> quotas = new List<int>(tm.TicketDataHolder.GetQuotasPerSeatType());
		List<int> soldPassTotals = new List<int>(tm.TicketDataHolder.GetTotalSoldSeasonPasses());

		// Season passes are priced at league prices with season-pass seats included and discounted
		// seats excluded, the reverse of the flags used for match tickets.
		List<int> priceFactors = calcPriceFactor(
			club, null, tm.TicketDataHolder.GetPricesWithBonusAndDiscountPerSeatType(
				EventDefinitions.Season.MatchLeague, false, true), EventDefinitions.Season.MatchLeague);
		for (int i = 0; i < randomList.Count; i++)
		{
			soldPasses[i] = randomList[i] * priceFactors[i] / 100;
			// Sales never exceed the remaining quota. The amount sold is then taken off that
			// quota, so later calls sell from what is left.
			if (soldPasses[i] > quotas[i])
			{
				soldPasses[i] = quotas[i];
			}
			quotas[i] -= soldPasses[i];
			soldPassTotals[i] += soldPasses[i];
		}
		// Writing both lists back is what makes the sales persist; without it the next call would
		// sell from the same quota again.
		tm.TicketDataHolder.SetQuotasPerSeatType(quotas);
		tm.TicketDataHolder.SetTotalSoldSeasonPassesPerSeatType(soldPassTotals);

		return soldPasses;
	}
}
