/*
 * Base for states of an owner of type T: enter and exit are required, and the update hook is
 * optional.
 */
namespace StateMachines
{
	public abstract class State<T>
	{
		public virtual StateIDs ID { get; set; } = StateIDs.None;
		public virtual void UpdateState(T _owner) {}
		public abstract void EnterState(T _owner);
		public abstract void ExitState(T _owner);
	}
}
