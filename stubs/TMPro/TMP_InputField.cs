// Stand-in for TextMesh Pro's TMPro.TMP_InputField: the text is kept (cut to characterLimit); setting it fires
// onValueChanged, and the host ends an edit through onEndEdit/onSubmit.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[Serializable]
		public class SelectionEvent : UnityEvent<string> { }

		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[UnityEngine.SerializeField] protected string m_Text = string.Empty;
		int m_CharacterLimit;

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SelectionEvent onDeselect { get; set; } = new SelectionEvent();
		/// <summary>
		/// Never called here, as no typing reaches the field; TextMesh Pro asks it about each
		/// character typed.
		/// </summary>
		public OnValidateInput onValidateInput;

		public int characterLimit
		{
			get => m_CharacterLimit;
			set { m_CharacterLimit = Math.Max(0, value); SetText(m_Text, true); }
		}

		public string text { get => m_Text; set => SetText(value, true); }

		public void SetTextWithoutNotify(string input) => SetText(input, false);

		public override void OnDeselect(BaseEventData eventData)
		{
			base.OnDeselect(eventData);
			onDeselect.Invoke(m_Text);
		}

		void SetText(string value, bool sendCallback)
		{
			value ??= string.Empty;
			if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
				value = value.Substring(0, m_CharacterLimit);
			if (m_Text == value)
				return;
			m_Text = value;
			if (sendCallback)
				onValueChanged.Invoke(m_Text);
		}
	}
}
