/*
 * Drives the hover, press and reset visuals of one office item. Pointer enter plays the item's
 * Animator clip, or a glow fade-in through StartGlowAnimation when that Animator is disabled.
 * Holding the left button freezes the glow animators and shows full white glow, and releasing it
 * restores them. Pointer exit and ResetAnims share ResetGlow, which clears the fade-in flag and
 * hides every glow image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ManagerBureauItemAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler, IPointerClickHandler
{
    [Header("Animation")]
    public Animator Animator;

    public List<AnimationClip> OnPointerEnterAnimation;

    [Header("GlowAnimation")]
    public Animator[] GlowAnimators;
    public AnimationClip GlowAnimation;
    [SerializeField] private StartGlowAnimation StartGlowAnimation;
    
    [SerializeField] private Image[] Glow;

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // ResetGlow sets this flag back to false when the pointer leaves.
        StartGlowAnimation.ShouldFadeIn = true;
        PlayOnHoverAnimation();
    }

    public virtual void PlayOnHoverAnimation()
    {
        if (Animator.enabled)
        {
            // Only the first clip of the list is played, looked up by its name, so the list needs
            // at least one entry.
            Animator.Play(OnPointerEnterAnimation[0].name);
        }
        else
        {
            StartGlowAnimation.FadeInGlow();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ResetGlow();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            WhiteGlow();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            OnClickBrightGlow();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void ResetAnims()
    {
        Animator.Rebind();// reset animator
        ResetGlow();
    }
    
    private void ResetGlowImgColor()
    {
        foreach (var image in Glow)
        {
            // Only visible images are rewritten; their RGB stays and only alpha drops to 0.
            if (image.color.a > 0f)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
            }
        }
    }
    
    /// <summary>
    /// Switches off every glow animator while the button is held, then sets each glow image to
    /// opaque white; WhiteGlow reverses both on release.
    /// </summary>
    private void OnClickBrightGlow()
    {
        foreach (var glowAnimator in GlowAnimators)
        {
            glowAnimator.enabled = false;
        }
        
        foreach (var image in Glow)
        {
            image.color = new Color(1, 1, 1, 1f);
        }
    }
    
    private void WhiteGlow()
    {
        foreach (var image in Glow)
        {
            // Release uses 0.85 alpha, slightly below the 1 used while pressed.
            image.color = new Color(1, 1, 1, 0.85f);
        }
        
        foreach (var glowAnimator in GlowAnimators)
        {
            glowAnimator.enabled = true;
        }
    }

    private void Awake()
    {
        // Keeps the main animator's state when its object is disabled, so a reset happens only
        // through the Rebind in ResetAnims.
        Animator.keepAnimatorControllerStateOnDisable = true;
    }

    // Start is called before the first frame update
    void Start()
    {}

    // Update is called once per frame
    void Update()
    {
        // Space replays the hover animation on every active item at once, without setting the
        // fade-in flag.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayOnHoverAnimation();
        }
    }

    private void ResetGlow()
    {
        // The glow animator objects stay off while the flag is cleared and the images are zeroed,
        // and are switched back on at the end.
        foreach (var animator in GlowAnimators)
        {
            animator.gameObject.SetActive(false);
        }

        StartGlowAnimation.ShouldFadeIn = false;
        
        ResetGlowImgColor();
        
        foreach (var animator in GlowAnimators)
        {
            animator.gameObject.SetActive(true);
        }
    }

}
