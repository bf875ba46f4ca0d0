/*
 * Wires the buttons of one manager office to the game's menus and closes the office after a click.
 * Awake takes the parent object as ManagerUI, collects 18 grid children into Buttons and attaches
 * a left-click EventTrigger to each serialized button field. OnEnable then rebuilds the localized
 * tooltip texts and replaces each button's hover entries. A click hides the tooltip, runs the
 * mapped navigation and starts CloseOffice, which waits for navigation to end before resetting the
 * items and hiding ManagerUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using StateMachines;

public class ManagerOfficeNavigation : MonoBehaviour
{
    // ToolTipCanvas reference
    [Header("Reference Canvas")]
    [SerializeField] private Canvas ToolTipCanvas;
    /// <summary>
    /// OnEnable shows this group and makes it interactive; CloseOffice blocks input at once and
    /// fades it to 0 only when it finishes.
    /// </summary>
    [SerializeField] private CanvasGroup OfficeCanvasGroup;
    
    // Parent Object
    [Header("Parent Object")]
    [SerializeField] private GameObject ManagerUI;
    
    // Buttons
    [Header("Buttons")]
    [SerializeField] private GameObject Btn_01_Central;
    [SerializeField] private GameObject Btn_02_Lineup;
    [SerializeField] private GameObject Btn_03_Tactics;
    [SerializeField] private GameObject Btn_04_Training;
    [SerializeField] private GameObject Btn_05_Youth;
    [SerializeField] private GameObject Btn_06_Squad;
    [SerializeField] private GameObject Btn_07_Transfermarket;
    [SerializeField] private GameObject Btn_08_Search;
    [SerializeField] private GameObject Btn_09_Scouting;
    [SerializeField] private GameObject Btn_10_Network;
    [SerializeField] private GameObject Btn_11_Club;
    [SerializeField] private GameObject Btn_12_Stadium;
    [SerializeField] private GameObject Btn_13_Finances;
    [SerializeField] private GameObject Btn_14_Career;
    [SerializeField] private GameObject Btn_15_Statistics;
    [SerializeField] private GameObject Btn_16_Options;
    [SerializeField] private GameObject Btn_17_Cups;
    [SerializeField] private GameObject Btn_18_Anstoss;

    /// <summary>
    /// Filled by InitializeButtons from the grid's children, not from the Btn_ fields; OnEnable and
    /// ResetBeforeClosing both rely on this order matching ToolTipTexts.
    /// </summary>
    [SerializeField] public List<GameObject> Buttons = new List<GameObject>();

    /// <summary>
    /// Rebuilt on every enable; entry i is the tooltip text for Buttons[i].
    /// </summary>
    [SerializeField] private List<string> ToolTipTexts = new List<string>();

    #region MonoBehaviour & Awake

    private void Awake()
    {
        // Replaces any inspector value with the parent object, which CloseOffice deactivates at
        // the end.
        ManagerUI = this.gameObject.transform.parent.gameObject;
        OfficeCanvasGroup = this.GetComponent<CanvasGroup>();
        // Runs in Awake, before OnEnable, so Buttons and the click triggers exist when OnEnable
        // first adds tooltips.
        InitializeButtons();
    }

    #endregion

    public void DestroyToolTip()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating this
        // transform does not disturb the loop.
        foreach (Transform item in ToolTipCanvas.gameObject.transform)
        {
            Destroy(item.gameObject);
        }
    }

    private void InitializeButtons()
    {
        // The first child is taken as the grid layout object.
        Transform GridLayoutObj = this.gameObject.transform.GetChild(0);
    
        int i = 0;
        // Starts at 1, so the grid's child 0 is skipped and children 1 to 18 become the 18
        // buttons; a grid with fewer than 19 children makes GetChild throw.
        for (i = 1; i < 19; i++)
        {
            Buttons.Add(GridLayoutObj.GetChild(i).gameObject);
        }

        // Click handlers go on the serialized Btn_ fields, while tooltips are attached through
        // GetComponent on the Buttons entries, so each Btn_ field is expected to be the same
        // object as its grid child.
        AddTrigger(Btn_01_Central, GoToCentral);
        AddTrigger(Btn_02_Lineup, GoToLineUp);
        AddTrigger(Btn_03_Tactics, GoToTactics);
        AddTrigger(Btn_04_Training, GoToTraining);
        AddTrigger(Btn_05_Youth, GoToYouth);
        AddTrigger(Btn_06_Squad, GoToSquad);
        AddTrigger(Btn_07_Transfermarket, GoToTransferMarket);
        AddTrigger(Btn_08_Search, GoToSearch);
        AddTrigger(Btn_09_Scouting, GoToScouting);
        AddTrigger(Btn_10_Network, GoToNetwork);
        AddTrigger(Btn_11_Club, GoToClub);
        AddTrigger(Btn_12_Stadium, GoToStadium);
        AddTrigger(Btn_13_Finances, GoToFinances);
        AddTrigger(Btn_14_Career, GoToCareer);
        AddTrigger(Btn_15_Statistics, GoToStatistics);
        AddTrigger(Btn_16_Options, GoToOptions);
        // The Cups button opens the national team view.
        AddTrigger(Btn_17_Cups, GotoNationalTeam);
        AddTrigger(Btn_18_Anstoss, NextButton);
    }

    #region ButtonFunctions
    
    /// <summary>
    /// Views without sub-states are opened by clicking their navigation button directly.
    /// </summary>
    private void GoToCentral(PointerEventData eventData)
    {
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.HomeView].onClick.Invoke();
    }

    private void GoToLineUp(PointerEventData eventData)
    {
        // The lambda is not run here; it is handed to EnqBtnAction under the TeamView ID and
        // carries the switch to the lineup state.
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), StateMachines.GameMenuStates.TeamViewStates.ShowLineUp.Instance, StateIDs.Lineup);
        };
        // The action is queued before the TeamView button is clicked below; the same two-step
        // pattern, with a different state and view ID, repeats in the other team, transfer and
        // options handlers.
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
    }
    
    private void GoToTactics(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), StateMachines.GameMenuStates.TeamViewStates.ShowTactics.Instance, StateIDs.Tactics);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
    }
    
    private void GoToTraining(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), StateMachines.GameMenuStates.TeamViewStates.ShowTraining.Instance, StateIDs.Training);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
    }
    
    private void GoToYouth(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), StateMachines.GameMenuStates.TeamViewStates.ShowYouthKicker.Instance, StateIDs.YouthKickers);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
    }

    /// <summary>
    /// Squad belongs to the transfer view, not the team view.
    /// </summary>
    private void GoToSquad(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TransferGUIProcessor>(SMUtils.Select<TransferGUIProcessor>(), StateMachines.GameMenuStates.TransferStates.ShowSquad.Instance, StateIDs.Squad);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TransferView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TransferView].onClick.Invoke();
    }
    
    private void GoToTransferMarket(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TransferGUIProcessor>(SMUtils.Select<TransferGUIProcessor>(), StateMachines.GameMenuStates.TransferStates.ShowTransferMarket.Instance, StateIDs.Transfermarket);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TransferView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TransferView].onClick.Invoke();
    }
    
    private void GoToSearch(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TransferGUIProcessor>(SMUtils.Select<TransferGUIProcessor>(), StateMachines.GameMenuStates.TransferStates.ShowTransferSearch.Instance, StateIDs.TransferMarketSearch);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TransferView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TransferView].onClick.Invoke();
    }
    
    private void GoToScouting(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TransferGUIProcessor>(SMUtils.Select<TransferGUIProcessor>(), StateMachines.GameMenuStates.TransferStates.ShowScouting.Instance, StateIDs.Scouting);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TransferView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TransferView].onClick.Invoke();
    }
    
    private void GoToNetwork(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<TransferGUIProcessor>(SMUtils.Select<TransferGUIProcessor>(), StateMachines.GameMenuStates.TransferStates.ShowNetworking.Instance, StateIDs.Networking);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TransferView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TransferView].onClick.Invoke();
    }
    
    private void GoToClub(PointerEventData eventData)
    {
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.ClubView].onClick.Invoke();
    }
    
    private void GoToStadium(PointerEventData eventData)
    {
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.StadiumView].onClick.Invoke();
    }
    
    private void GoToFinances(PointerEventData eventData)
    {
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.FinancesView].onClick.Invoke();
    }
    
    private void GoToCareer(PointerEventData eventData)
    {
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.CareerView].onClick.Invoke();
    }

    private void GoToStatistics(PointerEventData eventData)
    {
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.StatisticsView].onClick.Invoke();
    }
    
    private void GoToOptions(PointerEventData eventData)
    {
        Action action = () =>
        {
            SMUtils.ReverseSwitchToState<OptionsGUIProcessor>(SMUtils.Select<OptionsGUIProcessor>(), StateMachines.GameMenuStates.OptionMenuStates.ShowSettings.Instance, StateIDs.Settings);
        };
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.OptionView, action);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.OptionView].onClick.Invoke();
    }
    
    private void GotoNationalTeam(PointerEventData eventData)
    {
        // In preview mode nothing opens, but the click handler still runs CloseOffice afterwards.
        if (!SettingsService.IsPreviewModeOn)
        {
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.NationalTeamView].onClick.Invoke();
        }
    }

    private void NextButton(PointerEventData eventData)
    {
        // Uses the same test as the tooltip choice in OnEnable: a match today with no match data
        // ready for the next pairing starts the match day, and any other case advances the turn.
        // For example, a match date whose pairing data is already available takes the next-turn
        // branch.
        if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate()) && !GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable)
        {
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnStartMatchDay.onClick.Invoke();
        }else
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnNextTurn.onClick.Invoke();
    }
    
    #endregion
    
   
    private void AddTrigger(GameObject target, Action<PointerEventData> action)
    {
        // Each call adds a new component; AddTrigger runs once per button from Awake, so the click
        // entry is the trigger's first entry, index 0.
        EventTrigger trigger = target.AddComponent<EventTrigger>();

        EventTrigger.Entry OnPointerClickEntry = new EventTrigger.Entry();
        OnPointerClickEntry.eventID = EventTriggerType.PointerClick;
        
        OnPointerClickEntry.callback.AddListener((data) =>
        {
            var pointerEvent = data as PointerEventData;
            // Right and middle clicks are ignored entirely.
            if ((data as PointerEventData).button == PointerEventData.InputButton.Left)
            {
                HideToolTip();
                action(pointerEvent);
                // The coroutine runs on this component, so deactivating ManagerUI, its parent, at
                // the end of CloseOffice also ends it.
                StartCoroutine(CloseOffice());
            }
        });
        
        trigger.triggers.Add(OnPointerClickEntry);
    }
    
    #region Image Tooltip
    
    private void ShowToolTip(string toolTipstring)
    {
        // The tooltip is shown on ToolTipCanvas, whose children DestroyToolTip clears.
        GUIManager.Instance.ToolTip.ShowToolTip(toolTipstring, ToolTipCanvas);
    }
    
    private void HideToolTip()
    {
        GUIManager.Instance.ToolTip.HideToolTip();
    }

    private void RemoveToolTip(GameObject target)
    {
        var trigger = target.GetComponent<EventTrigger>();

        // Indices 1 and 2 hold the enter and exit entries from an earlier AddToolTip; index 2 is
        // removed first so that index 1 still points at the enter entry. On the first enable only
        // the click entry exists, so nothing is removed.
        if (trigger.triggers.Count > 1)
        {
            trigger.triggers.RemoveAt(2);
            trigger.triggers.RemoveAt(1);
        }
    }

    private void AddToolTip(GameObject target, string String)
    {
        var trigger = target.GetComponent<EventTrigger>();

        EventTrigger.Entry enter = new EventTrigger.Entry();
        enter.eventID = EventTriggerType.PointerEnter;

        // Captures the text of this enable; the next enable removes this entry and adds a new one.
        enter.callback.AddListener((data) =>
        {
            ShowToolTip(String);
        });

        trigger.triggers.Add(enter);


        EventTrigger.Entry exit = new EventTrigger.Entry();
        exit.eventID = EventTriggerType.PointerExit;

        exit.callback.AddListener((data) =>
        {
            HideToolTip();
        });

        trigger.triggers.Add(exit);
    }

    #endregion

    private void OnEnable()
    {
        // Undoes the hidden, non-interactive state left by CloseOffice.
        OfficeCanvasGroup.alpha = 1f;
        OfficeCanvasGroup.interactable = true;
        OfficeCanvasGroup.blocksRaycasts = true;
        
        ToolTipTexts.Clear();
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Central"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Lineup"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Tactics"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Training"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Youth"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Squad"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Transfermarket"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Search"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Scouting"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Network"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Club"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Stadium"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Finances"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Career"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Statistics"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("Options"));
        ToolTipTexts.Add(SettingsService.GetLocalizedWord("NationalTeam"));
        
        // The last tooltip depends on whether a match is due at enable time, matching the branch
        // NextButton takes at click time if nothing changed in between.
        if (GameManager.Instance.TurnEventMgr.CheckForMatch(GameManager.Instance.Calendar.GetCurrentDate()) && !GameManager.Instance.MatchMgr.IsMatchDataForNextPairingUIAvailable)
            ToolTipTexts.Add(SettingsService.GetLocalizedWord("ToTheMatch"));
        else
            ToolTipTexts.Add(SettingsService.GetLocalizedWord("Next"));
        
        
        // Relies on ToolTipTexts having at least as many entries as Buttons; both hold 18.
        for (int i = 0; i < Buttons.Count; i++)
        {
            RemoveToolTip(Buttons[i]);
            AddToolTip(Buttons[i], ToolTipTexts[i]);
        }
    }
    
    private IEnumerator CloseOffice()
    {
        // Raycasts are blocked immediately, so no second click can start another close while this
        // one waits.
        OfficeCanvasGroup.interactable = false;
        OfficeCanvasGroup.blocksRaycasts = false;
        // SpriteRenderer alpha set to 0 (invisible)
        foreach (var spriteRenderer in ManagerUI.GetComponent<ManagerOfficeSelector>().GetSpriteRenderers())
        {
            // Keeps each sprite's RGB and sets alpha to 0; the renderers are the ones collected by
            // the selector's last SelectOffice.
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0f);
        }
        
        // check if the ongoing navigation is completed
        while (SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.isNavigationInProcess)
        {
            // Rechecks the navigation flag once per frame end until it clears.
            yield return new WaitForEndOfFrame();
        }
        
        // destroy instantiated (duplicated) tooltip
        ManagerUI.GetComponent<ManagerOfficeSelector>().ResetBeforeClosing(this);
        OfficeCanvasGroup.alpha = 0f;
        GUIManager.Instance.ManagerOfficeIsOpen = false;
        ManagerUI.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
