/*
 * Holds the single English bridge instance, bound to Country.NAME_ID.England. It builds the
 * English league system from the game's calendar only once all three leagues are set; until then
 * leagueSystem is left as it was.
 */
using Competitions;

public class EnglishLeagueSystemBridge : LeagueSystemBridge
{
    public static EnglishLeagueSystemBridge Instance { get; } = new EnglishLeagueSystemBridge();

    private EnglishLeagueSystemBridge() : base(Country.NAME_ID.England)
    {

    }

    protected override void TryInstantiateLeagueSystem()
    {
        if(league1 != null && league2 != null && league3 != null)
        {
            leagueSystem = new EnglishLeagueSystem(GameManager.Instance.Calendar,
                                                     league1,
                                                     league2,
                                                     league3);
        }
    }
}
