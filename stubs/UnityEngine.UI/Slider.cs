// Stand-in for Unity's UnityEngine.UI.Slider and Scrollbar. The value is kept inside its range (rounded with
// wholeNumbers) and onValueChanged fires when it changes. There is no pointer, so a drag moves nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Slider : Selectable, IDragHandler
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		[SerializeField] RectTransform m_FillRect;

		public RectTransform fillRect
		{
			get
			{
				// An unset fill is fetched here through PrefabPart with the path "Fill Area/Fill";
				// Unity's getter only returns what was assigned.
				if (m_FillRect == null)
					m_FillRect = PrefabPart("Fill Area/Fill");
				return m_FillRect;
			}
			set => m_FillRect = value;
		}
		public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
		public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }

		public virtual float value
		{
			get => m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value;
			set => Set(value, true);
		}

		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		float ClampValue(float input)
		{
			float low = Math.Min(m_MinValue, m_MaxValue), high = Math.Max(m_MinValue, m_MaxValue);
			float v = Math.Clamp(input, low, high);
			if (m_WholeNumbers)
				v = (float)Math.Round(v);
			return v;
		}

		protected virtual void Set(float input, bool sendCallback)
		{
			float newValue = ClampValue(input);
			if (m_Value == newValue)
				return;
			m_Value = newValue;
			if (sendCallback)
				m_OnValueChanged.Invoke(newValue);
		}

		public virtual void OnDrag(PointerEventData eventData) { }
	}

	public class Scrollbar : Selectable, IDragHandler
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		/// <summary>Kept between 0 and 1.</summary>
		public float size { get => m_Size; set => m_Size = Math.Clamp(value, 0f, 1f); }

		public float value { get => m_Value; set => Set(value, true); }

		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		void Set(float input, bool sendCallback)
		{
			float newValue = Math.Clamp(input, 0f, 1f);
			if (m_Value == newValue)
				return;
			m_Value = newValue;
			if (sendCallback)
				m_OnValueChanged.Invoke(newValue);
		}

		public virtual void OnDrag(PointerEventData eventData) { }
	}
}
