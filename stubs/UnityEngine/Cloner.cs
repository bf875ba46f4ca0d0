// Stand-in for Unity's API: Object.Instantiate's copy, used only so the game's code runs outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject tree as Unity does: each component is made new (its constructor and field initialisers run),
	/// then gets the serialized fields of the original (for the stand-ins' own classes: all their state); references to
	/// objects inside the copied tree point at the copies, others stay, also inside [Serializable] structs. Runtime listeners (delegates) are not copied.
	/// An ISerializationCallbackReceiver hears OnBeforeSerialize before it is copied, its copy OnAfterDeserialize.
	/// </summary>
	internal static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Assembly stubs = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> place)
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)CopyObject(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject)
				{
					Engine.SendMessage(copy, "Awake");
					Engine.SendMessage(copy, "OnEnable");
				}
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Tuple<Component, Component>>();
			Engine.Suspend();
			GameObject root;
			try
			{
				root = CopyTree(srcRoot, map, pairs);
				foreach (var p in pairs) CopyFields(p.Item1, p.Item2, map, 0);
				root.name = srcRoot.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
				if (worldPositionStays && parent != null)
				{
					root.transform.position = srcRoot.transform.position;
					root.transform.rotation = srcRoot.transform.rotation;
				}
				if (place != null) root.transform.SetPositionAndRotation(place.Item1, place.Item2);
			}
			finally
			{
				Engine.Resume();
			}
			// The copy's Awake and OnEnable run here, after the whole tree has its fields and its
			// place and before the copy is returned, as in Unity; while the engine is suspended
			// they are not sent here.
			if (!Engine.IsSuspended && root.activeInHierarchy) Engine.ActivateTree(root, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Tuple<Component, Component>> pairs)
		{
			var go = new GameObject(src.name) { placeholder = src.placeholder, complete = src.complete, layer = src.layer };
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			map[src.transform] = go.transform;
			var from = (RectTransform)src.transform;
			var to = (RectTransform)go.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.anchorMin = from.anchorMin;
			to.anchorMax = from.anchorMax;
			to.pivot = from.pivot;
			to.sizeDelta = from.sizeDelta;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component d = go.AddComponent(c.GetType());
				map[c] = d;
				pairs.Add(Tuple.Create(c, d));
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				GameObject cc = CopyTree(child.gameObject, map, pairs);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		/// <summary>Copies the fields Unity would copy from src into dst.</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			(src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool own = t.Assembly == stubs;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!own && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
					if (f.IsInitOnly && !own) continue;
					object v = CopyValue(f.GetValue(src), map, depth);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
			(dst as ISerializationCallbackReceiver)?.OnAfterDeserialize();
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string) return v;
			if (v.GetType().IsValueType)
			{
				Type s = v.GetType();
				if (s.IsPrimitive || s.IsEnum || s.Assembly == stubs || !s.IsDefined(typeof(SerializableAttribute), false) || depth > 10) return v;
				object copied = RuntimeHelpers.GetObjectValue(v);
				CopyFields(v, copied, map, depth + 1);
				return copied;
			}
			if (v is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			if (v is Delegate || depth > 10) return Skip;
			if (map.TryGetValue(v, out object done)) return done;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), map, depth + 1);
					if (e != Skip) na.SetValue(e, i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return Skip;
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v)
				{
					object c = CopyValue(e, map, depth + 1);
					if (c != Skip) nl.Add(c);
				}
				return nl;
			}
			if (t.Assembly != stubs && !SerializedFields.IsDataClass(t)) return Skip;
			return CopyObject(v, map, depth);
		}

		/// <summary>A new instance of the value's class with its fields copied.</summary>
		static object CopyObject(object v, Dictionary<object, object> map, int depth)
		{
			Type t = v.GetType();
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
