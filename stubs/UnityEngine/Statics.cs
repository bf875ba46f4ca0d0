// Stand-in for Unity's API (Time, Debug, Application, PlayerPrefs, Resources), used only so the game's code runs
// outside the engine.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>The engine's clock: each frame adds Engine.FrameSeconds; real time is the same clock, so runs repeat.</summary>
	public static class Time
	{
		public static float deltaTime => Engine.FrameSeconds;
		public static float fixedDeltaTime => Engine.FrameSeconds;
		public static float time => Engine.time;
		public static float realtimeSinceStartup => Engine.time;
		public static float timeSinceLevelLoad => Engine.time - Engine.levelLoadTime;
	}

	/// <summary>Writes to the console; errors and exceptions to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(Text(message));
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static string Text(object message) => message == null ? "Null" : message.ToString();
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	/// <summary>
	/// dataPath is the project's Assets/ folder (the first folder, going up from the current folder and then from the
	/// program's folder, that holds Assets/ or Game.csproj); persistentDataPath is $GAME_PERSISTENT_DATA_PATH, or a
	/// folder under the user's local application data.
	/// </summary>
	public static class Application
	{
		static string dataFolder, persistentFolder;

		public static string dataPath => dataFolder ?? (dataFolder = FindAssets());

		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

		public static string persistentDataPath
		{
			get
			{
				if (persistentFolder == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
					persistentFolder = !string.IsNullOrEmpty(env) ? env
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), companyName, productName);
					Directory.CreateDirectory(persistentFolder);
				}
				return persistentFolder;
			}
		}

		static string FindAssets()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets")) || File.Exists(Path.Combine(d.FullName, "Game.csproj")))
						return Path.Combine(d.FullName, "Assets");
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}

		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string companyName => "DefaultCompany";
		public static string productName => "Game";
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		/// <summary>Calls OnApplicationQuit, then Engine.QuitRequested is true; the host ends the run.</summary>
		public static void Quit() => Engine.Quit();

		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath, written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				string file = FilePath;
				values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : null;
				return values ?? (values = new Dictionary<string, object>());
			}
		}

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, (double)value);
		public static void SetString(string key, string value) => Set(key, value);

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is double d ? (float)d : defaultValue;
		public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
	}

	/// <summary>Loads from Assets/Resources/&lt;path&gt; (Unity's layout; the path has no extension): a TextAsset from a .xml or
	/// .txt file, a GameObject from a .json data prefab (the format of Assets/Data), a Texture2D from a .png or .jpg
	/// (its size read from the file), an AnimationClip from an .anim file (JSON: its frameRate and length); null where
	/// nothing of that type is there, as in Unity. Each asset is read once.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));

		static Object Load(string path, Type type)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".png", ".jpg", ".anim" })
			{
				if (!File.Exists(file + ext)) continue;
				Type held = ext == ".json" ? typeof(GameObject) : ext == ".png" || ext == ".jpg" ? typeof(Texture2D)
					: ext == ".anim" ? typeof(AnimationClip) : typeof(TextAsset);
				if (!type.IsAssignableFrom(held)) continue;
				if (loaded.TryGetValue(file + ext, out Object asset)) return asset;
				string name = Path.GetFileName(path);
				if (held == typeof(GameObject)) asset = SerializedFields.Prefab(File.ReadAllText(file + ext));
				else if (held == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file + ext) };
				else if (held == typeof(Texture2D))
				{
					var texture = new Texture2D();
					texture.LoadImage(File.ReadAllBytes(file + ext));
					asset = texture;
				}
				else
				{
					var clip = JsonConvert.DeserializeAnonymousType(File.ReadAllText(file + ext), new { frameRate = 0f, length = 0f });
					asset = new AnimationClip { frameRate = clip.frameRate, assetLength = clip.length };
				}
				asset.name = name;
				return loaded[file + ext] = asset;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}

	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) => null;
		public Object LoadAsset(string name) => null;
	}
}
