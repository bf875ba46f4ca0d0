// Stand-in for Unity's API: the engine's own part (player loop, scenes, destruction), used only so the game's code
// runs outside the engine.
//
// The host's entry (all of it is here):
//   Engine.RegisterScene(int index, string name, Action builder)  the builder of one build index; it creates the
//       scene's root objects and components with plain `new GameObject(...)` / AddComponent / field assignments.
//   Engine.Start(Assembly game, int firstScene = 0)  runs the game's [RuntimeInitializeOnLoadMethod] methods
//       (BeforeSceneLoad ones first), loads firstScene, then runs the AfterSceneLoad ones.
//   Engine.RunFrames(int n)  runs n frames; each frame advances Time by Engine.FrameSeconds.
//   Engine.Prefab(string name, params Type[] components)  a prefab that a scene refers to, holding the components
//       that the game's code expects on it (blank otherwise: a placeholder); the builder puts it into a field.
//   Engine.RootObjects()  the top objects of the loaded scenes (for printing the tree).
//   Engine.QuitRequested  true once Application.Quit was called (OnApplicationQuit has run).
// Loading a scene destroys what is not DontDestroyOnLoad, runs its builder, gives each null serialized reference of
// what it built a placeholder (see Placeholders), then calls Awake and OnEnable on it; sceneLoaded fires after that.
// A frame: scene operations, Start (for new behaviours), FixedUpdate, Update, Invoke calls and coroutines, the legacy
// Animations' clips (their time and events), LateUpdate,
// WaitForEndOfFrame coroutines, then the objects destroyed in the frame go. A frame in which a coroutine waits on
// WaitUntil/WaitWhile lasts FrameSeconds in real time (another thread may be what it waits for); others run at once. Messages are found by name on the
// game's classes, private or not, and an exception in one is logged like Unity does, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The step of Time per frame (seconds).</summary>
		public static float FrameSeconds = 0.05f;

		public static bool QuitRequested { get; internal set; }

		internal static int frameCount;
		internal static float time, levelLoadTime;
		static int suspended;
		static bool inEndOfFrame;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();
		internal static readonly Dictionary<int, Tuple<string, Action>> scenes = new Dictionary<int, Tuple<string, Action>>();
		internal static readonly List<int> loadedScenes = new List<int>();
		internal static int activeScene = -1, buildingScene = -1;
		static List<GameObject> built;
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		public static void RegisterScene(int index, string name, Action builder) => scenes[index] = Tuple.Create(name, builder);

		public static void Start(Assembly game, int firstScene = 0)
		{
			var methods = game.GetTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Select(m => Tuple.Create(m, m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
				.Where(p => p.Item2 != null).ToList();
			foreach (var p in methods.Where(p => p.Item2.loadType != RuntimeInitializeLoadType.AfterSceneLoad)) Call(p.Item1, null);
			SceneManager.LoadScene(firstScene);
			foreach (var p in methods.Where(p => p.Item2.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) Call(p.Item1, null);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>A prefab holding these components, blank otherwise (a placeholder); its fields are filled with the scene's.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name) { placeholder = true, asset = true };
			foreach (Type type in components) go.AddComponent(type);
			return go;
		}

		/// <summary>The objects at the top of the loaded scenes (DontDestroyOnLoad ones included, prefabs not), in the order they were made.</summary>
		public static GameObject[] RootObjects() => AllObjects().Where(go => go.transform.parentTransform == null && !go.asset).ToArray();

		static void Frame()
		{
			frameCount++;
			time += FrameSeconds;
			RunSceneOps();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					SendMessage(b, "Start");
				}
			ForEachStarted("FixedUpdate");
			ForEachStarted("Update");
			foreach (var inv in invokes.ToArray())
				if (time >= inv.Item3 - 0.0001f)
				{
					invokes.Remove(inv);
					if (!inv.Item1.destroyed) SendMessage(inv.Item1, inv.Item2);
				}
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && !(co.waitingFor is WaitForEndOfFrame) && Ready(co)) Step(co);
			Animation.Advance(FrameSeconds);
			ForEachStarted("LateUpdate");
			inEndOfFrame = true;
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.waitingFor is WaitForEndOfFrame && co.yieldFrame < frameCount + 1) Step(co);
			inEndOfFrame = false;
			coroutines.RemoveAll(c => c.done);
			// A coroutine still waiting on a condition may wait for another thread (a job runner): that frame also
			// takes its time in real time, as frames do in Unity.
			if (coroutines.Exists(c => c.waitingFor is WaitUntil || c.waitingFor is WaitWhile))
				System.Threading.Thread.Sleep((int)(FrameSeconds * 1000));
			DestroyPending();
		}

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			// The destroyed objects leave the lists in one pass (every reader passes over a destroyed one meanwhile):
			// removing each one by one searched the whole list for it, so a frame that destroyed many objects of a big
			// scene took minutes (a test's host hung in it for over 15 minutes).
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void ForEachStarted(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) SendMessage(b, message);
		}

		// ---- objects and messages

		internal static void Register(GameObject go)
		{
			go.sceneIndex = buildingScene >= 0 ? buildingScene : activeScene;
			objects.Add(go);
			built?.Add(go);
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) yield return go;
		}

		internal static bool IsSuspended => suspended > 0;

		internal static void Suspend() => suspended++;

		internal static void Resume() => suspended--;

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			if (suspended > 0) return;
			if (c.gameObject.placeholder) Placeholders.Fill(c);
			if (c.gameObject.activeInHierarchy) Activate(c);
		}

		/// <summary>Awake once, then OnEnable if enabled, as when an object becomes active.</summary>
		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				SendMessage(b, "Awake");
			}
			if (b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableSent = true;
				SendMessage(b, "OnEnable");
			}
		}

		static void Deactivate(Component c, bool stopCoroutines)
		{
			if (!(c is MonoBehaviour b)) return;
			if (b.enableSent)
			{
				b.enableSent = false;
				SendMessage(b, "OnDisable");
			}
			if (stopCoroutines) StopCoroutines(b);
		}

		/// <summary>Activates (or deactivates) the tree under go that follows it in the hierarchy.</summary>
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (suspended > 0) return;
			ActivateTree(go, active);
		}

		internal static void ActivateTree(GameObject go, bool active)
		{
			if (go.destroyed || go.gameObject.activeInHierarchy != active) return;
			foreach (Component c in go.components.ToArray())
				if (active) Activate(c);
				else Deactivate(c, true);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivateTree(child.gameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (suspended > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Activate(b);
			else Deactivate(b, false);
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + "|" + name;
			if (messages.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethod);
				if (found != null) break;
			}
			return messages[key] = found;
		}

		/// <summary>Calls the message method of that name if the object's class has one; an IEnumerator Start runs as a coroutine.</summary>
		internal static void SendMessage(Object target, string name)
		{
			MethodInfo m = FindMessage(target.GetType(), name);
			if (m == null) return;
			object result = Call(m, target);
			if (result is IEnumerator routine && name == "Start" && target is MonoBehaviour b && b.gameObject.activeInHierarchy)
				StartCoroutine(b, routine);
		}

		static object Call(MethodInfo m, object target)
		{
			try
			{
				return m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner) co.done = true;
		}

		internal static void InvokeLater(MonoBehaviour owner, string method, float delay) => invokes.Add(Tuple.Create(owner, method, time + delay));

		static bool Ready(Coroutine co)
		{
			switch (co.waitingFor)
			{
				case WaitForSeconds _: return time >= co.resumeTime - 0.0001f && frameCount > co.yieldFrame;
				case CustomYieldInstruction wait: return frameCount > co.yieldFrame && !wait.keepWaiting;
				case Coroutine other: return other.done && frameCount > co.yieldFrame;
				case AsyncOperation op: return op.isDone;
				default: return frameCount > co.yieldFrame;
			}
		}

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		static void Step(Coroutine co)
		{
			co.waitingFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					break;
				}
				if (co.done) break;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitingFor = y;
				co.yieldFrame = inEndOfFrame ? frameCount + 1 : frameCount;
				if (y is WaitForSeconds w) co.resumeTime = time + w.seconds;
				if (y is Coroutine other && !other.done) other.waiters.Add(co);
				return;
			}
			foreach (Coroutine waiter in co.waiters)
				if (!waiter.done && waiter.waitingFor == co)
				{
					waiter.yieldFrame = -1;
					Step(waiter);
				}
		}

		// ---- destruction

		internal static void DestroyLater(Object obj)
		{
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Deactivate(c, true);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed) SendMessage(c, "OnDestroy");
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				Deactivate(c, true);
				if (c.awoken) SendMessage(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else
			{
				if (obj is ScriptableObject)
				{
					SendMessage(obj, "OnDisable");
					SendMessage(obj, "OnDestroy");
				}
				obj.destroyed = true;
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) StopCoroutines(b);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
		}

		// ---- scenes

		internal static AsyncOperation QueueSceneOp(Action action)
		{
			var op = new AsyncOperation { action = action };
			sceneOps.Add(op);
			return op;
		}

		/// <summary>A load reaches progress 0.9 in the frame after it was asked for and is carried out once activation is allowed.</summary>
		static void RunSceneOps()
		{
			foreach (AsyncOperation op in sceneOps.ToArray())
			{
				if (op.progress < 0.9f)
				{
					op.progress = 0.9f;
					if (!op.allowSceneActivation) break;
				}
				if (!op.allowSceneActivation) break;
				sceneOps.Remove(op);
				op.action();
				op.progress = 1f;
				op.isDone = true;
			}
		}

		/// <summary>Unloads what is not kept, runs the builder, fills placeholders, then Awake and OnEnable.</summary>
		internal static void LoadScene(int index, LoadSceneMode mode)
		{
			if (!scenes.TryGetValue(index, out var scene))
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered.");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (int old in loadedScenes.ToArray()) UnloadScene(old);
			}
			Suspend();
			buildingScene = index;
			built = new List<GameObject>();
			try
			{
				scene.Item2?.Invoke();
				Placeholders.FillScene(built.ToList());
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			List<GameObject> made = built;
			built = null;
			buildingScene = -1;
			Resume();
			if (!loadedScenes.Contains(index)) loadedScenes.Add(index);
			if (mode == LoadSceneMode.Single || activeScene < 0)
			{
				activeScene = index;
				levelLoadTime = time;
			}
			foreach (GameObject go in made)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) Activate(c);
			// What the scene's Awake calls destroyed (a second singleton) is gone before sceneLoaded, as in Unity.
			DestroyPending();
			SceneManager.OnLoaded(new Scene(index), mode);
		}

		internal static void UnloadScene(int index)
		{
			if (!loadedScenes.Contains(index)) return;
			foreach (GameObject go in objects.ToArray())
				if (go.sceneIndex == index && !go.dontDestroy && !go.asset && go.transform.parentTransform == null && !go.destroyed)
					DestroyNow(go);
			loadedScenes.Remove(index);
			SceneManager.OnUnloaded(new Scene(index));
		}

		internal static void Quit()
		{
			if (QuitRequested) return;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) SendMessage(b, "OnApplicationQuit");
			QuitRequested = true;
		}
	}
}
