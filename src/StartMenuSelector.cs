/*
 * Runs the start menu's hover, press and click feedback for a list of buttons. Awake hides every
 * button background and highlights the third button. Start creates the per-button bookkeeping,
 * restores the selector position kept in StartMenuControl's data, and attaches EventTrigger
 * entries to each button. On hover, the new button's background and shadow fade in, and a copy of
 * the background fades out where the previously hovered button sits. On click, the button slides
 * back into place while the menu ignores input. The selector-moving coroutines scale temporary
 * selector copies in and out to move it to a button.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class StartMenuSelector : MonoBehaviour
{
    public GameObject selector;
    public List<StartMenuButton> ButtonList;
    public CanvasGroup StartViewCanvasGroup;

    /// <summary>
    /// Temporary shrinking selector copies, one list per button, filled by FadeOutAndDieOnHover.
    /// </summary>
    Dictionary<StartMenuButton, List<GameObject>> ShadowsPerButton;
    /// <summary>
    /// At most one temporary growing selector per button, created and destroyed by ChangePosition.
    /// </summary>
    Dictionary<StartMenuButton, GameObject> SelectorPerButton;
    /// <summary>
    /// The button most recently highlighted. SetButtonBackGround compares against it to choose
    /// between an instant change and a faded change.
    /// </summary>
    StartMenuButton currentHoveredButton;
    /// <summary>
    /// Working reference reassigned on every SetButtonBackGround call and used only within that
    /// call.
    /// </summary>
    Image currentButtonImage;

    //ImageCopy
    public GameObject ImageCopy;
    /// <summary>
    /// Fading background copies, one list per button, created by MakeACopyAndFadeOutButtonImage.
    /// </summary>
    Dictionary<StartMenuButton, List<GameObject>> ImageCopysPerButton;
    [SerializeField] GameObject ImageCopyAnchor;


    /// <summary>
    /// ButtonList needs at least three entries for the index below. Because the highlighted button
    /// equals currentHoveredButton here, SetButtonBackGround takes its instant path and starts no
    /// coroutine that reads the dictionaries, which are not created until Start.
    /// </summary>
    void Awake()
    {
        foreach(StartMenuButton b in ButtonList)
        {
            b.Background.enabled = false;
            b.DropShadow.enabled = false;
        }

        selector.SetActive(false);
        currentHoveredButton = ButtonList[2];
        ColorizeHoveredButton(currentHoveredButton); 
    }

    void Start()
    {
        SelectorPerButton = new Dictionary<StartMenuButton, GameObject>();
        ShadowsPerButton = new Dictionary<StartMenuButton, List<GameObject>>();
        ImageCopysPerButton = new Dictionary<StartMenuButton, List<GameObject>>();

        // Restores the selector position that the click handler writes to the shared data before
        // each click animation.
        selector.transform.position = StartMenuControl.Instance.Data.currentSelectorPosition;
        SetupButtons();
    }

    /// <summary>
    /// Every button gets entries for pointer enter, select, click, pointer down and pointer up.
    /// Each lambda captures its own b, because a foreach variable is fresh on each pass. Adding
    /// keys for every button here is what lets the coroutines index the dictionaries by any listed
    /// button.
    /// </summary>
    void SetupButtons()
    {
        foreach (StartMenuButton b in ButtonList)
        {
            ShadowsPerButton.Add(b, new List<GameObject>());
            SelectorPerButton.Add(b, null);
            ImageCopysPerButton.Add(b, new List<GameObject>());

            EventTrigger eventTrigger = b.gameObject.GetComponent<EventTrigger>();

            // Buttons without an EventTrigger get one, so the entries below always have a list to
            // go into.
            if (eventTrigger == null)
            {
                b.gameObject.AddComponent<EventTrigger>();
                eventTrigger = b.gameObject.GetComponent<EventTrigger>();
            }

            EventTrigger.Entry onHover = new EventTrigger.Entry();
            onHover.eventID = EventTriggerType.PointerEnter;
            onHover.callback.AddListener((data) => 
            {
                // Highlighting runs before the hovered reference is updated, because
                // ColorizeHoveredButton still needs the previous button to restore it.
                if (b.interactable)
                {
                    ColorizeHoveredButton(b);
                    SetCurrentHoveredButton(b);
                    SettingsService.SoundMgr.PlayOnHover();
                }
            });
            eventTrigger.triggers.Add(onHover);

            EventTrigger.Entry onSelect = new EventTrigger.Entry();
            onSelect.eventID = EventTriggerType.Select;
            onSelect.callback.AddListener((data) => 
            {
                if (b.interactable)
                {
                }
            });
            eventTrigger.triggers.Add(onSelect);

            EventTrigger.Entry onClicked = new EventTrigger.Entry();
            onClicked.eventID = EventTriggerType.PointerClick;
            onClicked.callback.AddListener((data) => 
            {
                // The selector position is stored even for non-interactable buttons.
                // ButtonShiftAnim itself does nothing unless the button is interactable.
                StartMenuControl.Instance.Data.currentSelectorPosition = selector.transform.position;
                StartCoroutine(ButtonShiftAnim(b));
            });
            eventTrigger.triggers.Add(onClicked);

            //Animate button text when holding mouse button
            EventTrigger.Entry onPointerDownEvent = new EventTrigger.Entry();
            onPointerDownEvent.eventID = EventTriggerType.PointerDown;
            onPointerDownEvent.callback.AddListener((data) => 
            {
                if (b.interactable)
                {
                    SetButtonTextColor(b, GameDesignData.Colors.GuiBase.StartMenuTextColorClicked);
                }
            });
            eventTrigger.triggers.Add(onPointerDownEvent);

            //Animate button text when letting go of mouse button
            EventTrigger.Entry onPointerUpEvent = new EventTrigger.Entry();
            onPointerUpEvent.eventID = EventTriggerType.PointerUp;
            onPointerUpEvent.callback.AddListener((data) => 
            {
                if (b.interactable)
                {
                    // On release, a button still under the pointer returns to the hover text
                    // colour and any other button returns to the base colour.
                    if (currentHoveredButton == b)
                    {
                        SetButtonTextColor(b, GameDesignData.Colors.GuiBase.StartMenuTextColorHover);
                    }
                    else
                    {
                        SetButtonTextColor(b, GameDesignData.Colors.GuiBase.StartMenuTextColorBase);
                    }
                }
            });
            eventTrigger.triggers.Add(onPointerUpEvent);
        }
    }

    /// <summary>
    /// Called before currentHoveredButton is updated. The first SetButtonBackGround call therefore
    /// takes the faded path for a newly hovered button. The second call, on the old button, takes
    /// the instant path and hides its background and shadow at once, leaving the fading copy to
    /// cover the change.
    /// </summary>
    void ColorizeHoveredButton(StartMenuButton but)
    {     
        //Change color of Text
        SetButtonTextColor(but, GameDesignData.Colors.GuiBase.StartMenuTextColorHover);

        //Change color of Background
        SetButtonBackGround(but, GameDesignData.Colors.GuiBase.ButtonColorBase, true);

        //Change color of Icon
        ColorizeIcon(but, GameDesignData.Colors.GuiBase.StartMenuIconColorHover);

        //Change back of the other buttons
        if(currentHoveredButton != null && (currentHoveredButton != but))
        {
            SetButtonTextColor(currentHoveredButton, GameDesignData.Colors.GuiBase.StartMenuTextColorBase);

            //Set background
            SetButtonBackGround(currentHoveredButton, GameDesignData.Colors.GuiBase.ButtonColorBase, false);
            ColorizeIcon(currentHoveredButton, GameDesignData.Colors.GuiBase.StartMenuIconColorBase);
        }
    }

    void SetCurrentHoveredButton(StartMenuButton but)
    {
        currentHoveredButton = but;
    }

    /// <summary>
    /// Colours every TextMeshProUGUI under the button, not only a single label.
    /// </summary>
    void SetButtonTextColor(StartMenuButton but, Color col)
    {
        TextMeshProUGUI[] allChildren = but.GetComponentsInChildren<TextMeshProUGUI>();

        foreach (var child in allChildren)
        {
            child.color = col;
        }
    }

    /// <summary>
    /// On the instant path only visibility and colour change. On the other path, the background and
    /// drop shadow are switched on with alpha 0 and then faded to full over 0.2 s, while a copy at
    /// the currently hovered button fades from 1 to 0 over 0.35 s.
    /// </summary>
    void SetButtonBackGround(StartMenuButton but, Color col, bool enable)
    {
        if (currentHoveredButton == but)
        {
            but.DropShadow.enabled = enable;
            currentButtonImage = but.Background;
            currentButtonImage.color = col;
            currentButtonImage.enabled = enable;
        }
        else
        {
            currentButtonImage = but.Background;
            currentButtonImage.color = col;
            currentButtonImage.enabled = enable;
            but.DropShadow.enabled = enable;
            but.DropShadow.color = new Color(but.DropShadow.color.r, but.DropShadow.color.g, but.DropShadow.color.b, 0);
            currentButtonImage.color = new Color(currentButtonImage.color.r, currentButtonImage.color.g, currentButtonImage.color.b, 0);
            StartCoroutine(MakeACopyAndFadeOutButtonImage(currentHoveredButton, currentButtonImage));
            StartCoroutine(FadeInButtonImage(currentButtonImage));
            StartCoroutine(FadeInButtonImage(but.DropShadow));
        }
    }

    void ColorizeIcon(StartMenuButton but, Color col)
    {
        but.Icon.color = col;
    }

    void Update()
    {
    }

    /// <summary>
    /// The button jumps 2 units left and slides back to its start over 0.25 s. The canvas group
    /// blocks raycasts for the whole slide so further clicks cannot start another slide.
    /// </summary>
    IEnumerator ButtonShiftAnim(Button b)
    {
        if (b.interactable)
        {
            StartViewCanvasGroup.blocksRaycasts = false;
            Vector3 origin = b.transform.position;
            Vector3 textshift;

            textshift = new Vector3(b.transform.position.x - 2, b.transform.position.y, b.transform.position.z);

            float lerpTime = 0.25f;
            float currentLerpTime = 0;

            while (currentLerpTime < lerpTime)
            {
                currentLerpTime += Time.deltaTime;

                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                }

                float perc = currentLerpTime / lerpTime;

                b.transform.position = Vector3.Lerp(textshift, origin, perc);

                yield return null;
            }

            b.transform.position = origin;
            StartViewCanvasGroup.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Alpha equals the fraction of 0.2 s elapsed. For example, at 0.05 s per frame it steps 0.25,
    /// 0.5, 0.75, 1, and the final assignment forces exactly 1 whatever the frame timing was.
    /// </summary>
    IEnumerator FadeInButtonImage(Image image)
    {
        float lerpTime = 0.2f;
        float currentLerpTime = 0;

        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;

            image.color = new Color(image.color.r, image.color.g, image.color.b, perc);

            yield return null;
        }

        image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
    }

    /// <summary>
    /// The copy is placed under ImageCopyAnchor with the button's anchored position and width, so
    /// the ImageCopy prefab must carry a CanvasGroup for the fade. The image argument is not read.
    /// </summary>
    IEnumerator MakeACopyAndFadeOutButtonImage(StartMenuButton b, Image image)
    {
        GameObject copy = Instantiate(ImageCopy, ImageCopyAnchor.transform, true);
        copy.GetComponent<RectTransform>().anchoredPosition = b.GetComponent<RectTransform>().anchoredPosition;
        copy.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, b.GetComponent<RectTransform>().rect.width);
        ImageCopysPerButton[b].Add(copy);
        copy.name = "ImageCopyOfButton";

        CanvasGroup canvasGroup = copy.GetComponent<CanvasGroup>();

        float lerpTime = 0.35f;
        float currentLerpTime = 0;

        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;

            canvasGroup.alpha = 1 - perc;

            yield return null;
        }

        // After one more frame, the button's entire copy list is cleared and only this copy is
        // destroyed.
        yield return null;

        if(ImageCopysPerButton[b].Count != 0)
        {
            ImageCopysPerButton[b].Clear();
        }
        Destroy(copy);
    }


    /// <summary>
    /// Acts only when the button is more than 3 units above or below the selector. The old selector
    /// position gets a shrinking shadow while the real selector is hidden. A copy scaled to 0.1 on
    /// x and z is placed 1.5 left and 2.2 below the button and grows to full size. Then the real
    /// selector reappears at that offset and the copy is destroyed.
    /// </summary>
    IEnumerator ChangePosition(StartMenuButton b)
    {
        if (ShadowsPerButton[b].Count != 0)
        {
            ShadowsPerButton[b].Clear();
        }

        // Removes a growing copy left over from an earlier call for the same button before a new
        // one is made.
        if (SelectorPerButton[b] != null)
        {
            Destroy(SelectorPerButton[b]);
        }

        if (Mathf.Abs(b.transform.position.y - selector.transform.position.y) > 3)
        {
            var buttonPos = b.transform;

            StartCoroutine(FadeOutAndDieOnHover(b));

            selector.SetActive(false);

            SelectorPerButton[b] = Instantiate(selector);
            SelectorPerButton[b].SetActive(true);
            SelectorPerButton[b].transform.SetParent(gameObject.transform);
            SelectorPerButton[b].transform.localScale = new Vector3(0.1f, 1, 0.1f);

            Vector3 Offset = new Vector3(buttonPos.position.x - 1.5f, buttonPos.position.y - 2.2f, buttonPos.position.z);
            SelectorPerButton[b].transform.position = Offset;
            // The real selector is moved while still hidden, so it reappears exactly where the
            // growing copy ends.
            selector.transform.position = Offset;

            yield return Scale(b);

            selector.transform.localScale = new Vector3(1,1,1);
            selector.SetActive(true);

            Destroy(SelectorPerButton[b]);
        }
    }

    /// <summary>
    /// Copies the selector at its current position and shrinks x and z from 1 to 0.1 over 0.2 s.
    /// After one extra frame the copy is destroyed.
    /// </summary>
    IEnumerator FadeOutAndDieOnHover(StartMenuButton b)
    {
        GameObject ShadowSelector = Instantiate(selector);
        ShadowsPerButton[b].Add(ShadowSelector);
        ShadowSelector.transform.SetParent(gameObject.transform);
        var posi = new Vector3(selector.transform.position.x, selector.transform.position.y, selector.transform.position.z);
        ShadowSelector.transform.position = posi;

        Vector3 origin = new Vector3(1,1,1);
        Vector3 goal = new Vector3(0.1f, 1, 0.1f);

        ShadowSelector.name = "ShadowCopyOfSelector";

        float lerpTime = 0.2f;
        float currentLerpTime = 0;

        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;

            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;

            ShadowSelector.transform.localScale = Vector3.Lerp(origin, goal, perc);        

            yield return null;
        }
        yield return null;


        if (ShadowsPerButton[b].Count != 0)
        {
            ShadowsPerButton[b].Clear();
        }

        Destroy(ShadowSelector);
    }

    /// <summary>
    /// Grows the copy to full scale over 0.1 s only when it starts below 1 on x. The null check
    /// inside the loop stops the loop writing to a copy that has already been destroyed.
    /// </summary>
    IEnumerator Scale(StartMenuButton b)
    {
        if(SelectorPerButton[b].transform.localScale.x < 1)
        {
            Vector3 goal = new Vector3(1, 1, 1);
            Vector3 origin = SelectorPerButton[b].transform.localScale;

            float lerpTime = 0.1f;
            float currentLerpTime = 0;

            while (currentLerpTime < lerpTime)
            {
                currentLerpTime += Time.deltaTime;

                if (currentLerpTime > lerpTime)
                {
                    currentLerpTime = lerpTime;
                }

                float perc = currentLerpTime / lerpTime;

                if(SelectorPerButton[b] != null)
                {
                    SelectorPerButton[b].transform.localScale = Vector3.Lerp(origin, goal, perc);
                }

                yield return null;
            }
        }
        yield return null;
    }
}
