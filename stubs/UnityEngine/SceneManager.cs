// Stand-in for Unity's API (UnityEngine.SceneManagement), used only so the game's code runs outside the engine.
// The scenes are the builders that the host registers (Engine.RegisterScene).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal Scene(int index) { buildIndex = index; }

		public int buildIndex { get; }

		public string name => Engine.scenes.TryGetValue(buildIndex, out var s) ? s.Item1 : null;
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static event Action<Scene> sceneUnloaded;

		/// <summary>An exception in a listener is logged, as Unity logs it, and the load goes on (the listeners after it are not called).</summary>
		internal static void OnLoaded(Scene scene, LoadSceneMode mode)
		{
			try { sceneLoaded?.Invoke(scene, mode); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void OnUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);

		public static Scene GetActiveScene() => new Scene(Engine.activeScene);

		public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex, LoadSceneMode.Single);

		public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(IndexOf(sceneName), mode);

		static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) => Engine.QueueSceneOp(() => Engine.LoadScene(index, mode));

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Engine.QueueSceneOp(() => Engine.UnloadScene(sceneBuildIndex));

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(IndexOf(sceneName));

		/// <summary>The build index of a scene. A name that the host has no builder for is an empty scene of its own (an
		/// art-only scene, such as the stadium's 3D environment, that holds nothing the code reads): it loads and unloads
		/// as Unity loads such a scene.</summary>
		static int IndexOf(string sceneName)
		{
			foreach (var s in Engine.scenes)
				if (s.Value.Item1 == sceneName) return s.Key;
			int index = Engine.scenes.Count == 0 ? 0 : Engine.scenes.Keys.Max() + 1;
			Engine.RegisterScene(index, sceneName, null);
			return index;
		}
	}
}
