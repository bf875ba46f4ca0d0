using System;

/// <summary>
/// Provides basic information for the heirarchical state machine implemented in
/// this workspace.
/// </summary>
public interface IStateMachineOwner<T>
{
    T Value { get; }

    Type Type ();

    /// <summary>
    /// Settable, so an owner's machine can be swapped after construction.
    /// </summary>
    StateMachines.StateMachine<T> stateMachine { get; set; }
}
