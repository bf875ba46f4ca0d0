/*
 * Estimates daily demand per seat type for a club as five-entry lists. One splits a thirtieth of
 * the club's visitor base value into season-pass interest; the other randomly scales the ticket
 * manager's seat counts into match interest.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterestCalculator
{
	private TicketManager tm;

	public InterestCalculator(TicketManager TM)
	{
		tm = TM;
	}

	private int calcRandomInterest(Club club)
	{
		return tm.VisitorCalculator.GetVisitorBaseValue(club);
	}

	public List<int> CalcDailySeasonPassInterestPerType(Club club)
	{
		// Type 0 takes 8% and types 1–4 share the rest in proportion to their quota; e.g. base
		// 3000 gives 100, type 0 gets 8, and a type holding 50 of 200 quota gets 92*50/200 = 23.
		int dailyInterest = calcRandomInterest(club) / 30;
		List<int> interestPerType = new List<int> { 0, 0, 0, 0, 0 };
		IReadOnlyList<int> quotasPerSeatType = tm.TicketDataHolder.GetQuotasPerSeatType();
		interestPerType[0] = dailyInterest * 8 / 100;
		if (interestPerType[0] < 1)
		{
			// The integer overload excludes the upper bound, so this gives 0 or 1.
			interestPerType[0] = Random.Range(0, 2);
		}
		int totalQuota = 0;
		foreach (int quota in quotasPerSeatType)
		{
			totalQuota += quota;
		}
		if (totalQuota == 0) return new List<int> { 0, 0, 0, 0, 0 };
		for (int i = 1; i < interestPerType.Count; i++)
		{
			interestPerType[i] = (dailyInterest - interestPerType[0]) * quotasPerSeatType[i] / totalQuota;
		}
		return interestPerType;
	}

	public List<int> CalcDailyInterestPerType(Club club)
	{
		List<int> interestPerType = new List<int> { 0, 0, 0, 0, 0 };
		float prestigeMod = ClubCalculator.GetPrestigeTicketMultiplicator(club);
		int totalSeats = 0;
		tm.UpdateTotalNumberOfSeats();

		IReadOnlyList<int> seats = tm.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType();

		foreach (int seatCount in seats)
		{
			totalSeats += seatCount;
		}
		if (totalSeats != 0)
		{
			for (int i = 0; i < interestPerType.Count; i++)
			{
				// A random factor between the prestige multiplier and 1 scales each type's seat
				// count; 1000 seats at 0.75 give 750.
				float dailyInterestMod = Random.Range(prestigeMod, 1f);
				interestPerType[i] = (int)(seats[i] * dailyInterestMod);
			}
		}
		return interestPerType;
	}
}
