// Stand-in for Unity's API (Input, Screen, Display, QualitySettings, Cursor, Physics, ...), used only so the game's
// code runs outside the engine. There are no devices: nothing is pressed, the screen is 1920x1080, rays hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Quote = 39, Period = 46,
		Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Semicolon = 59, BackQuote = 96,
		A = 97, D = 100, T = 116, Z = 122, Keypad2 = 258, KeypadEnter = 271, Insert = 277, Mouse0 = 323, Mouse1 = 324,
	}

	public static class Input
	{
		public static Vector3 mousePosition => Vector3.zero;
		public static Vector2 mouseScrollDelta => Vector2.zero;
		public static bool anyKeyDown => false;
		public static bool GetKey(KeyCode key) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
		public static float GetAxis(string axisName) => 0f;
	}

	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public struct DisplayInfo
	{
		public int width;
		public int height;
		public string name;
	}

	public class Display
	{
		public static Display main { get; } = new Display();
		public static Display[] displays { get; } = { main };
		public int renderingWidth => Screen.width;
		public int renderingHeight => Screen.height;
		public int systemWidth => Screen.width;
		public int systemHeight => Screen.height;
	}

	public static class Screen
	{
		static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		public static int width => current.width;
		public static int height => current.height;
		public static Resolution currentResolution => current;
		/// <summary>
		/// Always the one current resolution, as SetResolution last set it, where Unity lists the
		/// modes the display supports.
		/// </summary>
		public static Resolution[] resolutions => new[] { current };
		public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.FullScreenWindow;

		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
		{
			// The new size takes effect at once, so width and height read right after the call
			// already show it; Unity switches the resolution only when the current frame ends.
			current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
			fullScreenMode = fullscreenMode;
		}

		public static void GetDisplayLayout(List<DisplayInfo> displayLayout)
		{
			displayLayout.Clear();
			displayLayout.Add(new DisplayInfo { width = 1920, height = 1080, name = "Display 1" });
		}

		/// <summary>Unity takes the display as `in`; the game passes it with `ref`, which C# 9 accepts only for a `ref` parameter.</summary>
		public static AsyncOperation MoveMainWindowTo(ref DisplayInfo display, Vector2Int position) => new AsyncOperation { isDone = true, progress = 1f };
	}

	public static class QualitySettings
	{
		static int level = 2;

		public static string[] names => new[] { "Low", "Medium", "High" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = index;
		public static int asyncUploadTimeSlice { get; set; } = 2;
		public static int asyncUploadBufferSize { get; set; } = 16;
		public static bool asyncUploadPersistentBuffer { get; set; } = true;
	}

	public enum CursorMode { Auto = 0, ForceSoftware = 1 }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>The built-in layers; a layer the project would define is unknown here (-1).</summary>
		public static int NameToLayer(string layerName) => System.Array.IndexOf(builtIn, layerName);
	}

	public class Collider : Component { }

	public class SphereCollider : Collider { }

	public class MeshCollider : Collider { }

	public struct RaycastHit
	{
		public Vector3 point => Vector3.zero;
		public Vector3 normal => Vector3.zero;
		public Collider collider => null;
		public Transform transform => null;
	}

	/// <summary>No colliders are simulated: rays hit nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -1);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = default;
			return false;
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename, int superSize) { }
	}
}
