// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.RangeSlider: a slider with a low and a high value
// inside MinValue..MaxValue (low never above high, rounded with WholeNumbers); OnValueChanged fires when either
// changes. There is no pointer, so a drag moves nothing.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	public class RangeSlider : Selectable
	{
		[Serializable]
		public class RangeSliderEvent : UnityEvent<float, float> { }

		float m_MinValue;
		float m_MaxValue = 1f;
		bool m_WholeNumbers;
		float m_LowValue;
		float m_HighValue = 1f;

		public RangeSliderEvent OnValueChanged { get; set; } = new RangeSliderEvent();

		public float MinValue { get => m_MinValue; set { m_MinValue = value; Set(m_LowValue, m_HighValue); } }
		public float MaxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_LowValue, m_HighValue); } }
		public bool WholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_LowValue, m_HighValue); } }
		public float LowValue { get => m_LowValue; set => Set(Clamp(value, m_MinValue, m_HighValue), m_HighValue); }
		public float HighValue { get => m_HighValue; set => Set(m_LowValue, Clamp(value, m_LowValue, m_MaxValue)); }

		float Clamp(float v, float low, float high)
		{
			v = Math.Min(Math.Max(v, low), high);
			return m_WholeNumbers ? (float)Math.Round(v) : v;
		}

		/// <summary>Keeps low within MinValue..MaxValue and high within low..MaxValue; fires on a change.</summary>
		void Set(float low, float high)
		{
			low = Clamp(low, m_MinValue, m_MaxValue);
			high = Clamp(high, low, m_MaxValue);
			if (low == m_LowValue && high == m_HighValue)
				return;
			m_LowValue = low;
			m_HighValue = high;
			OnValueChanged.Invoke(m_LowValue, m_HighValue);
		}
	}
}
