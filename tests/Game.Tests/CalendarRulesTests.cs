using System;
using Xunit;

/// <summary>
/// Date arithmetic of the game calendar (CalDate), which the calendar walks day by day
/// (CalendarManager) and contracts count with.
/// </summary>
public class CalendarRulesTests
{
	[Fact]
	public void DateStepsCrossMonthAndYearEndsAndCountWholeDays()
	{
		var date = new CalDate(2024, 2, 28);
		Assert.Equal((28, 2, 2024), (date.Day, date.Month, date.Year));

		// The cached day, month and year follow each step: a leap day, then the next month.
		date.ModifyDate(1);
		Assert.Equal((29, 2, 2024), (date.Day, date.Month, date.Year));
		date.ModifyDate(1);
		Assert.Equal((1, 3, 2024), (date.Day, date.Month, date.Year));
		Assert.Equal(DayOfWeek.Friday, date.GetDayOfWeek());

		// Days, months and years in one call are applied one after the other.
		date.ModifyDate(-1, 10, 1);
		Assert.Equal((29, 12, 2025), (date.Day, date.Month, date.Year));
		date.ModifyDate(3);
		Assert.Equal((1, 1, 2026), (date.Day, date.Month, date.Year));

		// A season from 1 July to 30 June spans 364 days; the time of day does not count.
		Assert.Equal(364, CalDate.GetDayDifference(new CalDate(2024, 7, 1), new CalDate(2025, 6, 30)));
		Assert.Equal(-1, CalDate.GetDayDifference(new CalDate(new DateTime(2025, 1, 1, 23, 0, 0).Ticks), new CalDate(2024, 12, 31)));
	}
}
