/*
 * Shows either a yes/no resignation prompt or, when Init gets false, a single-button failure
 * notice, and reports the player's choice through OnUserSelection. Init picks each text by
 * localization key and wires the three buttons. Every button goes through InteractionAction, which
 * removes the popup before any listener hears the result.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoachQuitConfirmationPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    [SerializeField]
    private TextMeshProUGUI PopUpTitleText;

    [SerializeField]
    private TextMeshProUGUI QuestionText;

    [SerializeField]
    private TextMeshProUGUI SecondQuestionText;

    [SerializeField]
    private Button ConfirmButton;

    [SerializeField]
    private Button CancelButton;

    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private TextMeshProUGUI ConfirmButtonText;

    /// <summary>
    /// The setter discards its value, so the popup always resolves to the manager held by
    /// GUIManager.Instance.
    /// </summary>
    public PopUpManager Manager
    {
        get { return GUIManager.Instance.PopUpMgr; }
        set { }
    }

    [HideInInspector]
    public UnityEngine.Events.UnityEvent<bool> OnUserSelection = new UnityEngine.Events.UnityEvent<bool>();

    public void InitializeGUI() 
    {

    }

    public void Init(bool confirmation)
    {
        // In the failure case the Cancel button's parent object is hidden, which leaves only
        // Confirm and Close.
        CancelButton.transform.parent.gameObject.SetActive(confirmation);
        PopUpTitleText.text = SettingsService.GetLocalizedWord((confirmation ? "ClubManagement_RequestResignation" : "RealCareer_CoachQuitConfirmation_Failed"));
        QuestionText.text = SettingsService.GetLocalizedText((confirmation ? "RealCareer_CoachQuitConfirmation" : "RealCareer_CoachQuitConfirmation_FailedText"), LocalizationManager.Category.Phrases);
        SecondQuestionText.text = SettingsService.GetLocalizedText((confirmation ? "RealCareer_CoachQuitConfirmation_SubText" : "RealCareer_CoachQuitConfirmation_FailedSubText"), LocalizationManager.Category.Phrases);
        ConfirmButtonText.text = SettingsService.GetLocalizedWord((confirmation ? "RealCareer_CoachQuitConfirmation_Accept" : "Okay"));

        ConfirmButton.onClick.AddListener(delegate { InteractionAction(true); });
        CancelButton.onClick.AddListener(delegate { InteractionAction(false); });
        // Closing counts as a refusal, just as Cancel does.
        CloseButton.onClick.AddListener(delegate { InteractionAction(false); });
    }


    private void InteractionAction(bool confirmed)
    {
        // Because the popup is despawned first, handlers of OnUserSelection run after this popup
        // has already been removed.
        Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        OnUserSelection.Invoke(confirmed);
    }
}
