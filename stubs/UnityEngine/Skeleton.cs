// Stand-in for Unity's API (UnityEngine core): a bare skeleton of the base types, so that the other stand-ins
// can be written beside it. The engine-core stand-in replaces this file with the full types.
namespace UnityEngine
{
	public class Object { public string name; }
	public class Component : Object { public GameObject gameObject; public Transform transform; }
	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class ScriptableObject : Object { }
	public class GameObject : Object { public Transform transform; }
	public class Transform : Component { }
	public class RectTransform : Transform { }
	public class Sprite : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class Font : Object { }
	public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
	public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
	public struct Vector4 { public float x, y, z, w; }
	public struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; } }
	public struct Rect { public float x, y, width, height; }
}
