/*
 * A single choice row in the event popup. It wraps the required Toggle, shows its label in the
 * light color when on and the dark color when off, and stores the GameEventAction the popup runs
 * when this choice is selected. Init localizes the label and formats it when parameters are given.
 */
using GameEvents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class EventPopUpChoiceToggle : MonoBehaviour
{
    public Toggle Toggle { get; private set; }

    public GameEventAction AssignedAction { get; private set; }

    [SerializeField] private TextMeshProUGUI toggleText;

    [Space]
    [SerializeField] private Color darkTextColor = Color.black;
    [SerializeField] private Color lightTextColor = Color.white;

    private void Awake()
    {
        Toggle = GetComponent<Toggle>();

        // The color changes only on a value change, so a toggle that starts on keeps its inspector
        // color until it is toggled.
        Toggle.onValueChanged.AddListener(x => 
        {
            toggleText.color = x ? lightTextColor : darkTextColor;
        });
    }

    public void Init((string textKey, string[] textParameters)? textLocaKeyWithParams, GameEventAction action)
    {
        // With no text tuple, a placeholder label is shown, but the action is still assigned so
        // the choice still works.
        if(null == textLocaKeyWithParams)
        {
            toggleText.text = "THIS SHOULD NOT BE HERE!";
            AssignedAction = action;
            return;
        }

        var (textKey, textParameters) = textLocaKeyWithParams.Value;

        if(null != textParameters)
        {
            // The localized phrase is the format pattern, and textParameters fill its
            // placeholders.
            toggleText.text = string.Format(SettingsService.GetLocalizedPhrase(textKey), textParameters);
        }
        else
        {
            toggleText.text = SettingsService.GetLocalizedPhrase(textKey);
        }

        AssignedAction = action;
    }
}
