/*
 * Generic two-button popup. Start wires both the accept and cancel buttons to despawn the popup,
 * and the close button reuses the cancel path. Init sets the texts, shows the sub text and
 * separator only when sub text is given, and adds the caller's actions as extra listeners. The
 * cancel button is hidden when no cancel text is passed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YouthTalentDiscoveredPopup : MonoBehaviour, IPopUp
{
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private ButtonScript_Redesign acceptButton;
    [SerializeField]
    private TextMeshProUGUI acceptButtonText;
    [SerializeField]
    private ButtonScript_Redesign cancelButton;
    [SerializeField]
    private TextMeshProUGUI cancelButtonText;

    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI mainText;
    [SerializeField]
    private TextMeshProUGUI subText;

    [SerializeField]
    private GameObject subTextObject;
    [SerializeField]
    private GameObject separator;

    /// <summary>
    /// Always resolves to the global popup manager; assignments are ignored.
    /// </summary>
    public PopUpManager Manager { get => GUIManager.Instance.PopUpMgr; set { } }

    public void InitializeGUI() {
    }

    private void Start() {
        cancelButton.GetButton().onClick.AddListener(() => {
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        });
        acceptButton.GetButton().onClick.AddListener(() => {
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        });
        closeButton.onClick.AddListener(() => {
            // Invoking cancel's onClick runs the despawn together with any close action added by
            // Init.
            cancelButton.GetButton().onClick.Invoke();
        });
    }

    public void Init(string popupTitle, string mainText, string acceptButtonText, string cancelButtonText, UnityEngine.Events.UnityAction acceptAction, UnityEngine.Events.UnityAction closeAction) {
        // Passing null sub text hides the sub text and the separator.
        Init(popupTitle, mainText, null, acceptButtonText, cancelButtonText, acceptAction, closeAction);
    }

    public void Init(string popupTitle, string mainText, string subText, string acceptButtonText, string cancelButtonText, UnityEngine.Events.UnityAction acceptAction, UnityEngine.Events.UnityAction closeAction) {
        titleText.text = popupTitle;
        this.mainText.text = mainText;

        bool subTextValid = !string.IsNullOrEmpty(subText);
        subTextObject.SetActive(subTextValid);
        separator.SetActive(subTextValid);
        if (subTextValid) {
            this.subText.text = subText;
        }

        // AddListener adds to the existing handlers, so the despawn wired in Start still runs
        // alongside this action.
        if (acceptAction != null) {
            acceptButton.GetButton().onClick.AddListener(acceptAction);
        }
        if (closeAction != null) {
            cancelButton.GetButton().onClick.AddListener(closeAction);
        }

        this.acceptButtonText.text = acceptButtonText;
        // Null or empty cancel text becomes an empty label, and the button is hidden below.
        this.cancelButtonText.text = !string.IsNullOrEmpty(cancelButtonText) ? cancelButtonText : "";
        cancelButton.gameObject.SetActive(!string.IsNullOrEmpty(cancelButtonText));
    }

    /// <summary>
    /// Closes through the cancel path, so the close action also runs.
    /// </summary>
    public void ClosePopup()
    {
        cancelButton.GetButton().onClick.Invoke();
    }
}
