// Stand-in for Unity's UnityEngine.EventSystems.EventSystem, BaseRaycaster and EventTrigger. There is no pointer:
// raycasts find nothing; the selected object is kept; an EventTrigger passes the events it gets to its entries.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;

		/// <summary>The last event system that was enabled.</summary>
		public static EventSystem current => s_Current;

		public GameObject currentSelectedGameObject { get; private set; }

		protected override void OnEnable()
		{
			base.OnEnable();
			s_Current = this;
		}

		protected override void OnDisable()
		{
			// When the current system is disabled, current turns null even if another system is
			// still enabled, whereas Unity falls back to another enabled one.
			if (s_Current == this)
				s_Current = null;
			base.OnDisable();
		}

		/// <summary>Tells the old selection it is deselected and the new one it is selected.</summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			if (currentSelectedGameObject == selected)
				return;
			var eventData = new BaseEventData(this);
			GameObject old = currentSelectedGameObject;
			currentSelectedGameObject = selected;
			if (old != null)
				foreach (IDeselectHandler handler in Handlers<IDeselectHandler>(old))
					handler.OnDeselect(eventData);
			if (selected != null)
				foreach (ISelectHandler handler in Handlers<ISelectHandler>(selected))
					handler.OnSelect(eventData);
		}

		/// <summary>The active components of the object itself that handle T.</summary>
		static IEnumerable<T> Handlers<T>(GameObject go) => go.GetComponentsInChildren<T>().Where(h => ((Component)(object)h).gameObject == go);

		/// <summary>Nothing is drawn, so a ray hits nothing.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	/// <summary>
	/// Entries of type Move, Submit, Cancel, UpdateSelected or InitializePotentialDrag never fire
	/// here, since the stub implements no handler for them; Unity's EventTrigger handles those too.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler, ISelectHandler, IDeselectHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get => m_Delegates ??= new List<Entry>();
			set => m_Delegates = value;
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == id && entry.callback != null)
					entry.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
		public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
		public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
		public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
		public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
		public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
		public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
		public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
		public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
		public virtual void OnScroll(PointerEventData eventData) => Execute(EventTriggerType.Scroll, eventData);
		public virtual void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
		public virtual void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
	}
}
