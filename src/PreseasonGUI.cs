/*
 * Drives the preseason preparation screen: it registers itself with the preseason processor, hides
 * the main game view and shows other menus' content windows under its own anchor. Navigation stays
 * blocked until Update finds the game GUI loaded and idle. Then the overview button is clicked
 * from code to show the first page. Each tab button closes the preseason state, switches the game
 * menu state machine to a target menu and moves that menu's GUI object under preseasonAnchor. The
 * ready button undoes this, returns to the home HUD, and destroys this object a frame later after
 * clearing each menu processor's last state.
 */
using System.Collections;
using System.Collections.Generic;
using StateMachines;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GameMenuStates = StateMachines.GameMenuStates;

public class PreseasonGUI : MonoBehaviour
{
    public UnityEngine.GameObject PreseasonOverViewPrefab;

    public PreseasonOverViewGUI overViewReference;

    /// <summary>
    /// Parent of the navigation buttons. Start fills ButtonCache from its children, and
    /// DeactivateButtons and ActivateButtons toggle this group.
    /// </summary>
    [SerializeField]
    private CanvasGroup buttonCanvasGroup;

    [SerializeField]
    private ClubJerseyDesign JerseyDesign;

    [SerializeField, Header("Ready Button")]
    private ButtonScript_Redesign readyButton;

    [SerializeField, Header("Navigation Buttons")]
    private ButtonScript_Redesign overviewButton;

    [SerializeField]
    private ButtonScript_Redesign ticketsButton;

    [SerializeField]
    private ButtonScript_Redesign trainingCampButton;

    [SerializeField]
    private ButtonScript_Redesign sponsorsButton;

    [SerializeField]
    private ButtonScript_Redesign merchandiseButton;

    /// <summary>
    /// Overwritten on each tab switch with the GUI object of the menu just opened, which
    /// PrepareContentWindow then moves under preseasonAnchor.
    /// </summary>
    [SerializeField, Header("Navigation References")]
    private GameObject currentContentWindow;

    /// <summary>
    /// Must carry a CanvasGroup, because PrepareContentWindow fades or sets its alpha.
    /// </summary>
    public Transform preseasonAnchor;

    /// <summary>
    /// Start looks this up, and each Update retries until it is non-null. The ready button needs
    /// it, and the buttons only become interactable once it is set.
    /// </summary>
    private GameGUI gameGUIRef;

    private UserSettings userSettings;

    /// <summary>
    /// Every button in this array is told which button is active, and all of them are enabled or
    /// disabled together.
    /// </summary>
    private ButtonScript_Redesign[] ButtonCache;

    private UnityEngine.GameObject MainCanvasAnchor;

    /// <summary>
    /// Only SwitchToPersonnel sets this, before passing it on to PrepareContentWindow.
    /// </summary>
    private bool fadeCanvasGroup = false;

    /// <summary>
    /// Registers this object as the preseason processor's GUI and hides the main view as soon as
    /// the component wakes. The main canvas must have a child named Anchor, or the .gameObject
    /// access on the Find result throws.
    /// </summary>
    private void Awake()
    {
        SMUtils.Select<PreseasonPreparationProcessor>().Owner.GUIRef = this;

        GUIManager.Instance.MainCanvasAnim.IsPreseasonPreparationActive = true;

        MainCanvasAnchor = GUIManager.Instance.RefLib.MainCanvas.transform.Find("Anchor").gameObject;

        DeactivateGameViewAnchor();
    }

    /// <summary>
    /// Setting alpha to 0 only hides the view. Clearing interactable and blocksRaycasts also stops
    /// the hidden main view and game frame from taking clicks meant for the preseason screen.
    /// </summary>
    private void DeactivateGameViewAnchor()
    {
        //Deactivate Main View Elements
        MainCanvasAnchor.GetComponent<CanvasGroup>().alpha = 0f;
        MainCanvasAnchor.GetComponent<CanvasGroup>().interactable = false;
        MainCanvasAnchor.GetComponent<CanvasGroup>().blocksRaycasts = false;

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().interactable = false;
        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    /// <summary>
    /// Exact inverse of DeactivateGameViewAnchor, called when the ready button closes the preseason
    /// screen.
    /// </summary>
    private void ActivateMainCanvasAnchor()
    {
        MainCanvasAnchor.GetComponent<CanvasGroup>().alpha = 1f;
        MainCanvasAnchor.GetComponent<CanvasGroup>().interactable = true;
        MainCanvasAnchor.GetComponent<CanvasGroup>().blocksRaycasts = true;

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().interactable = true;
        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    private void Start()
    {
        userSettings = GameManager.Instance.GetCurrentUser().userSettings;

        ButtonCache = buttonCanvasGroup.GetComponentsInChildren<ButtonScript_Redesign>();

        // Listeners are added first and then blocked. Only WaitUntilGameGUIisReady unblocks them.
        SetupButtons();
        DeactivateButtons();
        // May still be null if the game GUI has not registered yet, in which case Update keeps
        // retrying.
        gameGUIRef = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
    }

    /// <summary>
    /// Passes the clicked button's underlying Button to AskForActiveButton on every cached button,
    /// so they all receive the same active button.
    /// </summary>
    private void ActiveButton(ButtonScript_Redesign b)
    {
        foreach (ButtonScript_Redesign button in ButtonCache)
        {
            button.AskForActiveButton(b.GetButton());
        }
    }

    /// <summary>
    /// Each Setup method adds one onClick listener through AddListener, so calling this a second
    /// time would register duplicate handlers.
    /// </summary>
    private void SetupButtons()
    {
        SetUpReadyButton();
        SetupOverViewButton();
        SetupTicketsButton();
        SetupTrainingCampButton();
        SetupSponsorButton();
        SetupMerchandiseButton();
    }

    private void SetupOverViewButton()
    {
        // Unlike the other tabs, overview does not show another menu's window. It sends the game
        // menu back to home, then enters the preseason overview state.
        overviewButton.GetButton().onClick.AddListener(() =>
        {
            overviewButton.SetActiveExtern();
            ActiveButton(overviewButton);
            ResetGameMenuState();
            StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), StateMachines.PreseasonStates.ShowPreseasonOverview.Instance);
        });
    }

    private void SetupTicketsButton()
    {
        ticketsButton.GetButton().onClick.AddListener(() =>
        {
            ticketsButton.SetActiveExtern();
            ActiveButton(ticketsButton);
            SwitchToTickets();
        });
    }

    private void SetupTrainingCampButton()
    {
        trainingCampButton.GetButton().onClick.AddListener(() =>
        {
            trainingCampButton.SetActiveExtern();
            ActiveButton(trainingCampButton);
            SwitchToTrainingCamp();
        });
    }

    private void SetupMerchandiseButton()
    {
        merchandiseButton.GetButton().onClick.AddListener(() =>
        {
            merchandiseButton.SetActiveExtern();
            ActiveButton(merchandiseButton);
            SwitchToMerchandise();
        });
    }

    private void SetupSponsorButton()
    {
        sponsorsButton.GetButton().onClick.AddListener(() =>
        {
            sponsorsButton.SetActiveExtern();
            ActiveButton(sponsorsButton);
            SwitchToSponsors();
        });
    }

    /// <summary>
    /// Each tab switch follows the same order: the preseason state machine is switched to null, the
    /// target processor receives its submenu through OverrideLastState, and only then is the parent
    /// game menu state switched.
    /// </summary>
    private void SwitchToTrainingCamp()
    {
        StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), null);

        SMUtils.Select<TrainingCampGUIProcessor>().OverrideLastState(StateMachines.GameMenuStates.ClubStates.ShowTrainingCamp.Instance);
        StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), StateMachines.GameMenuStates.ShowTrainingCampSelection.Instance);

        currentContentWindow = SMUtils.Select<TrainingCampGUIProcessor>().Owner.GUIRef.gameObject;
        PrepareContentWindow(false);
    }

    private void SwitchToTickets()
    {
        StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), null);

        // After this assignment the flag is true whichever branch the conditional takes.
        StateMachines.GameMenuStates.StadiumStates.ShowTickets.Instance.IsStateSetupForPreseasonView =
            StateMachines.GameMenuStates.StadiumStates.ShowTickets.Instance.IsStateSetupForPreseasonView ? StateMachines.GameMenuStates.StadiumStates.ShowTickets.Instance.IsStateSetupForPreseasonView : true;

        SMUtils.Select<StadiumGUIProcessor>().OverrideLastState(StateMachines.GameMenuStates.StadiumStates.ShowTickets.Instance);
        StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), StateMachines.GameMenuStates.ShowStadium.Instance);

        currentContentWindow = SMUtils.Select<StadiumGUIProcessor>().Owner.GUIRef.gameObject;
        PrepareContentWindow(false);
    }

    private void SwitchToPersonnel()
    {
        StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), null);

        // Fades only if the club menu is not already on staff and the game menu is not already on
        // club. Coming from home, for example, fades in over 0.25 s, while a switch while already
        // on club sets alpha at once.
        fadeCanvasGroup = SMUtils.Select<ClubGUIProcessor>().currentState != StateMachines.GameMenuStates.ClubStates.ShowStaff.Instance &&
                          !(SMUtils.Select<GameGUIProcessor>().currentState == StateMachines.GameMenuStates.ShowClub.Instance);

        SMUtils.Select<ClubGUIProcessor>().OverrideLastState(StateMachines.GameMenuStates.ClubStates.ShowStaff.Instance);
        StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), StateMachines.GameMenuStates.ShowClub.Instance);

        currentContentWindow = SMUtils.Select<ClubGUIProcessor>().Owner.GUIRef.gameObject;
        PrepareContentWindow(fadeCanvasGroup);
    }

    private void SwitchToMerchandise()
    {
        StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), null);

        // If finances is already the current game menu, only the finances sub-state is switched.
        // Otherwise the sub-state is preset and the game menu is switched to finances.
        if (SMUtils.Select<GameGUIProcessor>().currentState == GameMenuStates.ShowFinances.Instance)
        {
            StateControl.Switch(SMUtils.Select<FinancesGUIProcessor>(), GameMenuStates.FinancesViewStates.ShowMerchandising.Instance);
        }
        else
        {
            SMUtils.Select<FinancesGUIProcessor>().OverrideLastState(GameMenuStates.FinancesViewStates.ShowMerchandising.Instance);
            StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), GameMenuStates.ShowFinances.Instance);
        }

        currentContentWindow = SMUtils.Select<FinancesGUIProcessor>().Owner.GUIRef.gameObject;
        PrepareContentWindow(false);
    }

    private void SwitchToSponsors()
    {
        StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), null);

        // Same two-way choice as SwitchToMerchandise, with the sponsors sub-state as the target.
        if (SMUtils.Select<GameGUIProcessor>().currentState == GameMenuStates.ShowFinances.Instance)
        {
            StateControl.Switch(SMUtils.Select<FinancesGUIProcessor>(), GameMenuStates.FinancesViewStates.ShowSponsors.Instance);
        }
        else
        {
            SMUtils.Select<FinancesGUIProcessor>().OverrideLastState(GameMenuStates.FinancesViewStates.ShowSponsors.Instance);
            StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), GameMenuStates.ShowFinances.Instance);
        }

        currentContentWindow = SMUtils.Select<FinancesGUIProcessor>().Owner.GUIRef.gameObject;
        PrepareContentWindow(false);
    }

    /// <summary>
    /// Moves the current content window under preseasonAnchor at local origin, and sets every
    /// Canvas inside it to sorting order 7.
    /// </summary>
    private void PrepareContentWindow(bool fadeCanvasGroup)
    {
        currentContentWindow.transform.SetParent(preseasonAnchor);

        currentContentWindow.transform.localPosition = Vector3.zero;

        //change canvas order for every window

        var canvas = currentContentWindow.GetComponentsInChildren<Canvas>();
        foreach (var c in canvas)
        {
            c.sortingOrder = 7;
        }

        if (fadeCanvasGroup)
        {
            // StopAllCoroutines cancels any earlier fade started by this behaviour, so two fades
            // never drive the anchor alpha at once.
            StopAllCoroutines();
            StartCoroutine(GUIUtilities.FadeCanvasGroup(0, 1, preseasonAnchor.GetComponent<CanvasGroup>(), 0.25f));
        }
        else
            preseasonAnchor.GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// Sends the game menu to home so no previously hosted menu stays active under the overview.
    /// </summary>
    private void ResetGameMenuState()
    {
        SwitchToHUD();
    }

    /// <summary>
    /// Waits for the end of the frame, then clears the last remembered state of each menu
    /// processor. Destroying this GUI afterwards triggers OnDestroy.
    /// </summary>
    private IEnumerator ResetGameMenuStates()
    {
        yield return new WaitForEndOfFrame();
        SMUtils.Select<TeamGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<GameGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<HomeGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<FinancesGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<ClubGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<StadiumGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<TrainingCampGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<MerchandisingGUIProcessor>().OverrideLastState(null);
        SMUtils.Select<MerchTradeGUIProcessor>().OverrideLastState(null);
        Destroy(gameObject);
        yield return null;
    }

    private void SetUpReadyButton()
    {
        // The preseason state is closed and its GUIRef cleared before the main anchor is shown
        // again and home entered. The office opens only if the user's StartWeekInManagerOffice
        // routine option is set.
        readyButton.GetButton().onClick.AddListener(() =>
        {
            GameManager.Instance.GetCurrentUser().userSettings.ResetAtlantisChance();

            GUIManager.Instance.MainCanvasAnim.IsPreseasonPreparationActive = false;

            gameGUIRef.ResetCanvasGroups();
            StateControl.Switch(SMUtils.Select<PreseasonPreparationProcessor>(), null);
            SMUtils.Select<PreseasonPreparationProcessor>().Owner.GUIRef = null;
            ActivateMainCanvasAnchor();
            SwitchToHUD();

            if (userSettings.WeekRoutineOptions[Enums.Users.Settings.WeekRoutine.StartWeekInManagerOffice])
            {
                gameGUIRef.TryToOpenOffice(false);
            }

            // Puts the main canvas anchor back at local position zero before the league table is
            // updated.
            GUIManager.Instance.RefLib.MainCanvasAnchor.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            gameGUIRef.UpdateLeagueTable();

            // Runs the cleanup as a coroutine, so the object is destroyed after the current frame
            // rather than inside the click handler.
            StartCoroutine(ResetGameMenuStates());
        });
    }

    private void SwitchToHUD()
    {
        StateControl.Switch(SMUtils.Select<GameGUIProcessor>(), StateMachines.GameMenuStates.ShowHome.Instance);
    }

    /// <summary>
    /// Blocks input both at group level and on each button. readyButton is set explicitly in
    /// addition to the cached buttons.
    /// </summary>
    private void DeactivateButtons()
    {
        buttonCanvasGroup.interactable = false;
        buttonCanvasGroup.blocksRaycasts = false;

        readyButton.SetButtonInteractable(false);

        foreach (var button in ButtonCache)
        {
            button.SetButtonInteractable(false);
        }
    }

    private void HideAnchorCanvas()
    {
        preseasonAnchor.GetComponent<CanvasGroup>().alpha = 0f;
    }

    private void ActivateButtons()
    {
        buttonCanvasGroup.interactable = true;
        buttonCanvasGroup.blocksRaycasts = true;

        readyButton.SetButtonInteractable(true);

        foreach (var button in ButtonCache)
        {
            button.SetButtonInteractable(true);
        }
    }

    /// <summary>
    /// True until the one-time unlock in WaitUntilGameGUIisReady runs. After that the unlock never
    /// fires again.
    /// </summary>
    private bool initialButtonBlock = true;

    private void Update()
    {
        WaitUntilGameGUIisReady();
    }

    /// <summary>
    /// Polled every frame. It unlocks only when the game GUI exists, loading is complete, no
    /// next-animation or navigation is in progress and no turn is being processed. It then enables
    /// the buttons, fires an overview click, hides the loading screen and sets
    /// ShouldHUDCanvasGroupsBeAdjusted.
    /// </summary>
    private void WaitUntilGameGUIisReady()
    {
        if (gameGUIRef == null)
        {
            gameGUIRef = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;
        }

        if (gameGUIRef != null && GameManager.Instance.LoadingCompleted && !gameGUIRef.isNextAnimationInProgress && !gameGUIRef.isNavigationInProcess &&
            !GameManager.Instance.TurnEventMgr.TurnInProcess && initialButtonBlock)
        {
            initialButtonBlock = false;
            ActivateButtons();
            overviewButton.GetButton().onClick.Invoke();
            SettingsService.Instance.StartCoroutine<int>(GUIUtilities.HideLoadingScreen(false));
            gameGUIRef.ShouldHUDCanvasGroupsBeAdjusted = true;
        }
    }

    /// <summary>
    /// Clears the preseason processor's reference to this GUI however the object gets destroyed,
    /// then calls SMControl's CheckGUIRef.
    /// </summary>
    private void OnDestroy()
    {
        SMUtils.Select<PreseasonPreparationProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
