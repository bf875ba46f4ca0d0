/*
 * Manages a stack of modal pop-ups: callers push display actions onto PopUpActions, and
 * DisplayFromBacklog pops and runs the most recent one, which usually calls SpawnPopUp to create a
 * prefab under PopUpAnchor with a click blocker beneath it. Spawned pop-ups and their blockers sit
 * on two parallel stacks, so the top pop-up is the active one and only the top blocker is visible.
 * DespawnPopUp removes the top pop-up by pushing a removal action and running it at once. It then
 * re-initializes the pop-up now on top and, if nothing is left open, shows the next queued action
 * and raises onFinalDespawn. The warning-window and spec-sheet helpers build on SpawnPopUp and
 * PushAndPeekPopUp.
 */
using System.Collections.Generic;
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{
    public GameObject ClickBlocker;
    /// <summary>
    /// Set to the top of PopUpReferences by SpawnPopUp and DisplayFromBacklog; within this class it
    /// is cleared only when DespawnPopUp is called with no pop-up open.
    /// </summary>
    public GameObject ActivePopUp;

    /// <summary>
    /// Pending display actions run last-in first-out, so the most recently pushed action is the
    /// next one DisplayFromBacklog executes.
    /// </summary>
    [HideInInspector]
    public Stack<Action> PopUpActions = new Stack<Action>();
    /// <summary>
    /// Open pop-up instances with the visible one on top; SpawnPopUp pushes and the removal action
    /// in DespawnPopUp pops, so each entry pairs with one entry in ClickBlockerReferences.
    /// </summary>
    [HideInInspector]
    public Stack<GameObject> PopUpReferences = new Stack<GameObject>();

    private Stack<GameObject> ClickBlockerReferences =  new Stack<GameObject>();

    /// <summary>
    /// Assigned in Start from GUIManager; a pop-up spawned before Start runs is given a null parent
    /// anchor.
    /// </summary>
    public Transform PopUpAnchor { get; set; }

    /// <summary>
    /// Raised at the end of DespawnPopUp whenever no pop-up remains open, including calls made
    /// while nothing was open.
    /// </summary>
    public UnityEvent onFinalDespawn { get; set; }
    /// <summary>
    /// Raised after each removal, once the pop-up below has already been re-initialized.
    /// </summary>
    public UnityEvent onDespawnPopUp { get; set; }

    #region PopUpPrefabs

    [Header("StartMenu PopUps")]
    public GameObject EULA;

    [Header("Training PopUps")]
    public GameObject TrainingWeekSetPopUpLoad;
    public GameObject TrainingWeekSetPopUpSave;
    public GameObject TrainingPlanPopUpLoad;
    public GameObject TrainingPlanPopUpSave;
    
    [Header("PopUp Prefabs")]

    public GameObject TrainingCampBooking;
    public GameObject TrainingCampResult;
    public GameObject MatchTrainingResult;
    public GameObject WarningPopUp;
    public GameObject KickerTrainingData;
    public GameObject KickerData;
    public GameObject ContractKickerData;
    public GameObject JerseyDesigner;
    public GameObject ClubOffer;
    public GameObject GameOverScreen;
    public GameObject DailyTransfers;
    public GameObject LineUpInvalidPopUp;
    public GameObject DatePickerPopUp;
    public GameObject FriendlyMatchPopUp;
    public GameObject TournamentExecutionPopUp;
    public GameObject TournamentSetupPopUp;
    public GameObject KickerDataTransferOptionPopUp;
    public GameObject TrainingProgressPopup;
    public GameObject ClubEditPopUp;
    public GameObject KickerEditPopUp;
    public GameObject StaffDisplayPopUp;
    public GameObject AfterMatchKickerBonusPopUp;
    public GameObject ChangeLogPopUp;
    public GameObject KoDrawPopUp;
    public GameObject ClubViewPopUp;
    public GameObject GroupDrawPopUp;
    public GameObject KoDrawNotificationPopup;
    public GameObject PlayerDemandPopUp;
    public GameObject ScoutMissionPopUp;
    public GameObject StaffListPopUp;
    public GameObject CandidateListPopUp;
    public GameObject KickerLevelUPopUp;
    public GameObject ExportMoveSetsPopUp;
    public GameObject ImportMoveSetsPopup;
    public GameObject SquadNumberSelectorPopUp;
    public GameObject ScoutingRegionValuePopup;
    public GameObject ScoutingReportPopup;
    public GameObject GameBeingSavedPopUp;
    public GameObject NotificationPopUp;
    public GameObject TrainingPerformancePopUp;
    public GameObject BuildingConfiguratorPopUp;
    public GameObject PressConferencePopUp;
    public GameObject CoachContractCancelationConfirmationPopUp;
    public GameObject GameEventPopUp;

    [Header("Youth")]
    public GameObject YouthDataSheetPopUp;

    [Header("Negotiations")]

    public GameObject SponsorNegotiations;
    public GameObject MerchandiseNegotiations;
    public GameObject KickerNegotiations;

    [Header("New Negotiations")]
    public GameObject KickerPurchaseNegotiation;
    public GameObject KickerContractExtensionNegotiation;
    public GameObject KickerToProfessionalNegotiation;
    public GameObject BidderPopUp;
    public GameObject KickerLeaseNegotiation_In;
    public GameObject KickerLeaseNegotiation_Out;
    public GameObject KickerLeaseWithBuyOptionNegotiation_In;
    public GameObject KickerLeaseWithBuyOptionNegotiation_Out;
    public GameObject ClubKickerNegotiation_Buying;
    public GameObject ClubKickerNegotiation_Selling;
    public GameObject ClubStaffNegotiation;
    public GameObject ClubCoachNegotiation;
    public GameObject BigSponsorNegotiation;
    public GameObject SmallSponsorNegotiation;
    public GameObject NegotiationSuccessFailPopUp;
    
    [Space]
    public GameObject ScoutingMissionFilterPopUp;
    public GameObject MultiOptionWarningPopUp;
    public GameObject TrainingWeekPopUp;
    public GameObject TrainingUnitSelectionPopUp;
    public GameObject TrainingSkillSelectionPopUp;
    public GameObject LineUpCoTrainerAutomationPopUp;
    public GameObject LineUpPlayingSystemsPopUp;
    public GameObject LineUpTeamTaskPopUp;

    [Space]
    public GameObject BugReportPopup;
    public GameObject PreviewModePopup;
    public GameObject QuitGamePopup;
    public GameObject PreviewModeNextButtonPopUp;
    public GameObject BetaEndPopUp;

    [Header("Tacticboard Prefab")]
    public GameObject SubstitutionPopup;
    public GameObject SubstitutionPlayingSystemPopup;

    [Header("Halftime Speech")]
    public GameObject HalftimeSpeechPopup;

    [Header("Private Life")]
    public GameObject PrivateLifeAssetInfoPopup;
    public GameObject PrivateLifeBuyConfirmationPopup;
    public GameObject PrivateLifeSellConfirmationPopup;

    [Header("SeasonCheckPoints")]
    public GameObject CompetitionResultPopup;
    public GameObject SeasonEndPopup;

    #endregion

    #region Debug
    [Header("Debug")]
    [SerializeField]
    private GameObject DebugPopUp;
    #endregion PopUpPrefabs

    [HideInInspector] 
    public int CreditAmountNeeded;

    /// <summary>
    /// Gates the three spec-sheet setup methods, which act only while it is below PopUpLoopLimit;
    /// it changes only through RaiseSpecSheetControlCount and LowerSpecSheetControlCount.
    /// </summary>
    private int popUpCounter = 0;
    public int PopUpLoopLimit = 3;//maximum amount an popup can be looped until it makes the game freeze
    /// <summary>
    /// When true, spec sheets opened by the setup methods are moved, with all their children, to
    /// worldMapLayer.
    /// </summary>
    public bool IsOverWorldMap = false;

    [HideInInspector]
    public Club userClub;
    [HideInInspector] 
    public List<Dictionary<int, Dictionary<RulesStore.LeagueID, ContestStatistics>>> SeasonalLeagueStatistics;

    [HideInInspector] 
    public FinanceManager Finances;

    [HideInInspector] 
    public JerseyHolder holder;
    
    [HideInInspector] 
    public List<Kicker> localKickers;

    [HideInInspector] 
    public int KickerIndex;

    /// <summary>
    /// Layer indices applied by ChangeLayerOfGameObjectAndChildren.
    /// </summary>
    private int worldMapLayer = 15;
    private int popUpAnchorLayer = 5;

    /// <summary>
    /// OverrideDisplayBlock lets DespawnPopUp run the next backlog action even while other pop-ups
    /// are still open.
    /// </summary>
    public enum DisplayOption
    {
        None,
        OverrideDisplayBlock
    }

    /// <summary>
    /// Chooses whether a warning window's callback runs before or after the window is despawned.
    /// </summary>
    public enum CallOrder
    {
        DespawnThenAct,
        ActThenDespawn
    }

    /// <summary>
    /// The events are created in Awake so other components can subscribe from their Start methods,
    /// which Unity runs after Awake.
    /// </summary>
    private void Awake()
    {
        onFinalDespawn = new UnityEvent();
        onDespawnPopUp = new UnityEvent();
     }
    void Start()
    {
        PopUpAnchor = GUIManager.Instance.RefLib.PopUpAnchor.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (DevKeyBoardChecks.DisplayFromBacklogKey())
        {
            DisplayFromBacklog();
        }

        // Returns early, so in a frame where the debug key fires, the bug-report key is not
        // checked.
        if (DevKeyBoardChecks.OpenDebugPopUp())
        {
            PushAndPeekPopUp(() => SpawnPopUp(DebugPopUp));
            return;
        }
        
        if (DevKeyBoardChecks.OpenBugReportPopup())
        {
            StartCoroutine(CreateAndSpawnBugReport());
        }
    }
    /// <summary>
    /// Polls every 0.1 s until the file exists or the deadline passes; it ends the same way in both
    /// cases, so the caller cannot tell a timeout from success.
    /// </summary>
    System.Collections.IEnumerator WaitForFile(string fullpath, TimeSpan timeout)
    {
        DateTimeOffset deadline = DateTimeOffset.UtcNow + timeout;
  
        while (true)
        {
            if (File.Exists(fullpath))
                break;
           
            if (DateTimeOffset.UtcNow >= deadline)
                break;
         
            yield return new WaitForSeconds(0.1f);
        }
    }
    public System.Collections.IEnumerator CreateAndSpawnBugReport()
    {
        string screenshotName = "Screenshot_" + (DateTime.Now.ToString("yyyyddMM_HHmmss")) + ".png";
        string filename = string.Format("{0}/Screenshots/{1}", Application.streamingAssetsPath, screenshotName);
        // The second argument is Unity's superSize factor, which doubles the capture resolution;
        // the file is written only after the frame renders, so the waits below come first.
        ScreenCapture.CaptureScreenshot(filename, 2);
        yield return new WaitForEndOfFrame();
        // Waits up to 10 seconds for the file; the bug-report pop-up opens whether or not the file
        // appeared.
        yield return WaitForFile(filename, new TimeSpan(seconds: 10, minutes:0, hours:0));
        PushAndPeekPopUp(() => SpawnPopUp(BugReportPopup));
        yield return null;
    }

    /// <summary>
    /// True while any pop-up is open or any action is still queued.
    /// </summary>
    public bool IsPopUpManagerBusy()
    {
        if (PopUpReferences.Count > 0 || PopUpActions.Count > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Queues an action without running it; it runs on a later DisplayFromBacklog call, for example
    /// when DespawnPopUp leaves no pop-up open.
    /// </summary>
    public void PushPopUp(Action displayAction)
    {
        PopUpActions.Push(displayAction);
    }
    
    /// <summary>
    /// The pushed action is on top, so DisplayFromBacklog runs it immediately and then initializes
    /// whichever pop-up ends up on top.
    /// </summary>
    public void PushAndPeekPopUp(Action displayAction)
    {
          PopUpActions.Push(displayAction);
          DisplayFromBacklog();
    }

    /// <summary>
    /// Spawns the blocker first and then the pop-up under the same anchor. InitializeGUI is called
    /// only by DisplayFromBacklog, so pop-ups spawned outside a backlog action, such as warning
    /// windows, are not initialized by this path.
    /// </summary>
    public GameObject SpawnPopUp(GameObject target)
    {
        HandleClickBlockerInstantiation();
        PopUpReferences.Push(GUIUtilities.SpawnGUI(target, true, PopUpAnchor));
        ActivePopUp = PopUpReferences.Peek().gameObject;
        SettingsService.SoundMgr.PlayPopUpSounds(true);
        return PopUpReferences.Peek();
    }

    /// <summary>
    /// Only the newest blocker stays visible: the previous blocker's Image and its first child's
    /// Image are disabled, so the ClickBlocker prefab needs both.
    /// </summary>
    private void HandleClickBlockerInstantiation()
    {
        var spawnedBlocker = GUIUtilities.SpawnGUI(ClickBlocker, true, PopUpAnchor);

        if (ClickBlockerReferences.Count != 0)
        {
            var previousBlocker = ClickBlockerReferences.Peek();
            previousBlocker.GetComponent<Image>().enabled = false;
            previousBlocker.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        
        ClickBlockerReferences.Push(spawnedBlocker);
    }

    private void HandleClickBlockerDespawn()
    {
        // With more than one blocker, the one below is made visible again before the top one is
        // destroyed, undoing what HandleClickBlockerInstantiation hid.
        if (ClickBlockerReferences.Count > 1)
        {
            var spawnedBlocker = ClickBlockerReferences.Pop();
            
            var blockerBelow = ClickBlockerReferences.Peek();
            blockerBelow.GetComponent<Image>().enabled = true;
            blockerBelow.transform.GetChild(0).GetComponent<Image>().enabled = true;
            
            Destroy(spawnedBlocker);
        }
        else
        {
            // This is the last blocker, so there is nothing to re-enable; Pop on an empty stack
            // throws, and DespawnPopUp calls this only when PopUpReferences is non-empty.
            Destroy(ClickBlockerReferences.Pop());
        }
    }

    /// <summary>
    /// Pops one action, runs it, then treats the top of PopUpReferences as active, hands it this
    /// manager through IPopUp and calls InitializeGUI. The top can be a pop-up the action just
    /// spawned or, after a removal, the one that was below, so InitializeGUI may run more than once
    /// on the same pop-up. With no pending action, nothing happens.
    /// </summary>
    public void DisplayFromBacklog()
    {
        string str = "PopUpActions Count: " + (object)this.PopUpActions.Count;
        if (this.PopUpActions.Count > 0)
        {
            this.PopUpActions.Pop()();
            if (this.PopUpReferences.Count > 0)
            {
                this.ActivePopUp = PopUpReferences.Peek();
                IPopUp popUp = this.ActivePopUp.GetComponent<IPopUp>();
                if (popUp != null)
                {
                    popUp.Manager = this.transform.GetComponent<PopUpManager>();
                    popUp.InitializeGUI();
                }
                else
                {
                    Debug.Log("Popup without IPopup Interface spawned");
                }
            }
        }
        else
        {
            str = str + Environment.NewLine + "POPUPMANAGER: No Actions available";
        }
    }

    public void DespawnPopUp(DisplayOption option = DisplayOption.None)
    {
        if (this.PopUpReferences.Count > 0)
        {
            SettingsService.SoundMgr.PlayPopUpSounds(false);
            // The removal action is pushed on top, so the DisplayFromBacklog call below runs it at
            // once and also re-initializes the pop-up that becomes the top.
            this.PopUpActions.Push((() =>
            {
                HandleClickBlockerDespawn();

                Pool.Destroy(this.PopUpReferences.Pop());
            }));
            this.DisplayFromBacklog();
            this.onDespawnPopUp?.Invoke();
            // Example: one pop-up is open and two actions were queued with PushPopUp. After the
            // removal nothing is open, so the else branch shows the next queued action. If a
            // second pop-up were still open, queued actions would wait unless OverrideDisplayBlock
            // is passed, which runs the next one regardless.
            if (option == DisplayOption.OverrideDisplayBlock)
            {
                this.DisplayFromBacklog();
            }
            else if (this.PopUpActions.Count > 0 &&  this.PopUpReferences.Count == 0)
            {
                this.DisplayFromBacklog();
            }
        }
        else
        {
            this.ActivePopUp = null;
        }
        // Checked after any display above, so onFinalDespawn fires only if the stack is still
        // empty after the next queued action has run.
        if (PopUpReferences.Count == 0)
        {
            onFinalDespawn.Invoke();
        }
    }

    /// <summary>
    /// Raise and Lower adjust the counter checked by the spec-sheet setup methods; nothing here
    /// bounds it or pairs the calls.
    /// </summary>
    public void RaiseSpecSheetControlCount()
    {
        this.popUpCounter++;
    }

    public void LowerSpecSheetControlCount()
    {
        this.popUpCounter--;
    }

    /// <summary>
    /// Hides the container two levels above the cancel button so only accept remains; accept may be
    /// null.
    /// </summary>
    public void SpawnWarningWindowInfo(string title, string message, DisplayOption option = DisplayOption.None,
        CallOrder order = CallOrder.ActThenDespawn,
        Action accept = null)
    {
        var warningWindow = this.SpawnPopUp(this.WarningPopUp);
        var warningView = warningWindow.GetComponent<WarningView>();
        warningView.TxtTitle.text = title;
        warningView.TxtWarningText.text = message;
        warningView.BtnCancel.transform.parent.parent.gameObject.SetActive(false);
        AddInfoListener(warningView, order, option, accept);
    }

    /// <summary>
    /// accept is invoked without a null check, so it must be non-null; decline may be null.
    /// </summary>
    public void SpawnWarningWindowDecision(string title, string message, Action accept, Action decline,
        DisplayOption option = DisplayOption.None, CallOrder order = CallOrder.ActThenDespawn)
    {
        var warningWindow = this.SpawnPopUp(this.WarningPopUp);
        var warningView = warningWindow.GetComponent<WarningView>();
        warningView.TxtTitle.text = title;
        warningView.TxtWarningText.text = message;
        AddListeners(warningView, order, option, accept, decline);
    }
    
    /// <summary>
    /// Same flow as the overload above, with title, text and callbacks taken from data.
    /// </summary>
    public void SpawnWarningWindowDecision(WarningViewData data, DisplayOption option = DisplayOption.None, CallOrder order = CallOrder.ActThenDespawn)
    {
        var warningWindow = this.SpawnPopUp(this.WarningPopUp);
        var warningView = warningWindow.GetComponent<WarningView>();
        warningView.TxtTitle.text = data.title;
        warningView.TxtWarningText.text = data.text;;
        AddListeners(warningView, order, option, data.accept, data.decline);
    }

    /// <summary>
    /// With DespawnThenAct the warning is removed before the callback runs. With ActThenDespawn the
    /// callback runs while the warning is still on top, and the following DespawnPopUp removes
    /// whatever is on top at that moment. A callback that opens a pop-up therefore needs
    /// DespawnThenAct to keep its new pop-up.
    /// </summary>
    private void AddListeners(WarningView view, CallOrder order, DisplayOption option, Action accept, Action decline)
    {
        if (order == CallOrder.DespawnThenAct)
        {
            view.BtnAccept.onClick.AddListener((() =>
            {
                this.DespawnPopUp(option);
                accept.Invoke();
            }));
            view.BtnCancel.onClick.AddListener((() =>
            {
                this.DespawnPopUp(option);
                decline?.Invoke();
            }));
        }
        else
        {
            view.BtnAccept.onClick.AddListener((() =>
            {
                accept.Invoke();
                this.DespawnPopUp(option);
            }));
            view.BtnCancel.onClick.AddListener((() =>
            {
                decline?.Invoke();
                this.DespawnPopUp(option);
            }));
        }
    }

    /// <summary>
    /// ActThenDespawn is tested first here, and any other value despawns before acting.
    /// </summary>
    private void AddInfoListener(WarningView view, CallOrder order, DisplayOption option, Action accept)
    {
        if (order == CallOrder.ActThenDespawn)
        {
            view.BtnAccept.onClick.AddListener((() =>
            {
                accept?.Invoke();
                this.DespawnPopUp(option);
            }));
        }
        else
        {
            view.BtnAccept.onClick.AddListener((() =>
            {
                this.DespawnPopUp(option);
                accept?.Invoke();
            }));
        }
    }

    /// <summary>
    /// Does nothing in preview mode. Otherwise it acts only while popUpCounter is below
    /// PopUpLoopLimit, checked at setup rather than at click time. Example: with the limit at 3 and
    /// the counter at 3, nothing spawns and a passed button keeps its old listeners.
    /// </summary>
    public void SetupClubSpecSheetButton(Club club, Button button = null)
    {
        if (SettingsService.IsPreviewModeOn)
        {
            return;
        }
        if (this.popUpCounter < this.PopUpLoopLimit)
        {
            if (button == null)
                SpawnClubDataSheet();
            else
            {
                // Replacing earlier listeners means repeated setup on the same button still opens
                // one sheet per click.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => { 
                    SpawnClubDataSheet(); 
                });
            }
        }

        // InitializeClub runs inside the pushed action, before DisplayFromBacklog calls
        // InitializeGUI on the new top pop-up.
        void SpawnClubDataSheet()
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                ClubDataPopUp clubDataView =
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ClubViewPopUp)
                        .GetComponent<ClubDataPopUp>();
                if (this.IsOverWorldMap)
                    ChangeLayerOfGameObjectAndChildren(clubDataView.gameObject);
                clubDataView.InitializeClub(club);
            });
        }
    }

    /// <summary>
    /// Same gate as the club version but without the preview-mode check; selKickerIndex picks the
    /// kicker the sheet opens on.
    /// </summary>
    public void SetupKickerSpecSheetButton(List<Kicker> kickerList, int selKickerIndex = 0, Button button = null)
    {
        if (this.popUpCounter < this.PopUpLoopLimit)
        {
            if (button == null)
                SpawnKickerDataSheet();
            else
            {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener((() =>
                {
                    // Clicks are ignored when MouseButtonControl reports button 1 as the last one
                    // used.
                    if (MouseButtonControl.lastMouseButton == 1)
                    {
                        return;
                    }
                    SpawnKickerDataSheet();
                }));
            }
        }

        void SpawnKickerDataSheet()
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                KickerDataView clubDataView =
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KickerData)
                        .GetComponent<KickerDataView>();
                if (this.IsOverWorldMap)
                    ChangeLayerOfGameObjectAndChildren((clubDataView).gameObject);
                clubDataView.SetUpDataView(kickerList, selKickerIndex);
            });
        }
    }

    /// <summary>
    /// Same flow as SetupKickerSpecSheetButton, but it spawns the ContractKickerData prefab and has
    /// no mouse-button filter.
    /// </summary>
    public void SetupContractKickerSpecSheetButton(List<Kicker> kickerList, int selKickerIndex, Button button = null)
    {
        if (this.popUpCounter < this.PopUpLoopLimit)
        {
            if (button == null)
                SpawnKickerDataSheet();
            else
            {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener((() =>
                {
                    SpawnKickerDataSheet();
                }));
            }
        }

        void SpawnKickerDataSheet()
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                KickerDataView clubDataView =
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ContractKickerData)
                        .GetComponent<KickerDataView>();
                if (this.IsOverWorldMap)
                    ChangeLayerOfGameObjectAndChildren((clubDataView).gameObject);
                clubDataView.SetUpDataView(kickerList, selKickerIndex);
            });
        }
    }

    /// <summary>
    /// Recurses depth-first through every descendant. Its callers invoke it only when
    /// IsOverWorldMap is true, so they get worldMapLayer; otherwise it would set popUpAnchorLayer.
    /// </summary>
    private void ChangeLayerOfGameObjectAndChildren(GameObject target)
    {
        target.layer = !this.IsOverWorldMap ? this.popUpAnchorLayer : this.worldMapLayer;
        for (int index = 0; index < target.transform.childCount; ++index)
            this.ChangeLayerOfGameObjectAndChildren(target.transform.GetChild(index).gameObject);
    }
}
