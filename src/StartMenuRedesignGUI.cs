/*
 * Runs the start menu: it wires the main menu buttons, the localized logo and the social media
 * links, and hands navigation to a StartMenuProcessor state machine. Awake cross-fades the video
 * backgrounds, registers this GUI as the state machine owner's GUI reference and hooks up the
 * button listeners. It then greys out unavailable buttons before applying base colours, and only
 * interactable buttons get those colours. Update rebuilds the layout one frame late whenever
 * MarkLayoutForUpdate clears the flag, and it also handles the close-menu key. Starting a new game
 * fades out, switches to the new-game state machine, destroys this GUI and resets the start menu
 * processor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StateMachines;
using StateMachines.MainGUIStates;
using MainGUIStates = StateMachines.MainGUIStates;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartMenuRedesignGUI : MonoBehaviour
{
    [Header("References")]
    public CanvasGroup StartMenuCanvasGroup;

    public EditorGUI EditorGUI;
    public GameObject AwakeMenu;
    public GameObject LogoHolder;
    [SerializeField] private UnityEngine.Sprite logoEN;
    [SerializeField] private UnityEngine.Sprite logoDE;

    [Header("SubMenuPrefabs")]
    public GameObject Settings;

    public GameObject SaveGame;
    public GameObject Editor;
    public GameObject Credits;

    [Header("Awake Menu Buttons")] public StartMenuButton ButtonContinue;
    public StartMenuButton ButtonStartRealManagerCareer;
    public StartMenuButton ButtonStartWithFixedClub;
    public StartMenuButton ButtonLoadGame;
    public StartMenuButton ButtonOnlineMP;
    public StartMenuButton ButtonEditor;
    public StartMenuButton ButtonSettingsState;
    public StartMenuButton ButtonCredits;
    public StartMenuButton ButtonQuitGame;

    [Header("SocialMediaButtons")] public Button ButtonNewsletter;
    public Button ButtonFacebook;
    public Button ButtonTwitter;
    public Button ButtonInstagram;
    public Button ButtonYoutube;
    public Button ButtonTwitch;
    public Button ButtonDiscord;

    [Header("Info Panel")] public GameObject InfoPanelPrefab;
    public InfoPanelGUI InfoPanel;
    public GameObject InfoPanelAnchor;

    /// <summary>
    /// Selected in Awake, and its Owner gets a back-reference to this GUI; most menu transitions
    /// pass it to FadeOutAndSwitchTo as the machine to switch.
    /// </summary>
    private StateMachine<StartMenuProcessor> stateMachine;
    /// <summary>
    /// Filled in Awake in awake-menu order. Start's AdjustClickableButtonArea iterates it, which
    /// works because Unity runs Awake before Start.
    /// </summary>
    private List<StartMenuButton> buttonList = new List<StartMenuButton>();
    /// <summary>
    /// PlayerPrefs key; a stored value of 1 means the EULA popup was already shown.
    /// </summary>
    private const string EULAShown = "EULAShown";
    /// <summary>
    /// Starts false, so the first Update always refreshes the logo and schedules a layout rebuild.
    /// </summary>
    private bool isLayoutUpToDate;

    public void Awake()
    {
        SetupLogo();
        //StartMenuSetup
        var VideoBackground = GameObject.Find("VideoBackground");
        if (VideoBackground != null)
        {
            var canvasGroup = VideoBackground.GetComponentInChildren<CanvasGroup>();
            if (canvasGroup != null)
            {
                StartCoroutine(GUIUtilities.FadeCanvasGroup(1f, 0f, canvasGroup, 1f));
            }
        }

        VideoBackground = GameObject.Find("VideoBackgroundGuy");
        if (VideoBackground != null)
        {
            var canvasGroup = VideoBackground.GetComponentInChildren<CanvasGroup>();
            if (canvasGroup != null)
            {
                StartCoroutine(GUIUtilities.FadeCanvasGroup(0f, 1f, canvasGroup, 0.5f));
            }
        }

        stateMachine = SMUtils.Select<StartMenuProcessor>();
        stateMachine.Owner.GUIRef = this;

        // Makes the canvas invisible (alpha 0), attaches the listeners and may hide Continue when
        // no save games exist.
        InitializeGUI();

        // Editor and online multiplayer are always disabled here, and credits too in preview mode.
        // This must run before SetButtonTextColor, which skips non-interactable buttons, so the
        // greyed look is not overwritten.
        DevDisableButtons(ButtonEditor);
        DevDisableButtons(ButtonOnlineMP);
        if (SettingsService.IsPreviewModeOn)
        {
            DevDisableButtons(ButtonCredits);
        }

        buttonList.Add(ButtonContinue);
        buttonList.Add(ButtonStartRealManagerCareer);
        buttonList.Add(ButtonStartWithFixedClub);
        buttonList.Add(ButtonLoadGame);
        buttonList.Add(ButtonOnlineMP);
        buttonList.Add(ButtonEditor);
        buttonList.Add(ButtonSettingsState);
        buttonList.Add(ButtonCredits);
        buttonList.Add(ButtonQuitGame);
        SetButtonTextColor(buttonList);
        SetupLocalizedSocialMediaLinks();
        SetupInfoPanel();

        var popUpManager = GUIManager.Instance.PopUpMgr;
        // The popup is pushed with an empty callback; nothing in this class calls SetEULAShown.
        if (!GetEULAShown())
        {
            popUpManager.PushAndPeekPopUp(() => { });
        }
    }

    private void SetupLogo()
    {
        // German gets logoDE; every other language falls back to logoEN.
        if (SettingsService.Localization.CurrentLanguage == LocalizationManager.Languages.German)
        {
            LogoHolder.GetComponent<Image>().overrideSprite = logoDE;
            return;
        }
        LogoHolder.GetComponent<Image>().overrideSprite = logoEN;
    }

    public void SetEULAShown()
    {
        PlayerPrefs.SetInt(EULAShown, 1);
    }

    public bool GetEULAShown()
    {
        // GetInt returns 0 for a missing key, so a fresh install reads as not shown.
        if (PlayerPrefs.GetInt(EULAShown) == 1)
        {
            return true;
        }

        return false;
    }

    public void SetupInfoPanel()
    {
        // Spawns the prefab under the anchor; InfoPanel stays null if the spawned object has no
        // InfoPanelGUI.
        var panelGUI = GUIUtilities.SpawnGUI(InfoPanelPrefab, true, InfoPanelAnchor.transform);
        InfoPanel = panelGUI.GetComponent<InfoPanelGUI>();
    }

    public void MarkLayoutForUpdate()
    {
        isLayoutUpToDate = false;
    }

    /// <summary>
    /// Greys the text to half-grey at half opacity, applies the deactivated icon colour and zeroes
    /// the alpha of the icon background and top light while keeping their RGB. With isDisplayed
    /// false the whole button is also deactivated, as for Continue without saves.
    /// </summary>
    private void DevDisableButtons(StartMenuButton btn, bool isDisplayed = true)
    {
        btn.interactable = false;
        btn.GetComponentInChildren<TextMeshProUGUI>().color = new Color(.5f, .5f, .5f, .5f);
        btn.Icon.color = GameDesignData.Colors.GuiBase.StartMenuIconColorDeactive;
        btn.IconBG.color = new Color(btn.IconBG.color.r, btn.IconBG.color.g, btn.IconBG.color.b, 0f);
        btn.IconTopLight.color = new Color(btn.IconTopLight.color.r, btn.IconTopLight.color.g, btn.IconTopLight.color.b, 0f);
        if (!isDisplayed)
        {
            btn.gameObject.SetActive(false);
        }
    }

    private void SetButtonTextColor(List<StartMenuButton> buttons)
    {
        foreach (var button in buttons)
        {
            // Disabled buttons keep the colours DevDisableButtons gave them.
            if (!button.interactable)
            {
                continue;
            }

            button.Icon.color = GameDesignData.Colors.GuiBase.StartMenuIconColorBase;
            foreach (var text in button.GetComponentsInChildren<TextMeshProUGUI>())
            {
                text.color = GameDesignData.Colors.GuiBase.StartMenuTextColorBase;
            }
        }
    }

    /// <summary>
    /// Sizes each button's text rect to its preferred width once the text exists.
    /// </summary>
    private void Start()
    {
        //Required to fetch correction button width
        AdjustClickableButtonArea();
    }

    private void Update()
    {
        //We need to have a frame delay before we rebuild the layout
        //This is necessary, because display of the version text box might have changed
        if (!isLayoutUpToDate)
        {
            // The flag is set before starting the coroutine, so each MarkLayoutForUpdate call
            // triggers exactly one rebuild.
            isLayoutUpToDate = true;
            SetupLogo();
            this.StartCoroutine<int>(UpdateLayout());
        }

        // The close key only acts when the menu is fully visible (alpha exactly 1) and not already
        // Idle. A press during a fade therefore cannot start a second fade.
        if (KeyBoardChecks.CloseMenu() &&
            StartMenuCanvasGroup.alpha == 1f &&
            stateMachine.currentState != MainGUIStates.Idle.Instance)
        {
            StartCoroutine(
                CanvasAnimation.FadeOutAndSwitchTo(StartMenuCanvasGroup, stateMachine, MainGUIStates.Idle.Instance));
        }
    }

    private void OnDestroy()
    {
        // Lets StartMenuControl react to this GUI being destroyed.
        StartMenuControl.Instance.CheckGUIRef();
    }

    private void AdjustClickableButtonArea()
    {
        foreach (var button in buttonList)
        {
            var textComponent = button.GetComponentInChildren<TextMeshProUGUI>();
            if (textComponent == null)
            {
                continue;
            }

            // Shrinks or grows the clickable rect to the text's preferred width; text preferring
            // 180 units gets a rect 180 units wide.
            textComponent.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                textComponent.GetPreferredValues().x);
        }
    }

    public void ActivateMenu(string menuName)
    {
        // Both are hidden first, so "NoMenu" leaves canvas and awake menu hidden, and an unknown
        // name throws after hiding them.
        StartMenuCanvasGroup.alpha = 0f;
        AwakeMenu.SetActive(false);

        switch (menuName)
        {
            case "AwakeMenu":
                AwakeMenu.SetActive(true);
                AdjustClickableButtonArea();
                break;
            case "NoMenu":
                break;
            default:
                throw new Exception("No corresponding Menu found for menuName: " + menuName);
        }
    }

    public void InitializeGUI()
    {
        StartMenuCanvasGroup = GetComponent<CanvasGroup>();
        StartMenuCanvasGroup.alpha = 0f;

        // The flag picks the game mode: true for real manager career, false for choosing a fixed
        // club.
        ButtonStartRealManagerCareer.onClick.AddListener(() => { StartCoroutine(SwitchToNewGame(true)); });
        ButtonStartWithFixedClub.onClick.AddListener(() => { StartCoroutine(SwitchToNewGame(false)); });
        ButtonSettingsState.onClick.AddListener(() => { StartCoroutine(SwitchToOptions()); });
        ButtonQuitGame.onClick.AddListener(() =>
        {
            // Confirming quits the game; the decline callback does nothing.
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(
                SettingsService.GetLocalizedWord("Warning"),
                SettingsService.GetLocalizedPhrase("QuitQuestionStartMenu"),
                () => { StateControl.QuitGame(); }, () => 
                {
                    
                },
                PopUpManager.DisplayOption.None,
                PopUpManager.CallOrder.ActThenDespawn);
        });
        ButtonEditor.onClick.AddListener(() => { StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo(StartMenuCanvasGroup, stateMachine, MainGUIStates.Editor.Instance)); });
        ButtonLoadGame.onClick.AddListener(() =>
        {
            StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo(StartMenuCanvasGroup, stateMachine,
                MainGUIStates.LoadGame.Instance));
        });
        // Continue is set up here, in the middle of listener registration, and can be re-run
        // later.
        UpdateContinueButton();
        ButtonCredits.onClick.AddListener(() =>
        {
            StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo(StartMenuCanvasGroup, stateMachine,
                MainGUIStates.Credits.Instance));
        });
    }

    private IEnumerator UpdateLayout()
    {
        // Waiting for the end of the frame lets changes such as the version text settle before the
        // rebuild.
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(AwakeMenu.GetComponent<RectTransform>());
    }

    public void UpdateContinueButton()
    {
        // With zero snippets Continue is disabled and hidden. Otherwise its listeners are cleared
        // before adding one, so repeated calls never load the save twice.
        if (StartMenuControl.Instance.Data.SaveGameSnippetHolder.SaveGameSnippets.Count <= 0)
        {
            DevDisableButtons(ButtonContinue, false);
            return;
        }

        ButtonContinue.onClick.RemoveAllListeners();
        ButtonContinue.onClick.AddListener(() => { StartMenuControl.Instance.LoadLatestSaveGame(); });
    }

    private IEnumerator SwitchToOptions()
    {
        yield return CanvasAnimation.FadeOutAndSwitchTo(StartMenuCanvasGroup, stateMachine,
            MainGUIStates.Settings.Instance);
        // Runs only after the fade and state switch finish, then hides canvas and awake menu.
        ActivateMenu("NoMenu");
    }

    private IEnumerator SwitchToNewGame(bool isRealManager)
    {
        // VideoBackground is shown immediately while VideoBackgroundGuy fades out over 0.5
        // seconds, and the coroutine waits for that fade before continuing.
        GameObject VideoBackground = GameObject.Find("VideoBackground");
        if (VideoBackground != null)
        {
            CanvasGroup canvasGroup = VideoBackground.GetComponentInChildren<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1f;
            }
        }

        VideoBackground = GameObject.Find("VideoBackgroundGuy");
        if (VideoBackground != null)
        {
            var canvasGroup = VideoBackground.GetComponentInChildren<CanvasGroup>();
            if (canvasGroup != null)
            {
                yield return GUIUtilities.FadeCanvasGroup(1f, 0f, canvasGroup, 0.5f);
            }
        }

        // The mode is stored before the switch so the new-game states can read it.
        StartMenuControl.Instance.Data.selectedGameMode =
            isRealManager ? User.GameMode.RealManagerCareer : User.GameMode.SelectClub;
        yield return CanvasAnimation.FadeOutAndSwitchTo(StartMenuCanvasGroup, SMUtils.Select<NewGameProcessor>(),
            MainGUIStates.NewGameStates.UserSelection.Instance);
        // Only after the switch does this GUI get destroyed and the start menu processor switched
        // to a null state; the changelog button is hidden last.
        GUIUtilities.DestroyGUI(gameObject);
        StateControl.Switch(SMUtils.Select<StartMenuProcessor>(), null);
        VersionDisplayer.ToggleChangelogButton(false);
    }

    void SetUpSocialMediaButtons(string Newsletter, string Facebook, string Twitter, string Instagram, string Youtube, string Twitch, string Discord)
    {
        // Clearing first keeps repeated calls from stacking listeners that would open several
        // links per click.
        ButtonNewsletter.onClick.RemoveAllListeners();
        ButtonFacebook.onClick.RemoveAllListeners();
        ButtonTwitter.onClick.RemoveAllListeners();
        ButtonInstagram.onClick.RemoveAllListeners();
        ButtonYoutube.onClick.RemoveAllListeners();
        ButtonTwitch.onClick.RemoveAllListeners();
        ButtonDiscord.onClick.RemoveAllListeners();

        ButtonNewsletter.onClick.AddListener(() => { Application.OpenURL(Newsletter); });
        ButtonFacebook.onClick.AddListener(() => { Application.OpenURL(Facebook); });
        ButtonTwitter.onClick.AddListener(() => { Application.OpenURL(Twitter); });
        ButtonInstagram.onClick.AddListener(() => { Application.OpenURL(Instagram); });
        ButtonYoutube.onClick.AddListener(() => { Application.OpenURL(Youtube); });
        ButtonTwitch.onClick.AddListener(() => { Application.OpenURL(Twitch); });
        ButtonDiscord.onClick.AddListener(() => { Application.OpenURL(Discord); });
    }

    public void SetupLocalizedSocialMediaLinks()
    {
        SocialMediaLinks entry = null;

        switch (SettingsService.Localization.CurrentLanguage)
        {
            case LocalizationManager.Languages.German:
                // Single throws if no entry, or more than one, matches the language name.
                entry = GameDesignData.SocialMediaLinksList.Entries.Single(s => s.LinkCollection == LocalizationManager.Languages.German.ToString());
                break;
            case LocalizationManager.Languages.English:
                entry = GameDesignData.SocialMediaLinksList.Entries.Single(s => s.LinkCollection == LocalizationManager.Languages.English.ToString());
                break;
        }

        // Any language other than German or English leaves entry null and ends in this exception.
        if (entry != null)
        {
            SetUpSocialMediaButtons(entry.LinkNewsletter, entry.LinkFacebook, entry.LinkTwitter, entry.LinkInstagram, entry.LinkYoutube, entry.LinkTwitch, entry.LinkDiscord);
        }
        else
        {
            throw new Exception("Startmenu: SocialMediaLinks: Could not locate Localized Links for Language.");
        }
    }
}
