/*
 * Keeps a two-way map between a club's kickers and their squad numbers, so lookups work by kicker
 * or by number, and writes each assignment back onto the kicker. ReadKickers loads existing
 * numbers from the club and generates numbers for kickers who have none. Generation hands out the
 * lowest free number up to 99, with number 1 kept for goalkeepers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SquadNumberHolder
{
	/// <summary>
	/// Each value is its own bit, so FoundDuplicateSquadNumber can OR both into one result.
	/// </summary>
	[System.Flags]
	public enum DuplicateResultFlags
	{
		None = 0, // No duplicates found
		KickerAlreadyInSquad = 2, // They found duplicate kicker
		NumberAlreadyInUse = 4, // They found duplicate number
	}

	private Club club;

	/// <summary>
	/// Forward map keyed with KickerComparer; SquadNumbersRev holds the reverse, and each method
	/// here writes or removes both together.
	/// </summary>
	private Dictionary<Kicker, int> SquadNumbers;
	private Dictionary<int, Kicker> SquadNumbersRev;

	private int minimumNumber = 1;
	private int maximumNumber = 99;
	private int GoalieNumber = 1;

	public SquadNumberHolder(Club target)
	{
		club = target;
		SquadNumbers = new Dictionary<Kicker, int>(new Kicker.KickerComparer());
		SquadNumbersRev = new Dictionary<int, Kicker>();
	}

	/// <summary>
	/// Throws if the kicker is already mapped; a nonzero current number is replaced by the passed
	/// one, a zero gets a generated one.
	/// </summary>
	public void AddKicker(Kicker kicker, int number)
	{
		if (!SquadNumbers.ContainsKey(kicker))
		{
			if (kicker.SquadNumber != 0)
			{
				SetSquadNumber(kicker, number);
			}
			else
			{
				GenerateNumber(kicker);
			}
		}
		else
		{
			throw new System.Exception("Tried to add duplicate Kicker.");
		}
	}

	public void RemoveSquadNumber(Kicker kicker)
	{
		if (SquadNumbers.ContainsKey(kicker))
		{
			if (SquadNumbersRev.ContainsKey(SquadNumbers[kicker]))
			{
				SquadNumbersRev.Remove(SquadNumbers[kicker]);
			}
			SquadNumbers.Remove(kicker);
		}
	}

	private void SetSquadNumber(Kicker kicker, int number)
	{

		SquadNumbers[kicker] = number;
		SquadNumbersRev[number] = kicker;

		// Transfer to kicker class
		kicker.SetSquadNumber(number);
	}

	/// <summary>
	/// Drops entries whose kicker now belongs to another club; iterating a copy of the keys lets
	/// entries be removed inside the loop.
	/// </summary>
	private void IntegrityCheck(List<Kicker> kickers)
	{
		List<Kicker> KeysList = SquadNumbers.Keys.ToList();
		for (int i = 0; i < KeysList.Count; i++)
		{
			var kicker = KeysList[i];
			if (kicker.CurrentClub != club)
			{
				Debug.Log("<color=red>THIS SHOULD NEVER HAPPEN</color>");
				SquadNumbersRev.Remove(SquadNumbers[kicker]);
				SquadNumbers.Remove(kicker);
			}
		}
	}

	/// <summary>
	/// Compares every entry, including the kicker's own, so a mapped kicker also matches its own
	/// number and returns both flags.
	/// </summary>
	public DuplicateResultFlags FoundDuplicateSquadNumber(Kicker kicker)
	{
		DuplicateResultFlags result = DuplicateResultFlags.None;

		foreach (var kickerNumberPair in SquadNumbers)
		{
			if (kickerNumberPair.Key == kicker)
			{
				result |= DuplicateResultFlags.KickerAlreadyInSquad;
			}

			if (kickerNumberPair.Value == kicker.SquadNumber)
			{
				result |= DuplicateResultFlags.NumberAlreadyInUse;
			}
		}
		return result;
	}

	public bool IsSquadNumberTaken(int number)
	{
		return SquadNumbersRev.ContainsKey(number);
	}

	public bool AreFirstFourtyNumbersTaken()
	{
		for (int i = 1; i <= 40; i++)
		{
			if (!IsSquadNumberTaken(i))
			{
				return false;
			}
		}
		return true;
	}

	public Kicker GetKickerBySquadNumber(int number)
	{
		if (SquadNumbersRev.ContainsKey(number))
		{
			return SquadNumbersRev[number];
		}
		return null;
	}

	/// <summary>
	/// Does nothing for an already mapped kicker. Number 1 goes only to a GK when free; otherwise
	/// the lowest free number from 2 to 99 is used, e.g. a goalkeeper finding 1 taken gets 2. If
	/// all are taken, nothing is assigned.
	/// </summary>
	public void GenerateNumber(Kicker kicker)
	{
		int foundValue;
		if (SquadNumbers.TryGetValue(kicker, out foundValue))
		{
			return;
		}

		for (int i = minimumNumber; i <= maximumNumber; i++)
		{
			if (i == GoalieNumber)
			{
				Kicker tmpKicker;
				if (kicker.newPosition == Kicker.NewPositions.GK && !SquadNumbersRev.TryGetValue(i, out tmpKicker))
				{
					SetSquadNumber(kicker, i);
					return;
				}
			}
			else
			{
				Kicker tmpKicker;
				if (!SquadNumbersRev.TryGetValue(i, out tmpKicker))
				{
					SetSquadNumber(kicker, i);
					return;
				}
			}
		}
	}

	public void ReadKickers()
	{
		foreach (Kicker kicker in club.Kickers)
		{
			// If the number exists, assign it
			if (kicker.SquadNumber != 0)
			{
				// Dictionary.Add throws when this number or kicker is already present, e.g. a
				// number an earlier kicker was generated onto.
				SquadNumbersRev.Add(kicker.SquadNumber, kicker);
				SquadNumbers.Add(kicker, kicker.SquadNumber);
			}
			else
			{
				GenerateNumber(kicker);
			}
		}
	}

	public void CheckAndSwapKickerNumber(Kicker kicker, int number)
	{
		// if there isnt someone wearing this number, change the current number & add the chosen number
		if (!club.SquadNumbers.IsSquadNumberTaken(number))
		{
			RemoveSquadNumber(kicker);
			SetSquadNumber(kicker, number);
		}
		// else if theres someone in the current number swap the number
		else
		{
			// The occupant takes the kicker's current number first, then the kicker takes the
			// requested one, e.g. kicker on 7 asking for 10 held by B leaves B on 7.
			Kicker tempKicker = club.SquadNumbers.GetKickerBySquadNumber(number);
			SetSquadNumber(tempKicker, kicker.SquadNumber);
			SetSquadNumber(kicker, number);
		}
	}

	public void AssignKickerNextAvailableNumber(Kicker kicker)
	{
		int value = minimumNumber;
		// Goalkeepers take 1 if free, else the first free number from 12 to 98; others take the
		// first free from 2 to 98. When nothing is free, value keeps 1 and that number is
		// assigned.
		if (kicker.Position == Kicker.Positions.Goalkeeper || kicker.newPosition == Kicker.NewPositions.GK)
		{
			if (value == minimumNumber || value < 13)
			{
				if (!IsSquadNumberTaken(minimumNumber))
				{
					SetSquadNumber(kicker, value);
					return;
				}
				else
				{
					for (int i = 12; i < maximumNumber; i++)
					{
						if (!IsSquadNumberTaken(i))
						{
							value = i;
							break;
						}
					}
				}

			}
		}
		else
		{
			for (int i = minimumNumber + 1; i < maximumNumber; i++)
			{
				if (!SquadNumbersRev.ContainsKey(i))
				{
					value = i;
					break;
				}
			}
		}
		SetSquadNumber(kicker, value);
	}
}
