/*
 * A squad-number button that shows its number and, when a kicker holds that number, the kicker's
 * portrait plus a tooltip with name and position. Init must run first to set the number.
 * AssignKicker then sets colours, shadow and portrait, and disables the button when its kicker is
 * the one being edited. SetInteractable recolours the button for its enabled or disabled state,
 * and the pointer handlers shrink the background and show a border on hover.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SquadNumberSelectionButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Image Background;
    [SerializeField]
    private GameObject Shadow;
    [SerializeField]
    private TextMeshProUGUI Text;
    [SerializeField]
    private GameObject PortraitContainer;

    [SerializeField]
    private Image Portrait;
    [SerializeField]
    private GameObject Border;

    [Header("Colors")]
    [SerializeField]
    private Color DefaultBGColor;
    [SerializeField]
    private Color AssignedBGColor;
    [SerializeField]
    private Color AssignedSelectedBGColor;
    [SerializeField]
    private Color DisabledBGColor;

    [Space]
    [SerializeField]
    private Color DefaultTextColor;
    [SerializeField]
    private Color AssignedTextColor;

    private bool initialized;
    /// <summary>
    /// Taken from this object's scale in Awake but applied to Background, which hovering shrinks by
    /// resizeFactor.
    /// </summary>
    private Vector2 originalScale;

    private float resizeFactor = 0.9f;

    public Button NumberButton { get; private set; }
    public int AssignedNumber { get; private set; }
    
    public Kicker AssignedKicker { get; private set; }
    public bool HasAssignedKicker => AssignedKicker != null;

    public bool Interactable => NumberButton.interactable;

    private GameObject portraitObj;

    private Kicker kickerBeingEdited;

    private void Awake()
    {
        NumberButton = GetComponent<Button>();
        originalScale = transform.localScale;
    }

    public void Init(int index)
    {
        AssignedNumber = index;

        Text.text = AssignedNumber.ToString();

        initialized = true;
    }

    public void AssignKicker(Kicker k, Kicker kickerBeingEdited)
    {
        if (!initialized)
        {
            Debug.LogError(this + " has not been initialized. Call Init method first before assigning a kicker!");
        }

        AssignedKicker = k;
        this.kickerBeingEdited = kickerBeingEdited;

        // The comparison is also equal when both are null, so an empty button assigned while no
        // kicker is being edited is not interactable.
        NumberButton.interactable = AssignedKicker != kickerBeingEdited;

        if (AssignedKicker != null)
        {
            Background.color = AssignedBGColor;
            Text.color = AssignedTextColor;

            if (AssignedKicker == kickerBeingEdited) // if we are assigning the same kicker who is being edited -> then we are selected !
            {
                Background.color = AssignedSelectedBGColor;
            }

            Shadow.SetActive(true);
            PortraitContainer.SetActive(true);
            // Hiding the border and resetting the scale clears any hover state left from before
            // the reassignment.
            Border.SetActive(false);
            Background.transform.localScale = originalScale;

            // The Portrait Image itself stays disabled; PortraitGenerator only receives its
            // transform. Any previous portrait object is destroyed first, so reassigning leaves no
            // old portrait behind.
            Portrait.enabled = false;
            if (portraitObj != null)
                Destroy(portraitObj);

            portraitObj = PortraitGenerator.instance.CreatePortrait(AssignedKicker, Portrait.transform, PortraitGenerator.PortraitSize.Small);
        }
        else
        {
            Background.color = DefaultBGColor;
            Text.color = DefaultTextColor;

            Shadow.SetActive(false);
            PortraitContainer.SetActive(false);
            Border.SetActive(false);
            Portrait.enabled = false;
            if (portraitObj != null)
                Destroy(portraitObj);
        }

    }

    public void SetInteractable(bool state)
    {
        NumberButton.interactable = state;
        Border.SetActive(false);
        Background.transform.localScale = originalScale;

        // Disabled buttons get DisabledBGColor. Enabled buttons get the selected colour for the
        // kicker being edited, the assigned colour for any other kicker, and the default colour
        // when empty. Unlike AssignKicker, passing true also enables the edited kicker's own
        // button.
        Background.color = state ? (HasAssignedKicker ? (AssignedKicker != kickerBeingEdited ? AssignedBGColor : AssignedSelectedBGColor) : DefaultBGColor) : DisabledBGColor;
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (HasAssignedKicker)
        {
            // The tooltip appears for any assigned kicker, even on a button that is not
            // interactable.
            GUIManager.Instance.ToolTip.ShowToolTip($"{AssignedKicker.GetFullFormattedName()} | {SettingsService.GetLocalizedToken(AssignedKicker.newPosition.GetLocalizationKey())}");
        }

        if (!Interactable)
            return;

        Background.transform.localScale = originalScale * resizeFactor;
        Border.SetActive(true);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (HasAssignedKicker)
        {
            GUIManager.Instance.ToolTip.HideToolTip();
        }

        // The cast to Vector2 compares only x and y. A button that lost interactability while
        // shrunk still gets its scale and border reset.
        if (!Interactable && (Vector2)Background.transform.localScale == originalScale)
            return;

        Background.transform.localScale = originalScale;
        Border.SetActive(false);
    }
}
