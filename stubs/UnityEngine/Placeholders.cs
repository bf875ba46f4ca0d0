// Stand-in for Unity's API: what Unity reads from scenes, prefabs and assets, used only so the game's code runs
// outside the engine. The game ships none of them, so null serialized references get blank placeholders here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// After a scene builder has run, each null serialized field (public or [SerializeField]) of the game's classes
	/// in what it built gets a placeholder: a component type a child GameObject named after the field holding that
	/// component (filled the same way, but for a type already being filled further up: no endless chain; an AudioSource
	/// holds a blank clip, an Image a blank sprite); a GameObject a blank prefab (not active in the scene, its copies are); a
	/// ScriptableObject one instance per type, its values read from Assets/Data/&lt;TypeName&gt;.json where that file
	/// exists (a component its values from Assets/Data/&lt;TypeName&gt;.json too, where that file exists); Sprite,
	/// Texture2D, AudioClip, Material, fonts and clips blank objects. Null strings become "", null
	/// lists and arrays of what Unity serializes empty (others, such as an array of dictionaries, stay null), null
	/// [Serializable] classes new, as Unity reads them. On a placeholder or a copy of one, GetComponent&lt;T&gt;() (and
	/// GetComponentInChildren&lt;T&gt;() when none is found) adds the T (but for a game class that the game's code adds
	/// itself, such as the pool's marker, and on a "complete" data prefab any game class it does not list), and
	/// transform.Find(name) adds a blank child.
	/// Two readings of what the scene holds: a reference to a scene object that the game's own methods assign (not
	/// counting constructors, property setters, OnValidate and Reset) is one the scene leaves empty, since the code
	/// fills it, and so is one that they never read or that the data file gives as null; but a reference to a game
	/// component that the object or one of its parents already holds points at that component (a prefab's or
	/// scene's reference to its own part, such as a cell's to its scroll view).
	/// </summary>
	internal static class Placeholders
	{
		static readonly Dictionary<Type, ScriptableObject> assets = new Dictionary<Type, ScriptableObject>();
		static readonly HashSet<Type> filling = new HashSet<Type>();
		static readonly Dictionary<Type, HashSet<string>> nullInData = new Dictionary<Type, HashSet<string>>();
		static readonly Dictionary<Module, CodeUse> codeUse = new Dictionary<Module, CodeUse>();
		static Dictionary<short, OpCode> opCodes;

		internal static void FillScene(List<GameObject> built)
		{
			foreach (GameObject go in built)
				foreach (Component c in go.components.ToArray()) Fill(c);
		}

		internal static T AddFor<T>(GameObject go)
		{
			Type t = Concrete(typeof(T));
			if (!typeof(Component).IsAssignableFrom(typeof(T)) || t == null) return default;
			if (typeof(T).Assembly != typeof(Object).Assembly && (go.complete || Use(typeof(T).Module).Added.Contains(typeof(T)))) return default;
			return (T)(object)go.AddComponent(t);
		}

		/// <summary>Values from Assets/Data, then those of a prefab given in the data (values), then placeholders.</summary>
		internal static void Fill(Component c, Action values = null)
		{
			if (c is Transform || filling.Contains(c.GetType())) return;
			filling.Add(c.GetType());
			try
			{
				Read(c.GetType(), c);
				values?.Invoke();
				FillFields(c, c.gameObject, 0);
			}
			finally
			{
				filling.Remove(c.GetType());
			}
		}

		static void FillFields(object target, GameObject owner, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in SerializedFields.Fields(target.GetType()))
			{
				object value = f.GetValue(target);
				Type t = f.FieldType;
				if (value != null) 
				{
					if (SerializedFields.IsDataClass(t) && !(value is Object)) FillFields(value, owner, depth + 1);
					if (SerializedFields.IsDataClass(t) && t.IsValueType) f.SetValue(target, value);
					continue;
				}
				if (typeof(Object).IsAssignableFrom(t))
				{
					if (NullInData(target.GetType()).Contains(f.Name)) continue;
					value = Held(t, owner, target);
					if (value == null && !UsedByCode(f)) continue;
					value = value ?? Make(t, f.Name.Replace("<", "").Replace(">k__BackingField", ""), owner, target);
				}
				else if (t == typeof(string)) value = "";
				else if (t.IsArray && SerializedFields.IsElement(t.GetElementType())) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && SerializedFields.IsElement(t.GetGenericArguments()[0])) value = Activator.CreateInstance(t);
				else if (SerializedFields.IsDataClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					value = Activator.CreateInstance(t, true);
					FillFields(value, owner, depth + 1);
				}
				if (value != null) f.SetValue(target, value);
			}
		}

		static Object Make(Type t, string fieldName, GameObject owner, object target)
		{
			if (t == typeof(GameObject)) return new GameObject(fieldName) { placeholder = true, asset = true };
			if (typeof(Component).IsAssignableFrom(t))
			{
				if ((t = Concrete(t)) == null) return null;
				var go = new GameObject(fieldName) { placeholder = true, asset = owner == null };
				if (owner != null) go.transform.SetParent(owner.transform, false);
				if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
				Component c = go.AddComponent(t);
				if (c is AudioSource source) source.clip = new AudioClip { name = fieldName };
				if (c is UI.Image image) image.sprite = new Sprite { name = fieldName };
				if (Engine.IsSuspended) Fill(c);
				return c;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(t)) return Asset(t);
			if (t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			var blank = (Object)Activator.CreateInstance(t, true);
			blank.name = fieldName;
			return blank;
		}

		/// <summary>The class that a scene or prefab holds for a field of that type: an abstract stand-in class (TMP_Text)
		/// its one concrete subclass (TextMeshProUGUI); null for other abstract classes.</summary>
		static Type Concrete(Type t)
		{
			if (!t.IsAbstract) return t;
			Type[] concrete = t.Assembly == typeof(Object).Assembly ? t.Assembly.GetTypes().Where(s => !s.IsAbstract && t.IsAssignableFrom(s)).ToArray() : new Type[0];
			return concrete.Length == 1 ? concrete[0] : null;
		}

		/// <summary>The game component of that type that the object or one of its parents holds (not the target itself).</summary>
		static Component Held(Type t, GameObject owner, object target)
		{
			if (!typeof(Component).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly) return null;
			for (Transform p = owner?.transform; p != null; p = p.parentTransform)
				foreach (Component held in p.gameObject.components)
					if (t.IsInstanceOfType(held) && held != target && !held.destroyed) return held;
			return null;
		}

		/// <summary>Whether the scene holds a reference there: the game's methods (constructors too) read the field (ldfld) and, but for an
		/// asset (a ScriptableObject, set in the inspector even where some code sets it too), do not store into it
		/// (stfld), constructors, property setters, OnValidate and Reset aside.</summary>
		static bool UsedByCode(FieldInfo field)
		{
			CodeUse use = Use(field.Module);
			return use.Read.Contains(field.MetadataToken)
				&& (typeof(ScriptableObject).IsAssignableFrom(field.FieldType) || !use.Stored.Contains(field.MetadataToken));
		}

		/// <summary>What the methods of a module do with fields and components: the fields they read and those they store
		/// into (tokens), and the component classes they add themselves (AddComponent&lt;T&gt;), which prefabs do not hold.</summary>
		class CodeUse
		{
			internal readonly HashSet<int> Read = new HashSet<int>(), Stored = new HashSet<int>();
			internal readonly HashSet<Type> Added = new HashSet<Type>();
		}

		static CodeUse Use(Module module)
		{
			if (codeUse.TryGetValue(module, out CodeUse use)) return use;
			codeUse[module] = use = new CodeUse();
			opCodes = opCodes ?? typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
			Type[] types;
			try { types = module.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
			foreach (Type type in types)
				foreach (MethodBase m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Concat<MethodBase>(type.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
				{
					bool skip = m.IsConstructor || m.Name == "OnValidate" || m.Name == "Reset" || m.Name.StartsWith("set_");
					byte[] il = m.GetMethodBody()?.GetILAsByteArray();
					for (int i = 0; il != null && i < il.Length;)
					{
						OpCode op = il[i] == 0xFE ? opCodes[(short)(0xFE00 | il[i + 1])] : opCodes[il[i]];
						i += op.Size;
						try
						{
							if (op == OpCodes.Ldfld || op == OpCodes.Ldflda || op == OpCodes.Stfld && !skip)
							{
								FieldInfo f = module.ResolveField(BitConverter.ToInt32(il, i), type.GetGenericArguments(), m.IsGenericMethod ? m.GetGenericArguments() : Type.EmptyTypes);
								if (f.Module == module) (op == OpCodes.Stfld ? use.Stored : use.Read).Add(f.MetadataToken);
							}
							else if ((op == OpCodes.Call || op == OpCodes.Callvirt) && il[i + 3] == 0x2B)
							{
								MethodBase called = module.ResolveMethod(BitConverter.ToInt32(il, i), type.GetGenericArguments(), m.IsGenericMethod ? m.GetGenericArguments() : Type.EmptyTypes);
								if (called.Name == "AddComponent" && called.DeclaringType == typeof(GameObject) && !called.GetGenericArguments()[0].IsGenericParameter)
									use.Added.Add(called.GetGenericArguments()[0]);
							}
						}
						catch (ArgumentException) { }
						switch (op.OperandType)
						{
							case OperandType.InlineNone: break;
							case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: i += 1; break;
							case OperandType.InlineVar: i += 2; break;
							case OperandType.InlineI8: case OperandType.InlineR: i += 8; break;
							case OperandType.InlineSwitch: i += 4 + 4 * BitConverter.ToInt32(il, i); break;
							default: i += 4; break;
						}
					}
				}
			return use;
		}

		/// <summary>The fields that Assets/Data/&lt;TypeName&gt;.json gives as null: the scene leaves them empty.</summary>
		static HashSet<string> NullInData(Type t)
		{
			if (nullInData.TryGetValue(t, out HashSet<string> names)) return names;
			string file = Path.Combine(Application.dataPath, "Data", t.Name + ".json");
			names = new HashSet<string>();
			if (File.Exists(file))
				try
				{
					foreach (JProperty p in JObject.Parse(File.ReadAllText(file)).Properties())
						if (p.Value.Type == JTokenType.Null) names.Add(p.Name);
				}
				catch (JsonException) { }
			return nullInData[t] = names;
		}

		/// <summary>Values of a scene object or asset from Assets/Data/&lt;TypeName&gt;.json, where that file exists.</summary>
		static void Read(Type t, Object target)
		{
			string file = Path.Combine(Application.dataPath, "Data", t.Name + ".json");
			if (!File.Exists(file)) return;
			try
			{
				SerializedFields.Populate(File.ReadAllText(file), target, (target as Component)?.gameObject);
			}
			catch (Exception e)
			{
				Debug.LogError("Assets/Data/" + t.Name + ".json: " + e.Message);
			}
		}

		/// <summary>The one instance of a ScriptableObject type, with the values of Assets/Data/&lt;TypeName&gt;.json.</summary>
		internal static ScriptableObject Asset(Type t)
		{
			if (t.IsAbstract) return null;
			if (assets.TryGetValue(t, out ScriptableObject so)) return so;
			so = (ScriptableObject)Activator.CreateInstance(t, true);
			so.name = t.Name;
			assets[t] = so;
			Read(t, so);
			if (!filling.Contains(t))
			{
				filling.Add(t);
				try { FillFields(so, null, 0); }
				finally { filling.Remove(t); }
			}
			Engine.SendMessage(so, "Awake");
			Engine.SendMessage(so, "OnEnable");
			return so;
		}
	}

	/// <summary>Which fields Unity serializes, and reading them from JSON.</summary>
	internal static class SerializedFields
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Public or [SerializeField] instance fields declared by the game's classes (not by the stand-ins).</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != stubs && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return cache[type] = list.ToArray();
		}

		/// <summary>A plain [Serializable] class or struct (of the game, or AnimationCurve ...), which Unity serializes field by field.</summary>
		internal static bool IsDataClass(Type t) => (t.IsClass || t.IsValueType && !t.IsPrimitive && !t.IsEnum) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && t != typeof(string)
			&& !(t.Namespace ?? "").StartsWith("System");

		/// <summary>An element type that Unity serializes in an array or list: a primitive, enum or string, an Object, a
		/// data class, or a struct of the engine's (Vector3, Color ...); not a dictionary, a nested array or list, an interface.</summary>
		internal static bool IsElement(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsDataClass(t)
			|| t.IsValueType && t.Assembly == stubs;

		internal static void Populate(string json, object target, GameObject owner = null)
		{
			JsonSerializerSettings settings = Settings();
			if (owner != null) settings.Converters.Insert(0, new ChildConverter(owner));
			JsonConvert.PopulateObject(json, target, settings);
		}

		/// <summary>A prefab asset read from its JSON (as a GameObject given in the data).</summary>
		internal static GameObject Prefab(string json) => PrefabConverter.Prefab(JObject.Parse(json), null, JsonSerializer.Create(Settings()));

		static JsonSerializerSettings Settings()
		{
			return new JsonSerializerSettings
			{
				ContractResolver = new FieldResolver(),
				ObjectCreationHandling = ObjectCreationHandling.Replace,
				ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
				Converters = { new PrefabConverter() },
				TypeNameHandling = TypeNameHandling.Auto,
				SerializationBinder = new ClassNames(),
			};
		}

		/// <summary>An object given with "$type": "ClassName" is of that class of the game's (an asset of a subclass in
		/// a list of the base class, as Unity's asset knows its class).</summary>
		class ClassNames : ISerializationBinder
		{
			public Type BindToType(string assemblyName, string typeName) =>
				AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null)
				?? throw new JsonSerializationException("no class " + typeName);

			public void BindToName(Type serializedType, out string assemblyName, out string typeName) =>
				throw new NotSupportedException();
		}

		/// <summary>A GameObject given in the data is a prefab: its "name", "active" (false: saved inactive), "localPosition", "components" (class name:
		/// values) and "children" (the same again; made first, in their order, so that the children the components' own
		/// placeholders add come after them). It is a placeholder, so GetComponent adds what it lacks; with
		/// "complete": true, no game class beyond those listed (a check for one finds none, as in Unity).</summary>
		class PrefabConverter : JsonConverter
		{
			public override bool CanConvert(Type t) => t == typeof(GameObject);

			public override bool CanWrite => false;

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

			public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer) =>
				reader.TokenType == JsonToken.Null ? null : Prefab(JObject.Load(reader), null, serializer);

			internal static GameObject Prefab(JObject o, Transform parent, JsonSerializer serializer)
			{
				var go = new GameObject((string)o["name"] ?? "") { placeholder = true, asset = parent == null, complete = (bool?)o["complete"] ?? false,
					activeSelfValue = (bool?)o["active"] ?? true };
				if (parent != null) go.transform.SetParent(parent, false);
				if (o["localPosition"] is JObject p) go.transform.localPosition = new Vector3((float?)p["x"] ?? 0f, (float?)p["y"] ?? 0f, (float?)p["z"] ?? 0f);
				foreach (JObject child in (o["children"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>()) Prefab(child, go.transform, serializer);
				foreach (JProperty c in (o["components"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
				{
					Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(c.Name)).FirstOrDefault(x => x != null)
						?? throw new JsonSerializationException("no component class " + c.Name);
					Engine.Suspend();
					Component component;
					try { component = go.AddComponent(type); }
					finally { Engine.Resume(); }
					Placeholders.Fill(component, () =>
					{
						using (JsonReader values = c.Value.CreateReader()) serializer.Populate(values, component);
					});
				}
				return go;
			}
		}

		/// <summary>A GameObject or component given by name or path ("a/b") in a scene object's data is the object's
		/// child there (holding that component; "." is the object itself): the prefab's own part, found, else made blank. A GameObject given as
		/// an object is a prefab (PrefabConverter); a component given as an object is the object's child of that form
		/// (its "name", "components" ...), for a part holding more than the field's class; made inside an active object, it
		/// wakes (Awake, OnEnable), as an object made inside an active one does in Unity.</summary>
		class ChildConverter : JsonConverter
		{
			readonly GameObject owner;

			internal ChildConverter(GameObject owner) { this.owner = owner; }

			public override bool CanConvert(Type t) => typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject);

			public override bool CanWrite => false;

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

			public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
			{
				if (reader.TokenType != JsonToken.String)
				{
					JToken token = JToken.Load(reader);
					if (token.Type == JTokenType.Null) return null;
					if (!(token is JObject o)) return existing;
					if (t == typeof(GameObject)) return PrefabConverter.Prefab(o, null, serializer);
					GameObject part = PrefabConverter.Prefab(o, owner.transform, serializer);
					if (!Engine.IsSuspended && part.activeInHierarchy) Engine.ActivateTree(part, true);
					return part.GetComponent(t);
				}
				Transform child = owner.transform;
				foreach (string name in ((string)reader.Value).Split('/'))
				{
					if (name == ".") continue;
					Transform next = child.children.Find(c => c.name == name);
					if (next == null)
					{
						next = new GameObject(name) { placeholder = true }.transform;
						next.SetParent(child, false);
					}
					child = next;
				}
				if (t == typeof(GameObject)) return child.gameObject;
				Component c = child.gameObject.GetComponent(t);
				if (c != null) return c;
				c = child.gameObject.AddComponent(t);
				if (Engine.IsSuspended) Placeholders.Fill(c);
				return c;
			}
		}

		/// <summary>Reads the fields Unity would serialize (private [SerializeField] ones too), by their names, and
		/// calls OnAfterDeserialize on what it read, as Unity does. A field holding a ScriptableObject reads an
		/// object as an asset of its own (its "name" and values), for assets that a type has several of.</summary>
		class FieldResolver : DefaultContractResolver
		{
			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
					contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
				return contract;
			}

			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				if (!typeof(Object).IsAssignableFrom(type) && !IsDataClass(type)) return base.CreateProperties(type, memberSerialization);
				var props = new List<JsonProperty>();
				if (typeof(ScriptableObject).IsAssignableFrom(type))
					props.Add(CreateProperty(typeof(Object).GetProperty("name"), memberSerialization));
				foreach (FieldInfo f in Fields(type).Concat(StubFields(type)))
				{
					if (typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(ScriptableObject).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject)
						&& !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
					JsonProperty p = CreateProperty(f, memberSerialization);
					p.PropertyName = f.Name.Replace("<", "").Replace(">k__BackingField", "");
					p.Readable = p.Writable = true;
					p.Ignored = false;
					props.Add(p);
				}
				return props;
			}

			/// <summary>The stand-ins' own serialized strings and numbers (a text's m_text, a renderer's material names, a slider's
			/// m_MinValue and m_MaxValue) and references to components (a toggle's m_Group): a prefab in the data may give them.</summary>
			static IEnumerable<FieldInfo> StubFields(Type type)
			{
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					if (t.Assembly == typeof(Object).Assembly)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if ((f.FieldType == typeof(string) || f.FieldType == typeof(string[]) || f.FieldType == typeof(float) || typeof(Component).IsAssignableFrom(f.FieldType))
								&& f.IsDefined(typeof(SerializeField), true)) yield return f;
			}
		}
	}
}
