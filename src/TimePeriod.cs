using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a period of time with a start and an end.
/// </summary>
public readonly struct TimePeriod : ITimePeriod, IReadOnlyList<DateTime>
{
    public TimePeriod(DateTime start, DateTime end)
    {
        this.start = start;
        this.end   = end;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimePeriod"/> struct.
    /// </summary>
    /// <param name="year1">The year part of the start date.</param>
    /// <param name="month1">The month part of the start date.</param>
    /// <param name="day1">The day part of the start date.</param>
    /// <param name="year2">The year part of the end date.</param>
    /// <param name="month2">The month part of the end date.</param>
    /// <param name="day2">The day part of the end date.</param>
    public TimePeriod(int year1, int month1, int day1,
                      int year2, int month2, int day2)
        : this(new DateTime(year1, month1, day1), new DateTime(year2, month2, day2))
    {
    }

    public readonly DateTime end;

    /// <summary>
    /// The period end.
    /// </summary>
    public DateTime End => end;

    /// <summary>
    /// Not readonly.
    /// </summary>
    public bool IsReadOnly => false;

    public readonly DateTime start;

    /// <summary>
    /// The period start.
    /// </summary>
    public DateTime Start => start;

    /// <summary>
    /// Gets the <see cref="DateTime"/> at the specified index.
    /// </summary>
    public DateTime this[int index] => start.AddDays(index);

    /// <summary>
    /// The day count between start and end.
    /// </summary>
    public int Count => (int) (end - start).TotalDays + 1;

    /// <summary>
    /// Creates a <see cref="TimePeriod"/> representing one specific day.
    /// </summary>
    public static TimePeriod OneDay(DateTime day) => new TimePeriod(day, day);

    /// <inheritdoc />
    public override bool Equals(object obj) =>
        obj is TimePeriod duration && EqualityComparer<DateTime>.Default.Equals(start, duration.start) && EqualityComparer<DateTime>.Default.Equals(end, duration.end);

    /// <inheritdoc />
    public IEnumerator<DateTime> GetEnumerator()
    {
        for (var date = start; date <= end; date = date.AddDays(1))
            yield return date;
    }

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(start, end);

    /// <summary>
    /// Does another time perod intersect with this one?
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Intersects(TimePeriod other)
    {
        // Both ends belong to the period, as in Count and IsInsidePeriod.
        return start <= other.end && other.start <= end;
    }

    /// <inheritdoc />
    public bool IsInsidePeriod(DateTime date) => start.Ticks <= date.Ticks && date.Ticks <= end.Ticks;

    /// <inheritdoc />
    public override string ToString() => $"{nameof(TimePeriod)}: {start}-{end}";
}
