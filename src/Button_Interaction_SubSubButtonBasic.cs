/*
 * A simpler button-color driver whose only states are Original and Active, with active status
 * coming solely from the public IsActive flag instead of a controller. Pointer enter always
 * selects Active and pointer exit selects Original unless the flag is set. While the button is
 * interactable, Update fades between fixed endpoints, so the hover look and the active look are
 * the same.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button_Interaction_SubSubButtonBasic : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public enum ColorID
    {
        None,
        Original,
        Active
    }

    /// <summary>
    /// Set from outside; when true, pointer exit keeps the Active look.
    /// </summary>
    public bool            IsActive;
    public Button          ThisButton;
    public TextMeshProUGUI TextComponent;

    public Image Img;
    public Image ButtonBorder;

    public Color HoverColor;
    public Color HiddenColor;

    public Color TargetTextColor  = new Color(0.75f, 0.75f, 0.75f, 1f);
    public Color TargetImageColor = new Color(1, 1, 1, 1);

    [SerializeField] Color OriginalColor;
    [SerializeField] Color OriginalColorText;

    public ColorID cid = ColorID.Original;

    private float currentLerpTime;
    private float lerpTime = 0.3f;

    public void OnPointerEnter(PointerEventData eventData)
    {
        ThisButton.OnPointerEnter(eventData);

        // Both branches choose Active. Only a button without IsActive restarts the fade from 0; an
        // active button keeps its current progress.
        if (ActiveButtonCheck())
            cid = ColorID.Active;
        else
        {
            currentLerpTime = 0;
            cid             = ColorID.Active;
        }

        if (ThisButton.interactable) SettingsService.SoundMgr.PlayMainBtnHover();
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

    private bool ActiveButtonCheck()
    {
        return IsActive ;
    }

    private void Start()
    {
        currentLerpTime = lerpTime;

        // Start fixes the resting colors: the image uses HiddenColor, and if there is text, it
        // rests at mid gray and targets white, overriding the inspector values.
        OriginalColor = Img.color;
        OriginalColor = HiddenColor;
        if (TextComponent != null)
        {
            OriginalColorText = TextComponent.color;
            OriginalColorText = new Color(0.5f, 0.5f, 0.5f, 1f);
            TargetTextColor   = new Color(1, 1, 1, 1);
        }
    }

    private void Update()
    {
        if (ThisButton.interactable)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) currentLerpTime = lerpTime;

            float t = currentLerpTime / lerpTime;

            // Same smootherstep easing as elsewhere, so t rises from 0 to 1 over 0.3 s.
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            if (cid == ColorID.Original)
            {
                LerpOriginal(t);
            }
            else if (cid == ColorID.Active)
            {
                LerpActive(t);
            }
        }
    }

    /// <summary>
    /// Fades the image from OriginalColor toward TargetImageColor and the text from gray toward
    /// white.
    /// </summary>
    private void LerpActive(float t)
    {
        Color colorA = Colorx.Slerp(OriginalColor, TargetImageColor, t);

        Img.color = colorA;

        if (TextComponent != null)
        {
            Color colorAT = Colorx.Slerp(OriginalColorText, TargetTextColor, t);
            TextComponent.color = colorAT;
        }
    }
    private void LerpOriginal(float t)
    {
        // Starts from the fixed TargetImageColor, not the current color, so after an exit resets
        // the timer the fade begins at the active look and moves back to the resting colors.
        Color colorA = Colorx.Slerp(TargetImageColor, OriginalColor, t);

        Img.color = colorA;

        if (TextComponent != null)
        {
            TextComponent.color = Colorx.Slerp(TargetTextColor, OriginalColorText, t);
        }
    }
}
