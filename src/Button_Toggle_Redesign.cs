/*
 * Provides a two-option toggle switch. Clicking either option's button or calling ChangeState sets
 * currentState, makes the chosen label fully opaque and the other half transparent, fires
 * ButtonPressedAction and slides the RoundButton knob toward the chosen side. Because the class
 * runs in edit mode, Update keeps the halves and knob laid out while the scene is edited. In play
 * mode that layout is redone only when an animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
[ExecuteInEditMode]
public class Button_Toggle_Redesign : MonoBehaviour
{
    public enum ButtonState
    {
        Option1,
        Option2
    }

    [Header("Texts")]
    [SerializeField]
    private TextMeshProUGUI Option1Text;
    [SerializeField]
    private TextMeshProUGUI Option2Text;

    [Header("Buttons")]
    [SerializeField]
    private Button OptionButton1;
    [SerializeField]
    private Button OptionButton2;

    [Header("Transforms")]
    [SerializeField]
    private RectTransform RoundButton;
    [SerializeField]
    private RectTransform Option1Transform;
    [SerializeField]
    private RectTransform Option2Transform;

    public UnityEvent ButtonPressedAction;

    [SerializeField]
    private float animationSpeed = 0.1f;
    [SerializeField]
    private int animationSteps = 10;

    public ButtonState currentState = ButtonState.Option1;
    /// <summary>
    /// Only OptionClicked checks this flag. The slide moves the knob relative to its current
    /// position, so a second slide started mid-way would add its distance on top.
    /// </summary>
    private bool IsAnimationRunning = false;
    private void Start()
    {
        OptionButton1.onClick.AddListener(() => { OptionClicked(ButtonState.Option1); });
        OptionButton2.onClick.AddListener(() => { OptionClicked(ButtonState.Option2); });
    }

    void Update()
    {
        // Runs only outside play mode, so the layout follows size changes made while editing.
        if (!Application.isPlaying)
        {
            ScaleButtons();
        }
    }

    /// <summary>
    /// Flips the state without checking IsAnimationRunning, and it always fires
    /// ButtonPressedAction.
    /// </summary>
    public void ChangeState()
    {
        if (currentState == ButtonState.Option1)
            currentState = ButtonState.Option2;
        else if (currentState == ButtonState.Option2)
            currentState = ButtonState.Option1;

        SetState();
    }

    private void OptionClicked(ButtonState state)
    {
        if (IsAnimationRunning)
            return;
        // Clicking the option that is already chosen does nothing and fires no event.
        if (currentState != state)
        {
            currentState = state;
            SetState();
        }
    }
    /// <summary>
    /// Keeps each label's RGB and changes only its alpha, between 1 and 0.5.
    /// </summary>
    private void SetState()
    {
        if (currentState == ButtonState.Option1)
        {
            Option1Text.color = new Color(Option1Text.color.r, Option1Text.color.g, Option1Text.color.b, 1f);
            Option2Text.color = new Color(Option2Text.color.r, Option2Text.color.g, Option2Text.color.b, 0.5f);
        }
        if (currentState == ButtonState.Option2)
        {
            Option1Text.color = new Color(Option1Text.color.r, Option1Text.color.g, Option1Text.color.b, 0.5f);
            Option2Text.color = new Color(Option2Text.color.r, Option2Text.color.g, Option2Text.color.b, 1f);
        }
        ButtonPressedAction.Invoke();
        StartCoroutine(ToggleAnimation(animationSpeed));
    }

    /// <summary>
    /// Splits the width in half using sizeDelta.x. For example, with a width of 200, Option1's
    /// right offset becomes -100 and Option2's left offset becomes 100. The knob is then stretched
    /// over the chosen half.
    /// </summary>
    private void ScaleButtons()
    {
        Option1Transform.offsetMax = new Vector2(-gameObject.GetComponent<RectTransform>().sizeDelta.x / 2, Option1Transform.offsetMax.y);
        Option2Transform.offsetMin = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x / 2, Option2Transform.offsetMin.y);

        if (currentState == ButtonState.Option1)
        {
            RoundButton.offsetMin = new Vector2(0, RoundButton.offsetMin.y);
            RoundButton.offsetMax = Option1Transform.offsetMax;
        }
        if (currentState == ButtonState.Option2)
        {
            RoundButton.offsetMin = Option2Transform.offsetMin;
            RoundButton.offsetMax = new Vector2(0, RoundButton.offsetMax.y);
        }
    }

    /// <summary>
    /// Each step moves the knob in world space by the distance between the two option centers
    /// divided by animationSteps. For example, a distance of 120 over 10 steps with a time of 0.1
    /// moves 12 units every 0.01 s, but in practice each step takes at least one frame. With
    /// animationSteps at 0 the loop is skipped. Calling ScaleButtons at the end snaps the knob to
    /// the exact half.
    /// </summary>
    private IEnumerator ToggleAnimation(float animationTime)
    {
        IsAnimationRunning = true;
        for (int i = 0; i < animationSteps; ++i)
        {
            if (currentState == ButtonState.Option2)
                RoundButton.position += new Vector3((Option2Transform.position.x - Option1Transform.position.x) / animationSteps, 0);
            if (currentState == ButtonState.Option1)
                RoundButton.position -= new Vector3((Option2Transform.position.x - Option1Transform.position.x) / animationSteps, 0);
            yield return new WaitForSeconds(animationTime / animationSteps);
        }
        ScaleButtons();
        IsAnimationRunning = false;
    }
}
