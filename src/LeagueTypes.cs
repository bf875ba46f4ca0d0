/// <summary>
/// League tiers by their RulesStore.LeagueID: the professional tiers end with ProApper, the third
/// league; the amateur tiers below it begin with the fourth league, and ArcadeSecond is the second
/// of them.
/// </summary>
public static class LeagueTypes
{
    public const RulesStore.LeagueID ProApper = RulesStore.LeagueID.ThirdLeague;
    public const RulesStore.LeagueID ArcadeSecond = RulesStore.LeagueID.FifthLeague;
}
