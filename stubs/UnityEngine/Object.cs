// Stand-in for Unity's API (UnityEngine.Object), used only so the game's code runs outside the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two flags exist here, unlike Unity's HideFlags, which also has HideInInspector,
	/// DontSave and more.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1 }

	/// <summary>
	/// Base of everything the engine owns. A destroyed object equals null and converts to false, as in Unity.
	/// </summary>
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		string objectName;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
			set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => id;

		public override int GetHashCode() => id;

		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => !IsNull(exists);

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

		/// <summary>Copies the object; a GameObject or component copies its whole tree, references inside it point at the copies.</summary>
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return (T)Cloner.Clone(original, parent, false, Tuple.Create(position, rotation));
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

		/// <summary>
		/// allowDestroyingAssets is ignored: every object that is not null goes on to
		/// Engine.DestroyNow, while Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			go.transform.Root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() => FindObjectOfType<T>(false);

		public static T FindObjectOfType<T>(bool includeInactive)
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go.asset || !(includeInactive || go.activeInHierarchy)) continue;
				foreach (Component c in go.components)
					if (c is T t && !c.destroyed) return t;
			}
			return default;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class UnassignedReferenceException : Exception
	{
		public UnassignedReferenceException(string message) : base(message) { }
	}
}
