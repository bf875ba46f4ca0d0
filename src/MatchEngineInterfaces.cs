using System.Collections.Generic;

/// <summary>
/// Receives the action queue of the match engine.
/// </summary>
public interface IMatchEngineObserver
{
    void OnPushUpdate(Queue<ME_ActionModule> action);
}

/// <summary>
/// Pushes the action queue of the match engine to its listeners.
/// </summary>
public interface IMatchEngineSubject
{
    /// <summary>
    /// Settable, so the whole list can be replaced without going through RegisterAsListener or
    /// UnregisterAsListener.
    /// </summary>
    List<IMatchEngineObserver> Listeners { get; set; }
    void PushActionQueueToListeners();
    void RegisterAsListener(IMatchEngineObserver observer);
    void UnregisterAsListener(IMatchEngineObserver observer);
}
