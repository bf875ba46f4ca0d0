// Stand-in for Unity's UnityEngine.UI.Selectable, Button and their settings (ColorBlock, SpriteState, Navigation).
// interactable is kept; a click on an active, interactable button calls onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }

		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = new Color(1f, 1f, 1f, 1f),
			highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
			pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f),
			selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
			disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
			colorMultiplier = 1f
		};
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
	}

	[Serializable]
	public struct Navigation
	{
		public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }

		public Mode mode { get; set; }

		public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
		ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;
		ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		Navigation m_Navigation = Navigation.defaultNavigation;

		/// <summary>
		/// Only stores the flag; Unity's setter also clears the current selection when this object
		/// turns non-interactable, and updates its transition.
		/// </summary>
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
		public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
		public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
		public SpriteState spriteState { get; set; }
		public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }
		public Transition transition { get; set; } = Transition.ColorTint;

		/// <summary>Without a target graphic, takes the graphic of its own object (a placeholder gets an Image).</summary>
		protected override void Awake()
		{
			base.Awake();
			if (m_TargetGraphic == null)
				m_TargetGraphic = GetComponent<Graphic>();
			if (m_TargetGraphic == null)
				m_TargetGraphic = GetComponent<Image>();
		}

		/// <summary>
		/// Reads only the flag; Unity also turns false when an enclosing CanvasGroup blocks
		/// interaction.
		/// </summary>
		public virtual bool IsInteractable() => m_Interactable;

		/// <summary>Makes this the selected object of the current event system.</summary>
		public virtual void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		/// <summary>
		/// Empty in this stub; Unity's OnPointerDown selects an interactable object on a left
		/// press.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

		/// <summary>A left click on an active, interactable button calls onClick.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// A null eventData counts as a left click here; Unity reads its button directly.
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;
			if (!IsActive() || !IsInteractable())
				return;
			m_OnClick.Invoke();
		}
	}
}
