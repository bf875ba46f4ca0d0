namespace Competitions
{
    /// <summary>
    /// A scheduled match of a European league (IEuropeanLeagueRuleset); the type that the league
    /// competitions, their schedulers and the league systems are made for.
    /// </summary>
    public interface IScheduledEuropeanLeagueMatch : IScheduledMatch
    {
    }
}
