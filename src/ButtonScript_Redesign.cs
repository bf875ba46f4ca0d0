/*
 * Drives a UI button's look through idle, hover, active and deactivated states by copying sprite
 * and color from hidden template Images onto one displayed Image, then recoloring the top light,
 * icon and label. Awake adds an EventTrigger to the button's object that routes pointer enter,
 * exit, down and up to the handlers here, hides the templates and applies a first state. Update
 * polls the Button's interactable flag, so changes made elsewhere switch into or out of the
 * deactivated look; isDeactivated and wasDeactiveLastUpdate record what was last applied.
 * AskForActiveButton marks one button of a group as selected, and `variant` decides whether a
 * selected button shows the active look instead of hover.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScript_Redesign : MonoBehaviour
{
    [SerializeField]
    protected bool isSelected;
    [SerializeField]
    protected Image currentImage;
    [SerializeField]
    protected Button ThisButton;
    [SerializeField]
    protected TextMeshProUGUI teMeshPro;
    [SerializeField]
    protected Image Icon;
    [SerializeField]
    protected Image TopLightImage;

    [Header("Button Base Assets")]
    [SerializeField]
    protected Image Idle;
    [SerializeField]
    protected Image Hover;
    [SerializeField]
    protected Image Active;
    [SerializeField]
    protected Image Deactive;

    [Header("Button TopLight Colors")]
    [SerializeField]
    protected Color colorIdle;
    [SerializeField]
    protected Color colorHover;
    [SerializeField]
    protected Color colorActive;
    [SerializeField]
    protected Color colorDeactive;

    [Header("Button Text Colors")]
    [SerializeField]
    protected Color textIdle;
    [SerializeField]
    protected Color textHover;
    [SerializeField]
    protected Color textActive;
    [SerializeField]
    protected Color textDeactive;

    [Header("Icon Colors")]
    [SerializeField]
    protected Color iconIdle;
    [SerializeField]
    protected Color iconHover;
    [SerializeField]
    protected Color iconActive;

    /// <summary>
    /// Set true when Update applies the deactivated look; once the button is interactable again,
    /// Update restores idle and clears it.
    /// </summary>
    [SerializeField]
    bool wasDeactiveLastUpdate = false;
    [SerializeField]
    bool isDeactivated = false;

    public bool variant = false;

    public Button GetButton()
    {
        return ThisButton;
    }

    /// <summary>
    /// Polls every frame so an interactable change made directly on the Button still updates the
    /// visuals. isDeactivated keeps SetDeactive from running again each frame while the button
    /// stays non-interactable.
    /// </summary>
    private void Update()
    {
        if (!ThisButton.interactable)
        {
            if (!isDeactivated)
            {
                SetDeactive();
                wasDeactiveLastUpdate = true;
            }
        }
        else if (wasDeactiveLastUpdate || isDeactivated)
        {
            // Restores the idle look even when the button is selected; the selected look returns
            // only through a pointer event, OnEnable or AskForActiveButton.
            SetIdle();
            // interactable is true in this branch, so this always stores false.
            wasDeactiveLastUpdate = !ThisButton.interactable;
        }
    }
    /// <summary>
    /// OnDisable forces idle, so the look is rebuilt here from interactable, isSelected and
    /// variant. Unity calls OnEnable right after Awake on an active object, so this choice also
    /// replaces the one Awake makes.
    /// </summary>
    private void OnEnable()
    {
        wasDeactiveLastUpdate = !ThisButton.interactable;
        if (ThisButton.interactable)
        {
            if (isSelected)
            {
                if (variant == false)
                    SetHover();
                else
                    SetActive();
            }
            else
            {
                SetIdle();
            }
        }
        else
        {
            SetDeactive();
        }
    }

    /// <summary>
    /// Changes the flag and the look together, so nothing waits for the next Update poll;
    /// re-enabling always gives idle, not the selected look.
    /// </summary>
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
    /// Every button in a group is asked with the same Button; only the matching one takes the
    /// selected look and returns true, and each other one returns to idle and is deselected.
    /// </summary>
    public bool AskForActiveButton(Button activeButton)
    {
        if (activeButton == ThisButton)
        {
            if (variant == false)
                SetHover();
            else
                SetActive();
            isSelected = true;
            return true;
        }
        else
        {
            SetIdle();
            isSelected = false;
            return false;
        }
    }

    //EventTrigger Events (Idle, Hover, Active)
    public void OnPointerEnter(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
            return;
        // A selected variant button already shows active and keeps it on hover.
        if (variant && (isSelected == true))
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
    /// <summary>
    /// Variant buttons keep the active look after release. Other buttons go back to hover, then the
    /// label is forced to white, which replaces textHover.
    /// </summary>
    public void OnPointerUp(BaseEventData eventData)
    {
        if (!ThisButton.interactable || variant)
            return;
        SetHover();
        teMeshPro.color = new Color(1, 1, 1);
    }
    public void OnDisable()
    {
        SetIdle();
    }
    public void OnPointerExit(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
            return;
        if (isSelected)
        {
            if (variant == false)
                SetHover();
            else
                SetActive();
        }
        else
            SetIdle();
    }
    /// <summary>
    /// The sprite changes only when a Deactive template is assigned. The icon takes colorDeactive
    /// because no separate deactivated icon color exists. isDeactivated tells Update the look is
    /// already applied.
    /// </summary>
    protected void SetDeactive()
    {
        if (Deactive != null)
            SetCurrentImage(currentImage, Deactive);
        SetTopLightColor(colorDeactive);
        SetIconColor(colorDeactive);
        teMeshPro.color = textDeactive;
        isDeactivated = true;
    }
    protected void SetHover()
    {
        SetCurrentImage(currentImage, Hover);
        SetTopLightColor(colorHover);
        SetIconColor(iconHover);
        teMeshPro.color = textHover;
    }
    public void SetActiveExtern()
    {
        SetActive();
    }
    public void SetNormalExtern()
    {
        SetIdle();
    }
    /// <summary>
    /// Passing -1 flips the displayed Image vertically through its y scale; each other state passes
    /// the default 1 and so undoes the flip.
    /// </summary>
    protected void SetActive()
    {
        SetCurrentImage(currentImage, Active, -1);
        SetTopLightColor(colorActive);
        SetIconColor(iconActive);
        teMeshPro.color = textActive;
    }
    /// <summary>
    /// Clearing isDeactivated here lets Update apply the deactivated look again the next time
    /// interactable turns false.
    /// </summary>
    protected void SetIdle()
    {
        isDeactivated = false;
        SetCurrentImage(currentImage, Idle);
        SetTopLightColor(colorIdle);
        SetIconColor(iconIdle);
        teMeshPro.color = textIdle;
    }
    private void SetIconColor(Color iconColor)
    {
        if (Icon != null)
            Icon.color = iconColor;
    }
    /// <summary>
    /// Uses overrideSprite, so the target's own sprite field stays unchanged. localScale is set to
    /// (1, flip, 1), which discards any other scale on the displayed Image.
    /// </summary>
    private void SetCurrentImage(Image target, Image img, int flip = 1)
    {
        target.overrideSprite = img.sprite;
        target.rectTransform.localScale = new Vector3(1, flip, 1);
        target.color = img.color;
    }
    private void SetTopLightColor(Color patternCol)
    {
        if (TopLightImage != null)
        {
            TopLightImage.color = patternCol;
        }
    }
    private void AddPointerDownEvent(EventTrigger trigger)
    {
        EventTrigger.Entry pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) => { OnPointerDown(data); });
        trigger.triggers.Add(pointerDown);
    }

    private void AddPointerUpEvent(EventTrigger trigger)
    {
        EventTrigger.Entry pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener((data) => { OnPointerUp(data); });
        trigger.triggers.Add(pointerUp);
    }
    private void AddPointerExitEvent(EventTrigger trigger)
    {
        EventTrigger.Entry pointerExit = new EventTrigger.Entry();
        pointerExit.eventID = EventTriggerType.PointerExit;
        pointerExit.callback.AddListener((data) => { OnPointerExit(data); });
        trigger.triggers.Add(pointerExit);
    }
    private void AddPointerEnterEvent(EventTrigger trigger)
    {
        EventTrigger.Entry pointerEnter = new EventTrigger.Entry();
        pointerEnter.eventID = EventTriggerType.PointerEnter;
        pointerEnter.callback.AddListener((data) => { OnPointerEnter(data); });
        trigger.triggers.Add(pointerEnter);
    }

    /// <summary>
    /// The trigger must exist before any pointer event arrives. The templates are hidden because
    /// they serve only as sprite and color sources. A selected button starts in hover regardless of
    /// variant.
    /// </summary>
    private void Awake()
    {
        SetEventTriggerToButtons();
        SetActivateButtons(false);
        if (ThisButton.interactable)
        {
            if (isSelected)
            {
                SetHover();
            }
            else
                SetIdle();
        }
        else
            SetDeactive();
    }
    private void SetEventTriggerToButtons()
    {
        EventTrigger trigger = ThisButton.gameObject.AddComponent<EventTrigger>();

        AddPointerDownEvent(trigger);
        AddPointerUpEvent(trigger);
        AddPointerEnterEvent(trigger);
        AddPointerExitEvent(trigger);
    }
    /// <summary>
    /// Idle, Hover and Active must be assigned, because they are dereferenced without a check.
    /// </summary>
    private void SetActivateButtons(bool args)
    {
        Idle.gameObject.SetActive(args);
        Hover.gameObject.SetActive(args);
        Active.gameObject.SetActive(args);
        // Deactive is optional; SetDeactive skips its sprite when it is missing.
        if (Deactive)
            Deactive.gameObject.SetActive(args);
    }
}
