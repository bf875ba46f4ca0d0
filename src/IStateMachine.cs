/*
 * Untyped state machine contract and a typed one that hides Value.
 */
using System;

public interface IStateMachine
{
	object Value { get; }
}
public interface IStateMachine<T>
	:IStateMachine
{
	T Value { get; }
	Type Type ();
	SMID GetID ();
}
