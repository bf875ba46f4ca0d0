/// <summary>
/// Cup view that adds nothing of its own, so InitiateCup keeps the base's empty behaviour.
/// </summary>
public class CupViewInterNat : CupView
{
}
