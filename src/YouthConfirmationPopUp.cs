/*
 * Shows a two-button confirmation dialog whose texts and callbacks are set through Init. Start
 * wires both buttons to despawn the popup. It also routes the close button through the cancel
 * button, so any close callback added in Init fires on close as well. The six-argument Init leaves
 * out the sub text by passing null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class YouthConfirmationPopUp : MonoBehaviour, IPopUp
{
    #region Serialized Variables

    // Buttons
    [SerializeField] Button closeButton;
    [SerializeField] ButtonScript_Redesign acceptButton;
    [SerializeField] TextMeshProUGUI acceptButtonText;
    [SerializeField] ButtonScript_Redesign cancelButton;
    [SerializeField] TextMeshProUGUI cancelButtonText;

    // Text
    [SerializeField] TextMeshProUGUI titleText;
    [SerializeField] TextMeshProUGUI mainText;
    [SerializeField] TextMeshProUGUI subText;
    [SerializeField] GameObject subTextObject;

    // Graphics
    [SerializeField] GameObject separator;

    #endregion

    #region IPopUp

    /// <summary>
    /// Always resolves to the global pop-up manager, and assignments are ignored.
    /// </summary>
    public PopUpManager Manager { get => GUIManager.Instance.PopUpMgr; set { } }
    public void InitializeGUI() { }

    #endregion

    #region Unity Methods

    void Start()
    {
        cancelButton.GetButton().onClick.AddListener(() => Manager.DespawnPopUp(PopUpManager.DisplayOption.None));
        acceptButton.GetButton().onClick.AddListener(() => Manager.DespawnPopUp(PopUpManager.DisplayOption.None));
        // Invokes the cancel button's event instead of despawning directly, so close and cancel
        // share every listener, including closeAction.
        closeButton.onClick.AddListener(() => cancelButton.GetButton().onClick.Invoke());
    }

    #endregion

    #region Public Methods

    public void Init(string popupTitle, string mainText, string subText, string acceptButtonText, string cancelButtonText,
                     UnityAction acceptAction, UnityAction closeAction)
    {
        titleText.text = popupTitle;
        this.mainText.text = mainText;

        // Sub text and separator are shown together, and only when a non-empty sub text is given.
        bool hasSubText = !string.IsNullOrEmpty(subText);
        subTextObject.SetActive(hasSubText);
        separator.SetActive(hasSubText);
        if (hasSubText) this.subText.text = subText;

        // Caller actions are added next to the despawn listener from Start, so a click runs both.
        if (acceptAction != null)
            acceptButton.GetButton().onClick.AddListener(acceptAction);

        if (closeAction != null)
            cancelButton.GetButton().onClick.AddListener(closeAction);

        this.acceptButtonText.text = acceptButtonText;

        // An empty or null cancel label hides the cancel button and leaves a single-button dialog.
        this.cancelButtonText.text = !string.IsNullOrEmpty(cancelButtonText) ? cancelButtonText : "";
        cancelButton.gameObject.SetActive(!string.IsNullOrEmpty(cancelButtonText));
    }

    public void Init(string popupTitle, string mainText, string acceptButtonText, string cancelButtonText,
                 UnityAction acceptAction, UnityAction closeAction)
    {
        Init(popupTitle, mainText, null, acceptButtonText, cancelButtonText, acceptAction, closeAction);
    }

    #endregion

}
