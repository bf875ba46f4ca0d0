/*
 * A Unity component that persists across scenes and holds global settings, debug switches and
 * shared references. It is reached through the static Instance property and static shortcuts such
 * as Localization, AppSettings and SoundMgr. Awake keeps the first instance alive, reads the
 * Preview flag from config.json, restores ApplicationSettings, creates the LocalizationManager and
 * loads the stored or detected language. Every later scene load restores preferences and reloads
 * the language through SceneWasLoaded. The static GetLocalized helpers route lookups to the
 * LocalizationManager, and GoToMainMenu with SwitchToStartScene drive the return to the start
 * scene behind a loading screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Database.Updater;
using Newtonsoft.Json.Linq;
using UnityEngine;
using MoonSharp.Interpreter;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[MoonSharpUserData]
public class SettingsService : MonoBehaviour
{
    [Header("Information")]
    public bool IsInStartMenu = false;
    public bool IsSaveGameLoading = false;
    public bool IsSwitchingSceneByStartMenu = false;
    public bool IsSwitchingSceneByGameMenu = false;

    [Header("Automatic GamePlay")]
    public bool ActivateAutomaticGameplay = false;

    [Header("Game Feature Control")]
    public bool usingNewNegotiationSystemBidderSystem = false;
    public bool KickerNegotiationsAvailableOutsideOfTransferPeriod = false;
    public bool ScoutingMissionDebug = false;
    public bool UsingNewMatchEngine;
    public bool UsingNewMatchEngineTestLoop;
    public bool IsThirdLeagueDeactivated;

    public bool UseRenegotiationMockupKicker = true;

    [Header("Match Control")]
    public bool DeactivateTrainingInjuries = false;
    public bool ForceExtraTime = false;
    public bool ForcePenalties = false;

    [Header("Strength system dummy")]
    public bool strengthSystemDummy = false;


    [Header("Preview Mode with Menu deactivation is toggled by config.json")]
    [SerializeField] bool isPreviewModeOn = false;

    [Tooltip("Set how much staff is hired when booting up the game. \nUseful for testing scouting. \nSet to -1 to DISABLE this debug option.")]
    [Range(-1, 9)]public int InitialStaffCount = -1;
    /// <summary>
    /// These static shortcuts all go through Instance, so they find the scene object on first use.
    /// </summary>
    public static bool IsPreviewModeOn { get { return Instance.isPreviewModeOn; } }

    public static LocalizationManager Localization { get { return Instance.locaMgr; } }

    private LocalizationManager locaMgr;

    /// <summary>
    /// Set together with the thread culture by LocalizationManager whenever the language changes.
    /// </summary>
    public CultureInfo CurrentCultureInfo
    {
        get => currentCultureInfo;
        set => currentCultureInfo = value;
    }

    private CultureInfo currentCultureInfo;

    [Header("References")]
    [SerializeField] private SoundManager soundMgr;
    public static SoundManager SoundMgr { get { return Instance.soundMgr; } }

    ApplicationSettings appSettings;

    public static ApplicationSettings AppSettings { get { return Instance.appSettings; } }

    public JerseyUtilities JerseyUtils;
    public Canvas LoadingCanvas;
    public GameObject LoadingScreen;
    public CrestUtilities CrestUtils;
    public KickerPictureUtilities KickerPicUtils;
    public StaffPictureUtilities StaffPicUtils;
    public StadiumPictureUtilities StaditumPicUtils;
    public SponsorLogoUtilities SponsorLogoUtils;
    public GameEventPictureUtilities GameEventPicUtils;
    
    [Header("Debug Log Option")]
    public bool HideDevDebugLogs=false;

    [Header("Debugging Options")]
    //Prevents training attributes from all being 100%. Force range from 75%-125%
    public bool EnableKickerStaminaAndFreshnessOverride;

    //USE WITH CAUTION!!! this will set all cle game wins to win for the userclub!
    public bool UserClubWinEveryCLELMatch = false;

    public bool GenerateClublessKickersAfterFirstTransferPeriod;

    [Tooltip("Show random sidepositions in KickerDataPopup")]
    public bool RandomSidePositionsInKickerDataPopup;

    [Space]
    public bool ShowDebugDisplays;
    public bool CompareCoreDatas;
    [Header("Debug Options (Training)")]
    [Space]
    public bool DisableTrainingInjuries;

    [Space]
    public bool DebugUserTraining;
    public bool DebugAITraining;
    [Tooltip("100% to Gain a club skill point every turn (Based on training plan units for the day)")]
    public bool DailyClubSkillGain;
    [Tooltip("100% to Lose an UNTRAINED club skill point every week")]
    public bool WeeklyClubSkillLoss;
    public bool DailySidePositionTraining;
    public bool DeactivateAITraining;

    
    public bool TestTVMoneyOnSecondDayOfMonth;

    public bool TransferRequestOnLoadExceptionWorkaround = false;

    public bool showLocaKeys = false;

    [Header("Debug Options (Database)")]
    public bool AllowBaseDBUpdateInEditor=false;
    public bool ForceMainDBPatchResult;
    public DBUpdater.UpdaterPatchResult MainDBPatchResult;
    public bool ForceEverySaveGameNeedsPatch;
    public bool ForcedSaveGamePatchWasSuccessful;

    private static SettingsService _instance;

    /// <summary>
    /// The cached instance is returned directly. Otherwise the scene is searched once, and if
    /// nothing is found a new GameObject with the component is created and assigned before the
    /// exception is thrown, so the next access returns that new component.
    /// </summary>
    public static SettingsService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SettingsService>();
                if (_instance == null)
                {
                    GameObject container = new GameObject(typeof(SettingsService).ToString());
                    _instance  = container.AddComponent<SettingsService>();
                    throw new System.Exception("No Settings Service Found!?");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Measures how long loading takes and logs it. In the start menu it waits one frame; otherwise
    /// it waits until GameManager.Instance exists and reports isReady.
    /// </summary>
    private IEnumerator LoadingCounter()
    {
        StopWatchHelper sw = new StopWatchHelper();
        sw.StartStopwatch();
        if (IsInStartMenu)
        {
            yield return null;
        }
        else
        {
            while (GameManager.Instance == null)
            {
                yield return null;
            }

            //Wait for the game manager to load the game.
            while (!GameManager.Instance.isReady)
            {
                yield return null;
            }
        }

        Debug.Log(sw.EndStopwatch("<color=yellow>SettingsService: LoadingCounter LOADING TOOK: </color>"));
    }

    /// <summary>
    /// A second copy sees Instance pointing at the first and destroys its own GameObject. The
    /// surviving copy sets itself up in a fixed order: appSettings must exist before
    /// InitializeLanguage reads the stored language from it.
    /// </summary>
    private void Awake()
    {
        // Singleton Pattern (In case there are multiple instances, destroy the other instances)
        if (Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DorlaRen.Dev.settingsService = this;
            this.InitializeDebugValue();
            DontDestroyOnLoad(gameObject);
            appSettings = new ApplicationSettings();
            appSettings.RestorePreferences();
            locaMgr = new LocalizationManager();
            this.InitializeLanguage();

            DevOptions.OverrideAutomatedWeekRoutine = this.ActivateAutomaticGameplay;

            // Automatic gameplay always switches AI training and training injuries off, overriding
            // their inspector values.
            if (this.ActivateAutomaticGameplay == true)
            {
                this.DeactivateAITraining = true;
                this.DeactivateTrainingInjuries = true;
            }

            DevOptions.GetStatus(); 
            


        }
        

        // Started on every Awake, including on a copy that is about to be destroyed.
        this.StartCoroutine<int>(this.LoadingCounter());
    }

    private void InitializeDebugValue()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "config.json");


        if (File.Exists(filePath))
        {
            JObject dataAsJson = JObject.Parse(File.ReadAllText(filePath, LocalizationManager.encoding));
            foreach (var item in dataAsJson)
            {
                if (item.Key == "Preview")
                {
                    // Only a value of 1 turns preview on. Without a "Preview" key the serialized
                    // inspector value stays.
                    isPreviewModeOn = (item.Value.ToObject<int>() == 1) ? true : false;
                }
            }


        }
        else
        {
            Debug.LogError("Cannot find config file");
        }

    }

    /// <summary>
    /// The detected language is used only when no language is stored. A stored string goes through
    /// ChangeLanguage(string), which needs an exact enum name and writes it back through
    /// AppSettings.
    /// </summary>
    private void InitializeLanguage()
    {
        this.locaMgr.InitialLanguage();

        if (string.IsNullOrEmpty(appSettings.GetLanguage()))
        {
            this.locaMgr.ChangeLanguage(this.locaMgr.CurrentLanguage);
        }
        else
        {
            this.locaMgr.ChangeLanguage(appSettings.GetLanguage());
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneWasLoaded;
    }

    void SceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Copies that are being destroyed may have subscribed in OnEnable, so only the kept
        // instance reacts.
        if (_instance != this) return;
        appSettings.RestorePreferences();
        this.InitializeLanguage();
    }

    void Update()
    {
        //Enable GamePlay Automation
        if (DevKeyBoardChecks.ActivateAutomaticGameplay())
        {
            // One key press flips both flags together.
            ActivateAutomaticGameplay = !ActivateAutomaticGameplay;
            this.TransferRequestOnLoadExceptionWorkaround = !this.TransferRequestOnLoadExceptionWorkaround;
            
        }
        // Copies the flag every frame, so inspector changes reach DevOptions as well.
        if (DevOptions.OverrideAutomatedWeekRoutine != ActivateAutomaticGameplay)
        {
            DevOptions.OverrideAutomatedWeekRoutine = ActivateAutomaticGameplay;
        }

        //Enable displaying of localisation keys in UI instead of written text
        if (DevKeyBoardChecks.ShowLocaKeys())
        {
            // Only ever switches key display on; nothing here turns it off again.
            Instance.showLocaKeys = true;
        }
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneWasLoaded;
    }

    private void OnApplicationQuit()
    {
        Debug.Log("APPLICATION QUIT Begin");
        Pool.ApplicationQuit();

        //Delete Use DB
        DBBase.DeleteUseDB();
        if (!IsInStartMenu)
        {
            // The folder name is coach first name, last name and club ID run together, for example
            // "A", "B" and 7 give "AB7". It is only checked outside the start menu, where
            // GameManager is expected to exist.
            if (Directory.Exists(Application.streamingAssetsPath + "/" + GameManager.Instance.GetCoachOfCurrentUser().FirstName + GameManager.Instance.GetCoachOfCurrentUser().LastName + GameManager.Instance.GetClubOfCurrentUser().ID))
            {

                Directory.Delete(Application.streamingAssetsPath + "/" + GameManager.Instance.GetCoachOfCurrentUser().FirstName + GameManager.Instance.GetCoachOfCurrentUser().LastName + GameManager.Instance.GetClubOfCurrentUser().ID, true);
            }

        }

        Debug.Log("APPLICATION QUIT end");

        Destroy(this);

    }

    #region Localisation Getter
    /// <summary>
    /// Key display mode gives "key-Category". Otherwise LocalizationManager is called, and it
    /// checks the mode again itself.
    /// </summary>
    public static string GetLocalizedText(string key, LocalizationManager.Category category)
    {
        if (Instance.showLocaKeys)
        {
            return key + "-" + category.ToString().Replace("(LocalizationCategory)", "");
        }
        //else
        return SettingsService.Localization.GetLocalizedValue(key, category);

    }

    public static string GetLocalizedCountryByID(int id)
    {
        // The id indexes the Countries list, and the country's ISO_3 code is the key in the
        // Countries category after its ctr_ prefix has been stripped.
        var iso3 = GameManager.Instance.Data.Countries[id].ISO_3;

        return Localization.GetLocalizedValue(iso3, LocalizationManager.Category.Countries);
    }

    public static string GetLocalizedCountryByISO3(string iso3)
    {
        return Localization.GetLocalizedValue(iso3, LocalizationManager.Category.Countries);
    }

    public static string GetLocalizedText(string key, LocalizationCategory category)
    {
        // Passes category.name straight to the string overload, which skips the key display check.
        return SettingsService.Localization.GetLocalizedValue(key, category.name);
    }

    /// <summary>
    /// For keys whose category the caller does not name; see LocalizationManager.GetLocalizedValue(key).
    /// </summary>
    public static string GetLocalizedText(string key)
    {
        return SettingsService.Localization.GetLocalizedValue(key);
    }

    public static string GetLocalizedWord(string key)
    {
        return SettingsService.GetLocalizedText(key, LocalizationManager.Category.Words);
    }

    public static string GetLocalizedToken(string key)
    {
        return SettingsService.GetLocalizedText(key, LocalizationManager.Category.Tokens);
    }

    public static string GetLocalizedPhrase(string key)
    {
        return SettingsService.GetLocalizedText(key, LocalizationManager.Category.Phrases);
    }
    #endregion

    public static IEnumerator GoToMainMenu(CanvasGroup guiCanvasGroup)
    {

        // Input on the main canvas is blocked and the GUI hidden before the pool is switched and
        // the loading screen is shown. The scene switch starts only after the loading screen
        // coroutine finishes.
        GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        guiCanvasGroup.alpha = 0;
        CanvasAnimation.FadeOutChildCanvasGroups(CanvasAnimation.MainCanvasGroup);

        //fade out object positions
        Pool.SwitchToStartScene();
        yield return GUIUtilities.ShowLoadingScreen(true, false, false);
        yield return SwitchToStartScene();
    }

    private static IEnumerator SwitchToStartScene()
    {
        // Set before loading so code in the start scene can tell the switch came from the game
        // menu.
        SettingsService.Instance.IsSwitchingSceneByGameMenu = true;


        LoadingScreenControl loadingScreenScript = SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>();
        loadingScreenScript.loadScene = true;
        yield return loadingScreenScript.LoadingScreen(0, false);

        yield return GUIUtilities.HideLoadingScreen(false);
    }

}
