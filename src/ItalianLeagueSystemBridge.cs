/*
 * Holds the single Italian bridge instance, bound to Country.NAME_ID.Italien. It creates the
 * Italian league system from the game's calendar only once league1, league2 and league3 are all
 * non-null; before that nothing is assigned.
 */
using Competitions;

public class ItalianLeagueSystemBridge : LeagueSystemBridge
{
    public static ItalianLeagueSystemBridge Instance { get; } = new ItalianLeagueSystemBridge();

    private ItalianLeagueSystemBridge() : base(Country.NAME_ID.Italien)
    {

    }

    protected override void TryInstantiateLeagueSystem()
    {
        if(league1 != null && league2 != null && league3 != null)
        {
            leagueSystem = new ItalianLeagueSystem(GameManager.Instance.Calendar,
                                                     league1,
                                                     league2,
                                                     league3);
        }
    }
}
