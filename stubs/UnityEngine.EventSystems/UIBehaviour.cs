// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the base of the UI components, with the messages as
// protected virtual methods that the player loop calls and subclasses override.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnValidate() { }
		protected virtual void OnRectTransformDimensionsChange() { }

		public virtual bool IsActive() => isActiveAndEnabled;

		/// <summary>
		/// On a placeholder (whose prefab is not there), the part at this path that the prefab would hold, made when
		/// first asked for; null on other objects, whose parts are set by whoever builds them.
		/// </summary>
		internal RectTransform PrefabPart(string path) => gameObject.placeholder ? transform.Find(path) as RectTransform : null;
	}
}
