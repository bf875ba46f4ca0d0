/*
 * Drives the main menu buttons: MainButtonInteraction fades each button's image, text and icon
 * between a default look and a hover look, and MainNavigationControl tracks the active and hovered
 * buttons. Hover and exit set cid and restart a 0.3 second fade, while press and click apply the
 * active colours at once and skip the fade. A button flagged with DevelopmentDeactivation is
 * dimmed, made non-interactable and then ignored by the pointer handlers and by the controller's
 * reset. The controller field is set by UpgradeButtons and must be in place before pointer events
 * arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MainButtonInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
{
    
Color TextColor = Color.white;
/// <summary>
/// Resting image colour: the green hover tint with alpha 0, so the background is invisible by
/// default.
/// </summary>
Color ImageColor = new Color(123.0f / 255.0f, 187.0f / 255.0f, 75.0f / 255.0f, 0f);
Color DeactiveColor = new Color(0.3f,0.35f,0.35f,0.25f);
Color green = new Color(123.0f / 255.0f, 187.0f / 255.0f, 75.0f / 255.0f,1f);

public enum ColorID
{
    None,
    ToDefault,
    ToColorize,

};
/// <summary>
/// Chooses the Update fade: ToDefault returns to the resting colours, ToColorize moves to the hover
/// colours, and None writes nothing.
/// </summary>
public ColorID cid = ColorID.ToDefault;

float lerpTime = 0.3f;
float currentLerpTime;
public float EffectSpeedFactor = 1;


public MainNavigationControl controller;
public Button ThisButton;
public Image MainImage;
public TextMeshProUGUI teMeshPro = null;
public Image Icon = null;
public Image IconBG = null;
public Image IconTopLight = null;
public Image[] EffectImages;


private Color originalIconColor;
private Color OriginalTextColor;
public Color HoverTextColor;

private Color OriginalImageColor;
public Color HoverImageColor;

private Color[] OriginalEffectColors;


private Color imgCol;
private Color txtCol;
private Color iconCol;


/// <summary>
/// Snaps to the resting colours with no fade; currentLerpTime is left alone, so a fade still in
/// progress continues over the next frames.
/// </summary>
public void Reset()
{
    MainImage.color = ImageColor;
    teMeshPro.color = OriginalTextColor;
    Icon.color = originalIconColor;
}



    public void OnPointerEnter(PointerEventData eventData)
{
    ThisButton.OnPointerEnter(eventData);
    // Non-interactable buttons, including development-deactivated ones, get no hover styling and
    // no sound.
    if (ThisButton.IsInteractable())
    {
        controller.CurrentHoveredButton = ThisButton;
        // Only non-active buttons restart the fade; an active button whose fade has finished keeps
        // currentLerpTime at lerpTime, so Update writes nothing and its active colours stay.
        if (controller.ActiveButton != null)
        {
            if (ThisButton == controller.ActiveButton)
            {
                cid = ColorID.ToColorize;
            }
            else
            {
                currentLerpTime = 0f;
                cid = ColorID.ToColorize;
            }
        }
        else
        {
            currentLerpTime = 0f;
            cid = ColorID.ToColorize;
        }

        SettingsService.SoundMgr.PlayMainBtnHover();
    }
}



public void OnPointerClick(PointerEventData eventData)
{
    if (ThisButton.IsInteractable())
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            ActiveDesignOverride();
            // 1 is above lerpTime (0.3), so the next Update clamps it to lerpTime, the inequality
            // test there fails and the fade is skipped, which keeps the colours just set.
            currentLerpTime = 1f;
            controller.SetActiveButton(ThisButton);
        }

    }
}

public void OnPointerDown(PointerEventData eventData)
{
    ThisButton.OnPointerDown(eventData);

    if (ThisButton.IsInteractable())
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
                // Applies the active colours on press, before any click completes, and skips the
                // fade the same way a click does.
                ActiveDesignOverride();
                currentLerpTime = 1f;
        }
    }

}

public void OnPointerUp(PointerEventData eventData)
{
        ThisButton.OnPointerUp(eventData);
}

public void OnPointerExit(PointerEventData eventData)
    {
        if (ThisButton.IsInteractable())
        {
            ThisButton.OnPointerExit(eventData);

            // The active button stays colorized; any other button, including while none is active,
            // restarts the fade toward default.
            if (controller.ActiveButton != null && ThisButton == controller.ActiveButton)
            {
                cid = ColorID.ToColorize;
            }
            else if (controller.ActiveButton != ThisButton)
            {
                currentLerpTime = 0f;
                cid = ColorID.ToDefault;
            }
        }
    }

    void Start()
{

    ThisButton = GetComponent<Button>();
    // The image colour is stored with full alpha; ActiveDesignOverride restores it when the button
    // is activated.
    OriginalImageColor = new Color(MainImage.color.r, MainImage.color.g, MainImage.color.b, 1f);
    OriginalTextColor = teMeshPro.color;

        originalIconColor = GameDesignData.Colors.GuiBase.StartMenuIconColorBase;

        // Each effect image's colour is saved, and then the image is hidden by clearing it to
        // transparent.
        OriginalEffectColors = new Color[EffectImages.Length];
    for(int i=0;i< EffectImages.Length; i++)
        {
       
            OriginalEffectColors[i] = EffectImages[i].color;
            EffectImages[i].color = Color.clear;
          
            
        }

    ThisButton.onClick.AddListener(() => { ActiveDesignOverride(); });

        if (DevelopmentDeactivation)
        {
            Debug.LogWarning("Disabled " + ThisButton.gameObject.name + "! Not implemented? To enable: GameView Pefab > Activate Gameobject > Disable 'DevelopmentDeactivation' bool in MainButtonInteraction component");
        }
}


    //Activate Design
    private void ActiveDesignOverride()
    {
        Icon.color = Color.white;
        teMeshPro.color = Color.white;
        MainImage.color = OriginalImageColor;
    }


    /// <summary>
    /// Makes the button non-interactable and dims it; IconBG and IconTopLight keep their RGB but
    /// drop to alpha 0, so both must be assigned.
    /// </summary>
    private void DeactivateMe()
    {
        ThisButton.interactable = false;
        Icon.color = DeactiveColor;
        teMeshPro.color = DeactiveColor;
        MainImage.color = ImageColor;

        IconBG.color = new Color(IconBG.color.r, IconBG.color.g, IconBG.color.b, 0f);
        IconTopLight.color = new Color(IconTopLight.color.r, IconTopLight.color.g, IconTopLight.color.b,0f);
    }
   


    public bool DevelopmentDeactivation = false;
    // Update is called once per frame
    void Update()
{
        if (!DevelopmentDeactivation)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float t = currentLerpTime / lerpTime;
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            // The exact float comparison works because the clamp above assigns lerpTime itself;
            // once a fade is done, colours set directly elsewhere persist.
            if (currentLerpTime != lerpTime)
            {
              

                if (cid == ColorID.ToDefault)
                {
                    // Example: halfway through (currentLerpTime 0.15, eased t 0.5) the image sits
                    // midway between HoverImageColor and the transparent ImageColor.
                    imgCol = Colorx.Slerp(HoverImageColor, ImageColor, t);

                    // Blending from the current text colour each frame moves the text back toward
                    // OriginalTextColor.
                    txtCol = Colorx.Slerp(teMeshPro.color, OriginalTextColor, t);

                    iconCol = Colorx.Slerp(Color.white, originalIconColor, t);
                    MainImage.color = imgCol;

                    if (teMeshPro != null)
                    {
                        teMeshPro.color = txtCol;
                    }
                    if (Icon != null)
                    {
                        Icon.color = iconCol;
                    }


                }
                else if (cid == ColorID.ToColorize)
                {
                    imgCol = Colorx.Slerp(ImageColor, HoverImageColor, t);

                    // As in the ToDefault branch, blending from the current text colour makes the
                    // text approach HoverTextColor over successive frames.
                    txtCol = Colorx.Slerp(teMeshPro.color, HoverTextColor, t);

                    iconCol = Colorx.Slerp(originalIconColor, Color.white, t);

                    MainImage.color = imgCol;
                    if (teMeshPro != null)
                    {
                        teMeshPro.color = txtCol;
                    }
                    if (Icon != null)
                    {
                        Icon.color = iconCol;
                    }

                }

            }
        }
        else
        {
            // DeactivateMe runs only once, because it clears interactable.
            if (ThisButton.interactable)
            {
                DeactivateMe();
            }
        }

    }
}



public class MainNavigationControl : MonoBehaviour
{

    [Header("Active Button")]
    public Button ActiveButton;
    [Header("Current Hovered Button")]
    public Button CurrentHoveredButton;

    [Header("Button List")]
    public List<Button> DebugList;
    public Dictionary<SMID,Button> Navigation;




    /// <summary>
    /// Does nothing if the button is already active. Otherwise each entry is visited once: the
    /// match is activated and every other entry is reset. If the button is not in Navigation, all
    /// entries are reset and ActiveButton is unchanged.
    /// </summary>
    public void SetActiveButton(Button button)
    {
        if (button!=ActiveButton)
        {
            foreach (KeyValuePair<SMID, Button> entry in Navigation)
            {  
                if (entry.Value == button)
                {
                    ActivateButton(entry.Value);
                }
                else
                {
                    ResetNonActiveButton(entry.Value);
                }
            }
        }

    }

    private void ActivateButton(Button button)
    {
        ActiveButton = button;

        // Only alpha is forced to 1 and the RGB stays; cid ToColorize then holds the hover look.
        button.image.color = new Color(button.image.color.r, button.image.color.g, button.image.color.b, 1f);

        button.GetComponent<MainButtonInteraction>().cid = MainButtonInteraction.ColorID.ToColorize;
    }

    private void ResetNonActiveButton(Button button)
    {
        // Deactivated buttons are skipped so that Reset does not overwrite their dimmed colours.
        if(button.GetComponent<MainButtonInteraction>().DevelopmentDeactivation) { return; }
        button.GetComponent<MainButtonInteraction>().cid = MainButtonInteraction.ColorID.ToDefault;
        button.GetComponent<MainButtonInteraction>().Reset();
    }


    public void UpgradeButtons()
    {
        foreach (KeyValuePair<SMID, Button> entry in Navigation)
        {
            entry.Value.GetComponent<MainButtonInteraction>().controller = this;
        }
    }


}
