using UnityEngine;

/// <summary>
/// Class updates the item Animator on a change of value.. So it is necessary to register a onChange inside the Inspector.
/// </summary>
public class StartGlowAnimation : MonoBehaviour
{
    public ManagerBureauItemAnimation OfficeItemAnimation;

    public bool ShouldFadeIn { get; set; }

    public void FadeInGlow()
    {
        // The glow plays only after ShouldFadeIn has been set. Each glow Animator needs a state
        // named exactly like the GlowAnimation clip, because Play looks the state up by name.
        if (ShouldFadeIn)
            foreach (Animator glowAnimator in OfficeItemAnimation.GlowAnimators)
                glowAnimator.Play(OfficeItemAnimation.GlowAnimation.name);
    }
}
