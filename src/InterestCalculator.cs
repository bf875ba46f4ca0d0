using System.Collections.Generic;
using UnityEngine;

public class InterestCalculator
{
	private TicketManager tm;

	public InterestCalculator(TicketManager TM)
	{
		tm = TM;
	}

	/// <summary>
	/// Daily interest scale for season passes; the value comes straight from the visitor
	/// calculator's base value for the club.
	/// </summary>
	private int calcRandomInterest(Club club)
	{
		return tm.VisitorCalculator.GetVisitorBaseValue(club);
	}

	public List<int> CalcDailySeasonPassInterestPerType(Club club)
	{
		int num = calcRandomInterest(club) / 30;
		List<int> list = new List<int> { 0, 0, 0, 0, 0 };
		IReadOnlyList<int> quotasPerSeatType = tm.TicketDataHolder.GetQuotasPerSeatType();
		list[0] = num * 8 / 100;
		if (list[0] < 1)
		{
			list[0] = Random.Range(0, 2);
		}
		int num2 = 0;
		foreach (int item in quotasPerSeatType)
		{
			num2 += item;
		}
		// With no quota left in any category, nobody can buy, and this also keeps the division
		// below from hitting zero.
		if (num2 == 0) return new List<int> { 0, 0, 0, 0, 0 };
		for (int i = 1; i < list.Count; i++)
		{
			// Remaining interest is split across categories 1-4 in proportion to their quotas,
			// e.g. 100 left, quotas 50/30/20/0 of 100 gives 50/30/20/0.
			list[i] = (num - list[0]) * quotasPerSeatType[i] / num2;
		}
		return list;
	}

	public List<int> CalcDailyInterestPerType(Club club)
	{
		List<int> list = new List<int> { 0, 0, 0, 0, 0 };
		float prestigeMod = ClubCalculator.GetPrestigeTicketMultiplicator(club);
		int num3 = 0;
		tm.UpdateTotalNumberOfSeats();

		IReadOnlyList<int> seats = tm.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType();

		foreach (int item in seats)
		{
			num3 += item;
		}
		if (num3 != 0)
		{
			for (int i = 0; i < list.Count; i++)
			{
				// Each category rolls its own factor between the prestige multiplier and 1, so
				// sales vary per category and per call.
				float dailyInterestMod = Random.Range(prestigeMod, 1f);
				list[i] = (int)(seats[i] * dailyInterestMod);
			}
		}
		return list;
	}
}
