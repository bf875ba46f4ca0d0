/// <summary>
/// A state that can be set up for the preseason view.
/// </summary>
public interface IPreseasonState
{
    /// <summary>
    /// Settable from outside, so callers can mark a state as set up and clear the mark again.
    /// </summary>
    bool IsStateSetupForPreseasonView { get; set; }
}
