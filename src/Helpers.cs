/*
 * Small shared utilities: an inclusive range check, a lazily created shared random generator,
 * formatting of integers held in hundredths, and day counts as text.
 */
using System;
public class Helpers
{
	public static bool WithinLimits<T>(T value, T lowerLimit, T upperLimit) where T : IComparable
	{
		// Both limits are inclusive: WithinLimits(5, 1, 5) is true.
		return value.CompareTo(lowerLimit) >= 0 && value.CompareTo(upperLimit) <= 0;
	}

	private static System.Random randomizer;
	public static System.Random Randomizer
	{
		get
		{
			if (randomizer == null)
			{
				randomizer = new System.Random();
			}
			return randomizer;
		}
	}

	/// <summary>
	/// Makes a decimal for the sliders
	/// </summary>
	/// <returns>The decimal.</returns>
	/// <param name="value">Value.</param>
	private static decimal MakeDecimal(int value)
	{
		// Reads the integer as hundredths: 250 becomes 2.5.
		return (decimal)value / 100.0M;
	}

	public static string MakeDecimalString(int value)
	{
		// Shows at most two decimals and drops trailing zeros: 250 gives "2.5" and 300 gives "3".
		return MakeDecimal(value).ToString("0.##");
	}

	public static string MakeCutDecimalString(int value)
	{
		// The int cast truncates toward zero: 299 gives "2".
		return ((int)MakeDecimal(value)).ToString() + "";
	}

	public static string ConvertToWeekString(int days)
	{
		string theString = days.ToString() + " days";
		if (days > 34)
		{
			// Integer division: 40 days gives "ca. 5 weeks"; 34 days or fewer stay in days.
			theString = "ca. " + (days / 7).ToString() + " weeks";
		}

		return theString;
	}
}
