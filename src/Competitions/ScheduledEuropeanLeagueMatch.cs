using System;

namespace Competitions
{
    /// <summary>
    /// A simple European league match that has not yet begun, but will.
    /// </summary>
    [Serializable]
    public class ScheduledEuropeanLeagueMatch : ScheduledMatch, IScheduledEuropeanLeagueMatch
    {
    }
}
