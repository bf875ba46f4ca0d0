/*
 * Untyped state contract plus a typed one whose members hide the untyped ones.
 */
using System;

public interface IState
{
	object Value { get; }
	object _Owner { get; }
	StateIDs GetID ();
}
public interface IState<T>
	:IState
{
	T Value { get; }
	Type Type ();
	T _Owner { get;}
	IStateMachine<T> GetStateMachine ();
}
