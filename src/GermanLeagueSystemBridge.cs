/*
 * Holds the single German bridge instance, bound to Country.NAME_ID.Deutschland. It constructs the
 * German league system from the game's calendar only when all three leagues are present; otherwise
 * leagueSystem is left untouched.
 */
using Competitions;

public class GermanLeagueSystemBridge : LeagueSystemBridge
{
    public static GermanLeagueSystemBridge Instance { get; } = new GermanLeagueSystemBridge();

    private GermanLeagueSystemBridge() : base(Country.NAME_ID.Deutschland)
    {

    }

    protected override void TryInstantiateLeagueSystem()
    {
        if(league1 != null && league2 != null && league3 != null)
        {
            leagueSystem = new GermanLeagueSystem(GameManager.Instance.Calendar,
                                                     league1,
                                                     league2,
                                                     league3);
        }
    }
}
