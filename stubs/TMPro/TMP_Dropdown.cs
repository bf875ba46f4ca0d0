// Stand-in for TextMesh Pro's TMPro.TMP_Dropdown: options and value are kept (value inside the options),
// onValueChanged fires when the value changes, and the caption shows the chosen option. Show/Hide only mark the
// list open or closed (with its blocker); no option items are made.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Dropdown : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class OptionData
		{
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }

			public string text { get; set; }
			public Sprite image { get; set; }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] TMP_Text m_CaptionText;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
		GameObject m_Blocker;

		public TMP_Text captionText
		{
			get
			{
				if (m_CaptionText == null)
					m_CaptionText = PrefabPart("Label")?.GetComponent<TextMeshProUGUI>();
				return m_CaptionText;
			}
			set => m_CaptionText = value;
		}
		public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
		public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
		public bool IsExpanded { get; private set; }

		public int value { get => m_Value; set => SetValue(value, true); }

		public void SetValueWithoutNotify(int input) => SetValue(input, false);

		/// <summary>Without options the value stays as it is; otherwise it is kept inside the options.</summary>
		void SetValue(int input, bool sendCallback)
		{
			if (m_Options.Count == 0)
				return;
			input = Math.Clamp(input, 0, m_Options.Count - 1);
			if (input == m_Value)
				return;
			m_Value = input;
			RefreshShownValue();
			if (sendCallback)
				m_OnValueChanged.Invoke(m_Value);
		}

		public void RefreshShownValue()
		{
			OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
			if (captionText != null)
				captionText.text = data?.text ?? string.Empty;
		}

		public void AddOptions(List<OptionData> options)
		{
			m_Options.AddRange(options);
			RefreshShownValue();
		}

		public void AddOptions(List<string> options)
		{
			foreach (string s in options)
				m_Options.Add(new OptionData(s));
			RefreshShownValue();
		}

		public void AddOptions(List<Sprite> options)
		{
			foreach (Sprite s in options)
				m_Options.Add(new OptionData(s));
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}

		public virtual void OnPointerClick(PointerEventData eventData) => Show();

		/// <summary>Marks the list open and puts a blocker on the root canvas, if there is one.</summary>
		public void Show()
		{
			if (IsExpanded || !IsActive() || !IsInteractable())
				return;
			IsExpanded = true;
			Canvas canvas = GetComponentInParent<Canvas>();
			if (canvas != null)
				m_Blocker = CreateBlocker(canvas.rootCanvas);
		}

		public void Hide()
		{
			if (!IsExpanded)
				return;
			IsExpanded = false;
			if (m_Blocker != null)
				DestroyBlocker(m_Blocker);
			m_Blocker = null;
		}

		/// <summary>A full-screen object under the root canvas that closes the list when clicked.</summary>
		protected virtual GameObject CreateBlocker(Canvas rootCanvas)
		{
			var blocker = new GameObject("Blocker");
			blocker.transform.SetParent(rootCanvas.transform, false);
			blocker.AddComponent<Canvas>();
			blocker.AddComponent<GraphicRaycaster>();
			blocker.AddComponent<Image>();
			blocker.AddComponent<Button>().onClick.AddListener(Hide);
			return blocker;
		}

		protected virtual void DestroyBlocker(GameObject blocker)
		{
			Destroy(blocker);
		}
	}
}
