/// <summary>
/// Marks a pop-up that Escape may close: GameManager despawns the active pop-up on Escape only if
/// it carries a component implementing this interface.
/// </summary>
public interface IPopupCloseByEscape
{
}
