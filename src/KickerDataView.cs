using System.Collections.Generic;
using System;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using StateMachines.GameMenuStates;
using StateMachines.GameMenuStates.TeamViewStates.LineUpStates;
using StateMachines;

/// <summary>
/// The Manager property is the IPopUp member; when nothing assigns it before Start, Start falls
/// back to the global popup manager.
/// </summary>
public class KickerDataView : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    /// <summary>
    /// The kicker list navigated by SelectedKickerIndex. SetUpDataView stores the caller's list
    /// reference rather than a copy, so later changes the caller makes to that list are seen here.
    /// </summary>
    public List<Kicker> LocalKickerList = new List<Kicker>();

    [Space(10)]
    [Header("Buttons")]
    [Space(2)]
    public Button BtnClubCrest;
    /// <summary>
    /// The previous button is active only while the index is above 0, and the next button only
    /// while the index is below Count - 1. Both are recomputed in SetUpDataView and after each
    /// navigation click.
    /// </summary>
    public Button BtnShowPreviousKicker;
    public Button BtnShowNextKicker;
    public Button BtnBack;

    /// <summary>
    /// The tab buttons get their click listeners in SetupBaseButtons. The contract, performance and
    /// market value tabs are hidden by SetupKickerButtons for kickers without a club.
    /// </summary>
    public Button_Interaction_NoMasks BtnProfileTab;
    public Button_Interaction_NoMasks BtnContractTab;
    public Button_Interaction_NoMasks BtnPerformanceTab;
    public Button_Interaction_NoMasks BtnMarketValueTab;
    public Button_Interaction_NoMasks BtnTransferHistoryTab;

    public Button SettingsButton;
    public Button BtnNegotiate;
    public Button BtnDismiss;
    public Button BtnTransferOption;
    public Button BtnWatchList;
    public Button BtnExtendContract;

    [Space(2)]
    [Header("Images")]
    [Space(2)]
    // Images
    public Image KickerFace;
    /// <summary>
    /// Start captures this frame's scene color into _kickerFaceDefaultColor, and
    /// RecolorWindowBasedOnLegendaryStatus switches between that color and LegendaryColor.
    /// </summary>
    public Image KickerFaceFrame;
    public Image KickerFlag;
    public Image BaseMainWindowBG;
    public Image ClubCrestImage;
    public Image ClubFlag;
    public Image LeagueLogo;
    public Image KickerDataColumnBackround;

    public GameObject ClubContainer;

    /// <summary>
    /// Frame color used for legendary kickers, set in the inspector. It stays default(Color) unless
    /// it is assigned there.
    /// </summary>
    [SerializeField]
    Color LegendaryColor = default;

    public int ProgressBarFullSize = 250;

    [Space(10)]
    [Header( "Basic Kicker Data" )]
    [Space(2)]
    // Kicker Texts
    public TextMeshProUGUI TxtKickerName;
    public TextMeshProUGUI TxtKickerMainPosition;
    public TextMeshProUGUI TxtKickerMatchesGoals;
    public TextMeshProUGUI TxtKickerAge;
    public TextMeshProUGUI TxtKickerAgent;
    public TextMeshProUGUI TxtKickerMarketWorth;
    public TextMeshProUGUI TxtKickerNation;
    public TextMeshProUGUI TxtKickerCurrentClub;
    public TextMeshProUGUI TxtKickerStrength;

    [Header( "Basic Club Data" )]
    [Space(2)]
    // Club Texts
    public TextMeshProUGUI TxtClubName;
    public TextMeshProUGUI TxtClubNation;
    public TextMeshProUGUI TxtClubLeague;

    public RectTransform TxtClubContainer;

    // Strength & Progress
    [HideInInspector]
    public int SelectedKickerIndex;

    public TextMeshProUGUI TxtClubInClubSince;
    public TextMeshProUGUI TxtClubContractEnd;

    // Gameobjects
    public GameObject NoClub;
    /// <summary>
    /// Month threshold handed to TransferChecks.AllowsContractExtension when deciding whether the
    /// extend-contract button for one of the user's kickers is enabled.
    /// </summary>
    [SerializeField]
    private int contractMonthsLeftForRenegotiation = 6;

    [Header( "Additionals" )]
    public GameObject CWBuyer;
    public GameObject CWSeller;
    public GameObject CWLender;
    public GameObject CWLenderOption;

    // Tabs
    public GameObject KickerTabAnchor;

    public GameObject ProfileTabPrefab;
    public GameObject ContractTabPrefab;
    public GameObject PerformanceTabPrefab;
    public GameObject MarketValueTabPrefab;
    public GameObject TransferHistoryTabPrefab;

    /// <summary>
    /// Text label for unavailable negotiations, toggled together with its content by
    /// SetNegotiationAvailabilityText.
    /// </summary>
    public TextMeshProUGUI NegotiationsUnavailableTxt; 

    public GameObject BtnButtonPre;

    /// <summary>
    /// Assigned in InitializeGUI from the game manager. It is handed to the performance tab and to
    /// the button setup methods.
    /// </summary>
    CoreData Data;

    /// <summary>
    /// Frame color as it was in the scene at Start. Non-legendary kickers are restored to it.
    /// </summary>
    private Color _kickerFaceDefaultColor;

    /// <summary>
    /// SetSelectedButton walks only this list, so a tab button missing from it is never recolored
    /// or made the active button.
    /// </summary>
    public List<Button_Interaction_NoMasks> TabButtonList;

    /// <summary>
    /// The isTabUpToDate flag below is cleared on each kicker navigation and set by a tab listener
    /// after it rebuilds. A click on the already selected tab does nothing while the flag is true.
    /// </summary>
    [Header("Controls")]
    // Button Handling

    [SerializeField]
    private bool isTabUpToDate;

    /// <summary>
    /// Null until a tab is first chosen. ShowSelectedKicker re-invokes this button's click to
    /// redraw the tab, and each tab listener and SetSelectedButton overwrite it.
    /// </summary>
    [SerializeField]
    private Button_Interaction_NoMasks selectedTabButton;

    /// <summary>
    /// Set by ShowSelectedKicker from the current contract and stays false when the kicker has no
    /// contract. The name display, both button setups, the dismissal squad type and
    /// CanPerformAction read it, so it must be refreshed before they run.
    /// </summary>
    private bool isAmateur;

    #region IPopUp Interface Implementation

    /// <summary>
    /// Popup manager used for the spec sheet count and for the amateur warning window; other popups
    /// go through GUIManager.Instance.PopUpMgr directly.
    /// </summary>
    public PopUpManager Manager { get; set; }
    #endregion

    /// <summary>
    /// Runs once before the first frame after the component is enabled, which registers this sheet
    /// with the popup manager.
    /// </summary>
    void Start()
    {
        if(Manager == null)
        {
            // Falls back to the global popup manager when the spawner did not set one.
            Manager = GUIManager.Instance.PopUpMgr;
        }

        // Increments the open spec sheet count; OnDestroy decrements it, so each instance changes
        // the count by one in each direction.
        Manager.RaiseSpecSheetControlCount();

        if (KickerFaceFrame)
        {
            // Stores the frame's current color so that a kicker shown after a legendary one gets
            // the scene color back.
            _kickerFaceDefaultColor = new Color(KickerFaceFrame.color.r, KickerFaceFrame.color.g, KickerFaceFrame.color.b, KickerFaceFrame.color.a);
        }
    }

    /// <summary>
    /// Entry point after SetUpDataView. A null Data is only logged, and initialization continues
    /// regardless.
    /// </summary>
    public void InitializeGUI()
    {
        Data = GameManager.Instance.Data;
        // Nothing stops here on null; the later steps still run and use whatever Data holds.
        if (Data == null)
        {
            Debug.Log("Data still null");
        }

        InitWrapper();
    }


    /// <summary>
    /// The order matters: ShowSelectedKicker draws the kicker and re-clicks any selected tab,
    /// SetupBaseButtons then attaches the navigation and tab listeners, and SetInitialTab selects
    /// the profile tab only when no tab is selected yet. On a first open selectedTabButton is null,
    /// so ShowSelectedKicker only logs that no tab is selected and SetInitialTab fills the tab
    /// area.
    /// </summary>
    void InitWrapper()
    {
        // Draws the kicker before any listeners are attached, so a tab click re-invoked here on
        // first open reaches only listeners that already exist.
        ShowSelectedKicker();
        SetupBaseButtons(Data);
        SetInitialTab();
    }

    /// <summary>
    /// Takes the kicker list for the SpecSheet to iterate through
    /// </summary>
    public void SetUpDataView(List<Kicker> kickerList, int selKickerIndex)
    {
        // The index must be valid for kickerList, because the list indexer below throws when it is
        // out of range.
        SelectedKickerIndex = selKickerIndex;
        LocalKickerList = kickerList;
        Kicker k = LocalKickerList[SelectedKickerIndex];

        // Example: with 3 kickers and index 2, the previous button shows (2 > 0) and the next
        // button hides (2 < 2 is false).
        BtnShowPreviousKicker.gameObject.SetActive(SelectedKickerIndex > 0);
        BtnShowNextKicker.gameObject.SetActive(SelectedKickerIndex < LocalKickerList.Count - 1);
    }

    /// <summary>
    /// Redraws everything that depends on the current kicker. It does nothing when the index is at
    /// or past Count, which also covers an empty list.
    /// </summary>
    public void ShowSelectedKicker()
    {
        // Only the upper bound is checked; the navigation listeners keep the index at 0 or above.
        if (SelectedKickerIndex < LocalKickerList.Count)
        {
            var kicker = LocalKickerList[SelectedKickerIndex];

            // A kicker counts as amateur only when a current contract exists and that contract is
            // flagged amateur. With no contract the flag is false.
            isAmateur = kicker.GetCurrentContract() != null && kicker.GetCurrentContract().IsAmateur;

            if (kicker.GetCurrentContract() != null)
            {
                kicker.GetCurrentContract().DebugContractData();
            }

            // isAmateur has to be set before these calls, because the name display and the button
            // setup both read it.
            RecolorWindowBasedOnLegendaryStatus(kicker);
            ShowBasicKickerData(kicker);
            SetupKickerButtons(kicker);

            if (selectedTabButton != null)
            {
                Debug.Log("SELECTED TAB: " + selectedTabButton.name);
                // Invoking the click runs that tab's listener. After navigation isTabUpToDate is
                // false, so the listener passes its guard and respawns the tab for the new kicker.
                // If the flag is still true the listener does nothing.
                selectedTabButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            }
            else
            {
                Debug.Log("NO TAB SELECTED");
            }
        }
    }

    #region Tab Window Code

    /// <summary>
    /// Destroys every child of the tab anchor and then spawns the profile prefab there, so only one
    /// tab's content exists at a time. It initializes the tab with the kicker at the current index.
    /// </summary>
    public void ShowProfileTab()
    {
        foreach (Transform t in KickerTabAnchor.transform)
        {
            GUIUtilities.DestroyGUI(t.gameObject);
        }

        KickerDataProfileTab profileTab = GUIUtilities.SpawnGUI(ProfileTabPrefab, true, KickerTabAnchor.transform).GetComponent<KickerDataProfileTab>();
        profileTab.InitTabGUI(LocalKickerList[SelectedKickerIndex]);
    }

    /// <summary>
    /// Same clear-and-spawn pattern as the profile tab. This tab also receives the CoreData loaded
    /// in InitializeGUI.
    /// </summary>
    public void ShowPerformanceTab()
    {
        foreach (Transform t in KickerTabAnchor.transform)
        {
            GUIUtilities.DestroyGUI(t.gameObject);
        }

        KickerDataPerformanceTab performanceTab = GUIUtilities.SpawnGUI(PerformanceTabPrefab, true, KickerTabAnchor.transform).GetComponent<KickerDataPerformanceTab>();
        performanceTab.InitTabGUI(LocalKickerList[SelectedKickerIndex], Data);
    }

    /// <summary>
    /// Same clear-and-spawn pattern, and it initializes the contracts tab through InitGUI.
    /// </summary>
    public void ShowContractTab()
    {
        foreach (Transform t in KickerTabAnchor.transform)
        {
            GUIUtilities.DestroyGUI(t.gameObject);
        }

        KickerDataContractsTab contractsTab = GUIUtilities.SpawnGUI(ContractTabPrefab, true, KickerTabAnchor.transform).GetComponent<KickerDataContractsTab>();
        contractsTab.InitGUI(LocalKickerList[SelectedKickerIndex]);
    }

    /// <summary>
    /// Same clear-and-spawn pattern for the market value prefab, initialized through
    /// InitializeView.
    /// </summary>
    public void ShowMarketWorthTab()
    {
        foreach (Transform t in KickerTabAnchor.transform)
        {
            GUIUtilities.DestroyGUI(t.gameObject);
        }

        KickerDataMarketworthTab marketworthTab = GUIUtilities.SpawnGUI(MarketValueTabPrefab, true, KickerTabAnchor.transform.transform).GetComponent<KickerDataMarketworthTab>();
        marketworthTab.InitializeView(LocalKickerList[SelectedKickerIndex]);
    }

    /// <summary>
    /// Same clear-and-spawn pattern for the transfer history prefab, initialized through
    /// InitializeView.
    /// </summary>
    public void ShowTransfersTab()
    {
        foreach (Transform t in KickerTabAnchor.transform)
        {
            GUIUtilities.DestroyGUI(t.gameObject);
        }

        KickerDataTransfersTab transfersTab = GUIUtilities.SpawnGUI(TransferHistoryTabPrefab, true, KickerTabAnchor.transform.transform).GetComponent<KickerDataTransfersTab>();
        transfersTab.InitializeView(LocalKickerList[SelectedKickerIndex]);
    }

    #endregion

    #region Background, Basic Data & Basic Button Code

    /// <summary>
    /// Does nothing when no frame image is assigned.
    /// </summary>
    private void RecolorWindowBasedOnLegendaryStatus(Kicker kicker)
    {
        if (KickerFaceFrame)
        {
            KickerFaceFrame.color = kicker.IsLegendary ? LegendaryColor : _kickerFaceDefaultColor;
        }
    }

    /// <summary>
    /// Navigation and back listeners are cleared before they are added, so repeated calls leave one
    /// of each. The tab listeners are appended without clearing.
    /// </summary>
    private void SetupBaseButtons(CoreData data)
    {
        // Removes listeners left from any earlier setup before new ones are attached.
        BtnShowNextKicker.onClick.RemoveAllListeners();
        BtnShowPreviousKicker.onClick.RemoveAllListeners();

        BtnBack.onClick.RemoveAllListeners();

        // Closing the sheet despawns the top popup through the manager.
        BtnBack.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        // The guard repeats the button's visibility rule, so a click cannot move the index below
        // 0.
        BtnShowPreviousKicker.onClick.AddListener(() =>
        {
            if (SelectedKickerIndex > 0)
            {
                Pool.PoolMarkedObjects(gameObject);

                SelectedKickerIndex--;
                // Clearing the flag lets the tab click re-invoked in ShowSelectedKicker rebuild
                // the tab instead of skipping it as already current.
                isTabUpToDate = false;
                ShowSelectedKicker();
                // Example: moving from index 1 to 0 in a list of 3 hides previous (0 > 0 is false)
                // and shows next (0 < 2).
                BtnShowPreviousKicker.gameObject.SetActive(SelectedKickerIndex > 0);
                BtnShowNextKicker.gameObject.SetActive(SelectedKickerIndex < LocalKickerList.Count - 1);
            }
        });

        BtnShowNextKicker.onClick.AddListener(() =>
        {
            if (SelectedKickerIndex < LocalKickerList.Count - 1)
            {
                Pool.PoolMarkedObjects(gameObject);

                SelectedKickerIndex++;
                isTabUpToDate = false;
                ShowSelectedKicker();
                BtnShowPreviousKicker.gameObject.SetActive(SelectedKickerIndex > 0);
                BtnShowNextKicker.gameObject.SetActive(SelectedKickerIndex < LocalKickerList.Count - 1);
            }
        });

        // Each tab listener rebuilds only when another tab was selected or the current one is
        // stale. It then records the selection, spawns the content, recolors the tab buttons and
        // marks the tab current.
        BtnProfileTab.GetComponent<Button>().onClick.AddListener(() =>
        {
            // This skips a redundant destroy-and-respawn when the user clicks the tab that is
            // already showing for the same kicker.
            if (selectedTabButton != BtnProfileTab || isTabUpToDate == false)
            {
                selectedTabButton = BtnProfileTab;
                ShowProfileTab();
                SetSelectedButton(BtnProfileTab);

                isTabUpToDate = true;
            }
        });

        BtnPerformanceTab.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (selectedTabButton != BtnPerformanceTab || isTabUpToDate == false)
            {
                selectedTabButton = BtnPerformanceTab;
                ShowPerformanceTab();
                SetSelectedButton(BtnPerformanceTab);

                isTabUpToDate = true;
            }
        });

        BtnContractTab.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (selectedTabButton != BtnContractTab || isTabUpToDate == false)
            {
                selectedTabButton = BtnContractTab;
                ShowContractTab();
                SetSelectedButton(BtnContractTab);

                isTabUpToDate = true;
            }
        });

        BtnTransferHistoryTab.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (selectedTabButton != BtnTransferHistoryTab || isTabUpToDate == false)
            {
                selectedTabButton = BtnTransferHistoryTab;
                ShowTransfersTab();
                SetSelectedButton(BtnTransferHistoryTab);

                isTabUpToDate = true;
            }
        });

        BtnMarketValueTab.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (selectedTabButton != BtnMarketValueTab || isTabUpToDate == false)
            {
                selectedTabButton = BtnMarketValueTab;
                ShowMarketWorthTab();
                SetSelectedButton(BtnMarketValueTab);

                isTabUpToDate = true;
            }
        });
    }

    /// <summary>
    /// Runs only when no tab has been chosen. selectedTabButton is set before the invoke, so the
    /// listener's guard passes only while isTabUpToDate is false. The explicit calls after the
    /// invoke draw the profile tab even when the guard skips it.
    /// </summary>
    private void SetInitialTab()
    {
        if (selectedTabButton == null)
        {
            selectedTabButton = BtnProfileTab;
            // This fires the profile listener that SetupBaseButtons attached just before.
            selectedTabButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            SetSelectedButton(selectedTabButton);
            ShowProfileTab();
        }
    }

    /// <summary>
    /// Gives the chosen button the Active color and every other listed button the Original color.
    /// It expects a SubSubMenuButtonControl on this GameObject and points its ActiveButton at the
    /// chosen tab.
    /// </summary>
    private void SetSelectedButton(Button_Interaction_NoMasks selectedButton)
    {
        selectedTabButton = selectedButton;

        foreach (Button_Interaction_NoMasks button in TabButtonList)
        {
            if (button != selectedButton)
            {
                button.cid = Button_Interaction_NoMasks.ColorID.Original;
            }
            else
            {
                button.cid = Button_Interaction_NoMasks.ColorID.Active;
                // GetComponent returns null when that component is missing, and the assignment
                // then throws.
                GetComponent<SubSubMenuButtonControl>().ActiveButton = button.GetComponent<Button>();
            }
        }
    }

    /// <summary>
    /// Fills the header. The column background takes the user color when the kicker's club is the
    /// user's club, otherwise the enemy color. It also covers the club block, the contract dates
    /// and the portrait.
    /// </summary>
    void ShowBasicKickerData( Kicker kicker )
    {
        // Background
        KickerDataColumnBackround.color = (kicker.CurrentClub == GameManager.Instance.GetClubOfCurrentUser()) ? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true);


        // General Data
        TxtKickerMainPosition.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
        // Matches and goals are always shown as the fixed text "0 / 0".
        TxtKickerMatchesGoals.text = "0 / 0";
        TxtKickerAge.text = kicker.Age + " " + SettingsService.GetLocalizedWord("Years");
        // The name line depends on isAmateur, which ShowSelectedKicker set just before this call.
        UpdateKickerNameAndSquadNumberDisplay(kicker);
        // Strength is shown through the kicker's own display formatting for the default strength
        // type.
        TxtKickerStrength.text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        TxtKickerNation.text = SettingsService.GetLocalizedCountryByID(kicker.NativeCountry.ID);
        // Market worth is formatted as currency with 0 decimals.
        TxtKickerMarketWorth.text = GUIUtilities.GetCurrencyoTokenNumberString(kicker.MarketWorth, 0, true);
        if (TxtKickerAgent)
        {
            TxtKickerAgent.text = "TODO Agents";
        }

        // Kicker Flag
        KickerFlag.sprite = GameDesignData.Flags.GetFlag(kicker.NativeCountry.ID);

        // Club details are filled only for kickers with a club. Clubless kickers get placeholder
        // texts, and SetupKickerButtons hides the club container and crest for them.
        if (kicker.CurrentClub != null)
        {
            // Only the user's own kickers get the squad-number settings action. The button is
            // hidden for other clubs and shown again here.
            if (kicker.CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
            {
                SettingsButton.gameObject.SetActive(true);
                SettingsButton.onClick.RemoveAllListeners();
                SettingsButton.onClick.AddListener(() =>
                {
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SquadNumberSelectorPopUp).GetComponent<SquadNumberSelectorPopUp>().InitializePopUp(kicker, this);
                });
            }
            else
            {
                SettingsButton.onClick.RemoveAllListeners();
                SettingsButton.gameObject.SetActive(false);
            }

            // The league text is looked up by the localization key of the club's current league ID
            // in the Words category.
            TxtKickerCurrentClub.text = kicker.CurrentClub.Name;
            TxtClubNation.text = SettingsService.GetLocalizedCountryByID(kicker.CurrentClub.Nation.ID);
            TxtClubLeague.text = SettingsService.GetLocalizedText(kicker.CurrentClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words);

            // overrideSprite is used here, so the base sprites set on these images in the scene
            // stay untouched.
            ClubCrestImage.overrideSprite = kicker.CurrentClub.TeamLogo;
            // Lets the crest button open the club's spec sheet through the popup manager.
            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.CurrentClub, BtnClubCrest);

            ClubFlag.overrideSprite = GameDesignData.Flags.GetFlag(kicker.CurrentClub.CurrentLeague.CountryID);
            // The league logo is found by the league's country ID together with the league ID cast
            // to int.
            LeagueLogo.overrideSprite = GameDesignData.LeagueLogos.GetLogo(kicker.CurrentClub.CurrentLeague.CountryID, (int)kicker.CurrentClub.CurrentLeague.GetLeagueID());
        }
        else
        {
            // Placeholder texts for a kicker without a club. The crest image is not reset here
            // because SetupKickerButtons hides it in that case.
            TxtKickerCurrentClub.text = "/";
            TxtClubNation.text = "-";
            TxtClubLeague.text = "-";
            ClubFlag.overrideSprite = null;
            SettingsButton.gameObject.SetActive(false);
        }

        // Contract dates use the short date pattern "d". They are written only when a current
        // contract exists.
        if (kicker.GetCurrentContract() != null)
        {
            TxtClubContractEnd.text = kicker.GetCurrentContract().GetEndDate().ToString("d");
            TxtClubInClubSince.text = kicker.GetCurrentContract().StartDate.ToString("d");
        }

        // The face image is disabled and the portrait generator builds the portrait under the
        // face's transform.
        KickerFace.enabled = false;
        PortraitGenerator.instance.CreatePortrait(kicker, KickerFace.transform);
    }

    /// <summary>
    /// Example: squad number 7 gives "#7 " followed by the formatted name, while amateurs get a
    /// colored localized amateur label in place of the number. The method is public, and this view
    /// is handed to SquadNumberSelectorPopUp from the settings button.
    /// </summary>
    public void UpdateKickerNameAndSquadNumberDisplay(Kicker kicker)
    {
        // isAmateur is the value set by the last ShowSelectedKicker call, so the result is valid
        // only for the kicker shown there.
        if (!isAmateur)
        {
            TxtKickerName.text = "#" + kicker.SquadNumber + " " + kicker.GetFullFormattedName();
        }
        else
        {
            // Rich-text color tags color only the localized label; the name after it keeps the
            // default color.
            TxtKickerName.text = "<color=#aa952e>" + SettingsService.GetLocalizedText("AmateurPlayer", LocalizationManager.Category.Words) + "</color> " + kicker.GetFullFormattedName();
        }
    }

    /// <summary>
    /// Chooses between the squad mode and the transfer mode for the action buttons.
    /// </summary>
    private void SetupKickerButtons(Kicker kicker)
    {
        // These panels are hidden for clubless kickers and shown again when a later kicker has a
        // club.
        bool hasClub = kicker.CurrentClub != null;
        BtnContractTab.gameObject.SetActive(hasClub);
        BtnPerformanceTab.gameObject.SetActive(hasClub);
        BtnMarketValueTab.gameObject.SetActive(hasClub);
        NoClub.SetActive(!hasClub);
        ClubContainer.SetActive(hasClub);
        ClubCrestImage.gameObject.SetActive(hasClub);
        KickerDataColumnBackround.gameObject.SetActive(hasClub);
        // Membership is decided by ID in the user's professional and U23 lists, not by comparing
        // CurrentClub. The squad branch returns early, so the transfer setup is skipped for these
        // kickers.
        if (BelongsToUserClub(kicker) == true)
        {
            SetUpSquadKickerButtons(kicker);
            return;
        }
        SetUpTransferKickerButtons(kicker, Data);
    }
    #endregion

    #region Helper Functions for Button Mode Activation
    /// <summary>
    /// Linear search by kicker ID, first through the professional list and then through the U23
    /// list. It returns true on the first match and false when neither list contains the ID. The
    /// user's club must not be null.
    /// </summary>
    private bool BelongsToUserClub(Kicker kicker)
    {
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();

        // Cost grows with squad size, O(n) per call.
        for (int i = 0; i < userClub.Kickers.Count; i++)
        {
            if (userClub.Kickers[i].ID == kicker.ID)
            {
                return true;
            }
        }

        for (int i = 0; i < userClub.U23Kickers.Count; i++)
        {
            if (userClub.U23Kickers[i].ID == kicker.ID)
            {
                return true;
            }
        }

        return false;
    }

    private void SetNegotiationAvailabilityText(bool state, Kicker k)
    {
        NegotiationsUnavailableTxt.gameObject.SetActive(state);
        if (state)
        {
            if (TransferChecks.WasTransferredThisPeriod(k))
            {
                if (k.GetFutureContract() != null)
                {
                    NegotiationsUnavailableTxt.text = SettingsService.GetLocalizedText("Negotiations_Kicker_Already_Transferred", LocalizationManager.Category.Phrases) + Environment.NewLine + k.GetFutureContract().CurrentClub.Name + Environment.NewLine + k.GetFutureContract().StartDate.ToString("d");
                }
                else
                {
                    NegotiationsUnavailableTxt.text = SettingsService.GetLocalizedText("Negotiations_Kicker_Already_Transferred", LocalizationManager.Category.Phrases) + Environment.NewLine + k.GetCurrentContract().CurrentClub.Name + Environment.NewLine + k.GetCurrentContract().StartDate.ToString("d");
                }
                return;
            }
            else
            {
                if (GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(k.ID) == true)
                {
                    CalDate negotiationDate = GameManager.Instance.NegotiationMgr.GetKickerNegotiationScheduledDate(k.ID);
                    if (negotiationDate != null)
                    {
                        NegotiationsUnavailableTxt.text = SettingsService.GetLocalizedText("Negotiations_Kicker_NegotiationScheduledFor", LocalizationManager.Category.Phrases) + negotiationDate.ToString("d");
                    }
                }
                else
                {
                    NegotiationsUnavailableTxt.text = SettingsService.GetLocalizedText("Negotiations_Kicker_Not_Available", LocalizationManager.Category.Phrases);
                }
            }
        }
    }

    /// <summary>
    /// False when a negotiation for the kicker is already scheduled or the kicker is currently
    /// being bought. With checkAge it is also false under age 17. Example: a 16-year-old gives
    /// false for the license offer but can still pass for dismissal, which calls this with checkAge
    /// false.
    /// </summary>
    bool CanBeNegotiatedWithU23(Kicker k, bool checkAge)
    {
        // The scheduling and buying checks run before the age check, so they apply whether or not
        // checkAge is set.
        if (GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(k.ID) == true || k.currentlyBuying)
        {
            return false;
        }
        else if (checkAge && k.Age < 17)
        {
            // Reached only when checkAge is true and the kicker is younger than 17.
            return false;
        }

        return true;
    }
    #endregion

    #region Transfer Control
    /// <summary>
    /// Transfer mode for kickers outside the user's squad. It hides dismiss and transfer listing,
    /// shows negotiate, and binds negotiate either to an option popup or to a handler picked by the
    /// kicker's transfer type.
    /// </summary>
    private void SetUpTransferKickerButtons(Kicker kicker, CoreData data)
    {
        string debugString = "KickerTransfer: ";
        debugString += kicker.Transfer.ToString() + " | KickerName: " + kicker.GetFullFormattedName(false);
        Debug.Log(debugString);

        // The favorite button is shown for clubless kickers and for kickers at other clubs.
        SetUpFavoriteButton(kicker);

        // The parent GameObject is toggled, so the button and whatever else sits under that parent
        // appear and disappear together.
        BtnDismiss.transform.parent.gameObject.SetActive(false);

        BtnTransferOption.transform.parent.gameObject.SetActive(false);

        // The extend button's container is hidden here only for non-amateurs. For an amateur
        // kicker it keeps the state left by the previous kicker.
        if (isAmateur == false)
        {
                BtnExtendContract.transform.parent.gameObject.SetActive(false);
        }

        // The negotiate container is always visible in transfer mode; its interactable flag below
        // decides whether it can be used.
        BtnNegotiate.transform.parent.gameObject.SetActive(true);

        // Every condition must pass: the kicker is not at the user's club, TransferChecks allows
        // negotiation and the strength range, and the negotiation validator accepts the kicker.
        BtnNegotiate.interactable = (kicker.CurrentClub != GameManager.Instance.GetClubOfCurrentUser())
            && TransferChecks.CanBeNegotiatedWith(kicker) && TransferChecks.IsWithinAllowedStrengthRange(kicker) && KickerNegotiationValidator.ValidateKickerNegotiation(kicker);

        // GetComponentInChildren searches BtnNegotiate's own GameObject before its children, so
        // this normally resolves to BtnNegotiate itself.
        Button NegotiateInteractableButton = BtnNegotiate.gameObject.GetComponentInChildren<Button>();

        // Clears the previous kicker's negotiate handler. The loan-with-option setup appends its
        // listener without clearing, so it relies on this step.
        NegotiateInteractableButton.onClick.RemoveAllListeners();

        // Kickers without a club skip the contract checks below, because those checks need
        // GetCurrentContract.
        if (kicker.CurrentClub != null)
        {
            // When the current contract lists the kicker through a contract option, negotiate
            // opens a choice popup instead of going straight to a negotiation.
            if (kicker.GetCurrentContract().IsKickerOnTransfermarketThroughContractOption())
            {
                #region Exit Clause and Option Buttons
                // The popup content is built at click time, so it reflects the contract values as
                // they are at that moment.
                NegotiateInteractableButton.onClick.AddListener(() =>
                {
                    // The spawn is wrapped in an action handed to PushAndPeekPopUp; the popup
                    // manager decides when it runs.
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(new Action(() =>
                    {
                        MultiOptionWarningPopUp warningPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.MultiOptionWarningPopUp).GetComponent<MultiOptionWarningPopUp>();

                        // Each option pairs a localized button label with its action, and
                        // tooltipConditions collects the explanation lines shown above the
                        // buttons.
                        var options = new List<Tuple<string, Action>>();

                        string warningInfo = "";

                        List<string> tooltipConditions = new List<string>();

                        // An exit clause above 0 offers Accept, which closes the popup and starts
                        // the deal for the kicker's transfer type. Purchase and None pass
                        // wasExitClausePaid as true.
                        if (kicker.CurrentClub != null && kicker.GetCurrentContract().ExitClause > 0)
                        {
                            #region Exit Clause Actions
                            warningInfo = SettingsService.GetLocalizedText("KickerExitClausePopupIntro", LocalizationManager.Category.Phrases) + "\n";

                            warningInfo = warningInfo.Replace("{0}", kicker.FirstName + " " + kicker.LastName);
                            warningInfo = warningInfo.Replace("{1}", "\n" + GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().ExitClause, 0));

                            tooltipConditions.Add(warningInfo);
                            warningPopUp.TxtTitle.text = SettingsService.GetLocalizedText("KickerExitClausePopupHeader", LocalizationManager.Category.Words);
                            // Accept does not run a finance check here; it only starts the
                            // matching negotiation flow.
                            options.Add(new Tuple<string, Action>(SettingsService.GetLocalizedWord("Accept"), new Action(() =>
                            {
                                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                                // The default label sits between cases, which C# allows; any
                                // transfer type not listed, such as ExtendContract, does nothing.
                                switch (kicker.Transfer)
                                {
                                    case Kicker.TransferOption.None:
                                    case Kicker.TransferOption.Purchase:
                                        KickerPurchaseAction(kicker, true);
                                        break;
                                    default:
                                        break;
                                    case Kicker.TransferOption.LoanWithPossiblePurchase:
                                        KickerLoanWithOptionAction(kicker);
                                        break;
                                    case Kicker.TransferOption.Loan:
                                        KickerLoanAction(kicker);
                                        break;
                                }
                            })));
                            #endregion
                        }
                        else if(kicker.GetCurrentContract().ReleaseOnRelegationActive && kicker.GetCurrentContract().ReleaseOnRelegation > 0)
                        {
                            // With no exit clause but an active release-on-relegation amount above
                            // 0, the option charges that amount and moves the kicker. "XXX" in the
                            // localized text is replaced by the formatted amount.
                            warningInfo = SettingsService.GetLocalizedText("KickerBuyOptionReleaseOnRelegation", LocalizationManager.Category.Phrases);

                            warningInfo = warningInfo.Replace("XXX", GUIUtilities.ConvertDecimalToString(kicker.GetCurrentContract().ReleaseOnRelegation,0));

                            tooltipConditions.Add(warningInfo);
                            options.Add(new Tuple<string, Action>(SettingsService.GetLocalizedWord("Relegationclause"), new Action(() =>
                            {
                                Debug.LogWarning("Bought Kicker for Release On Relegation");
                                // Charging goes through PurchaseCheck with exitClause false, which
                                // books it as TransferCost. The kicker moves only in the success
                                // callback, and the popup closes after the move.
                                PurchaseCheck(kicker.GetCurrentContract().ReleaseOnRelegation, false, () => { PurchaseKickerForReleaseOnRelegation(kicker); GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
                            })));
                        }

                        // Normal negotiation is offered only when there is no exit clause above 0.
                        // Example: an exit clause of 5,000,000 shows Accept alone, while 0 with an
                        // active relegation release shows both the relegation option and
                        // Negotiate.
                        if (kicker.CurrentClub != null && kicker.GetCurrentContract().ExitClause <= 0)
                        {
                            tooltipConditions.Add(SettingsService.GetLocalizedText("KickerBuyOptionNegotiateNormally", LocalizationManager.Category.Phrases));
                            options.Add(new Tuple<string, Action>(SettingsService.GetLocalizedWord("Negotiate"), new Action(() =>
                            {
                                Debug.LogWarning("Normal Negotiation");

                                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);

                                switch (kicker.Transfer)
                                {
                                    case Kicker.TransferOption.None:
                                    case Kicker.TransferOption.Purchase:
                                        KickerPurchaseAction(kicker);
                                        break;
                                    default:
                                        break;
                                    case Kicker.TransferOption.LoanWithPossiblePurchase:
                                        KickerLoanWithOptionAction(kicker);
                                        break;
                                    case Kicker.TransferOption.Loan:
                                        KickerLoanAction(kicker);
                                        break;
                                }
                            })));
                        }

                        // The explanation text is rebuilt from the collected lines, one per line,
                        // replacing the exit clause intro built above.
                        warningInfo = "";

                        for(int i = 0; i < tooltipConditions.Count; i++)
                        {
                            warningInfo += tooltipConditions[i] + "\n";
                        }

                        // Creates one button per collected option under the localized Negotiation
                        // heading.
                        warningPopUp.InstantiateOptionButtons(SettingsService.GetLocalizedWord("Negotiation"), warningInfo, options);
                    }));
                });
                #endregion
            }
            else
            {
                // Without a contract option, the negotiate button is bound by transfer type. None
                // and Purchase share the purchase flow, and types not listed leave the button
                // without a listener.
                switch (kicker.Transfer)
                {
                    case Kicker.TransferOption.None:
                    case Kicker.TransferOption.Purchase:
                        SetupPurchaseFunctionality(kicker, NegotiateInteractableButton);
                        break;
                    default:
                        break;
                    case Kicker.TransferOption.LoanWithPossiblePurchase:
                        SetupLoanWithPossiblePurchaseFunctionality(kicker, NegotiateInteractableButton);
                        break;
                    case Kicker.TransferOption.Loan:
                        SetupLoanFunctionality(kicker, NegotiateInteractableButton);
                        break;
                }
            }

        }
        else
        {
            // Kickers without a club always use the purchase flow, whatever their transfer type.
            Debug.LogWarning("Clicked on Clubless Kicker for Negotiation");
            SetupPurchaseFunctionality(kicker, NegotiateInteractableButton);
        }
    }


    /// <summary>
    /// Both outcomes are wrapped so that StopDBCollectAndExecuteQueries runs after the caller's
    /// callback. The collection is started just before the finance check, so every path through the
    /// check runs the queued queries. The exitClause flag only picks the booking label.
    /// </summary>
    void PurchaseCheck(decimal fullPrice, bool exitClause, Action successAction = null, Action failAction = null)
    {
        // A null successAction is skipped, but the queued queries still run.
        Action SuccessAction = new Action(() =>
        {
            if (successAction != null)
            {
                successAction();
            }

            GameManager.Instance.StopDBCollectAndExecuteQueries();
        });

        Action FailAction = new Action(() =>
        {
            if (failAction != null)
            {
                failAction();
            }

            GameManager.Instance.StopDBCollectAndExecuteQueries();
        });

        // The label is Exitclause or TransferCost, and the cost is booked as a kicker transfer.
        FinancesPurchaseCheckData checkData = new FinancesPurchaseCheckData(exitClause ? "Exitclause" : "TransferCost", fullPrice, FinanceManager.BookingType.KickerTransfers);

        // The Possible case has no fail action. The credit and overdraft cases share the success
        // and fail wrappers.
        checkData.AddData(FinanceManager.Purchase.Possible, SuccessAction, null);
        checkData.AddData(FinanceManager.Purchase.WithCredit, SuccessAction, FailAction);
        checkData.AddData(FinanceManager.Purchase.WithOverdraft, SuccessAction, FailAction);
        checkData.AddData(FinanceManager.Purchase.ViolateOverdraft, SuccessAction, FailAction);

        // Must come before CheckPurchaseWithPopUp so that database writes made by the success or
        // fail action are collected and then run by the wrapper.
        GameManager.Instance.StartDBCollectQueries();

        // DespawnThenAct closes the finance popup before the chosen action runs.
        GameManager.Instance.Finances.CheckPurchaseWithPopUp(fullPrice, checkData, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.DespawnThenAct);
    }

    void PurchaseKickerForExitClause(Kicker kicker)
    {
        KickerContract originalKickerContract = kicker.GetCurrentContract();

        originalKickerContract.CurrentClub.RemoveKicker(kicker, Club.SquadType.Professional);

        KickerContract newContract = KickerContract.MakeCopyOf(originalKickerContract);

        newContract.ReleaseOnRelegationActive = false;
        newContract.ExitClause = 0;
        newContract.CurrentClub = GameManager.Instance.GetClubOfCurrentUser();

        kicker.AddNewContract(newContract);

        GameManager.Instance.GetClubOfCurrentUser().AddKicker(kicker, null, Club.SquadType.Professional);
        kicker.Transfer = Kicker.TransferOption.None;

        GameManager.Instance.TransferSys.RemoveKickerFromTransferrableList(kicker);
    }

    /// <summary>
    /// Moves the kicker to the user's professional squad by copying the current contract with the
    /// relegation release cleared and the club set to the user's club. The old club has to be read
    /// from the original contract before the copy replaces it as current.
    /// </summary>
    void PurchaseKickerForReleaseOnRelegation(Kicker kicker)
    {
        KickerContract originalKickerContract = kicker.GetCurrentContract();

        // The kicker is always removed from the old club's professional squad.
        originalKickerContract.CurrentClub.RemoveKicker(kicker, Club.SquadType.Professional);

        // The copy keeps every other contract term, such as salary and exit clause, from the
        // original contract.
        KickerContract newContract = KickerContract.MakeCopyOf(originalKickerContract);

        // Both the flag and the amount are cleared, so the new contract cannot trigger the release
        // again.
        newContract.ReleaseOnRelegationActive = false;
        newContract.ReleaseOnRelegation = 0;
        newContract.CurrentClub = GameManager.Instance.GetClubOfCurrentUser();

        // The new contract is added before the club change, so the kicker carries the user-club
        // contract when AddKicker runs.
        kicker.AddNewContract(newContract);

        // The kicker is added to the professional squad with no line-up argument.
        GameManager.Instance.GetClubOfCurrentUser().AddKicker(kicker, null, Club.SquadType.Professional);
        kicker.Transfer = Kicker.TransferOption.None;

        // Clears the transfer type and removes the kicker from the transfer system's list, so the
        // kicker is no longer offered.
        GameManager.Instance.TransferSys.RemoveKickerFromTransferrableList(kicker);
    }

    /// <summary>
    /// Binds the purchase flow to the button resolved from contextButton, after clearing that
    /// button's earlier listeners.
    /// </summary>
    void SetupPurchaseFunctionality(Kicker kicker, Button contextButton)
    {
        // Resolves to contextButton itself unless the Button sits on a child.
        Button interactableButton = contextButton.GetComponentInChildren<Button>();

        // Prevents earlier handlers from stacking on this button.
        interactableButton.onClick.RemoveAllListeners();

        interactableButton.onClick.AddListener(() =>
        {
            KickerPurchaseAction(kicker);
        });
    }

    /// <summary>
    /// When the validator accepts the kicker, the negotiation starts and passes the exit-clause
    /// flag on. Otherwise the category reason decides: Age, Morale or None stop here, and any other
    /// reason starts a negotiation once the waiting days are used up, with no exit-clause flag.
    /// Example: a kicker rejected for some other reason with 0 waiting days still reaches the
    /// scheduler.
    /// </summary>
    void KickerPurchaseAction(Kicker kicker, bool wasExitClausePaid = false)
    {
        // This is the only path that passes wasExitClausePaid on.
        if (KickerNegotiationValidator.ValidateKickerNegotiation(kicker))
        {
            StartKickerNegotiation(kicker, wasExitClausePaid);
            return;
        }
        else if (IsNonNegotiableReason(KickerNegotiationValidator.GetKickerNegotiationCategory(kicker)))
        {
            // Hard rejections end the click without any message.
            return;
        }
        else if (IsPlayerReadyToNegotiate(kicker))
        {
            // The wasExitClausePaid argument is not forwarded on this path, so it falls back to
            // false.
            StartKickerNegotiation(kicker);
        }
    }

    /// <summary>
    /// Age, Morale and None count as non-negotiable; every other reason returns false.
    /// </summary>
    bool IsNonNegotiableReason(TransferKickerAI.Reason reason)
    {
        switch (reason)
        {
            case TransferKickerAI.Reason.Age:
            case TransferKickerAI.Reason.Morale:
            case TransferKickerAI.Reason.None:
                return true;
        }
        return false;
    }

    /// <summary>
    /// True once NegotiationWaitingDays is 0 or below. Example: 3 waiting days gives false, 0 gives
    /// true.
    /// </summary>
    bool IsPlayerReadyToNegotiate(Kicker kicker)
    {
        if (kicker.NegotiationWaitingDays <= 0)
        {
            return true;
        }
        return false;
    }

    void DisplayPlayerDemandNegotiation(Kicker kicker)
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(new Action(() =>
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.PlayerDemandPopUp).GetComponent<PlayerDemandPopUp>().InitializePlayerDemands(kicker, () => {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                StartKickerNegotiation(kicker);
            });
        }));
    }

    /// <summary>
    /// Opens the negotiation scheduler only when no negotiation for this kicker is scheduled yet;
    /// otherwise the call does nothing.
    /// </summary>
    void StartKickerNegotiation(Kicker kicker, bool wasExitClausePaid = false)
    {
        // The scheduling check runs at click time, so a negotiation scheduled earlier in the
        // session blocks a second one.
        if (GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(kicker.ID) == false)
        {
            // The scheduler is opened through the popup stack rather than directly.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(new Action(() =>
            {
                GameManager.Instance.NegotiationMgr.ShowNegotiationScheduler(kicker, wasExitClausePaid);
            }));
        }
    }

    #region Loan Control


    /// <summary>
    /// Clears contextButton's listeners and then adds the loan handler to the Button that
    /// GetComponentInChildren resolves, which is contextButton itself unless the Button sits on a
    /// child.
    /// </summary>
    void SetupLoanFunctionality(Kicker kicker, Button contextButton)
    {
        // The clearing applies to contextButton, while the listener goes onto the resolved button.
        contextButton.onClick.RemoveAllListeners();

        Button interactableButton = contextButton.GetComponentInChildren<Button>();

        interactableButton.onClick.AddListener(() =>
        {
            KickerLoanAction(kicker);
        });
    }

    /// <summary>
    /// Same pattern as the loan setup, bound to the contract extension action.
    /// </summary>
    void SetupExtendFunctionality(Kicker kicker, Button contextButton)
    {
        contextButton.onClick.RemoveAllListeners();

        Button interactableButton = contextButton.GetComponentInChildren<Button>();

        interactableButton.onClick.AddListener(() =>
        {
            KickerExtendAction(kicker);
        });
    }

    /// <summary>
    /// The loan negotiation opens only when the validator accepts the kicker; otherwise the click
    /// does nothing.
    /// </summary>
    void KickerLoanAction(Kicker kicker)
    {
        if (KickerNegotiationValidator.ValidateKickerNegotiation(kicker))
        {
            StartKickerLeaseNegotiation(kicker);
        }
    }

    /// <summary>
    /// Sets the transfer type to ExtendContract before opening the scheduler, which receives the
    /// kicker with that type. The type stays on the kicker after the call.
    /// </summary>
    void KickerExtendAction(Kicker kicker)
    {
        // Nothing here validates the kicker; the button's interactable state is the only gate.
        kicker.Transfer = Kicker.TransferOption.ExtendContract;
        StartKickerLeaseNegotiation(kicker);
    }

    /// <summary>
    /// Opens the scheduler with no exit-clause flag. The license-conversion click sets the kicker's
    /// transfer type before calling this.
    /// </summary>
    void KickerProfessionalAction(Kicker kicker)
    {
        GameManager.Instance.NegotiationMgr.ShowNegotiationScheduler(kicker, false);
    }

    /// <summary>
    /// Same scheduler call; the kicker's transfer type carries the loan or extension meaning.
    /// </summary>
    void StartKickerLeaseNegotiation(Kicker kicker)
    {
        GameManager.Instance.NegotiationMgr.ShowNegotiationScheduler(kicker, false);
    }
    #endregion

    #region Loan with Option Control

    /// <summary>
    /// Does not clear listeners itself; SetUpTransferKickerButtons clears the negotiate button
    /// first.
    /// </summary>
    void SetupLoanWithPossiblePurchaseFunctionality(Kicker kicker, Button contextButton)
    {
        Button interactableButton = contextButton.GetComponentInChildren<Button>();

        // The resolved button is the one that was cleared in SetUpTransferKickerButtons.
        interactableButton.onClick.AddListener(() =>
        {
            KickerLoanWithOptionAction(kicker);
        });
    }

    /// <summary>
    /// Opens the scheduler only when the validator accepts the kicker.
    /// </summary>
    void KickerLoanWithOptionAction(Kicker kicker)
    {
        if (KickerNegotiationValidator.ValidateKickerNegotiation(kicker))
        {
            GameManager.Instance.NegotiationMgr.ShowNegotiationScheduler(kicker, false);
        }
    }
    #endregion


    #endregion

    #region Squad Control

    /// <summary>
    /// The favorite toggle appears for clubless kickers and for kickers whose club ID differs from
    /// the user's club ID, and is hidden otherwise. The label and color reflect Favorited, and a
    /// click flips the flag and refreshes both.
    /// </summary>
    private void SetUpFavoriteButton(Kicker selectedKicker)
    {
        // The null check comes first because the branch below reads CurrentClub.ID.
        if (selectedKicker.CurrentClub == null)
        {
            BtnWatchList.transform.parent.gameObject.SetActive(true);
            BtnWatchList.transform.parent.GetComponentInChildren<TextMeshProUGUI>().text = selectedKicker.Favorited ? SettingsService.GetLocalizedWord("UnfavoriteKicker") : SettingsService.GetLocalizedWord("Favorite");

            BtnWatchList.transform.parent.GetComponent<ButtonScript_ChangeOfColor>().ChangeColor(selectedKicker.Favorited);

            BtnWatchList.onClick.RemoveAllListeners();

            BtnWatchList.onClick.AddListener(() =>
            {
                selectedKicker.Favorited = !selectedKicker.Favorited;
                BtnWatchList.transform.parent.GetComponentInChildren<TextMeshProUGUI>().text = selectedKicker.Favorited ? SettingsService.GetLocalizedWord("UnfavoriteKicker") : SettingsService.GetLocalizedWord("Favorite");
                BtnWatchList.transform.parent.GetComponent<ButtonScript_ChangeOfColor>().ChangeColor(selectedKicker.Favorited);
                Debug.Log(" Kicker Favorited: " + selectedKicker.Favorited.ToString());
            });

        }
        else if (selectedKicker.CurrentClub.ID != GameManager.Instance.GetClubOfCurrentUser().ID)
        {
            // Identical to the clubless branch; only the condition that leads here differs.
            BtnWatchList.transform.parent.gameObject.SetActive(true);
            BtnWatchList.transform.parent.GetComponentInChildren<TextMeshProUGUI>().text = selectedKicker.Favorited ? SettingsService.GetLocalizedWord("UnfavoriteKicker") : SettingsService.GetLocalizedWord("Favorite");
            BtnWatchList.transform.parent.GetComponent<ButtonScript_ChangeOfColor>().ChangeColor(selectedKicker.Favorited);

            BtnWatchList.onClick.RemoveAllListeners();

            BtnWatchList.onClick.AddListener(() =>
            {
                selectedKicker.Favorited = !selectedKicker.Favorited;
                BtnWatchList.transform.parent.GetComponentInChildren<TextMeshProUGUI>().text = selectedKicker.Favorited ? SettingsService.GetLocalizedWord("UnfavoriteKicker") : SettingsService.GetLocalizedWord("Favorite");
                BtnWatchList.transform.parent.GetComponent<ButtonScript_ChangeOfColor>().ChangeColor(selectedKicker.Favorited);
                Debug.Log(" Kicker Favorited: " + selectedKicker.Favorited.ToString());
            });
        }
        else
        {
            // The user's own kickers get no favorite button.
            BtnWatchList.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a decision window with a localized warning title and the "NoOffersPossibleU23" phrase.
    /// Both callbacks are empty.
    /// </summary>
    private void ShowAmateurWarningPopup(Kicker k)
    {
        string tit = SettingsService.GetLocalizedWord("Warning") + "!";
        string txt = SettingsService.GetLocalizedPhrase("NoOffersPossibleU23");
        string btnTxt1 = SettingsService.GetLocalizedWord("Okay");
        string btnTxt2 = SettingsService.GetLocalizedPhrase("NoThanks");


        // ActThenDespawn runs the empty action and then closes the window.
        Manager.SpawnWarningWindowDecision(tit, txt, () =>
        {
        }, () => { }, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
    }

    /// <summary>
    /// Non-amateurs always pass. For amateurs, U23 kickers currently being bought are subtracted
    /// from the club's U23 count, and more than 18 must remain. Example: 21 U23 kickers with 2
    /// being bought leaves 19 and passes, while 20 with 2 leaves 18 and fails.
    /// </summary>
    private bool CanPerformAction(Kicker kicker)
    {
        // This branch reads kicker.CurrentClub, so an amateur kicker must have a club here.
        if(isAmateur)
        {
            // Counts pending purchases so that those kickers do not count toward the required
            // squad size.
            int localBuyerOffers = 0;
            foreach (Kicker u23Kicker in kicker.CurrentClub.GetKickers(Club.SquadType.U23))
            {
                if (u23Kicker.currentlyBuying)
                {
                    localBuyerOffers++;
                }
            }

            // The comparison is strict, so exactly 18 remaining still fails.
            if (kicker.CurrentClub.GetKickers(Club.SquadType.U23).Count - localBuyerOffers > 18 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Squad mode for the user's own kickers. Amateurs get a license contract offer; professionals
    /// get a transfer-list toggle. Both get dismissal, with a computed cost and a funding check,
    /// and an extension button when the contract allows it.
    /// </summary>
    private void SetUpSquadKickerButtons(Kicker kicker)
    {

        SetUpFavoriteButton(kicker);

        // The extend container is shown for every squad kicker; whether it can be used is decided
        // at the end of this method.
        BtnExtendContract.transform.parent.gameObject.SetActive(true);

        // The amateur path replaces negotiate with a license contract offer and hides the
        // transfer-list toggle.
        if (isAmateur)
        {
            BtnTransferOption.transform.parent.gameObject.SetActive(false);

            BtnNegotiate.transform.parent.gameObject.SetActive(true);
            // This value can be overridden to false below when the validator or the squad size
            // blocks the offer.
            BtnNegotiate.interactable = CanBeNegotiatedWithU23(kicker, true);
            // Disables the localization component so it does not overwrite the label set on the
            // next line.
            BtnNegotiate.transform.parent.gameObject.GetComponentInChildren<LocalizedText>().enabled = false;
            BtnNegotiate.transform.parent.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedWord("OfferLicenseContract");
            // The offer is bound only when the validator accepts the kicker and the user's
            // professional squad is below the configured maximum. Example: with a maximum of 30
            // and 30 professionals the button is disabled.
            if(KickerNegotiationValidator.ValidateKickerNegotiation(kicker) && GameManager.Instance.GetClubOfCurrentUser().Kickers.Count < GameDesignData.NewNegotiationConfigs.MaxKickerCount)
            {
                BtnNegotiate.onClick.RemoveAllListeners();
                // The listener is attached to BtnNegotiate itself, not to a resolved child button.
                BtnNegotiate.onClick.AddListener(() =>
                {
                    // Conversion needs the U23 squad to keep more than 18 kickers not being
                    // bought; otherwise the warning is shown.
                    if (CanPerformAction(kicker))
                    {
                        kicker.Transfer = Kicker.TransferOption.ConvertToLicenseKicker;
                        KickerProfessionalAction(kicker);
                    }
                    else
                    {
                        ShowAmateurWarningPopup(kicker);
                    }
                });
            }
            else
            {
                // In this case the listener from an earlier kicker is not removed, but the button
                // is no longer interactable.
                BtnNegotiate.interactable = false;
            }

        }
        else
        {
            // Turns the extend button's localization back on, which matters after an amateur was
            // shown.
            BtnExtendContract.transform.parent.gameObject.GetComponentInChildren<LocalizedText>().enabled = true;
            // Professionals in the user's squad have no negotiate action.
            BtnNegotiate.transform.parent.gameObject.SetActive(false);

            BtnTransferOption.transform.parent.gameObject.SetActive(true);
            // The toggle stays usable to remove a listing even when the kicker could not be listed
            // now.
            BtnTransferOption.interactable = TransferChecks.CanBeMarkedForTransfer(kicker) || kicker.Transfer != Kicker.TransferOption.None;
            // Listed means a transfer type other than None that is at or below
            // LoanWithPossiblePurchase in enum order. Example: Loan shows the remove label, while
            // ExtendContract or ConvertToLicenseKicker shows the put-on-market label whenever
            // their positions in the enum are above LoanWithPossiblePurchase.
            BtnTransferOption.transform.parent.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = kicker.Transfer != Kicker.TransferOption.None && kicker.Transfer <= Kicker.TransferOption.LoanWithPossiblePurchase ? SettingsService.GetLocalizedWord("TransferRemove") : SettingsService.GetLocalizedText("PutOnTransferMarket", LocalizationManager.Category.Phrases);

            BtnTransferOption.transform.parent.GetComponent<ButtonScript_ChangeOfColor>().ChangeColor(kicker.Transfer != Kicker.TransferOption.None && kicker.Transfer <= Kicker.TransferOption.LoanWithPossiblePurchase);
            BtnTransferOption.GetComponentInChildren<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            // The listener is placed on the Button resolved from BtnTransferOption, after its
            // earlier listeners are cleared.
            BtnTransferOption.GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                // An unlisted kicker opens the sell option popup. Any other type is reset to None
                // in place, without a popup.
                if (kicker.Transfer == Kicker.TransferOption.None)
                {
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KickerDataTransferOptionPopUp).GetComponent<SellTransferOptionPopUp>().SetTargetKicker(kicker));
                }
                else
                {
                    // After the reset, the label and color are refreshed and dismissal
                    // availability is recalculated, because listing can affect
                    // TransferChecks.CanBeDismissed.
                    kicker.Transfer = Kicker.TransferOption.None;

                    // The transfer type was just set to None, so this always shows the
                    // put-on-market label.
                    BtnTransferOption.transform.parent.gameObject.GetComponentInChildren<TextMeshProUGUI>().text = kicker.Transfer != Kicker.TransferOption.None ? SettingsService.GetLocalizedWord("TransferRemove") : SettingsService.GetLocalizedText("PutOnTransferMarket", LocalizationManager.Category.Phrases);
                    BtnTransferOption.transform.parent.GetComponent<ButtonScript_ChangeOfColor>().ChangeColor(kicker.Transfer != Kicker.TransferOption.None);
                    // The amateur branch ignores age for dismissal, because CanBeNegotiatedWithU23
                    // is called with checkAge false.
                    BtnDismiss.interactable = isAmateur ? CanBeNegotiatedWithU23(kicker, false) : TransferChecks.CanBeDismissed(kicker);
                }
            });
        }

        // Dismissal is hidden while the game GUI is in the match view state.
        if (SMUtils.Select<GameGUIProcessor>().currentState != ShowMatchView.Instance)
        {
            BtnDismiss.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            BtnDismiss.transform.parent.gameObject.SetActive(false);
        }

        // Amateurs can be dismissed unless they are scheduled or being bought; professionals
        // follow TransferChecks.CanBeDismissed.
        BtnDismiss.interactable = isAmateur ? CanBeNegotiatedWithU23(kicker, false) : TransferChecks.CanBeDismissed(kicker);

        // Clears the previous kicker's dismissal handler before binding this kicker.
        BtnDismiss.onClick.RemoveAllListeners();
        BtnDismiss.onClick.AddListener(() =>
        {
            // Amateurs who fail the U23 squad size rule get the warning instead of the dismissal
            // dialog.
            if (CanPerformAction(kicker))
            {
                // The cost is computed at click time from the contract's remaining months.
                int remainingMonths = kicker.GetCurrentContract().GetRemainingContractDurationInMonths();
                // Half of the salary still owed: remaining months times monthly salary times 0.5,
                // rounded with decimal.Round's default to-even rule. Example: 10 months at a
                // yearly salary of 120,000 gives 10 × 10,000 × 0.5 = 50,000. With 1 month left it
                // gives 5,000, and the floor below raises it to the 10,000 monthly salary.
                decimal dismissalCost = decimal.Round((decimal)remainingMonths * (kicker.GetCurrentContract().Salary / 12) * ((decimal)5 / 10));

                // If decimals are round the dimissal cost can be 0
                dismissalCost = Math.Max(dismissalCost, decimal.Round(kicker.GetCurrentContract().Salary / 12));


                GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedWord("Warning") + "!",
                   SettingsService.GetLocalizedText("KickerDataPopUp_DismissalWarning", LocalizationManager.Category.Phrases) + "\n\n" + kicker.GetFullFormattedName(false) + "\n\n" + SettingsService.GetLocalizedText("KickerDataPopUp_DismissalCost", LocalizationManager.Category.Phrases) + ": " + GUIUtilities.ConvertDecimalToStringNoCents(dismissalCost), () =>
                   {
                       // When the balance covers the cost, the cost is booked as kicker salaries
                       // with the current calendar timestamp before the kicker is dismissed.
                       if (GameManager.Instance.Finances.Balance >= dismissalCost)
                       {
                           // This booking happens only on this branch; the credit branch below
                           // passes the cost to the finance check instead.
                           GameManager.Instance.Finances.ExecuteCost("DismissalOfPlayer", dismissalCost, FinanceManager.BookingType.SalariesKicker, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());

                           DismissKicker(kicker, dismissalCost);
                           GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                       }
                       else
                       {
                           // Available funds are balance plus credit limit minus current credit,
                           // and they must be strictly greater than the cost. Example: balance
                           // 20,000, limit 100,000 and credit 70,000 give 50,000, which covers a
                           // 40,000 cost through the finance check popup.
                           if (GameManager.Instance.Finances.Balance + GameManager.Instance.Finances.GetCreditLimit() - GameManager.Instance.Finances.GetCurrentCredit() > dismissalCost)
                           {

                               // The success action dismisses the kicker and closes the top popup.
                               Action FN = new Action(() =>
                               {
                                   DismissKicker(kicker, dismissalCost);
                                   GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                               });

                               Action failAction = new Action(() =>
                               {

                               });

                               // The booking label is TransferCost, but the booking type is kicker
                               // salaries.
                               FinancesPurchaseCheckData checkData = new FinancesPurchaseCheckData("TransferCost", dismissalCost, FinanceManager.BookingType.SalariesKicker);

                               checkData.AddData(FinanceManager.Purchase.Possible, FN, null);
                               checkData.AddData(FinanceManager.Purchase.WithCredit, FN, failAction);
                               checkData.AddData(FinanceManager.Purchase.WithOverdraft, FN, failAction);
                               checkData.AddData(FinanceManager.Purchase.ViolateOverdraft, FN, failAction);

                               // ActThenDespawn runs the chosen action before the finance popup
                               // closes.
                               GameManager.Instance.Finances.CheckPurchaseWithPopUp(dismissalCost, checkData, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
                           }
                           else
                           {
                               // When even credit cannot cover the cost, a failure popup is pushed
                               // that names the kicker through the {0} placeholder, and the
                               // dismissal does not happen.
                               GUIManager.Instance.PopUpMgr.PushPopUp(
                                   () =>
                                   {
                                       WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                                       popup.TxtTitle.text = SettingsService.GetLocalizedText("Kicker_Dismiss_Head_Failed", LocalizationManager.Category.Phrases);
                                       popup.TxtWarningText.text = SettingsService.GetLocalizedText("Dismiss_Kicker_Credit_Limit_exeeded", LocalizationManager.Category.Phrases);
                                       popup.TxtWarningText.text = string.Format(popup.TxtWarningText.text, kicker.GetFullFormattedName(false));
                                       popup.BtnAccept.onClick.AddListener(() =>
                                       {
                                           popup.CloseButton.onClick.Invoke();
                                       });
                                       popup.Success = false;
                                   });
                               // OverrideDisplayBlock is passed when despawning, so the pushed
                               // failure popup can be displayed.
                               GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
                           }
                       }

                   }, () => { }, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.DespawnThenAct);
            }
            else
            {
                ShowAmateurWarningPopup(kicker);
            }
        });
        // The extension button is enabled only when a current contract exists and
        // AllowsContractExtension passes for the configured month threshold. Only then is its
        // click bound to the extension flow.
        if (kicker.GetCurrentContract() != null && TransferChecks.AllowsContractExtension(kicker, contractMonthsLeftForRenegotiation))
        {
            // Inside this branch the first operand is already true, so the button is always
            // interactable here.
            BtnExtendContract.interactable = TransferChecks.AllowsContractExtension(kicker, contractMonthsLeftForRenegotiation) || isAmateur;
            SetupExtendFunctionality(kicker, BtnExtendContract);
        }
        else
        {
            BtnExtendContract.interactable = false;
        }
    }

    /// <summary>
    /// Removes the kicker from the squad type matching isAmateur, marks the current contract
    /// expired as dismissed, removes the kicker from every saved line-up and from the coach's
    /// selected line-up, refreshes open line-up screens and sends an inbox notice.
    /// </summary>
    private void DismissKicker(Kicker kicker, decimal dismissalCost)
    {
        KickerContract kc = kicker.GetCurrentContract();
        Club club = kc.CurrentClub;
        // The loan check is read before the contract is expired, because the restore step at the
        // end depends on it.
        bool backOnPoaching = (kc.Option == Kicker.TransferOption.Loan || kc.Option == Kicker.TransferOption.LoanWithPossiblePurchase);

        // The squad type must match where the kicker sits: U23 for amateurs, Professional
        // otherwise.
        kicker.CurrentClub.RemoveKicker(kicker, isAmateur ? Club.SquadType.U23 : Club.SquadType.Professional);

        // The contract stays attached to the kicker; it is only flagged expired and no longer
        // future.
        kc.ExpiringType = KickerContract.ExpiringReason.Dismissed;
        kc.IsExpired = true;
        kc.IsFutureContract = false;

        // Removes the kicker from every individual line-up in the user's settings, so no saved
        // line-up still references the kicker.
        foreach (KeyValuePair<int, LineUp> lineup in GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps)
        {
            lineup.Value.RemoveKicker(kicker);
        }

        // The active play style line-up is a separate object and needs its own removal.
        GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle.SelectedLineUp.RemoveKicker(kicker);

        // Runs after the line-up removals so that a reset screen shows the squad without the
        // kicker.
        CheckForStates();

        GameManager.Instance.InboxMgr.AddKickerWasDismissedNotification(kicker);

        // For a loaned kicker, kicker.CurrentClub is read again after the loan contract was
        // expired, and the kicker is added to that club's professional squad.
        if (backOnPoaching)
        {
            kicker.CurrentClub.AddKicker(kicker, GameManager.Instance, Club.SquadType.Professional);
        }
    }

    /// <summary>
    /// Resets the squad or enemy line-up screen when either is the current line-up GUI state. Other
    /// states are left alone.
    /// </summary>
    private void CheckForStates()
    {
        var screenState = SMUtils.Select<LineUpGUIProcessor>().currentState;

        // The state is compared against the singleton instances, so only those two screens are
        // reset.
        if (screenState == ShowLineUpSquad.Instance)
        {
            (screenState as ShowLineUpSquad).ResetUI();
        }
        if (screenState == ShowLineUpEnemy.Instance)
        {
            (screenState as ShowLineUpEnemy).ResetUI();
        }
    }
    #endregion

    /// <summary>
    /// Lowers the count raised in Start when the popup's GameObject is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Debug.LogWarning("Lowering SpecSHeetCount");

        // Manager is assumed non-null here, which holds when Start has run.
        Manager.LowerSpecSheetControlCount();
    }
}
