/*
 * Draws a button in one of four looks (idle, hover, active and deactive) by copying the sprite and
 * color of one of four hidden reference Images into currentImage, and sets matching top light,
 * icon and text colors. Awake records the reference colors, attaches an EventTrigger whose pointer
 * entries call the On* handlers, hides the references and shows hover or idle. Update polls
 * Button.interactable to switch into and out of the deactive look, and repaints after ChangeColor.
 * isSelected, set through AskForActiveButton, makes hover the resting look and active the pressed
 * one; hasColorChanged picks the alternative _2 palette.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ButtonScript_ChangeOfColor : MonoBehaviour
{
    /// <summary>
    /// Set by AskForActiveButton; a selected button rests in the hover look instead of idle.
    /// </summary>
    [SerializeField] protected bool isSelected;

    [SerializeField] protected Image            currentImage; 
    [SerializeField] protected Button           ThisButton;
    [SerializeField] protected TextMeshProUGUI  teMeshPro;
    [SerializeField] protected Image            Icon;
    [SerializeField] protected Image            TopLightImage;

    [Header("Button Base Assets")]
    [SerializeField] protected Image Idle;
    [SerializeField] protected Image Hover;
    [SerializeField] protected Image Active;
    [SerializeField] protected Image Deactive;

    [Header("Button TopLight Colors")]
    [SerializeField] protected Color colorIdle;
    [SerializeField] protected Color colorHover;
    [SerializeField] protected Color colorActive;
    [SerializeField] protected Color colorDeactive;

    [Header("Button Text Colors")]
    [SerializeField] protected Color textIdle;
    [SerializeField] protected Color textHover;
    [SerializeField] protected Color textActive;
    [SerializeField] protected Color textDeactive;

    [Header("Determine Color Switch")]
    [SerializeField] protected bool hasColorChanged;

    [Header("BaseColor Overrides")]
    [SerializeField] protected Color OverrideIdleColor;
    [SerializeField] protected Color OverrideHoverColor;
    [SerializeField] protected Color OverrideActiveColor;
    [SerializeField] protected Color OverrideDeactivateColor;

    /// <summary>
    /// Colors the reference images had at Awake, restored by ChangeColor(false).
    /// </summary>
    protected Color DefaultIdleColor;
    protected Color DefaultHoverColor;
    protected Color DefaultActiveColor;
    protected Color DefaultDeactivateColor;

    [Header("Button TopLight Colors Alternative")]
    [SerializeField] protected Color colorIdle_2;
    [SerializeField] protected Color colorHover_2;
    [SerializeField] protected Color colorActive_2;
    [SerializeField] protected Color colorDeactive_2;

    [Header("Button Text Colors Alternative")]
    [SerializeField] protected Color textIdle_2;
    [SerializeField] protected Color textHover_2;
    [SerializeField] protected Color textActive_2;
    [SerializeField] protected Color textDeactive_2;

    [Header("Icon Colors")]
    [SerializeField] protected Color iconIdle;
    [SerializeField] protected Color iconHover;
    [SerializeField] protected Color iconActive;

    /// <summary>
    /// Set by ChangeColor; the next Update repaints the current look, since reference colors are
    /// only copied into currentImage when a Set method runs.
    /// </summary>
    [SerializeField] private bool wasColorChanged;
    /// <summary>
    /// Remembers that the button was not interactable, so Update switches back to idle once it is.
    /// </summary>
    [SerializeField] private bool wasDeactiveLastUpdate;
    /// <summary>
    /// Set by SetDeactive and cleared only by SetIdle; it stops Update from reapplying the deactive
    /// look every frame.
    /// </summary>
    [SerializeField] private bool isDeactivated = false;

    public Button GetButton()
    {
        return ThisButton;
    }

    void Update()
    {
        if (wasColorChanged)
        {
            if (isSelected)
                SetHover();
            else
                SetIdle();
            
            wasColorChanged = false;
        }

        // Interactable changes made directly on the Button are picked up here by polling, not by
        // an event.
        if (!ThisButton.interactable)
        {
            if (!isDeactivated)
            {
                SetDeactive();
                wasDeactiveLastUpdate = true;
            }
        }
        else
        {
            if (wasDeactiveLastUpdate || isDeactivated)
            {
                SetIdle();
                // Interactable is true on this path, so this always clears the flag.
                wasDeactiveLastUpdate = !ThisButton.interactable;
            } 
        }    
    }

    /// <summary>
    /// Recolors the reference images themselves, so the choice holds for every later state change;
    /// the flag also selects the _2 top light and text colors.
    /// </summary>
    public void ChangeColor(bool overrideColor)
    {
        hasColorChanged = overrideColor;
        if (hasColorChanged)
        {
            Idle        .color = OverrideIdleColor;
            Hover       .color = OverrideHoverColor;
            Active      .color = OverrideActiveColor;
            Deactive    .color = OverrideDeactivateColor;
        }
        else
        {
            Idle        .color = DefaultIdleColor;
            Hover       .color = DefaultHoverColor;
            Active      .color = DefaultActiveColor;
            Deactive    .color = DefaultDeactivateColor;
        }

        wasColorChanged = true;
    }

    void OnEnable()
    {
        // Records whether the button starts out non-interactable; OnDisable's SetIdle already
        // cleared isDeactivated, so Update reapplies the deactive look if needed.
        wasDeactiveLastUpdate = !ThisButton.interactable;

        if (isSelected)
            SetHover();
        else
            SetIdle();

    }

    public void SetButtonInteractable(bool arg)
    {
        if (arg)
        {
            ThisButton.interactable = true;
            SetIdle();
        }
        else
        {
            ThisButton.interactable = false;
            SetDeactive();
        }
    } 

    /// <summary>
    /// Meant to be called on each button of a group with the chosen one: the match turns hover and
    /// selected, and every other button turns idle and unselected.
    /// </summary>
    public bool AskForActiveButton(Button activeButton)
    {

        if (activeButton == ThisButton)
        {
            SetHover(); isSelected = true;
            return true;
        }
        else
        {
            SetIdle(); isSelected = false;
            return false;
        }
    }
    /// <summary>
    /// Every pointer handler returns early on a non-interactable button so the deactive look is not
    /// overwritten.
    /// </summary>
    public void OnPointerEnter(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
            return;

        if (isSelected)
            SetActive();
        else
            SetHover();
    }

    public void OnPointerDown(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
            return;

        SetActive();
    }


    public void OnPointerUp(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
            return;

        SetHover();
        // Overrides the hover text color that SetHover just set, leaving the label white after
        // release.
        teMeshPro.color = new Color(1.0f, 1.0f, 1.0f);

    }

    public void OnDisable()
    {
        // Resets to idle so a button disabled mid-press or mid-hover does not reappear in that
        // look.
        SetIdle();
    }


    public void OnPointerExit(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
            return;

        if (isSelected)
            SetHover();
        else
            SetIdle();

    }

    protected void SetDeactive()
    {
        SetCurrentImage(currentImage, Deactive);

        if (hasColorChanged)
        {
            SetTopLightColor(colorDeactive_2);
            // The deactive palette has no icon color of its own, so the icon takes the top light
            // color.
            SetIconColor(colorDeactive_2);
            teMeshPro.color = textDeactive_2;
        }
        else
        {
            SetTopLightColor(colorDeactive);
            SetIconColor(colorDeactive);
            teMeshPro.color = textDeactive;
        }

        isDeactivated = true;
    }

    protected void SetHover()
    {
        SetCurrentImage(currentImage, Hover);
        SetIconColor(iconHover);

        if (hasColorChanged)
        {
            SetTopLightColor(colorHover_2);
            teMeshPro.color = textHover_2;
        }
        else
        {
            SetTopLightColor(colorHover);
            teMeshPro.color = textHover;
        }

    }


    public void SetActiveExtern()
    {
        SetActive();
    }

    public void SetNormalExtern()
    {
        SetIdle();
    }

    protected void SetActive()
    {
        // A flip of -1 sets the y scale to -1 and draws the active sprite upside down; every other
        // state passes 1, which restores it.
        SetCurrentImage(currentImage, Active, -1);
        SetIconColor(iconActive);

        if (hasColorChanged)
        {
            SetTopLightColor(colorActive_2);
            teMeshPro.color = textActive_2;
        }
        else
        {
            SetTopLightColor(colorActive);
            teMeshPro.color = textActive;
        }
    }

    protected void SetIdle()
    {
        isDeactivated = false;
        SetCurrentImage(currentImage, Idle);
        SetIconColor(iconIdle);
        if (hasColorChanged)
        {
            SetTopLightColor(colorIdle_2);
            teMeshPro.color = textIdle_2;
        }
        else
        {
            SetTopLightColor(colorIdle);
            teMeshPro.color = textIdle;
        }
    }

    private void SetIconColor(Color iconColor)
    {
        if (Icon != null)
            Icon.color = iconColor;
    }

    private void SetCurrentImage(Image target, Image img, int flip = 1)
    {
        // overrideSprite changes what is drawn while leaving the image's own sprite field as it
        // was.
        target.overrideSprite = img.sprite;
        target.rectTransform.localScale = new Vector3(1.0f, 1.0f * flip, 1.0f);
        target.color = img.color;
    }

    private void SetTopLightColor(Color patternCol)
    {
        if (TopLightImage != null)
            TopLightImage.color = patternCol;
    }

    private void AddPointerDownEvent(EventTrigger trigger)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { OnPointerDown(data); });
        trigger.triggers.Add(entry);
    }

    private void AddPointerUpEvent(EventTrigger trigger)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener((data) => { OnPointerUp(data); });
        trigger.triggers.Add(entry);
    }

    private void AddPointerExitEvent(EventTrigger trigger)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback.AddListener((data) => { OnPointerExit(data); });
        trigger.triggers.Add(entry);
    }

    private void AddPointerEnterEvent(EventTrigger trigger)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((data) => { OnPointerEnter(data); });
        trigger.triggers.Add(entry);
    }

    public virtual void Awake()
    {
        // Captured before any ChangeColor call can overwrite the reference colors.
        DefaultIdleColor = Idle.color;
        DefaultActiveColor = Active.color;
        DefaultDeactivateColor = Deactive.color;
        DefaultHoverColor = Hover.color;

        SetEventTriggerToButtons();

        // The references only supply sprites and colors, so they are hidden and currentImage alone
        // is shown.
        SetActivateButtons(false);
        if (isSelected)
            SetHover();
        else
            SetIdle();
    }

    private void SetEventTriggerToButtons()
    {
        // Adds a new EventTrigger to the button's object and routes its four pointer events to the
        // handlers above.
        EventTrigger trigger = ThisButton.gameObject.AddComponent<EventTrigger>();

        AddPointerDownEvent(trigger);
        AddPointerUpEvent(trigger);
        AddPointerEnterEvent(trigger);
        AddPointerExitEvent(trigger);
    }


    // activates or Deactivates Buttons (Make Buttons Invisible or visible)
    private void SetActivateButtons(bool args) 
    {
        Idle.gameObject.SetActive(args);
        Hover.gameObject.SetActive(args);
        Active.gameObject.SetActive(args);
        // Deactive is optional here; the Unity object test skips it when it is unassigned.
        if (Deactive)
            Deactive.gameObject.SetActive(args);
    }
}
