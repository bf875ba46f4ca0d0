// Stand-in for Unity's API (UnityEngine.GameObject), used only so the game's code runs outside the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A node of the scene: a transform (always a RectTransform here, so that UI code finds one), components,
	/// an active flag. Components added while the object is active in the hierarchy get Awake and OnEnable at once;
	/// the components that a [RequireComponent] names are added first.
	/// </summary>
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		/// <summary>A prefab: never active in the hierarchy itself, its copies are.</summary>
		internal bool asset;
		/// <summary>A placeholder (or a copy of one): GetComponent and transform.Find add what is asked for.</summary>
		internal bool placeholder;
		/// <summary>A prefab from the data whose game classes are all listed (or a copy of one): a placeholder that adds no
		/// other game class on GetComponent.</summary>
		internal bool complete;
		internal bool dontDestroy;
		internal int sceneIndex;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			ownTransform = new RectTransform();
			Attach(ownTransform);
			Engine.Register(this);
			if (components != null)
				foreach (Type type in components) AddComponent(type);
		}

		public Transform transform => ownTransform;

		public GameObject gameObject => this;

		public int layer { get; set; }

		public bool activeSelf => activeSelfValue;

		/// <summary>Active up to the root of its tree: what a search of a prefab's children sees (Unity finds the active
		/// children of a prefab asset, which is itself never active in the hierarchy); in a scene the same as activeInHierarchy.</summary>
		internal bool activeInTree
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfValue || t.gameObject.asset) return false;
				return true;
			}
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue || destroyed) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive) Engine.ActiveChanged(this, isActive);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType)) return ownTransform;
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type type in required.types)
					if (GetComponent(type) == null && !type.IsAbstract) AddComponent(type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return placeholder ? Placeholders.AddFor<T>(this) : default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		/// <summary>The component whose class or one of its base classes has the given name.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type && !c.destroyed) return c;
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(ownTransform, includeInactive, found, true);
			if (found.Count > 0) return found[0];
			return placeholder ? Placeholders.AddFor<T>(this) : default;
		}

		/// <summary>The first component of that type here or in the active children; on a placeholder one is added when none is found.</summary>
		public Component GetComponentInChildren(Type type)
		{
			var found = new List<Component>();
			Collect(ownTransform, false, found, false);
			Component c = found.Find(type.IsInstanceOfType);
			return c == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& !(complete && type.Assembly != typeof(Object).Assembly) ? AddComponent(type) : c;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(ownTransform, includeInactive, found, false);
			return found.ToArray();
		}

		/// <summary>As in Unity, the object it is called on is searched even when inactive; its children only when active (or includeInactive).</summary>
		static bool Collect<T>(Transform t, bool includeInactive, List<T> found, bool first, bool self = true)
		{
			if (!includeInactive && !self && !t.gameObject.activeInTree) return false;
			foreach (Component c in t.gameObject.components)
				if (c is T x && !c.destroyed)
				{
					found.Add(x);
					if (first) return true;
				}
			foreach (Transform child in t.children)
				if (Collect(child, includeInactive, found, first, false) && first) return true;
			return false;
		}

		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = ownTransform; t != null; t = t.parentTransform)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components)
					if (c is T x && !c.destroyed) return x;
			}
			return default;
		}

		/// <summary>The first active object of that name, or of that path ("a/b/c"; a leading "/" starts at a root).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parentTransform;
					match = t != null && t.gameObject.name == parts[i];
				}
				if (match && name.StartsWith("/") && t.parentTransform != null) match = false;
				if (match) return go;
			}
			return null;
		}
	}
}
