/*
 * Holds fixed configuration for three league tiers in each of five countries and hands it out
 * through parameterless accessors, alongside two small value types. Each configuration is built
 * once in a static readonly field, so every accessor call returns that same stored value rather
 * than constructing a new one. All tiers of a country share the same pair of match-day periods and
 * the same WinterBreak. A WinterBreak becomes a concrete span only when ToTimePeriod is given a
 * season's starting year.
 */
using System;

namespace Competitions
{

	/// <summary>
	/// The static fields are all initialised together the first time the class is used, and there
	/// is no lookup by ID or name, so adding a league needs both a field and an accessor.
	/// </summary>
	public static class LeagueConfigDataFactory
	{
		/// <summary>
		/// The arguments go straight to the LeagueConfigData constructor; the German WinterBreak
		/// runs from 23 December to 16 January of the following year.
		/// </summary>
		private static readonly LeagueConfigData germany1 = new LeagueConfigData(34, "Bundesliga", 0, 2, new MatchDayPeriod(DayOfWeek.Friday, DayOfWeek.Sunday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 23, 1, 16));
		private static readonly LeagueConfigData germany2 = new LeagueConfigData(35, "2. Bundesliga", 2, 2, new MatchDayPeriod(DayOfWeek.Friday, DayOfWeek.Sunday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 23, 1, 16));
		private static readonly LeagueConfigData germany3 = new LeagueConfigData(36, "3. Liga", 2, 4, new MatchDayPeriod(DayOfWeek.Friday, DayOfWeek.Sunday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 23, 1, 16));

		/// <summary>
		/// The English break starts on 31 December and ends on 1 January of the next year, the
		/// shortest break configured here.
		/// </summary>
		private static readonly LeagueConfigData england1 = new LeagueConfigData(48, "Permier League", 0, 3, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 31, 1, 1));
		private static readonly LeagueConfigData england2 = new LeagueConfigData(49, "EFL Championship", 2, 3, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 31, 1, 1));
		private static readonly LeagueConfigData england3 = new LeagueConfigData(50, "EFL One", 2, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 31, 1, 1));

		//https://de.wikipedia.org/wiki/Categor%C3%ADa_Primera_Divisi%C3%B3n
		private static readonly LeagueConfigData spain1 = new LeagueConfigData(187, "Primera División", 0, 3, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 20, 1, 2));
		private static readonly LeagueConfigData spain2 = new LeagueConfigData(188, "Segunda División", 2, 4, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 20, 1, 2));
		private static readonly LeagueConfigData spain3 = new LeagueConfigData(189, "Primera Federación", 4, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 20, 1, 2));

		//https://de.wikipedia.org/wiki/Serie_A_(Italien)
		private static readonly LeagueConfigData italy1 = new LeagueConfigData(87, "Serie A", 0, 3, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 19, 1, 6));
		private static readonly LeagueConfigData italy2 = new LeagueConfigData(88, "Serie B", 2, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 19, 1, 6));
		private static readonly LeagueConfigData italy3 = new LeagueConfigData(89, "Serie C", 2, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 19, 1, 6));

		//https://de.wikipedia.org/wiki/Ligue_1
		private static readonly LeagueConfigData france1 = new LeagueConfigData(60, "Ligue 1", 0, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 22, 1, 15));
		private static readonly LeagueConfigData france2 = new LeagueConfigData(61, "Ligue 2", 2, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 22, 1, 15));
		private static readonly LeagueConfigData france3 = new LeagueConfigData(62, "National", 2, 2, new MatchDayPeriod(DayOfWeek.Saturday, DayOfWeek.Monday), new MatchDayPeriod(DayOfWeek.Tuesday, DayOfWeek.Thursday), new WinterBreak(12, 22, 1, 15));

		public static LeagueConfigData Germany1() => germany1;
		public static LeagueConfigData Germany2() => germany2;
		public static LeagueConfigData Germany3() => germany3;

		public static LeagueConfigData England1() => england1;
		public static LeagueConfigData England2() => england2;
		public static LeagueConfigData England3() => england3;

		public static LeagueConfigData Spain1() => spain1;
		public static LeagueConfigData Spain2() => spain2;
		public static LeagueConfigData Spain3() => spain3;

		public static LeagueConfigData Italy1() => italy1;
		public static LeagueConfigData Italy2() => italy2;
		public static LeagueConfigData Italy3() => italy3;

		public static LeagueConfigData France1() => france1;
		public static LeagueConfigData France2() => france2;
		public static LeagueConfigData France3() => france3;
	}

	/// <summary>
	/// Wraps an int league identifier so that IDs compare by value: two LeagueIDs are equal exactly
	/// when their Value fields match.
	/// </summary>
	public readonly struct LeagueID
	{
		public readonly int Value;
		public LeagueID(int value) { Value = value; }

		/// <summary>
		/// Returns false for null and for any object that is not a boxed LeagueID, including a
		/// plain int holding the same number.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is LeagueID)
			{
				LeagueID id = (LeagueID)obj;
				return Value == id.Value;
			}

			return false;
		}

		/// <summary>
		/// Hashes only Value, which keeps it consistent with Equals, so equal IDs land in the same
		/// dictionary bucket.
		/// </summary>
		public override int GetHashCode() => HashCode.Combine(Value);
		/// <summary>
		/// For example, an ID of 34 prints as "LeagueID: 34".
		/// </summary>
		public override string ToString() => $"{nameof(LeagueID)}: {Value}";
	}

	/// <summary>
	/// Month and day bounds of a mid-season break, stored without a year so that one value can be
	/// reused for every season.
	/// </summary>
	public readonly struct WinterBreak
	{
		public readonly int startMonth;
		public readonly int startDay;
		public readonly int endMonth;
		public readonly int endDay;

		public WinterBreak(int startMonth, int startDay, int endMonth, int endDay)
		{
			this.startMonth = startMonth;
			this.startDay = startDay;
			this.endMonth = endMonth;
			this.endDay = endDay;
		}

		public override bool Equals(object obj)
		{
			if (obj is WinterBreak)
			{
				WinterBreak wb = (WinterBreak)obj;
				// All four fields must match, so two breaks with the same start but a different
				// end are unequal.
				return startMonth == wb.startMonth && startDay == wb.startDay && endMonth == wb.endMonth && endDay == wb.endDay;
			}

			return false;
		}

		public override int GetHashCode() => HashCode.Combine(startMonth, startDay, endMonth, endDay);
		/// <summary>
		/// The end is always placed in year + 1, so this only fits breaks that cross the new year,
		/// as every configured one does; ToTimePeriod(Y) on the German break spans 23 December of Y
		/// to 16 January of Y+1.
		/// </summary>
		public TimePeriod ToTimePeriod(int year) => new TimePeriod(year, startMonth, startDay, year + 1, endMonth, endDay);
	}
}
