// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup. isOn is kept and onValueChanged fires when it changes;
// in a group, a toggle turning on turns the others off, and the last one on stays on unless allowSwitchOff; an active
// toggle belongs to its group (OnEnable joins it, OnDisable leaves it), as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public bool isOn { get => m_IsOn; set => Set(value, true); }

		public ToggleGroup group
		{
			get => m_Group;
			set
			{
				if (m_Group != null)
					m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn)
						m_Group.NotifyToggleOn(this);
				}
			}
		}

		public void SetIsOnWithoutNotify(bool value) => Set(value, false);

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_Group != null)
				m_Group.RegisterToggle(this);
		}

		protected override void OnDisable()
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
			base.OnDisable();
		}

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value)
				return;
			if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this))
				return;
			m_IsOn = value;
			if (value && m_Group != null)
				m_Group.NotifyToggleOn(this, sendCallback);
			if (sendCallback)
				onValueChanged.Invoke(m_IsOn);
		}

		/// <summary>A left click on an active, interactable toggle flips it.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;
			if (!IsActive() || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

		/// <summary>Turns off every other toggle of the group.</summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (Toggle other in m_Toggles.ToArray())
			{
				if (other == toggle || !other.isOn)
					continue;
				if (sendCallback)
					other.isOn = false;
				else
					other.SetIsOnWithoutNotify(false);
			}
		}

		internal bool AnyOtherToggleOn(Toggle toggle) => m_Toggles.Any(t => t != toggle && t.isOn);
	}
}
