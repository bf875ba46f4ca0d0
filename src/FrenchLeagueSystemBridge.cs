/*
 * Holds the single French bridge instance, bound to Country.NAME_ID.Frankreich. It creates the
 * French league system from the game's calendar only once league1, league2 and league3 are all
 * set; otherwise nothing is assigned.
 */
using Competitions;

public class FrenchLeagueSystemBridge : LeagueSystemBridge
{
    public static FrenchLeagueSystemBridge Instance { get; } = new FrenchLeagueSystemBridge();

    private FrenchLeagueSystemBridge() : base(Country.NAME_ID.Frankreich)
    {

    }

    protected override void TryInstantiateLeagueSystem()
    {
        if (league1 != null && league2 != null && league3 != null)
        {
            leagueSystem = new FrenchLeagueSystem(GameManager.Instance.Calendar,
                                                     league1,
                                                     league2,
                                                     league3);
        }
    }
}
