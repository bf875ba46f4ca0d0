using System.Collections.Generic;
using System;

/// <summary>
/// time period which contains the a start and end time. Inside and outside check functions exist 
/// that determine relative position to the time period.
/// </summary>
public interface ITimePeriod : IReadOnlyList<DateTime>, IEnumerable<DateTime>, IReadOnlyCollection<DateTime>
{
    /// <summary>
    /// The period is also a read-only list of DateTime, so it can be counted and indexed.
    /// </summary>
    DateTime End { get; }
    DateTime Start { get; }

    /// <summary>
    /// Checks whether inside the time period
    /// </summary>
    /// <param name="date">Date.</param>
    bool IsInsidePeriod(DateTime date);
}
