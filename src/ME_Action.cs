/// <summary>
/// Base for match engine actions: the action slot and owning team.
/// </summary>
public class ME_Action
{
    public int ActionSlot { get; set; }

    public MatchClubCache Team { get; set; }
}
