/*
 * Drives the colour state of one sub-menu button: hover, press and release events set a ColorID in
 * cid, and Update fades or snaps the button image and text colours based on it. The shared
 * SubMenuButtonControl decides which button is active. A left-button release over this button
 * stores it as the controller's activeButton, and every other button then sees it is no longer
 * active and fades back. Pointer events are also forwarded to the Unity Button. Start greys out
 * and disables the button when its state key is disabled in the settings, or in preview mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class Button_Interaction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{

	/// <summary>
	/// Shared with every sibling button; its activeButton field is what ActiveButtonCheck compares
	/// against, so at most one button per controller counts as active.
	/// </summary>
	public SubMenuButtonControl controller;

	public Button ThisButton;

	public Image ButtonBorder;

	public Image ButtonImage;

	public TextMeshProUGUI text;

	public Color ActiveColor;

	public Color HoverColor;

	public Color HiddenColor;

	public Color TextHover = Color.white;

	/// <summary>
	/// Mid-grey text colour that LerpOriginal fades towards when the button returns to its resting
	/// look.
	/// </summary>
	private Color TextDefault = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>
	/// Selects which branch Update runs. It starts as Active, so on the first frame a button that
	/// is neither active nor pressed drops to Original with a fresh timer.
	/// </summary>
	public ColorID cid = ColorID.Active;

	private float currentLerpTime;

	/// <summary>
	/// Fade length in seconds; currentLerpTime is clamped to it, so progress runs from 0 to 1.
	/// </summary>
	private float lerpTime = .3f;

	/// <summary>
	/// Keeps the active colour while the left button is held down, before a release makes this the
	/// controller's active button.
	/// </summary>
	private bool pressed;

    void Update()
    {
        // Buttons disabled in Start are never recoloured here, so their dimmed look stays.
        if (ThisButton.interactable)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }
            float lerpProgress = currentLerpTime / lerpTime;
            // Smootherstep 6t^5 - 15t^4 + 10t^3 eases both ends of the fade, for example t = 0.25
            // gives about 0.104 and t = 0.5 gives 0.5.
            lerpProgress = lerpProgress * lerpProgress * lerpProgress * (lerpProgress * (6f * lerpProgress - 15f) + 10f);

            //LastButton lerpen if cid == ColorID.Original
            if (!ActiveButtonCheck() && cid == ColorID.Original)
            {
                LerpOriginal(lerpProgress);
            }
            //ActiveButton needs to be persistent as active color
            else if (cid == ColorID.Active)
            {
                if (ActiveButtonCheck() || pressed)
                {
                    SetActiveColor();
                }
                else
                {
                    // Leaving Active restarts the timer, so the fade to Original begins from
                    // progress 0 on the next frame.
                    currentLerpTime = 0f;
                    cid = ColorID.Original;
                }
            }
            else if (!ActiveButtonCheck() && cid == ColorID.Hover)
            {
                LerpHover(lerpProgress);
            }
        }
    }

  private bool ActiveButtonCheck()
    {
        // True only when the controller currently holds exactly this Button.
        return controller.activeButton != null && this.ThisButton == controller.activeButton;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Forwarding keeps the Button's own transition state in step, because this component
        // receives the pointer events itself.
        this.ThisButton.OnPointerEnter(eventData);

        if (ActiveButtonCheck())
        {
            cid = ColorID.Active;

        }
        else
        {
            currentLerpTime = 0f;
            cid = ColorID.Hover;
        }
        if (ThisButton.interactable)
        {
            SettingsService.SoundMgr.PlayMainBtnHover();
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        this.ThisButton.OnPointerDown(eventData);

        if (!ActiveButtonCheck() && ThisButton.interactable)
        {
           

            if (eventData.button==PointerEventData.InputButton.Left)
            {
                SetActiveColor();
                cid = ColorID.Active;
                pressed = true;
                // 1 exceeds lerpTime (0.3), so the next Update clamps it back to 0.3 and the
                // progress is already 1.
                currentLerpTime = 1f;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.ThisButton.OnPointerUp(eventData);
        // Cleared before the checks, so a release away from the button leaves nothing holding the
        // Active branch, and Update falls back to Original.
        pressed = false;
            if (!ActiveButtonCheck()&& ThisButton.interactable)
            {
                // Only a release whose raycast hits this button's own object commits the
                // selection; releasing elsewhere cancels the press.
                if (eventData.pointerCurrentRaycast.gameObject == this.ThisButton.gameObject)
                {
                    // Other buttons still marked Active fail ActiveButtonCheck on their next
                    // Update and switch to Original.
                    controller.activeButton = ThisButton;
                    SetActiveColor();
                    cid = ColorID.Active;
                    currentLerpTime = 1f;
                   
                   
                }
            }
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.ThisButton.OnPointerExit(eventData);

        if (ActiveButtonCheck())
        {
            cid = ColorID.Active;
        }
        else
        {
            currentLerpTime = 0f;
            cid = ColorID.Original;
        }
       
    }
   

    /// <summary>
    /// Colour targets Update chooses between: Original fades to HiddenColor and grey text, Active
    /// snaps to ActiveColor, and Hover fades to HoverColor. None is never handled by Update.
    /// </summary>
    public enum ColorID
    {
        None,
        Original,
        Active,
        Hover
    }


    /// <summary>
    /// Returns false outside preview mode and true for a non-interactable button. Otherwise a None
    /// id gives false and any other id is decided by DisabledStatesForPreview.
    /// </summary>
    public bool isDeactivatedForPreview(StateIDs id)
    {
        if (SettingsService.IsPreviewModeOn)
        {


            if (ThisButton.interactable)

            {
                if (id == StateIDs.None)
                {
                    return false;
                }
                else

                if (DisabledStatesForPreview.Instance.IsDisabled(id))
                    return true;
                else

                    return false;
            }
            else return true;
        }
        return false;
    }
    /// <summary>
    /// Same decision as isDeactivatedForPreview but using DisabledStatesSettings, whatever the
    /// preview mode.
    /// </summary>
    public bool IsDeactivatedByDev(StateIDs id)
    {
        if (ThisButton.interactable)

        {
            if (id == StateIDs.None)
            {
                return false;
            }
            else

            if (DisabledStatesSettings.Instance.IsDisabled(id))
                return true;
            else

                return false;
        }
        else return true;
    }
    private void LerpHover(float t)
    {

        if (ButtonImage.color != HoverColor)
        {
            // The start colour is the current colour, so each frame moves part of the remaining
            // distance, and the target is reached once t hits 1. The equality guard stops further
            // writes after that.
            ButtonImage.color = Colorx.Slerp(ButtonImage.color, HoverColor, t);
            if (text != null)
            {

                text.color = Colorx.Slerp(text.color, TextHover, t);
            }

        }
    }
    private void LerpOriginal(float t)
    {

        if (ButtonImage.color != HiddenColor)
        {
            ButtonImage.color = Colorx.Slerp(ButtonImage.color, HiddenColor, t);
            if (text != null)
            {

                text.color = Colorx.Slerp(text.color, TextDefault, t);
            }

        }

    }
    /// <summary>
    /// Snaps straight to the active look with no fade; the text is always forced to white.
    /// </summary>
    private void SetActiveColor()
    {
        ButtonImage.color = ActiveColor;
        text.color = Color.white;
    }
    private void Start()
    {
        // Starting at the full duration gives progress 1 on the first frame, so nothing fades in
        // at spawn.
        currentLerpTime = lerpTime;
        StateIDs ThisButtonKey = StateIDs.None;


        // Start runs after SpawnButtons has registered this button through AddButton, so the
        // reverse lookup can find its key. If it finds none, the key stays None and both disable
        // checks are skipped.
        controller.ButtonDict.GetKeyFromValue(ThisButton, ref ThisButtonKey);


        if (ThisButtonKey != StateIDs.None && DisabledStatesSettings.Instance.IsDisabled(ThisButtonKey))
        {

            ThisButton.interactable = false;
            // Dimmed, mostly transparent colour (0.3, 0.35, 0.35, 0.25), shared by the text and
            // the border.
            text.color = new Color(1f - 0.7f, 1f - 0.65f, 1f - 0.65f, 1f - 0.75f);
            ButtonImage.color = HiddenColor;
            ButtonBorder.color = new Color(1f - 0.7f, 1f - 0.65f, 1f - 0.65f, 1f - 0.75f);
        }
        // Checked separately from the settings check above, so either source alone disables the
        // button.
        if (SettingsService.IsPreviewModeOn && ThisButtonKey != StateIDs.None && DisabledStatesForPreview.Instance.IsDisabled(ThisButtonKey))
        {
            ThisButton.interactable = false;
            text.color = new Color(1f - 0.7f, 1f - 0.65f, 1f - 0.65f, 1f - 0.75f);
            ButtonImage.color = HiddenColor;
            ButtonBorder.color = new Color(1f - 0.7f, 1f - 0.65f, 1f - 0.65f, 1f - 0.75f);
        }
    }


}
