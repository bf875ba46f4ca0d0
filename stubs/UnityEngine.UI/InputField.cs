// Stand-in for Unity's UnityEngine.UI.InputField: the text is kept; setting it fires onValueChanged, and the
// host ends an edit through onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = string.Empty;

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public string text
		{
			get => m_Text;
			set
			{
				value ??= string.Empty;
				if (m_Text == value)
					return;
				m_Text = value;
				onValueChanged.Invoke(m_Text);
			}
		}
	}
}
