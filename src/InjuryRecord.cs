/// <summary>
/// A match engine action that also records which half it happened in.
/// </summary>
public class InjuryRecord : ME_Action
{
    public Enums.MatchEngine.MatchHalf Half { get; set; }

    public InjuryRecord(int actionSlot, Enums.MatchEngine.MatchHalf half, MatchClubCache team)
    {
        ActionSlot = actionSlot;
        Half = half;
        Team = team;
    }
}
