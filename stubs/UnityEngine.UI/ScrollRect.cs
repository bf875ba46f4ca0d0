// Stand-in for Unity's UnityEngine.UI.ScrollRect. The scroll position is kept (0..1 on each axis) and
// onValueChanged fires when it changes; there is no pointer, so drags and the wheel move nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		float m_HorizontalPosition;
		float m_VerticalPosition = 1f;

		public RectTransform content
		{
			get
			{
				if (m_Content == null)
					m_Content = PrefabPart("Viewport/Content");
				return m_Content;
			}
			set => m_Content = value;
		}
		public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
		public Scrollbar verticalScrollbar
		{
			get
			{
				if (m_VerticalScrollbar == null)
					m_VerticalScrollbar = PrefabPart("Scrollbar Vertical")?.GetComponent<Scrollbar>();
				return m_VerticalScrollbar;
			}
			set => m_VerticalScrollbar = value;
		}
		public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float scrollSensitivity { get; set; } = 1f;

		public float horizontalNormalizedPosition
		{
			get => m_HorizontalPosition;
			set => SetPosition(value, m_VerticalPosition);
		}

		public float verticalNormalizedPosition
		{
			get => m_VerticalPosition;
			set => SetPosition(m_HorizontalPosition, value);
		}

		public Vector2 normalizedPosition
		{
			get => new Vector2(m_HorizontalPosition, m_VerticalPosition);
			set => SetPosition(value.x, value.y);
		}

		void SetPosition(float x, float y)
		{
			x = Math.Clamp(x, 0f, 1f);
			y = Math.Clamp(y, 0f, 1f);
			if (x == m_HorizontalPosition && y == m_VerticalPosition)
				return;
			m_HorizontalPosition = x;
			m_VerticalPosition = y;
			if (m_VerticalScrollbar != null)
				m_VerticalScrollbar.SetValueWithoutNotify(y);
			// Fires at once from the setter; Unity's ScrollRect raises onValueChanged later, in
			// LateUpdate, once the view has moved.
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		/// <summary>Nothing moves by itself, so there is nothing to stop.</summary>
		public virtual void StopMovement() { }

		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }
	}
}
