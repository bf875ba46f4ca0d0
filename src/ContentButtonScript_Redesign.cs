/*
 * Drives a content button through idle, hover and active looks. It swaps the sprites of a fill
 * Image and a border Image from hidden template Images, recolors the optional left and right
 * pattern Images, and recolors the label. Start adds an EventTrigger that routes pointer events to
 * the handlers, hides the six templates and applies the first look. AskForActiveButton selects one
 * button of a group. The handlers never check interactable, there is no deactivated state, and
 * template colors are never copied, only sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ContentButtonScript_Redesign : MonoBehaviour
{
    public bool isSelected;
    public Image LeftPattern;
    public Image RightPattern;
    public Image currentImage;
    public Image currentBorder;
    private Image From;
    private Image To;
    public Button ThisButton;
    public TextMeshProUGUI teMeshPro;
    public Image Icon;

    [Header("Button Base Assets")]
    public Image Idle;
    public Image Hover;
    public Image Active;

    [Header("Button Pattern Colors")]
    public Color colorIdle;
    public Color colorHover;
    public Color colorActive;


    [Header("Button Text Colors")]
    public Color textIdle;
    public Color textHover;
    public Color textActive;

    [Header("Border Base Assets")]
    public Image BorderIdle;
    public Image BorderHover;
    public Image BorderActive;

    /// <summary>
    /// The matching button shows hover, not active, when it becomes selected; every other button
    /// returns to idle and is deselected.
    /// </summary>
    public bool AskForActiveButton(Button activeButton)
    {
        if (activeButton == ThisButton)
        {
            SetHover();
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
        if (isSelected)
            SetActive();
        else
            SetHover();
    }
    public void OnPointerDown(BaseEventData eventData)
    {
        SetActive();
    }
    /// <summary>
    /// Only forces the label to white; the images keep the active look from pointer down until the
    /// pointer leaves.
    /// </summary>
    public void OnPointerUp(BaseEventData eventData)
    {
        teMeshPro.color = new Color(1, 1, 1);
    }
    /// <summary>
    /// isSelected is kept, and no OnEnable runs here, so after re-enabling, the selected look
    /// returns only on a later pointer event or AskForActiveButton call.
    /// </summary>
    public void OnDisable()
    {
        SetIdle();
    }
    public void OnPointerExit(BaseEventData eventData)
    {
        if (isSelected)
            SetHover();
        else
            SetIdle();
    }
    /// <summary>
    /// The pattern images and the icon call both take the same pattern color; no separate icon
    /// colors exist.
    /// </summary>
    private void SetHover()
    {
        SetCurrentImage(currentImage, Hover);
        SetCurrentImage(currentBorder, BorderHover);
        SetPatternColor(colorHover);
        SetIconColor(colorHover);
        teMeshPro.color = textHover;
    }
    private void SetActive()
    {
        SetCurrentImage(currentImage, Active);
        SetCurrentImage(currentBorder, BorderActive);
        SetPatternColor(colorActive);
        SetIconColor(colorActive);
        teMeshPro.color = textActive;
    }
    private void SetIdle()
    {
        SetCurrentImage(currentImage, Idle);
        SetCurrentImage(currentBorder, BorderIdle);
        SetPatternColor(colorIdle);
        SetIconColor(colorIdle);
        teMeshPro.color = textIdle;
    }
    private void Awake()
    {

    }

    private void SetIconColor(Color iconColor)
    {
    }
    /// <summary>
    /// Replaces the target's sprite field directly, and leaves its color and scale as they are.
    /// </summary>
    private void SetCurrentImage(Image target, Image img)
    {
        target.sprite = img.sprite;
    }
    /// <summary>
    /// Either pattern may be left unassigned; the null check skips it.
    /// </summary>
    private void SetPatternColor(Color patternCol)
    {
        if (LeftPattern != null)
        {
            LeftPattern.color = patternCol;
        }
        if (RightPattern != null)
        {
            RightPattern.color = patternCol;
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
    /// All six template and border Images must be assigned, because they are hidden without null
    /// checks. Until Start runs, the displayed images show the sprites they were authored with.
    /// </summary>
    void Start()
    {
        // Add EventTrigger
        EventTrigger trigger = ThisButton.gameObject.AddComponent<EventTrigger>();

        AddPointerDownEvent(trigger);
        AddPointerUpEvent(trigger);
        AddPointerEnterEvent(trigger);
        AddPointerExitEvent(trigger);

        Idle.gameObject.SetActive(false);
        Hover.gameObject.SetActive(false);
        Active.gameObject.SetActive(false);
        BorderActive.gameObject.SetActive(false);
        BorderHover.gameObject.SetActive(false);
        BorderIdle.gameObject.SetActive(false);

        if (isSelected)
        {
            SetHover();
        }
        else
            SetIdle();

    }

    void Update()
    {

    }
}
