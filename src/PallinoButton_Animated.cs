/*
 * Animates a button's width between a closed size and an open size while a character animation
 * plays. The closed size is the width of the icon container, and the open size is the inner
 * button's width scaled by spacing. OpenButton and CloseButton either snap the size or start
 * LerpTo, stopping any running resize first so only one runs. The inner button is shown before
 * opening and hidden only after closing completes. Clicks on the inner button are forwarded to
 * onClick, and the pointer handler toggles the state only when toggleStateOnClick is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;


public class PallinoButton_Animated : MonoBehaviour, IPointerClickHandler
{
    public enum State
    {
        Open,
        Closed,
    }

    public enum AnimDirection
    {
        Centered,
        LeftToRight,
        RightToLeft
    }

    [Space]
    public State initialState = State.Closed;

    [Header("Settings")]
    public string buttonLocaKey;

    public float spacing = 1.5f;
    [SerializeField] private float lerpSpeed = 20f;
    [HideInInspector] public UnityEvent onClick = new UnityEvent();
    public AnimDirection _direction;

    [Header("Debug")]

    [SerializeField] bool toggleStateOnClick;

    [Header("References")]
    [SerializeField] private PallinoAnimation pallinoAnimation;
    [SerializeField] private RectTransform iconContainer;
    [SerializeField] private ButtonScript_Redesign button;
    [SerializeField] private TextMeshProUGUI buttonText;

    #region Properties

    /// <summary>
    /// Updated at the start of each transition, not when it finishes, so a toggle reverses a
    /// transition still in progress.
    /// </summary>
    public State CurrentState { get; private set; }

    /// <summary>
    /// Re-pivots on every set; the pivot's x decides which edge stays fixed while the width
    /// changes, 0 keeping the left edge and 1 the right.
    /// </summary>
    public AnimDirection Direction
    {
        get => _direction;
        set
        {
            _direction = value;
            SetPivot();
        }
    }

    private RectTransform rect;

    private Vector2 ClosedSize => new Vector2(iconContainer.sizeDelta.x, rect.sizeDelta.y);

    /// <summary>
    /// Read from the inner button's RectTransform on each access, so later changes to its size
    /// affect the next open.
    /// </summary>
    private Vector2 OpenSize
    {
        get
        {
            var sizeDelta = button.gameObject.GetComponent<RectTransform>().sizeDelta;
            return new Vector2(sizeDelta.x * spacing, sizeDelta.y);
        }
    }
    #endregion

    #region Unity Methods

    private void Awake()
    {
        rect = GetComponent<RectTransform>();

        // rect must be assigned before SetPivot, which writes its pivot.
        SetPivot();

        if (initialState == State.Closed)
            rect.sizeDelta = new Vector2(iconContainer.sizeDelta.x, rect.sizeDelta.y);
        else
            rect.sizeDelta = OpenSize;
    }

    private void Start()
    {
        // Forwards the inner button's clicks to this component's onClick listeners.
        button.GetButton().onClick.AddListener(() => onClick.Invoke());
        buttonText.text = SettingsService.GetLocalizedWord(buttonLocaKey);
    }

    #endregion
    #region Methods

    public void OpenButton(bool instant = false, PallinoAnimation.PallinoAnimations animWhenOpening = PallinoAnimation.PallinoAnimations.ThumbsUp)
    {
        // Activated before growing so the button is visible during the resize; the animation is
        // played instantly and set to loop.
        button.gameObject.SetActive(true);
        pallinoAnimation.SetAnimation(animWhenOpening, true, true);

        if (instant)
        {
            StopAllCoroutines();
            CurrentState = State.Open;
            rect.sizeDelta = OpenSize;
            return;
        }

        StopAllCoroutines();
        StartCoroutine(LerpTo(State.Open));
    }

    public void CloseButton(bool instant = false)
    {
        pallinoAnimation.ResetToIdle(true);

        if (instant)
        {
            StopAllCoroutines();
            CurrentState = State.Closed;
            rect.sizeDelta = ClosedSize;
            button.gameObject.SetActive(false);
            return;
        }

        // When not instant, the inner button stays active while shrinking and is hidden by LerpTo
        // once the closed width is reached.
        StopAllCoroutines();

        StartCoroutine(LerpTo(State.Closed));
    }

    public void ToggleButtonState(bool instant = false)
    {
        switch (CurrentState)
        {
            case State.Open:
                CloseButton(instant);
                break;
            case State.Closed:
                OpenButton(instant);
                break;
            default:
                Debug.LogError($"Can't set Button State to {CurrentState}! State does not exist.");
                break;
        }
    }

    private void SetPivot()
    {
        switch (Direction)
        {
            case AnimDirection.Centered:
                rect.pivot = new Vector2(0.5f, rect.pivot.y);
                break;
            case AnimDirection.LeftToRight:
                rect.pivot = new Vector2(0.0f, rect.pivot.y);
                break;
            case AnimDirection.RightToLeft:
                rect.pivot = new Vector2(1.0f, rect.pivot.y);
                break;
            default:
                rect.pivot = new Vector2(0.5f, rect.pivot.y);
                break;
        }
    }

    private IEnumerator LerpTo(State s)
    {
        CurrentState = s;
        // The target width is read once, so a size change during the transition is not followed.
        var target = CurrentState == State.Open ? OpenSize.x : ClosedSize.x;

        // Each frame moves deltaTime times lerpSpeed of the remaining gap. At 60 fps with
        // lerpSpeed 20 that is a third, so a 300-unit gap shrinks to 200, then about 133. Lerp
        // clamps the fraction at 1, so at low frame rates it can reach the target in one step.
        while (!Mathf.Approximately(rect.sizeDelta.x, target))
        {
            rect.sizeDelta = new Vector2(
                Mathf.Lerp(rect.sizeDelta.x, target, Time.deltaTime * lerpSpeed),
                rect.sizeDelta.y);
            yield return null;
        }

        if (CurrentState == State.Closed)
            button.gameObject.SetActive(false);
        // Snaps to the exact target after the approximate stop.
        rect.sizeDelta = new Vector2(target, rect.sizeDelta.y);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (toggleStateOnClick)
            ToggleButtonState();
    }
    #endregion
}
