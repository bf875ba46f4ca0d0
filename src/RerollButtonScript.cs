/*
 * Recolors a reroll button's fill and light images to match its interaction state, picking the
 * palette entry by reroll count. Awake adds an EventTrigger whose four pointer handlers call the
 * color setters. OnEnable, OnDisable and an Update poll of Button.interactable call them too.
 * timesRerolled indexes every color list, and SetTimesRerolled accepts values up to 2, so each
 * list needs at least three entries. While the count is negative, the setters change only the
 * isDeactivated flag and leave the colors as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//First and Last Item in List can be ImageFill or Light, middle one always has to be Background image of Light
//First Item always needs to be a possible colored item
public class RerollButtonScript : MonoBehaviour
{
    [SerializeField]
    protected List<Image> Fills;

    [SerializeField]
    protected List<Image> LightImages;

    [SerializeField]
    protected Button ThisButton;


    [Header("Button Colors")]
    [SerializeField]
    protected List<Color> colorIdle;
    [SerializeField]
    protected List<Color> colorHover;
    [SerializeField]
    protected List<Color> colorActive;
    [SerializeField]
    protected List<Color> colorDeactive;

    [Header("Button Light Colors")]
    [SerializeField]
    protected List<Color> colorIdleLight;
    [SerializeField]
    protected List<Color> colorHoverLight;
    [SerializeField]
    protected List<Color> colorActiveLight;
    [SerializeField]
    protected List<Color> colorDeactiveLight;

    [SerializeField]
    private bool wasDeactiveLastUpdate;

    [SerializeField]
    private bool isDeactivated;

    //Component Logic

    //+1 Represents the Default Rerolls
    //-1 Represents the Lost Reroll
    private int timesRerolled = -1;

    public Button GetButton()
    {
        return ThisButton;
    }

    public void SetTimesRerolled(int timesRerolledNew)
    {
        // The accepted range is -1 to 2. For example, 3 or -2 is ignored and the old value stays.
        // A value from 0 to 2 applies hover colors at once. A value of -1 is only stored, so later
        // setters skip recoloring.
        if(timesRerolledNew > -2 && timesRerolledNew <= 2)
        {
            timesRerolled = timesRerolledNew;
            if(timesRerolled >= 0)
            {
                SetHover();
            }
        }
    }

    void Update()
    {
        // interactable is polled every frame because other code can change it without going
        // through SetButtonInteractable. isDeactivated keeps SetDeactive from running again on
        // each frame while the button stays disabled.
        if (!ThisButton.interactable)
        {
            if (!isDeactivated)
            {
                SetDeactive();
                wasDeactiveLastUpdate = true;
            }
            return;
        }
        // When the button becomes interactable again, idle colors are restored once. SetIdle
        // clears isDeactivated, and the flag is recomputed from the button.
        if(wasDeactiveLastUpdate)
        {
            SetIdle();
            wasDeactiveLastUpdate = !ThisButton.interactable;
        }
    }

    private void OnEnable()
    {
        // Records the button's current state, so that Update's recovery check starts from the
        // right value after re-enabling.
        wasDeactiveLastUpdate = !ThisButton.interactable;
        if (ThisButton.interactable)
        {
            SetIdle();
        }
        else
        {
            SetDeactive();
        }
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

    public void OnPointerEnter(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
        {
            return;
        }
        SetHover();
    }
    public void OnPointerDown(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
        {
            return;
        }
        SetActive();
    }
    public void OnPointerUp(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
        {
            return;
        }
        SetHover();
    }

    /// <summary>
    /// Applies idle colors and clears isDeactivated even if the button is not interactable.
    /// OnEnable applies the deactive colors again in that case.
    /// </summary>
    public void OnDisable()
    {
        SetIdle();
    }

    public void OnPointerExit(BaseEventData eventData)
    {
        if (!ThisButton.interactable)
        {
            return;
        }
        SetActive();
    }

    protected void SetDeactive()
    {
        isDeactivated = true;
        // The flag is set before this check, so Update stops calling SetDeactive even when no
        // colors can be applied.
        if (timesRerolled < 0) return;
        SetFillColor(colorDeactive[timesRerolled]);
        SetTopLightColor(colorDeactiveLight[timesRerolled]);
    }
    protected void SetHover()
    {
        if (timesRerolled < 0) return;
        SetFillColor(colorHover[timesRerolled]);
        SetTopLightColor(colorHoverLight[timesRerolled]);
    }
    protected void SetActive()
    {
        if (timesRerolled < 0) return;
        SetFillColor(colorActive[timesRerolled]);
        SetTopLightColor(colorActiveLight[timesRerolled]);
    }

    protected void SetIdle()
    {
        isDeactivated = false;
        if (timesRerolled < 0) return;
        SetFillColor(colorIdle[timesRerolled]);
        SetTopLightColor(colorIdleLight[timesRerolled]);
    }

    private void SetFillColor(Color patternCol)
    {
        foreach (Image img in Fills)
        {
            img.color = patternCol;
        }
    }

    private void SetTopLightColor(Color patternCol)
    {
        foreach (Image img in LightImages)
        {
            img.color = patternCol;
        }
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

    private void Awake()
    {
        SetEventTriggerToButtons();
        if (ThisButton.interactable)
        {
            SetIdle();
        }
        else
        {
            SetDeactive();
        }
    }

    void SetEventTriggerToButtons()
    {
        // Adds a new EventTrigger to the button's GameObject. This runs from Awake, which Unity
        // calls once per component instance, so each handler is attached once.
        EventTrigger eventTrigger = ThisButton.gameObject.AddComponent<EventTrigger>();
        AddPointerDownEvent(eventTrigger);
        AddPointerUpEvent(eventTrigger);
        AddPointerEnterEvent(eventTrigger);
        AddPointerExitEvent(eventTrigger);
    }
}
