/// <summary>
/// The competitions besides the league that a kicker's statistics are kept for.
/// </summary>
public static class CompetitionLeague
{
    /// <summary>
    /// Index of a competition in the per-league statistics of a kicker (KickerStatistics), which are
    /// kept by RulesStore.LeagueID; friendly matches are recorded as ForeignLeague.
    /// </summary>
    public enum CompetitionType
    {
        Friendlies = (int)RulesStore.LeagueID.ForeignLeague,
        NationalCup = (int)RulesStore.LeagueID.NationalCup,
        ChampionsLeague = (int)RulesStore.LeagueID.ChampionsLeague,
        EuropaLeague = (int)RulesStore.LeagueID.EuropaLeague
    }
}
