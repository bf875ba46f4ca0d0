/*
 * Static helpers that turn club and kicker data into game values. They cover a kicker's rank among
 * teammates of the same position, an expected league place that later calls derive points and
 * season goals from, transfer and lease prices built on KickerCalculator market worth, and
 * prestige multipliers looked up in tables chosen by country and league tier. The expected place
 * is drawn once into LeagueResult and then returned for every club. GetClubMarketworthAllKickers
 * writes MarketWorth onto each kicker, and GetAverageClubKickersWorth reads those stored values.
 * CalculateFanRise and GetSponsorLeagueMultiplicator both go through GetHighestClubLeague or
 * prestige.
 */
using UnityEngine;
using System.Collections.Generic;
using static Country.NAME_ID;
/// <summary>
/// a static class to calculate complicated clubs stuff
/// </summary>
public static class ClubCalculator
{

	/// <summary>
	/// Ten multipliers for CalculateTransferSum, indexed by strength level: index 0 for level 16 or
	/// lower, up to index 9 for levels above 24.
	/// </summary>
	private static decimal[] transferModifier = new decimal[10] { 1.2M, 1.3M, 1.35M, 1.4M, 1.45M, 1.7M, 2.0M, 2.2M, 2.6M, 3.0M };
	/// <summary>
	/// Points per expected league place, highest place first, read by CalculateExpectedPoints.
	/// </summary>
	private static int[] expectedPoints = new int[18] { 76, 66, 64, 54, 54, 52, 51, 49, 46, 44, 43, 41, 40, 36, 34, 32, 28, 22 };
	/// <summary>
	/// Ticket multipliers for first-tier clubs, indexed directly by PrestigeNational, so national
	/// prestige must lie in 0 to 20.
	/// </summary>
	private static float[] prestigeToTicketMultiplicatorLeague1 = new float[21]
		 {
			0.5f, 0.5f, 0.55f, 0.58f, 0.59f,
			0.61f, 0.63f, 0.65f, 0.67f, 0.69f,
			0.71f, 0.73f, 0.84f, 0.88f, 0.92f,
			0.94f, 0.96f, 0.97f, 0.99f, 0.99f, 1f
		 };
	/// <summary>
	/// Ticket multipliers for second-tier clubs, indexed the same way as the first-tier table.
	/// </summary>
	private static float[] prestigeToTicketMultiplicatorLeague2 = new float[21]
		 {
			0.5f, 0.1f, 0.2f, 0.3f, 0.5f,
			0.55f, 0.6f, 0.76f, 0.8f, 0.82f,
			0.85f, 0.87f, 0.89f, 0.9f, 0.9f,
			0.9f, 0.91f, 0.92f, 0.93f, 0.94f, 0.95f
		 };
	/// <summary>
	/// Ticket multipliers for the third tier, also used by the default branch for any other tier
	/// value.
	/// </summary>
	private static float[] prestigeToTicketMultiplicatorLeague3 = new float[21]
		 {
			0.5f, 0.1f, 0.12f, 0.15f, 0.3f,
			0.45f, 0.54f, 0.58f, 0.68f, 0.79f,
			0.85f, 0.87f, 0.89f, 0.9f, 0.9f,
			0.9f, 0.91f, 0.92f, 0.93f, 0.94f, 0.95f
		 };
	/// <summary>
	/// Each summed-prestige table has 41 entries indexed by PrestigeInternational +
	/// PrestigeNational, so the sum must lie in 0 to 40; this one serves first-tier clubs of
	/// England.
	/// </summary>
	private static float[] summedPrestigeToMultiplicatorEngland = new float[41]
	 {
		1f, 1f,
		0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.96f, 0.5f, 0.65f, 0.96f, 0.65f, 0.5f, 0.5f, 0.83f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.64f, 0.55f, 0.62f, 0.68f, 0.73f, 1.08f, 0.83f, 0.98f, 0.89f, 0.92f, 0.96f, 1.09f, 1.33f, 1.05f
	 };
	private static float[] summedPrestigeToMultiplicatorEnglandLeague2 = new float[41]
	{
		1f, 1f,
		0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.76f, 0.5f, 1.06f, 0.5f, 1.32f, 0.5f, 1.47f, 0.5f, 2.25f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorEnglandLeague3 = new float[41]
	{
		1f, 1f,
		0.45f, 0.45f, 0.5f, 0.55f, 0.5f, 0.66f, 0.5f, 0.5f, 0.94f, 0.5f, 0.83f, 0.92f, 2.04f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorFrance = new float[41]
	{
		1f, 1f,
		0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.09f, 0.5f, 0.1f, 0.5f, 0.18f, 0.12f, 0.26f, 0.31f, 0.28f,
		0.5f, 0.5f, 0.48f, 0.5f, 0.71f, 0.38f, 0.55f, 0.62f, 0.47f, 0.73f, 0.45f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 1.22f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorFranceLeague2 = new float[41]
	{
		1f, 1f,
		0.45f, 0.45f, 0.5f, 0.34f, 0.5f, 0.38f, 0.5f, 0.5f, 0.38f, 0.5f, 0.43f, 0.59f, 0.65f, 0.5f, 0.58f, 0.54f, 0.5f, 0.84f, 0.5f, 0.5f,
		0.7f, 0.96f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorFranceLeague3 = new float[41]
	{
		1f, 1f,
		0.45f, 0.37f, 0.33f, 0.36f, 0.5f, 0.43f, 0.37f, 0.49f, 0.44f, 0.5f, 0.26f, 0.74f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorGermany = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.15f, 0.5f, 0.5f, 0.5f, 0.24f, 0.4f, 0.5f,
		0.22f, 0.29f, 0.25f, 0.35f, 0.47f, 0.5f, 0.84f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.79f,
		0.97f, 0.98f, 0.99f, 1.29f
	};
	private static float[] summedPrestigeToMultiplicatorGermanyLeague2 = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.43f, 0.43f,
		0.46f, 0.53f, 0.45f, 0.5f, 0.75f, 0.5f, 0.63f, 0.5f, 0.5f, 0.5f,
		0.77f, 0.93f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorGermanyLeague3 = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.3f, 0.45f, 0.5f, 0.35f, 0.5f, 0.5f, 0.45f, 0.49f, 0.76f,
		0.5f, 0.63f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorItaly = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.26f, 0.25f,
		0.25f, 0.26f, 0.21f, 0.5f, 0.4f, 0.3f, 0.34f, 0.5f, 0.5f,
		0.5f, 0.47f, 0.55f, 0.45f, 0.62f, 0.68f, 0.52f, 0.72f, 0.83f,
		0.81f, 0.89f, 0.83f, 0.96f, 0.64f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorItalyLeague2 = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.28f, 0.37f, 0.61f, 0.59f, 0.71f, 0.64f, 0.63f,
		0.7f, 1.58f, 0.21f, 0.5f, 1.12f, 0.3f, 0.34f, 0.5f, 0.5f,
		0.5f, 0.47f, 0.55f, 0.45f, 0.62f, 0.68f, 0.52f, 0.72f, 0.83f,
		0.81f, 0.89f, 0.83f, 0.96f, 0.64f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorItalyLeague3 = new float[41]
	{
		1f, 1f, 0.45f, 0.37f, 0.3f, 0.32f,
		0.5f, 0.46f, 0.5f, 0.29f, 0.52f, 0.59f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f,
		0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorSpain = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.23f, 0.31f, 0.21f, 0.5f, 0.5f, 0.31f,
		0.5f, 0.27f, 0.5f, 0.38f, 0.5f, 0.54f, 0.55f, 0.56f, 0.68f, 0.73f, 0.4f, 0.83f,
		0.87f, 0.89f, 0.79f, 0.96f, 0.98f, 0.99f, 1.08f
	};
	private static float[] summedPrestigeToMultiplicatorSpainLeague2 = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 1.41f,
		0.5f, 0.5f, 0.48f, 0.5f, 0.5f, 0.44f, 0.5f, 0.31f, 0.5f, 0.5f, 0.5f, 0.61f, 0.72f, 0.79f, 0.5f, 0.5f, 0.71f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f,
		0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	private static float[] summedPrestigeToMultiplicatorSpainLeague3 = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.41f,
		0.38f, 0.5f, 0.41f, 0.5f, 0.5f, 0.45f, 0.55f, 0.5f, 0.5f, 0.5f, 0.5f, 0.72f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f, 0.62f, 0.68f, 0.73f, 0.78f, 0.83f,
		0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	/// <summary>
	/// Fallback table for countries without their own tables and for tier values other than 1, 2 or
	/// 3.
	/// </summary>
	private static float[] summedPrestigeToMultiplicator = new float[41]
	{
		1f, 1f, 0.45f, 0.45f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.55f, 0.55f,
		0.62f, 0.68f, 0.73f, 0.78f, 0.83f, 0.87f, 0.89f, 0.93f, 0.96f, 0.98f, 0.99f, 1.05f
	};
	/// <summary>
	/// Zero means no place has been drawn yet; once set, the value is kept and shared by every club
	/// passed in.
	/// </summary>
	private static int LeagueResult = 0;
	/// <summary>
	///  calculates the ranking of a kicker in his team
	/// </summary>
	public static int CalculateKickerRanking(Kicker kicker)
	{
		// Ranks the kicker within the club it currently belongs to.
		return CalculateKickerRanking(kicker, kicker.CurrentClub);
	}

	/// <summary>
	/// Collects the club's non-null kickers with the same position, sorts them with
	/// PlayerStrengthComparer and returns the kicker's 1-based spot; with three goalkeepers where
	/// the kicker sorts second, the result is 2, and a kicker not found gives -1 + 1 = 0.
	/// </summary>
	public static int CalculateKickerRanking(Kicker kicker, Club kickerClub)
	{
		List<Kicker> kickers = new List<Kicker>();

		foreach (Kicker k in kickerClub.Kickers)
		{
			if (k != null)
			{
				if (k.Position == kicker.Position)
				{
					kickers.Add(k);
				}
			}
		}

		kickers.Sort(new PlayerStrengthComparer());
		return kickers.IndexOf(kicker) + 1;
	}

	public static int CalculateExpectedLeagueResult(Club kickerClub)
	{
		// Unity's integer Random.Range excludes its upper bound, so the drawn place is 1 to 17,
		// and it is drawn only on the first call.
		if (LeagueResult == 0){LeagueResult = Random.Range(1, 18);}
		return LeagueResult;
	}


	public static bool CalculateRelegationExpectation(Club kickerClub)
	{
		// True for expected places 12 to 17.
		return CalculateExpectedLeagueResult(kickerClub) > 11;
	}

	public static bool CalculateChampionshipExpectation(Club kickerClub)
	{
		// True only for expected places 1 and 2.
		return CalculateExpectedLeagueResult(kickerClub) < 3;
	}


	public static bool CalculateInternationalExpectation(Club kickerClub)
	{
		// Needs both a place of 1 to 5 and a club whose current league is the first league.
		return CalculateExpectedLeagueResult(kickerClub) < 6
				&& kickerClub.CurrentLeague.Type == RulesStore.LeagueID.FirstLeague;
	}

	public static int CalculateExpectedPoints(Club kickerClub)
	{
		int result = CalculateExpectedLeagueResult(kickerClub);
		// Places run 1 to 17, so expectedPoints[place - 1] gives the points of that place; for
		// example, place 1 yields 76.
		if (result > expectedPoints.Length)
		{
			// Clamps a place beyond the table to its last entry.
			result = expectedPoints.Length;
		}

		return expectedPoints[result - 1];
	}

	public static int CalculateRelegationRisk(Club kickerClub)
	{
		// Returns a fixed 10 whatever club is passed.
		return 10;
	}

	/// <summary>
	/// Calculates the transfer sum.
	/// </summary>
	/// <returns>The transfer sum.</returns>
	/// <param name="kicker">Kicker.</param>
	/// <param name="currentDay">Current day.</param>
	public static decimal CalculateTransferSum(Kicker kicker, CalDate currentDay)
	{
		// Level 16 or lower keeps the default 1.2.
		decimal modificator = transferModifier[0];
		// Integer division: strength 215 gives level 21, which passes "> 20" but not "> 21", so
		// index 5 (1.7) is used.
		int strengthLevel = kicker.Strength / 10;
		if (strengthLevel > 24)
		{
			modificator = transferModifier[9];
		}
		else if (strengthLevel > 23)
		{
			modificator = transferModifier[8];
		}
		else if (strengthLevel > 22)
		{
			modificator = transferModifier[7];
		}
		else if (strengthLevel > 21)
		{
			modificator = transferModifier[6];
		}
		else if (strengthLevel > 20)
		{
			modificator = transferModifier[5];
		}
		else if (strengthLevel > 19)
		{
			modificator = transferModifier[4];
		}
		else if (strengthLevel > 18)
		{
			modificator = transferModifier[3];
		}
		else if (strengthLevel > 17)
		{
			modificator = transferModifier[2];
		}
		else if (strengthLevel > 16)
		{
			modificator = transferModifier[1];
		}

		// Market worth comes from the kicker's current club; a worth of 1,000,000 at level 21
		// gives 1,700,000.
		return KickerCalculator.CalculateKickerMarketworth(kicker, kicker.CurrentClub, true) * modificator;
	}

	/// <summary>
	/// Calculates the transfer sum.
	/// </summary>
	/// <returns>The transfer sum.</returns>
	/// <param name="kicker">Kicker.</param>
	/// <param name="currentDay">Current day.</param>
	public static decimal CalculateTransferSum(Kicker kicker, int Strength, CalDate currentDay)
	{
		decimal modificator = transferModifier[0];
		// The strength level comes from the parameter rather than kicker.Strength, while market
		// worth is still computed from the kicker itself.
		int strengthLevel = Strength / 10;
		if (strengthLevel > 24)
		{
			modificator = transferModifier[9];
		}
		else if (strengthLevel > 23)
		{
			modificator = transferModifier[8];
		}
		else if (strengthLevel > 22)
		{
			modificator = transferModifier[7];
		}
		else if (strengthLevel > 21)
		{
			modificator = transferModifier[6];
		}
		else if (strengthLevel > 20)
		{
			modificator = transferModifier[5];
		}
		else if (strengthLevel > 19)
		{
			modificator = transferModifier[4];
		}
		else if (strengthLevel > 18)
		{
			modificator = transferModifier[3];
		}
		else if (strengthLevel > 17)
		{
			modificator = transferModifier[2];
		}
		else if (strengthLevel > 16)
		{
			modificator = transferModifier[1];
		}

		// The market worth is cast to int before scaling, so any fractional part is dropped.
		return (decimal)(int)KickerCalculator.CalculateKickerMarketworth(kicker, kicker.CurrentClub, true) * modificator;
	}

	/// <summary>
	/// Calculates the lease sum.
	/// </summary>
	/// <returns>The lease sum.</returns>
	/// <param name="kicker">Kicker.</param>
	/// <param name="currentDay">Current day.</param>
	public static decimal CalculateLeaseSum(Kicker kicker, CalDate currentDay)
	{
		// Draws 1 to 19, so the factor (40 - randomFactor) ranges from 21 to 39.
		int randomFactor = Random.Range(1, 20);
		// A transfer sum of 1,500,000 gives 10,000 per factor step; with randomFactor 10 that is
		// 10,000 × 30 = 300,000.
		decimal sum = (CalculateTransferSum(kicker, currentDay) / 150) * (decimal)(40 - randomFactor);
		// Sums of 100 or less are raised to a floor of 100.
		if (sum > 100)
		{
			return sum;
		}
		else
		{
			return 100;
		}
	}

	/// <summary>
	/// Picks a summed-prestige table by countryID and league tier; countryID 0 and unlisted
	/// countries use the fallback table, and a null club returns 1.
	/// </summary>
	public static float GetClubPrestigeMultiplicator(Club club, int countryID = 0)
	{
		float result = 1;
		if (club != null)
		{
			// The prestige sum is the table index, so it must stay within 0 to 40.
			int index = club.PrestigeInternational + club.PrestigeNational;
			// A club without a professional squad gets tier 0 and falls to the fallback table in
			// every country branch.
			int league = GetHighestClubLeague(club);
			switch (countryID)
			{
				case (int)Frankreich:
					if (league == 1)
						result = summedPrestigeToMultiplicatorFrance[index];
					else if (league == 2)
						result = summedPrestigeToMultiplicatorFranceLeague2[index];
					else if (league == 3)
						result = summedPrestigeToMultiplicatorFranceLeague3[index];
					else
						result = summedPrestigeToMultiplicator[index];
					break;
				case (int)Deutschland:
					if (league == 1)
						result = summedPrestigeToMultiplicatorGermany[index];
					else if (league == 2)
						result = summedPrestigeToMultiplicatorGermanyLeague2[index];
					else if (league == 3)
						result = summedPrestigeToMultiplicatorGermanyLeague3[index];
					else
						result = summedPrestigeToMultiplicator[index];
					break;
				case (int)Spanien:
					if (league == 1)
						result = summedPrestigeToMultiplicatorSpain[index];
					else if (league == 2)
						result = summedPrestigeToMultiplicatorSpainLeague2[index];
					else if (league == 3)
						result = summedPrestigeToMultiplicatorSpainLeague3[index];
					else
						result = summedPrestigeToMultiplicator[index];
					break;
				case (int)Italien:
					if (league == 1)
						result = summedPrestigeToMultiplicatorItaly[index];
					else if (league == 2)
						result = summedPrestigeToMultiplicatorItalyLeague2[index];
					else if (league == 3)
						result = summedPrestigeToMultiplicatorItalyLeague3[index];
					else
						result = summedPrestigeToMultiplicator[index];
					break;
				case (int)England:
					if (league == 1)
						result = summedPrestigeToMultiplicatorEngland[index];
					else if (league == 2)
						result = summedPrestigeToMultiplicatorEnglandLeague2[index];
					else if (league == 3)
						result = summedPrestigeToMultiplicatorEnglandLeague3[index];
					else
						result = summedPrestigeToMultiplicator[index];
					break;
				default:
					result = summedPrestigeToMultiplicator[index];
					break;
			}
		}
		else
		{
			// The result stays at its initial 1.
			Debug.LogWarning("club in GetClubPrestigeMultiplicator (Club club, int countryID = 0) is null??");
		}

		return result;
	}



	/// <summary>
	/// Indexes by PrestigeNational alone, with the table chosen by tier; a null club gives 0.5.
	/// </summary>
	public static float GetPrestigeTicketMultiplicator(Club club)
	{
		float result = 0.5f;
		if (club != null)
		{
			int league = GetHighestClubLeague(club);
			switch (league)
			{
				case 1:
					result = prestigeToTicketMultiplicatorLeague1[club.PrestigeNational];
					break;
				case 2:
					result = prestigeToTicketMultiplicatorLeague2[club.PrestigeNational];
					break;
				case 3:
					result = prestigeToTicketMultiplicatorLeague3[club.PrestigeNational];
					break;
				default:
					// Tiers other than 1 and 2, including 0 for a club without a professional
					// squad, use the third-tier table.
					result = prestigeToTicketMultiplicatorLeague3[club.PrestigeNational];
					break;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns the integer value of the professional squad's league type, which callers here
	/// compare with 1, 2 and 3; a null club or a missing professional squad gives 0.
	/// </summary>
	public static int GetHighestClubLeague(Club club)
	{
		int result = 0;
		if (club != null)
		{
			if (club.Squads != null && club.Squads[Club.SquadType.Professional] != null)
			{
				result = (int)club.Squads[Club.SquadType.Professional].CurrentLeague.Type;
			}
		}
		else
		{
			Debug.LogWarning("club is Null in GetClubLeague(Club club)");
		}

		return result;
	}

	public static decimal GetClubMarketworthAllKickers(Club club)
	{
		decimal result = 0;
		// Recomputes worth for kickers of every squad, passing no club to KickerCalculator.
		List<Kicker> allKickers = club.GetKickersFromAllSquads();
		for (int i = 0; i < allKickers.Count; i++)
		{
			decimal marketWorth = KickerCalculator.CalculateKickerMarketworth(allKickers[i], null, true);
			// The chained assignment stores the fresh worth on the kicker and adds it to the total
			// in one step.
			result += allKickers[i].MarketWorth = marketWorth;
		}
		return result;
	}

	/// <summary>
	/// Averages the stored MarketWorth of one squad without recomputing it, so the values are those
	/// last written, for example by GetClubMarketworthAllKickers.
	/// </summary>
	public static decimal GetAverageClubKickersWorth(Club club, Club.SquadType type = Club.SquadType.Professional)
	{
		decimal result = 0;
		List<Kicker> clubKickers = club.GetKickers(type);
		foreach (Kicker k in clubKickers)
		{
			result += k.MarketWorth;
		}

		// An empty squad has no worth to average and gives 0.
		return clubKickers.Count == 0 ? 0 : result / clubKickers.Count;
	}

	/// <summary>
	/// Classifies the club's fan growth from its professional kickers' fan reputation and its
	/// prestige, then writes it to club.FanRise; a null club or missing squad leaves FanRise
	/// untouched.
	/// </summary>
	public static void CalculateFanRise(Club club)
	{
		float changeTheWorldFactor = 1;
		if (club != null)
		{
			changeTheWorldFactor = 0;
			if (club.Squads != null && club.Squads[Club.SquadType.Professional] != null)
			{
				for (int i = 0; i < club.Squads[Club.SquadType.Professional].kickers.Count; i++)
				{
					// Positive reputation adds 1, Negative and unknown values add 0.5, and Neutral
					// adds nothing.
					switch ((Enums.Player.FanReputation)club.Squads[Club.SquadType.Professional].kickers[i].FanReputationSOID)
					{
						case Enums.Player.FanReputation.Negative:
							changeTheWorldFactor += 0.5f;
							break;
						case Enums.Player.FanReputation.Neutral:
							break;
						case Enums.Player.FanReputation.Positive:
							changeTheWorldFactor += 1;
							break;
						default:
							changeTheWorldFactor += 0.5f;
							break;
					}
				}

				// Averages per kicker to 0 to 1; an empty squad gives 0/0 = NaN, which fails every
				// comparison below, so FanRise keeps its old value.
				changeTheWorldFactor /= club.Squads[Club.SquadType.Professional].kickers.Count;
				// A prestige sum of 0 to 40 maps to 0 to 1.
				float prestigeMultiplier = (club.PrestigeInternational + club.PrestigeNational) / 40f;

				// Prestige weighs 90% and reputation 10%; an average of 0.5 with a prestige sum of
				// 30 gives 0.05 + 0.675 = 0.725, which is High.
				changeTheWorldFactor = (changeTheWorldFactor * 0.1f) + (prestigeMultiplier * 0.9f);

				// Bands: below 0.16 NoFans, below 0.31 Poor, below 0.56 Moderate, below 0.71
				// Average, below 0.86 High, otherwise VeryHigh.
				if (changeTheWorldFactor < 0.56f)
				{
					if (changeTheWorldFactor < 0.16f)
					{
						club.FanRise = Enums.Club.FanRise.NoFans;
					}
					else if (changeTheWorldFactor < 0.31f)
					{
						club.FanRise = Enums.Club.FanRise.Poor;
					}
					else
					{
						club.FanRise = Enums.Club.FanRise.Moderate;
					}
				}
				else if (changeTheWorldFactor < 0.86f)
				{
					if (changeTheWorldFactor < 0.71f)
					{
						club.FanRise = Enums.Club.FanRise.Average;
					}
					else
					{
						club.FanRise = Enums.Club.FanRise.High;
					}
				}
				else if (changeTheWorldFactor > 0.85f)
				{
					club.FanRise = Enums.Club.FanRise.VeryHigh;
				}
			}
		}
	}

	/// <summary>
	/// Uses the current user's club: tier 2 gives 0.1, tier 3 gives 0.03, and any other tier or a
	/// missing manager, user or club gives 1.
	/// </summary>
	public static float GetSponsorLeagueMultiplicator()
	{
		float result = 1.0f;
		if (GameManager.Instance != null && GameManager.Instance.GetCurrentUser() != null && GameManager.Instance.GetClubOfCurrentUser() != null)
		{
			switch (GetHighestClubLeague(GameManager.Instance.GetClubOfCurrentUser()))
			{
				case 2:
					result = 0.1f;
					break;

				case 3:
					result = 0.03f;
					break;
			}
		}

		return result;
	}
}
