/*
 * Animates a UI element's RectTransform: rotation about Z, a size pulse, a scale pulse and an
 * alpha pulse on an attached Image. When scaleFrameIndependent is set, it instead runs a timed
 * scale up and down driven by state kept on a KickerInMatch. Awake records the default rotation,
 * size, scale and alpha that the loops pulse around and restore. Start and Update launch
 * RotateAndPulse or ScalePulse, which share isCoroutineRunning, so only one runs at a time.
 * StopAnimations and StartAnimations only flip flags: the running loop notices on its next frame,
 * and Update relaunches one when none is running.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class RectRotator : MonoBehaviour
{
    [SerializeField]
    private bool shouldRotate = true;
    [TooltipAttribute("+ = Counter clock wise; - = Clock wise")]
    [SerializeField]
    private float rotationSpeed = 10f;
    [SerializeField]
    private bool shouldPulse = true;
    [SerializeField]
    private bool shouldScalePulse = true;
    /// <summary>
    /// Used only with scaleFrameIndependent, when OnEnable copies the partner's rotation, size and
    /// scale.
    /// </summary>
    [SerializeField]
    private RectRotator jerseyOrPortraitTogglePartner = null; // Reference to get/set default values when reactivated from jersey portrait
    [SerializeField]
    private KickerInMatch kickerInMatch = null;
    [SerializeField]
    private bool scaleFrameIndependent = false;
    [SerializeField]
    private float scaleFactorStart;
    [SerializeField]
    private float scaleFactorEnd;
    [SerializeField]
    private float scaleTimeElapsed;
    
    [SerializeField]
    private float pulseSpeed = 1f;
    [TooltipAttribute("1 == 100% | Element will grow to n% of current size. E.G. 200 > 400 Width and Height")]
    [SerializeField]
    private float pulseScalePercentage = 1f;
    [SerializeField]
    private bool isChangingColor = false;
    [SerializeField]
    private bool useCoSine = false;
    [SerializeField]
    private float transparencyChangeSpeed = 1f;
    [SerializeField]
    private float minTransparency = 0.25f;

    [SerializeField]
    private RectTransform rtf;
    private Image image;
    private Quaternion defaultRotation;
    private Vector2 defaultSize;
    private Vector3 defaultScale;
    private float defaultAlpha;
    /// <summary>
    /// Value that both anchorMin and anchorMax must equal for size pulsing, checked in Start.
    /// </summary>
    private Vector2 center = new Vector2(0.5f, 0.5f);
    /// <summary>
    /// Each coroutine sets this before its first yield, so the second launch check in the same
    /// Start or Update call already sees it and is skipped.
    /// </summary>
    private bool isCoroutineRunning;
    public Vector2 DefaultSize { get => defaultSize; set => defaultSize = value; }
    public Vector2 DefaultScale { get => defaultScale; set => defaultScale = value; }
  
    public void StopAnimations(bool pulsing = true, bool rotation = true, bool scalePulsing = true)
    {
        if (rotation) shouldRotate = false;
        if (pulsing) shouldPulse = false;
        if (scalePulsing) shouldScalePulse = false;
    }
    
    /// <summary>
    /// In frame-independent mode this also starts the scale-up on the KickerInMatch if it is idle.
    /// </summary>
    public void StartAnimations(bool pulsing = true, bool rotation = true, bool scalePulsing = true)
    {
        if (scaleFrameIndependent)
        {
            StartScaling();
        }

        shouldRotate = rotation;
        shouldPulse = pulsing;
        shouldScalePulse = scalePulsing;
    }

    private void Awake()
    {
        if (rtf == null)
        {
            rtf = GetComponent<RectTransform>();
        }

        image = GetComponent<Image>();

        if (image != null)
        {
            defaultAlpha = image.color.a;
        }

        Setup();
    }

    /// <summary>
    /// Runs after Awake, so the recorded defaults stay those from Awake even though the partner's
    /// current transform is copied here.
    /// </summary>
    private void OnEnable()
    {
        if (scaleFrameIndependent && jerseyOrPortraitTogglePartner != null)
        {
            rtf.localRotation = jerseyOrPortraitTogglePartner.rtf.localRotation;
            rtf.sizeDelta = jerseyOrPortraitTogglePartner.rtf.sizeDelta;
            rtf.localScale = jerseyOrPortraitTogglePartner.rtf.localScale;
        }
    }

    private void Setup()
    {
        defaultRotation = rtf.localRotation;
        defaultSize = rtf.sizeDelta;
        defaultScale = rtf.localScale;
    }

    void Start()
    {
        if (scaleFrameIndependent)
        {
            ScaleFrameIndependent();
            return;
        }

        if (shouldPulse)
        {
            // Pulsing changes sizeDelta, which equals the rendered size only when both anchors sit
            // at the centre.
            if (rtf.anchorMin != center || rtf.anchorMax != center)
            {
                throw new UnityException("Anchors must be 0.5f! (Centered) for pulsing to work properly!");
            }
        }

        if (!isCoroutineRunning && (shouldRotate || shouldPulse))
        {
            StartCoroutine(RotateAndPulse());
        }

        if (!isCoroutineRunning && shouldScalePulse)
        {
            StartCoroutine(ScalePulse());
        }
    }

    private void Update()
    {
        if (scaleFrameIndependent)
        {
            ScaleFrameIndependent();
            return;
        }

        if (!isCoroutineRunning)
        {
            if (shouldRotate || shouldPulse)
            {
                StartCoroutine(RotateAndPulse());
            }
        }

        if (!isCoroutineRunning && shouldScalePulse)
        {
            StartCoroutine(ScalePulse());
        }
    }

    private void StartScaling()
    {
        if (kickerInMatch.ScaleMode == KickerInMatch.SCALE_MODE.none)
        {
            kickerInMatch.ScaleMode = KickerInMatch.SCALE_MODE.scaleUp;
        }
    }

    /// <summary>
    /// Steps a state machine kept on kickerInMatch: scaleUp for ScaleUpDuration, then scaleDown for
    /// ScaleDownDuration, then none. On a switch the elapsed time is clamped to the duration, so
    /// that frame evaluates the curve at time 1, then it is reset to 0 after the scale is written.
    /// Scale down reuses ScaleUpCurve as 1 minus its value. With ScaleStart 1, ScaleEnd 1.5 and a
    /// curve value of 0.5, x and y become 1.25.
    /// </summary>
    private void ScaleFrameIndependent()
    { 
        if (kickerInMatch.ScaleMode != KickerInMatch.SCALE_MODE.none)
        {
            kickerInMatch.ScaleTimeElapsed += Time.deltaTime;
            KickerInMatch.SCALE_MODE scaleMode = kickerInMatch.ScaleMode;
            float scaleFactor;
            float t = 1;
            switch (kickerInMatch.ScaleMode)
            {
                case KickerInMatch.SCALE_MODE.scaleUp:
                    if (kickerInMatch.ScaleTimeElapsed >= kickerInMatch.ScaleUpDuration)
                    {
                        kickerInMatch.ScaleTimeElapsed = kickerInMatch.ScaleUpDuration;
                        kickerInMatch.ScaleMode = KickerInMatch.SCALE_MODE.scaleDown;
                    }
                    t = kickerInMatch.ScaleTimeElapsed / kickerInMatch.ScaleUpDuration;
                    t = kickerInMatch.ScaleUpCurve.Evaluate(t);
                    break;
                case KickerInMatch.SCALE_MODE.scaleDown:
                    if (kickerInMatch.ScaleTimeElapsed >= kickerInMatch.ScaleDownDuration)
                    {
                        kickerInMatch.ScaleTimeElapsed = kickerInMatch.ScaleDownDuration;
                        kickerInMatch.ScaleMode = KickerInMatch.SCALE_MODE.none;
                    }
                    t = kickerInMatch.ScaleTimeElapsed / kickerInMatch.ScaleDownDuration;
                    t = 1 - kickerInMatch.ScaleUpCurve.Evaluate(t);
                    break;
            }

            scaleFactor = kickerInMatch.ScaleStart + (kickerInMatch.ScaleEnd - kickerInMatch.ScaleStart) * t;
            rtf.localScale = new Vector3(scaleFactor, scaleFactor, defaultScale.z);


            if (kickerInMatch.ScaleMode != scaleMode)
            {
                kickerInMatch.ScaleTimeElapsed = 0;
            }
        }
    }

    /// <summary>
    /// time grows by one per frame, not per second, so the pulse rate follows the frame rate. Scale
    /// is defaultScale plus sin² (or cos²) times defaultScale times pulseScalePercentage, rounded
    /// to two decimals: with a default of 1 and a percentage of 1 it swings between 1 and 2. Once
    /// shouldScalePulse is cleared, the formula keeps running until the scale is back at
    /// defaultScale.
    /// </summary>
    private IEnumerator ScalePulse()
    {
        isCoroutineRunning = true;

        float time = 0f;
        if (rtf == null)
        {
            // rtf is null only before Awake has run, so this does the same setup early.
            Awake();
        }
        while (shouldScalePulse || (!shouldScalePulse && rtf.localScale != defaultScale))
        {
            var pulseScaleChangeX = defaultScale.x * pulseScalePercentage;
            var pulseScaleChangeY = defaultScale.y * pulseScalePercentage;

            if (!useCoSine)
            {
                rtf.localScale = new Vector3((float)Math.Round(defaultScale.x + Mathf.Pow(Mathf.Sin(time * pulseSpeed), 2f) * pulseScaleChangeX, 2), (float)Math.Round(defaultScale.y + Mathf.Pow(Mathf.Sin(time * pulseSpeed), 2f) * pulseScaleChangeY, 2), defaultScale.z);
            }
            else
            {
                rtf.localScale = new Vector3((float)Math.Round(defaultScale.x + Mathf.Pow(Mathf.Cos(time * pulseSpeed), 2f) * pulseScaleChangeX, 2), (float)Math.Round(defaultScale.y + Mathf.Pow(Mathf.Cos(time * pulseSpeed), 2f) * pulseScaleChangeY, 2), defaultScale.z);
            }
            time++;
            yield return new WaitForEndOfFrame();
        }
        if (rtf.localScale != defaultScale)
        {
            rtf.localScale = Vector3.Lerp(rtf.localScale, defaultScale, Mathf.Abs(Mathf.Cos(Time.timeSinceLevelLoad * pulseSpeed)));
        }
        isCoroutineRunning = false;
        yield return null;
    }

    /// <summary>
    /// Rotation advances rotationSpeed degrees per second. The size pulse subtracts sin² times
    /// defaultSize times pulseScalePercentage, so the element shrinks from its default: width 200
    /// with a percentage of 0.5 swings between 200 and 100. Anything switched off snaps back to its
    /// default, and on exit rotation and size are reset.
    /// </summary>
    private IEnumerator RotateAndPulse()
    {
        isCoroutineRunning = true;
        while (shouldRotate || shouldPulse)
        {
            if (shouldRotate)
            {
                rtf.Rotate(Vector3.forward, (rotationSpeed) * Time.deltaTime);
            }
            else
            {
                if (rtf.rotation != defaultRotation)
                {
                    rtf.rotation = defaultRotation;
                }
            }

            if (shouldPulse)
            {
                var pulseScaleChangeX = defaultSize.x * pulseScalePercentage;
                var pulseScaleChangeY = defaultSize.y * pulseScalePercentage;

                if (!useCoSine)
                {
                    rtf.sizeDelta = new Vector2((defaultSize.x - Mathf.Pow(Mathf.Sin(Time.timeSinceLevelLoad * pulseSpeed), 2f) * pulseScaleChangeX), defaultSize.y - Mathf.Pow(Mathf.Sin(Time.timeSinceLevelLoad * pulseSpeed), 2f) * pulseScaleChangeY);
                }
                else
                {
                    rtf.sizeDelta = new Vector2((defaultSize.x - Mathf.Pow(Mathf.Cos(Time.timeSinceLevelLoad * pulseSpeed), 2f) * pulseScaleChangeX), defaultSize.y - Mathf.Pow(Mathf.Cos(Time.timeSinceLevelLoad * pulseSpeed), 2f) * pulseScaleChangeY);
                }
            }
            else
            {
                if (rtf.sizeDelta != defaultSize)
                {
                    rtf.sizeDelta = defaultSize;
                }
            }
            // image is read on every pass while changing color, so that needs an Image on the same object.
            if (isChangingColor)
            {
                // Alpha runs from defaultAlpha + minTransparency down to defaultAlpha - 1 +
                // minTransparency: with 1 and 0.25 that is 1.25 down to 0.25.
                if (!useCoSine)
                {
                    image.color = new Color(image.color.r, image.color.g, image.color.b, defaultAlpha - Mathf.Pow(Mathf.Sin(Time.timeSinceLevelLoad * transparencyChangeSpeed), 2f) + minTransparency);
                }
                else
                {
                    image.color = new Color(image.color.r, image.color.g, image.color.b, defaultAlpha - Mathf.Pow(Mathf.Cos(Time.timeSinceLevelLoad * transparencyChangeSpeed), 2f) + minTransparency);
                }
            }
            else
            {
                if (image != null && image.color.a != defaultAlpha)
                {
                    image.color = new Color(image.color.r, image.color.g, image.color.b, defaultAlpha);
                }
            }

            yield return new WaitForEndOfFrame();
        }
        rtf.localRotation = defaultRotation;
        rtf.sizeDelta = defaultSize;
        isCoroutineRunning = false;
        yield return null;
    }
}
