/*
 * Shows a game event in one of two modes: a list of choices, or a list of consequences.
 * Init(GameEvent) picks the mode. The choice overload spawns one toggle per action. When accepted,
 * it runs the selected action, despawns this popup, and spawns a new EventPopUp in consequence
 * mode for that action's response. The consequence overload shows the effects of one action.
 * SetupBaseData switches containers, fills the title, image and text, and adds the accept listener
 * that closes the popup.
 */
using GameEvents;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventPopUp : MonoBehaviour, IPopUp
{
    [SerializeField] private TextMeshProUGUI eventTitle;

    [Space]
    [SerializeField] private Image eventImage;
    [SerializeField] private TextMeshProUGUI eventText;

    [Space]
    [SerializeField] private TextMeshProUGUI containerTitle;

    [Space]
    [SerializeField] private GameObject choiceTemplate;
    [SerializeField] private Transform choiceContainer;

    [Space]
    [SerializeField] private Transform consequenceContainer;
    [SerializeField] private TextMeshProUGUI consequenceText;

    [Space]
    [SerializeField] private Button acceptButton;

    /// <summary>
    /// The getter ignores _pMan and always returns GUIManager.Instance.PopUpMgr. The setter only
    /// stores into _pMan.
    /// </summary>
    private PopUpManager _pMan;
    public PopUpManager Manager
    {
        get => GUIManager.Instance.PopUpMgr;
        set => _pMan = value;
    }

    /// <summary>
    /// Toggles spawned for the current choice list. GetSelectedChoice searches them.
    /// </summary>
    List<EventPopUpChoiceToggle> choiceToggles = new List<EventPopUpChoiceToggle>();

    public void InitializeGUI()
    {
    }

    /// <summary>
    /// A multiple-choice event lists every action. Otherwise the first action's effects are shown
    /// directly, and accepting them runs that action, so EventActions needs at least one entry.
    /// </summary>
    public EventPopUp Init(GameEvent evt)
    {
        if (evt.IsMultipleChoice)
        {
            return Init(evt.GameEventTitleLocaKey, evt.GameEventSprite, evt.GameEventDescription, evt.EventActions);
        }
        else
        {
            // This listener is added before the closing listener from SetupBaseData, so on accept
            // the action runs first and then the popup is despawned.
            acceptButton.onClick.AddListener(evt.EventActions[0].eventAction);
            return Init(evt.GameEventTitleLocaKey, evt.GameEventSprite, evt.GameEventDescription, evt.EventActions[0]);
        }
    }

    /// <summary>
    /// Init for consequence display
    /// </summary>
    public EventPopUp Init(string titleLocaKey, Sprite eventSprite, (string descriptionLocaKey, string[] textParams) eventDescription, GameEventAction gameEventAction)
    {
        SetupBaseData(titleLocaKey, eventSprite, GetLocalizedFormattedEventText(eventDescription), true);
        // The consequence text comes from the action's eventResponse, not from the event itself.
        consequenceText.text = GetLocalizedFormattedConsequences(gameEventAction.eventResponse);
        
        return this;
    }

    /// <summary>
    /// Init for asking choice
    /// </summary>
    public EventPopUp Init(string titleLocaKey, Sprite eventSprite, (string descriptionLocaKey, string[] textParams) eventDescription, List<GameEventAction> gameEventActions)
    {
        SetupBaseData(titleLocaKey, eventSprite, GetLocalizedFormattedEventText(eventDescription), false);

        // With a null or empty list, only an error is logged. No toggle exists, so
        // GetSelectedChoice returns null.
        if (null != gameEventActions && gameEventActions.Count > 0)
        {
            ClearChoices();

            foreach (GameEventAction action in gameEventActions)
            {
                var toggle = Instantiate(choiceTemplate, choiceContainer).GetComponent<EventPopUpChoiceToggle>();
                // The template is kept inactive by SetupBaseData, so each clone has to be
                // activated.
                toggle.gameObject.SetActive(true);

                toggle.Init(action.choiceLocaKey, action);

                choiceToggles.Add(toggle);
            }

            // Turns the first choice on, so GetSelectedChoice has a toggle to return if the user
            // changes nothing.
            choiceToggles[0].Toggle.isOn = true;
        }
        else
        {
            Debug.LogError("Created an EventPopup with no choices!");
        }

        // Added after the closing listener from SetupBaseData. It opens the follow-up consequence
        // popup with the selected action's response description.
        acceptButton.onClick.AddListener(() => GameEventScheduler.SpawnEventPopup().Init(titleLocaKey, eventSprite, GetSelectedChoice().AssignedAction.eventResponse.description, GetSelectedChoice().AssignedAction));

        return this;
    }

    private void SetupBaseData(string titleLocaKey, Sprite eventSprite, string eventDescription, bool consequencesOnly)
    {
        // consequencesOnly shows exactly one of the two containers: the choices or the effects.
        choiceContainer.gameObject.SetActive(!consequencesOnly);
        consequenceContainer.gameObject.SetActive(consequencesOnly);

        containerTitle.text = $"{SettingsService.GetLocalizedWord(consequencesOnly ? "Effects" : "Events_HowDoYouReact")}";

        eventTitle.text = SettingsService.GetLocalizedWord(titleLocaKey);

        eventImage.overrideSprite = eventSprite;

        eventText.text = eventDescription;

        // In choice mode, the selected toggle's action runs before the popup is despawned. In
        // consequence mode, the listener only despawns.
        acceptButton.onClick.AddListener(() =>
        {
            if (!consequencesOnly)
            {
                GetSelectedChoice().AssignedAction.eventAction.Invoke();
            }

            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        choiceTemplate.SetActive(false);
    }

    private void ClearChoices()
    {
        foreach (EventPopUpChoiceToggle toggle in choiceToggles)
        {
            Destroy(toggle.gameObject);
        }

        choiceToggles.Clear();
    }

    /// <summary>
    /// With parameters, the localized phrase is used as a string.Format pattern. Without them, it
    /// is returned unchanged.
    /// </summary>
    private string GetLocalizedFormattedEventText((string textKey, string[] textParams) text)
    {
        if (null != text.textParams)
        {
            var fillerText = SettingsService.GetLocalizedPhrase(text.textKey);

            return string.Format(fillerText, text.textParams);
        }
        else
        {
            return SettingsService.GetLocalizedPhrase(text.textKey);
        }
    }

    private string GetLocalizedFormattedConsequences(GameEventResponse response)
    {
        string formattedConsequences = string.Empty;

        // Two parallel arrays: localizationParams[i] holds the format arguments for
        // effectLocaKey[i], so it must be at least as long.
        var (effectLocaKey, localizationParams) = response.consequences;

        if (effectLocaKey.Length == 0)
        {
            return SettingsService.GetLocalizedPhrase("GameEvent_Consequence_NoEffect");
        }

        // More than 3 effects are joined by single newlines, and 2 or 3 by blank lines. A single
        // effect gets no separator.
        string separator = effectLocaKey.Length > 3 ? "\n" : effectLocaKey.Length > 1 ? "\n\n" : string.Empty;

        for (int i = 0; i < effectLocaKey.Length; i++)
        {
            var consequence = effectLocaKey[i];

            // The last effect gets no trailing separator. For example, keys [a, b] give "- A\n\n-
            // B".
            separator = i < effectLocaKey.Length-1 ? separator : string.Empty;

            if (null != localizationParams[i])
            {
                formattedConsequences += $"- {string.Format(SettingsService.GetLocalizedPhrase(consequence), localizationParams[i])}" + separator;
            }
            else
            {
                formattedConsequences += $"- {SettingsService.GetLocalizedPhrase(consequence)}" + separator;
            }
        }

        return formattedConsequences;
    }

    /// <summary>
    /// Returns the first toggle that is on, or null when none is.
    /// </summary>
    private EventPopUpChoiceToggle GetSelectedChoice()
    {
        foreach (var toggle in choiceToggles)
        {
            if (toggle.Toggle.isOn)
            {
                return toggle;
            }
        }

        return null;
    }
}
