// Stand-in for Unity's UnityEngine.EventSystems event data: BaseEventData, PointerEventData, RaycastResult.
// Values only; no input device feeds them.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData { }

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
		public EventSystem eventSystem { get; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public InputButton button { get; set; }
		public bool dragging { get; set; }
	}

	public struct RaycastResult
	{
		/// <summary>
		/// Only the hit object is kept; Unity's RaycastResult also holds the distance, the
		/// raycaster module and the hit position.
		/// </summary>
		public GameObject gameObject { get; set; }
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}
}
