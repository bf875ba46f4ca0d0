/*
 * Tactics checklist step with a localized name; once Init has hooked up its button, a press raises
 * the completion event with CheckListArgs(true).
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchLiveFeedView_TacticsCheckList : ACheckList {

    [SerializeField] private Button _button;

    public override string GetName()
    {
        return SettingsService.GetLocalizedText("Tactics", LocalizationManager.Category.Words);
    }

    public override void Init()
    {
        _button.onClick.AddListener(ButtonPressed);
    }

    private void ButtonPressed()
    {
        OnCheckListCompletedEvent(new CheckListArgs(true));
    }

}
