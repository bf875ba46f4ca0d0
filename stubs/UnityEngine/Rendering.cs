// Stand-in for Unity's API (cameras, canvases, renderers, sprites, textures, materials, meshes), used only so the
// game's code runs outside the engine. Nothing is drawn; the values are kept so that what the game reads back holds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	[Flags]
	public enum DepthTextureMode { None = 0, Depth = 1 }

	public class Camera : Behaviour
	{
		/// <summary>The first active and enabled camera.</summary>
		public static Camera main => Object.FindObjectOfType<Camera>();
		/// <summary>
		/// Unity gives the camera that is rendering right now, and null outside rendering, while
		/// this stub always gives main.
		/// </summary>
		public static Camera current => main;
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (GameObject go in Engine.AllObjects())
					if (go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera cam && cam.enabled) list.Add(cam);
				return list.ToArray();
			}
		}

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode { get; set; }
		public int scaledPixelWidth => (int)(Screen.width * rect.width);
		public int scaledPixelHeight => (int)(Screen.height * rect.height);
		public float aspect => scaledPixelHeight == 0 ? 1f : (float)scaledPixelWidth / scaledPixelHeight;

		/// <summary>
		/// Both conversions return the point unchanged, where Unity applies the camera's view and
		/// projection, so screen and world points are the same in this stub.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * scaledPixelWidth, position.y * scaledPixelHeight, position.z);
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, 0f), Vector3.forward);
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public float planeDistance { get; set; } = 100f;
		public bool overrideSorting { get; set; }
		public Camera worldCamera { get; set; }
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null;

		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.gameObject.GetComponent<Canvas>();
					if (c != null) root = c;
				}
				return root;
			}
		}

		/// <summary>
		/// This does nothing in the stub, while Unity runs pending canvas layout and rebuilds here.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;
	}

	public class CanvasRenderer : Component
	{
		public void SetAlpha(float alpha) { }
	}

	public class Renderer : Component
	{
		Material shared;
		public bool enabled { get; set; } = true;
		public Material material
		{
			get { return shared ?? (shared = new Material()); }
			set { shared = value; }
		}
		/// <summary>The names of the materials that the prefab's renderer holds (a prefab in the data may give them);
		/// materials gives an instance of each, as Unity does, else the one material.</summary>
		[SerializeField] string[] m_Materials = new string[0];
		Material[] instances;
		public Material[] materials => m_Materials.Length == 0 ? new[] { material }
			: instances ?? (instances = Array.ConvertAll(m_Materials, n => new Material { name = n + " (Instance)" }));
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class SpriteMask : Renderer { }

	public class ParticleSystem : Component { }

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Font : Object { }

	public class Sprite : Object
	{
		internal Sprite() { }

		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

		/// <summary>
		/// The pivot and pixelsPerUnit are ignored in this stub, while Unity keeps both on the
		/// sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, name = "" };
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width => w;
		public int height => h;
		public float mipMapBias { get; set; }
	}

	/// <summary>Keeps its pixels; LoadImage keeps the bytes and reads the size from a PNG or JPEG header.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		internal byte[] imageBytes;

		internal Texture2D() : this(2, 2) { }

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = pixels[(y + j) * w + x + i];
			return block;
		}

		public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * w + x + i] = colors[j * blockWidth + i];
		}

		public void Apply() { }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			int width = 0, height = 0;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + length;
				}
			}
			if (width <= 0 || height <= 0) return false;
			imageBytes = data;
			w = width;
			h = height;
			// Unity decodes the image into the texture's pixels, but this stub only takes the size
			// from the header and resets every pixel to the default colour.
			pixels = new Color[width * height];
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity gives null for a shader name it does not know, while this stub makes a new shader
		/// for any name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		internal Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset => properties.TryGetValue("_MainTex_ST", out object v) ? (Vector2)v : Vector2.zero;

		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => properties.TryGetValue(name, out object v) && v is Color c ? c : Color.white;
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST"] = value;
		public void SetVector(string name, Vector4 value) => properties[name] = value;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector2[] uv { get; set; } = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			colors = new Color[0];
			uv = new Vector2[0];
		}

		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void RecalculateTangents() { }

		public void CombineMeshes(CombineInstance[] combine)
		{
			// Only vertices are combined, and triangles, colours and UVs keep their earlier values
			// while subMeshIndex is ignored, where Unity combines all of them.
			var all = new List<Vector3>();
			foreach (CombineInstance c in combine)
				if (c.mesh != null)
					foreach (Vector3 v in c.mesh.vertices) all.Add(c.transform.MultiplyPoint3x4(v));
			vertices = all.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		/// <summary>As in Unity, reading mesh where none is set makes a new one; sharedMesh does not.</summary>
		public Mesh mesh
		{
			get { return shared ?? (shared = new Mesh()); }
			set { shared = value; }
		}

		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; }
		}
	}

	public struct ClothSphereColliderPair
	{
		public ClothSphereColliderPair(SphereCollider a) { first = a; }

		public SphereCollider first { get; set; }
	}

	public class Cloth : Component
	{
		public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
		public Vector3 externalAcceleration { get; set; }
		public void ClearTransformMotion() { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	/// <summary>Points are taken as local points of the rectangle (there is no screen).</summary>
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 p = rect.InverseTransformPoint(screenPoint);
			Rect r = rect.rect;
			return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax;
		}
	}
}
