/*
 * Drives a character's Animator and copies its current sprite into a child UI Image every frame.
 * On Start it selects an idle state through bool parameters and may play a chosen animation. That
 * happens at once, or, when idleDuration is positive, from Update once the current state's
 * normalized time passes idleDuration. Other components call SetAnimation, ResetToIdle or the
 * random-animation loop. Animations are addressed by the names returned by the two
 * GetAnimatorString overloads, and a "Loop" bool on the Animator is kept in step with playOnlyOnce
 * and idleDuration by UpdateLooping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This Class controlls the Animator of Empathy, State Translation is stored inside the animator.
///
/// </summary>
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(SpriteRenderer))]
public class PallinoAnimation : MonoBehaviour
{
    /// <summary>
    /// Each member maps to an Animator state and trigger of the same spelling through
    /// GetAnimatorString.
    /// </summary>
    public enum PallinoAnimations
    {
        Blink,
        FixShoe,
        Knock,
        Sigh,
        ThumbsUp,
        LookingAround,
        Grin,
        Funny,
        Proud,
        Weak,
        Sulky,
        Sad,
        Crying,
        Disappointed,
        Angry,
        Explaining,
        Presenting
    }

    /// <summary>
    /// What Type of animation should be played initially
    /// </summary>
    [Tooltip(
        "Art der Animation die abgespielt wird wenn Initiale Animation AN ist \n\nType of animation that should play if Initial Animation is ON")]
    public PallinoAnimations initialAnimationType = PallinoAnimations.ThumbsUp;

    /// <summary>
    /// After Selected animation is played, should it loop until other animation is played / Idle is started
    /// Or only play once and return to idle?
    /// </summary>
    [Tooltip(
        "Ob die ausgewählte animation nur einmal abspielt, dann idle. \n\nShould the selected animation play only once, then Idle")]
    public bool playOnlyOnce = true;

    /// <summary>
    /// Idle1 and Idle2 must keep the values 0 and 1, because SetIdleAnimation finds the other idle
    /// by casting an int.
    /// </summary>
    public enum PallinoIdleAnimations
    {
        Idle1,
        Idle2
    }

    [Tooltip(
        "Die Initiale Idle Animation (Starkes atmen, leichtes atmen) \n\nThe Initial Idle Animation (Hard breathing, Light breathing)")]
    [SerializeField]
    public PallinoIdleAnimations InitialIdleAnimation;

    [SerializeField] [Header("Start Animation")] [Tooltip(
        "Ob beim start eine Animation abgespielt wird \n\nShould an animation be played on Start")]
    public bool initialAnimation = false;

    /// <summary>
    /// Takes the value of playOnlyOnce once the delayed initial animation fires, so Update stops
    /// retriggering only when playOnlyOnce is true.
    /// </summary>
    private bool playedOnce = false;

    /// <summary>
    /// Compared in Update with normalized time, where 1 is one full pass through the current state,
    /// so a value of 2 waits about two passes.
    /// </summary>
    [Tooltip(
        "Wie lange die Idle dauert bis die animation abspielt \n\nHow long to play the Idle animation until returning to the selected animation")]
    public float idleDuration;

    [Tooltip(
        "Ob Idle übersprungen werden soll (Gewählte animation wird sofort abgespielt). Falls 'Idle Duration' über 0 ist, wird NUR die ERSTE idle übersprungen. Dann wird N sekunden geidlet. \n\nShould the Idle Animation get skipped (Selected animation will be played immediately)")]
    public bool skipIdleAnimation = false;

    private Image displayImage;
    [HideInInspector] public Animator Animator;
    private SpriteRenderer sRenderer;

    /// <summary>
    /// Loop condition for PlayRandomAnimations, cleared by StopPlaingRandomAnimations.
    /// </summary>
    private bool randomAnimations;

    private void Start()
    {
        Animator = GetComponent<Animator>();
        sRenderer = GetComponent<SpriteRenderer>();
        // GetComponentInChildren also searches this object itself; Update writes to the result
        // every frame, so an Image must be found.
        displayImage = GetComponentInChildren<Image>();
        UpdateLooping();

        SetIdleAnimation(InitialIdleAnimation);

        // With no idle delay, the initial animation starts now: instantly through Play if
        // skipIdleAnimation is set, otherwise through its trigger.
        if (initialAnimation && !(idleDuration > 0))
            SetAnimation(initialAnimationType, skipIdleAnimation);
        else if (initialAnimation && idleDuration > 0)
        {
            // With a positive delay, skipping zeroes idleDuration, so the delayed check in Update
            // never fires and SetAnimation's UpdateLooping recomputes Loop with the zero value.
            // Without skipping, nothing plays here, and Update triggers the animation later.
            if (skipIdleAnimation)
                idleDuration = 0;
            SetAnimation(initialAnimationType, skipIdleAnimation);
        }
    }

    private void Update()
    {
        // Copies the SpriteRenderer's current frame into the UI Image so the animation shows on a
        // canvas.
        displayImage.sprite = sRenderer.sprite;
        // Example: with idleDuration 1.5, the trigger fires on the first frame where layer 0's
        // normalized time exceeds 1.5. When playOnlyOnce is false, playedOnce stays false, and the
        // check fires again on later frames whenever the current state passes the threshold.
        if (initialAnimation && !playedOnce && idleDuration > 0)
            if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > idleDuration)
            {
                SetAnimation(initialAnimationType);
                playedOnce = playOnlyOnce;
            }
    }

    public void SetIdleAnimation(PallinoIdleAnimations idleAnim)
    {
        // Finds the other idle: Idle1 gives 1, which casts to Idle2, and Idle2 gives 0, which
        // casts to Idle1. Clearing the other bool first leaves a single idle bool set.
        int i = idleAnim == PallinoIdleAnimations.Idle1 ? 1 : 0;
        var other = (PallinoIdleAnimations) i;

        Animator.SetBool(GetAnimatorString(other), false);
        Animator.SetBool(GetAnimatorString(idleAnim), true);
    }


    /// <summary>
    /// Set the current Animation to one of the given Options.
    /// </summary>
    /// <param name="anim">Which animation do you want to play?</param>
    /// <param name="instant">Should the animation interrupt the current one and instantly play (Trigger vs Play)?</param>
    public void SetAnimation(PallinoAnimations anim, bool instant = false, bool? looping = null)
    {
        // A non-null looping value overrides playOnlyOnce, with true meaning loop, and
        // UpdateLooping pushes the result to the Animator before the animation starts.
        if (looping != null)
            playOnlyOnce = !(bool) looping;


        UpdateLooping();
        // Play jumps straight into the named state, while SetTrigger leaves it to the controller's
        // transitions when to switch.
        if (instant)
            Animator.Play(GetAnimatorString(anim));
        else
            Animator.SetTrigger(GetAnimatorString(anim));
    }

    public void ResetToIdle(bool instant = false)
    {
        // Returns to InitialIdleAnimation, not to an idle chosen later through SetIdleAnimation.
        if (instant)
            Animator.Play(GetAnimatorString(InitialIdleAnimation));
        else
            Animator.SetTrigger(GetAnimatorString(InitialIdleAnimation));
    }

    public void PlayButtonNextAnimation()
    {
        SetAnimation(PallinoAnimations.ThumbsUp, true);
    }

    public void StartPlayingRandomAnimations(float timeBetweenAnims = 30f)
    {
        // Stopping all coroutines first keeps a single random loop running; it also ends any other
        // coroutine on this component.
        StopAllCoroutines();
        randomAnimations = true;
        // The interval is drawn once per start, within 25 percent either way: 30 gives a fixed gap
        // somewhere between 22.5 and 37.5 seconds for the whole run.
        StartCoroutine(PlayRandomAnimations(Random.Range(timeBetweenAnims - timeBetweenAnims * 0.25f,
            timeBetweenAnims + timeBetweenAnims * 0.25f)));
    }

    public void StopPlaingRandomAnimations()
    {
        // The loop sees this only after its current wait, and that iteration still triggers one
        // more animation.
        randomAnimations = false;
    }

    private IEnumerator PlayRandomAnimations(float timeBetweenAnims)
    {
        List<PallinoAnimations> anims = new List<PallinoAnimations>
            {PallinoAnimations.Blink, PallinoAnimations.Proud, PallinoAnimations.Grin, PallinoAnimations.LookingAround};

        while (randomAnimations)
        {
            yield return new WaitForSeconds(timeBetweenAnims);
            // Integer Random.Range excludes the upper bound, so indices 0 to 3 pick among the four
            // listed animations.
            SetAnimation(anims[Random.Range(0, anims.Count)]);
        }

        yield return null;
    }

    private void UpdateLooping()
    {
        // Loop is true only when the animation is not limited to one play and there is no idle
        // delay; for example, playOnlyOnce false with idleDuration 2 still sets Loop false.
        Animator.SetBool("Loop", !playOnlyOnce && !(idleDuration > 0));
    }

    private string GetAnimatorString(PallinoIdleAnimations idleAnim)
    {
        string animatorString = "Idle1";
        switch (idleAnim)
        {
            case PallinoIdleAnimations.Idle1:
                animatorString = "Idle1";
                break;
            case PallinoIdleAnimations.Idle2:
                animatorString = "Idle2";
                break;
            default:
                // Reached only for values outside the enum, such as an out-of-range int cast;
                // these are logged and fall back to Idle1.
                Debug.LogError(idleAnim.ToString() + " does not exist! Using 'Idle1'");
                animatorString = "Idle1";
                break;
        }

        return animatorString;
    }

    private string GetAnimatorString(PallinoAnimations anim)
    {
        string animatorString = "Blink";
        switch (anim)
        {
            case PallinoAnimations.Blink:
                animatorString = "Blink";
                break;
            case PallinoAnimations.FixShoe:
                animatorString = "FixShoe";
                break;
            case PallinoAnimations.Knock:
                animatorString = "Knock";
                break;
            case PallinoAnimations.Sigh:
                animatorString = "Sigh";
                break;
            case PallinoAnimations.ThumbsUp:
                animatorString = "ThumbsUp";
                break;
            case PallinoAnimations.LookingAround:
                animatorString = "LookingAround";
                break;
            case PallinoAnimations.Grin:
                animatorString = "Grin";
                break;
            case PallinoAnimations.Funny:
                animatorString = "Funny";
                break;
            case PallinoAnimations.Proud:
                animatorString = "Proud";
                break;
            case PallinoAnimations.Weak:
                animatorString = "Weak";
                break;
            case PallinoAnimations.Sulky:
                animatorString = "Sulky";
                break;
            case PallinoAnimations.Sad:
                animatorString = "Sad";
                break;
            case PallinoAnimations.Crying:
                animatorString = "Crying";
                break;
            case PallinoAnimations.Disappointed:
                animatorString = "Disappointed";
                break;
            case PallinoAnimations.Angry:
                animatorString = "Angry";
                break;
            case PallinoAnimations.Explaining:
                animatorString = "Explaining";
                break;
            case PallinoAnimations.Presenting:
                animatorString = "Presenting";
                break;
            default:
                // Fallback for values outside the enum: logs and plays Sad.
                Debug.LogError(anim.ToString() + " does not exist! Using 'Sad'");
                animatorString = "Sad";
                break;
        }

        return animatorString;
    }
}
