// Stand-in for Unity's API (Component, Behaviour, MonoBehaviour, ScriptableObject), used only so the game's code
// runs outside the engine.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, enableSent, started;

		public GameObject gameObject => owner;

		public Transform transform => owner?.transform;

		public T GetComponent<T>() => owner.GetComponent<T>();

		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

		public T GetComponentInParent<T>(bool includeInactive) => owner.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => enabledValue && owner != null && owner.activeInHierarchy;
	}

	/// <summary>
	/// Base of the game's scripts. The engine calls their Awake, OnEnable, Start, Update ... by name (see Engine).
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine up to its first yield now, then once per frame as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner == null || !owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMessage(GetType(), methodName);
			if (m == null || !(m.Invoke(this, null) is IEnumerator routine))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopAllCoroutines() => Engine.StopCoroutines(this);

		/// <summary>Calls the method of that name after the given seconds.</summary>
		public void Invoke(string methodName, float time) => Engine.InvokeLater(this, methodName, time);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Engine.SendMessage(so, "Awake");
			Engine.SendMessage(so, "OnEnable");
			return so;
		}
	}
}
