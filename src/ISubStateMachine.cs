/*
 * Untyped sub-machine contract; the typed one adds its parent StateMachine.
 */
using System;

public interface ISubStateMachine
{
	object Value{ get;}
}
public interface ISubStateMachine<T1> : ISubStateMachine
{
	T1 Value{ get;}
	Type Type ();
	StateMachines.StateMachine<T1> Parent{get; set;}
}
