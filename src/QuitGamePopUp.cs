/*
 * Shows the in-game quit dialog with localized text and a logo chosen by language, and wires its
 * four buttons. InitializeGUI removes existing listeners before adding new ones, so a repeat call
 * does not stack handlers. Quit and return-to-start each open a decision warning. Its confirm
 * action quits the game or starts the main-menu coroutine, and its decline action does nothing.
 * Back despawns the popup; close does the same by invoking back's handler.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TMPro.TMP_Text;

public class QuitGamePopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    public Button Button_Back;
    public Button Button_QuitGame;
    public Button Button_ReturnToStartScreen;
    public Button CloseButton;
    public Image LogoImage;
    public Sprite GermanLogo;
    public Sprite EnglishLogo;
    public TMP_Text ContentText;
    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        LocalizeTextAndLogo();

        Button_Back.onClick.RemoveAllListeners();
        Button_QuitGame.onClick.RemoveAllListeners();
        Button_ReturnToStartScreen.onClick.RemoveAllListeners();
        CloseButton.onClick.RemoveAllListeners();

        Button_QuitGame.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedWord("Warning"), SettingsService.GetLocalizedPhrase("QuitQuestion"),
                new Action(() =>
                {
                    StateMachines.StateControl.QuitGame();
                }), new Action(() =>   // no action
                {
                    return;
                }));
        });

        Button_ReturnToStartScreen.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedWord("Warning"), SettingsService.GetLocalizedPhrase("ReturnToMainMenu"),
                            new Action(() =>
                            {
                                // The coroutine runs on this popup's MonoBehaviour and fades out
                                // the main canvas's CanvasGroup.
                                StartCoroutine(SettingsService.GoToMainMenu(GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>()));
                            }), new Action(() =>   // no action
                            {
                                return;
                            }));
        });

        Button_Back.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp();
        });

        CloseButton.onClick.AddListener(() =>
        {
            Button_Back.onClick.Invoke();
        });
    }

    private void LocalizeTextAndLogo()
    {
        ContentText.text = SettingsService.GetLocalizedPhrase("QuitGameDialog");

        // NotSet only logs an error and leaves the sprite unchanged. English and any other
        // language get the English logo.
        switch (SettingsService.Localization.CurrentLanguage)
        {
            case LocalizationManager.Languages.NotSet:
                Debug.LogError("Language was not Set to 'NotSet' QuitGamePopUp was spawned");
                break;

            case LocalizationManager.Languages.German:
                LogoImage.sprite = GermanLogo;
                break;

            case LocalizationManager.Languages.English:
            default:
                LogoImage.sprite = EnglishLogo;
                break;
        }
    }
}
