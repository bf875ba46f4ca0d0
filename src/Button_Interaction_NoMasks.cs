/*
 * Drives a UI button's color feedback from pointer events. Enter, down, up and exit forward the
 * event to the Button and pick a color state (Original, Hover or Active). While the button is
 * interactable, Update eases the colors toward that state each frame. The button counts as active
 * only when it is the controller's ActiveButton. Start sets the resting colors. For states
 * disabled in settings or in preview mode, Start also makes the button non-interactable and grays
 * it, and because Update skips non-interactable buttons, that gray stays.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button_Interaction_NoMasks : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    public enum ColorID
    {
        None,
        Original,
        Active,
        Hover
    }

    public SubSubMenuButtonControl controller;
    public Button                  ThisButton;
    public TextMeshProUGUI         TextComponent;

    public Image Img;
    public Image ButtonBorder;

    public Color TargetTextColor  = new Color(0.75f, 0.75f, 0.75f, 1f);
    public Color TargetImageColor = new Color(1, 1, 1, 1);
    public Color ActiveColor;
    public Color HoverColor;
    public Color HiddenColor;

    [SerializeField] Color OriginalColor;
    [SerializeField] Color OriginalColorText;

    public ColorID cid = ColorID.Original;

    /// <summary>
    /// Runs from 0 up to lerpTime (0.3 s); setting it back to 0 restarts a fade from its beginning.
    /// </summary>
    private float currentLerpTime;
    private float lerpTime = 0.3f;

    public void OnPointerEnter(PointerEventData eventData)
    {
        ThisButton.OnPointerEnter(eventData);

        // The active button keeps its active look under the pointer, while any other button
        // restarts the fade toward the hover colors.
        if (ActiveButtonCheck())
            cid = ColorID.Active;
        else
        {
            currentLerpTime = 0;
            cid             = ColorID.Hover;
        }

        // The hover sound plays only for interactable buttons, even though the color state is set
        // either way.
        if (ThisButton.interactable) SettingsService.SoundMgr.PlayMainBtnHover();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ThisButton.OnPointerDown(eventData);

        // Only a left click on an interactable button that is not already active paints the active
        // colors at once. Setting currentLerpTime to 1 exceeds lerpTime, so the next Update clamps
        // it to the end of the fade.
        if (!ActiveButtonCheck() && ThisButton.interactable && eventData.button == PointerEventData.InputButton.Left)
        {
            SetActiveColor();
            cid             = ColorID.Active;
            currentLerpTime = 1;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ThisButton.OnPointerExit(eventData);
        ActiveButtonCheck();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ThisButton.OnPointerExit(eventData);

        if (ActiveButtonCheck())
            cid = ColorID.Active;
        else
        {
            currentLerpTime = 0;
            cid             = ColorID.Original;
        }
    }
    /// <summary>
    /// True only when the controller has an active button and that button is this one.
    /// </summary>
    private bool ActiveButtonCheck()
    {
        if (controller.ActiveButton != null)
            if (ThisButton == controller.ActiveButton)
                return true;
        return false;
    }

    private void Start()
    {
        currentLerpTime = lerpTime;

        OriginalColor     = Img.color;
        // The resting image color is HiddenColor, which replaces the value read from Img just
        // above.
        OriginalColor     = HiddenColor;

        StateIDs id = StateIDs.None;
        // Reverse lookup of this button in the controller's ButtonDict. If the button is not
        // found, id stays None and both disabled checks below are skipped.
        controller.ButtonDict.GetKeyFromValue(ThisButton, ref id);

        if (id != StateIDs.None)
            if (DisabledStatesSettings.Instance.IsDisabled(id))
            {
                ThisButton.interactable = false;
                // Custom color
                TextComponent.color     = new Color(0.3f, 0.35f, 0.35f, 0.25f);       // Hard Coded Easter Egg gray
                ButtonBorder.color      = new Color(0.3f, 0.35f, 0.35f, 0.25f);       // Hard Coded Easter Egg gray
                OriginalColorText       = new Color(0.3f, 0.35f, 0.35f, 0.25f);       // Hard Coded Easter Egg gray
                // Calling with t = 1 moves the image fully toward OriginalColor and the text
                // toward the gray in one step, since Update will not animate a non-interactable
                // button.
                LerpOriginal(1);


            }


        // The preview-mode check is independent of the settings check above, so a state can be
        // grayed by either one.
        if (SettingsService.IsPreviewModeOn && id != StateIDs.None)
            if (DisabledStatesForPreview.Instance.IsDisabled(id))
            {
                ThisButton.interactable = false;
                OriginalColorText   = new Color(0.3f, 0.35f, 0.35f, 0.25f);          // Hard Coded Easter Egg gray
                TextComponent.color = new Color(0.3f, 0.35f, 0.35f, 0.25f);          // Hard Coded Easter Egg gray
                if (ButtonBorder != null)
                    ButtonBorder.color = new Color(0.3f, 0.35f, 0.35f, 0.25f);       // Hard Coded Easter Egg gray
            LerpOriginal(1);
            }
        

    }

    private void Update()
    {
        if (ThisButton.interactable)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) currentLerpTime = lerpTime;

            // Normalized progress from 0 to 1 over lerpTime.
            float t = currentLerpTime / lerpTime;

            // Smootherstep 6t⁵ − 15t⁴ + 10t³, which eases in and out; for example 0.25 becomes
            // about 0.10 and 0.5 stays 0.5.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            if (cid == ColorID.Original)
            {
                LerpOriginal(t);
            }
            else if (cid == ColorID.Active)
            {
                // The active look is not faded; it is reapplied every frame.
                SetActiveColor();
            }
            else if (cid == ColorID.Hover)
            {
                LerpHover(t);
            }
        }
    }

    private void SetActiveColor()
    {
        Img.color           = ActiveColor;
        TextComponent.color = Color.white;
    }

    /// <summary>
    /// With the controller's useShader flag, the material's "_Blend" value goes from 0 to 1 instead
    /// of the image being tinted. Otherwise the image moves from OriginalColor toward
    /// TargetImageColor, and the text moves from OriginalColorText toward TargetTextColor.
    /// </summary>
    private void LerpHover(float t)
    {
        if (controller && controller.useShader)
        {
            Img.material.SetFloat("_Blend", t);
        }
        else
        {
            Color colorA = Colorx.Slerp(OriginalColor, TargetImageColor, t);
            Img.color = colorA;
        }

        if (TextComponent != null)
        {
            Color colorAT = Colorx.Slerp(OriginalColorText, TargetTextColor, t);
            TextComponent.color = colorAT;
        }
    }

    /// <summary>
    /// Blends from the current colors rather than a fixed start, so repeated calls with rising t
    /// pull the button back toward its resting look. In shader mode the "_Blend" value runs from 1
    /// back to 0.
    /// </summary>
    private void LerpOriginal(float t)
    {
        if (controller && controller.useShader)
        {
            Img.material.SetFloat("_Blend", 1f - t);
        }
        else
        {
            Img.color = Colorx.Slerp(Img.color, OriginalColor, t);
        }

        if (TextComponent != null)
        {
            TextComponent.color = Colorx.Slerp(TextComponent.color, OriginalColorText, t);
        }
    }
}
