/*
 * Runs the start menu. Awake builds the start-view state machine; the Start coroutine then fills
 * the shared NewGameData from the database and waits for crests, save-game snippets, jerseys and
 * localization. After that it switches the start view to Idle and caches the machines that Update
 * ticks. StartGame (new game) and LoadGame (existing save) both block input, show the loading
 * screen and hand over to the game scene through LoadingScreenControl. Only the new-game path
 * writes the user, coach and jersey choices to the database first. SetRandomClubData chains
 * country, league and club picks into Data.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using StateMachines;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MainGUIStates = StateMachines.MainGUIStates;

public class StartMenuControl : MonoBehaviour
{
    public float CarouselScrollSpeed = 0.4f;  //anzahl pro sekunde
    /// <summary>
    /// When true, SetRandomClubData replaces Data.SelectedCountry with a random selectable country;
    /// when false it keeps the country already chosen.
    /// </summary>
    public bool RandomizeCountry = true;

    [Header("Start Menu")]
    public StartMenuProcessor StartGuiProc;
    public static StartMenuControl Instance;
    /// <summary>
    /// Name of the current start-menu state, refreshed every Update; "null State" when the machine
    /// has none.
    /// </summary>
    public string CurrentState;
    public string LastState;

    [Header("New Game")]
    public string CurrentStateNewGame;
    public string LastStateNewGame;

    public NewGameData Data;

    /// <summary>
    /// Assigned only at the end of Start, so Update does nothing until startup has finished.
    /// </summary>
    StateMachine<StartMenuProcessor> StartMenuMachine;
    StateMachine<NewGameProcessor> NewGameMachine;
    /// <summary>
    /// Created in Awake and keyed by SMID through StatemachineIDComparer; Start looks up
    /// SMID.StartView here.
    /// </summary>
    public Dictionary<SMID, IStateMachine> Machines;

    /// <summary>
    /// Per-club scratch value, overwritten for each club in GetPlayableData.
    /// </summary>
    private float avgStr;


    #region Init

    IEnumerator Start()
    {
        LoadingScreenControl loadingScreen = null;
        // start menu was loaded directly by editor -> show loading screen
        if (!SettingsService.Instance.IsSwitchingSceneByGameMenu)
        {
            // The loading screen reference is kept only in this branch, so the later wait for logo
            // videos happens only when the menu was not reached from the game menu.
            yield return GUIUtilities.ShowLoadingScreen(false, true, true);
            loadingScreen = SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>();
        }

        // happens only on Editor run
        if (Data == null)
        {
            Data = new NewGameData();
        }


        // big performance boost to do it there, better do not want to know how to seach for broken queries
        DBBase.DeleteUseDB();
        // Resets the flag so that StartGame treats the next start from this menu as a new game and
        // saves the selection.
        SettingsService.Instance.IsSaveGameLoading = false;

        // initial animation wait timer
        yield return new WaitForSeconds(0.5f);

        // Fills the Data collections in place. It must finish before InitializeCrests, which
        // receives the same Data.
        yield return StartCoroutine(GetPlayableData(Data.allClubs, Data.selectableClubs, Data.selectableCountries, Data.CompData,
                                                    Data.AllCountriesForNationality, Data.kickerData, Data.coachesData, Data.userCoach));
        AppVersionReader.Init();

        yield return SettingsService.Instance.CrestUtils.InitializeCrests(Data);
        yield return CollectSaveGameSnippets();
        // Polls every frame until the jersey utilities report ready.
        yield return new WaitUntil(() => {
            return SettingsService.Instance.JerseyUtils.IsReady;
        });
        if (loadingScreen)
        {
            yield return new WaitUntil(() => !loadingScreen.LogoVideosRunning);
        }

        // The Coroutine<int> wrapper exposes Finished, and the start view is switched to Idle only
        // when that is true.
        Coroutine<int> routine = this.StartCoroutine<int>(ShowLoadingScreenAndCheckLocalization());
        yield return routine.coroutine;
        if (routine.Finished)
        {
            StateControl.Switch(Machines[SMID.StartView] as StateMachine<StartMenuProcessor>, MainGUIStates.Idle.Instance);
            // Caching these makes Update start ticking the start-menu machine from the next frame
            // on.
            StartMenuMachine = SMUtils.Select<StartMenuProcessor>();
            NewGameMachine = SMUtils.Select<NewGameProcessor>();
            CanvasAnimation.RegisterCanvases();
        }
    }

    /// <summary>
    /// Awake runs before Start, so Machines and the start-view machine exist before Start switches
    /// it to Idle. Only the first instance becomes Instance.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        Machines = new Dictionary<SMID, IStateMachine>(new StatemachineIDComparer());

        // Registers the start-view machine under SMID.StartView before the processor receives the
        // dictionary.
        SMUtils.CreateAndAddStateMachine<StartMenuProcessor>(Machines, StartGuiProc, SMID.StartView);

        StartGuiProc.AddMachines(Machines);

        SettingsService.SoundMgr.inStartMenu = true;

        SettingsService.Instance.IsInStartMenu = true;

    }

    #endregion



    private string GetStateString<T>(StateMachine<T> machine)
    {
        if (machine.currentState != null)
        {
            return machine.currentState.ToString();
        }
        else
        {
            return "null State";
        }
    }

    private string GetLastStateString<T>(StateMachine<T> machine)
    {
        if (machine.lastState != null)
        {
            return machine.lastState.ToString();
        }
        else
        {
            return "null State";
        }
    }

    /// <summary>
    /// Only the start-menu machine is ticked here; the new-game machine is only read for its state
    /// names.
    /// </summary>
    void Update()
    {
        if (StartMenuMachine != null)
        {
            StartMenuMachine.Update();

            CurrentState = GetStateString(StartMenuMachine);
            CurrentStateNewGame = GetStateString(NewGameMachine);

            LastState = GetLastStateString(StartMenuMachine);
            LastStateNewGame = GetLastStateString(NewGameMachine);
        }
    }
    
    /// <summary>
    /// Switches each of the two machines to a null state if it has a current state but its GUI
    /// reference is gone.
    /// </summary>
    public void CheckGUIRef()
    {
        CheckProcessorGUIRef<StartMenuProcessor, StartMenuRedesignGUI>(StartGuiProc.stateMachine, StartGuiProc.stateMachine.Owner.GUIRef);
        CheckProcessorGUIRef<NewGameProcessor, NewGameGUI>(StartGuiProc.NewGameProc.stateMachine, StartGuiProc.NewGameProc.stateMachine.Owner.GUIRef);
    }

    private void CheckProcessorGUIRef<T, TGUI>(StateMachine<T> stateMachine, TGUI GUIRef)
    {
        // The UnityEngine.Object test catches destroyed Unity objects: Unity's overloaded ==
        // reports them equal to null even when the C# reference is not null.
        if (stateMachine.currentState != null && (GUIRef == null || (GUIRef is UnityEngine.Object unityGUIRef && unityGUIRef == null)))
        {
            Debug.Log("STATEMACHINE WILL SWITCH TO NULL state: " + stateMachine.id);
            StateControl.Switch(stateMachine, null);
        }
    }



    /// <summary>
    /// Runs the new-game queries, then sets up leagues for the loaded countries, then builds one
    /// ClubInfo per selectable club.
    /// </summary>
    private IEnumerator GetPlayableData(Dictionary<int, Club> allclubs, Dictionary<int, Club> clubs, Dictionary<int, Country> countries,
                                        CompetitionData compData, Dictionary<int, Country> countriesForNationality,
                                        Dictionary<int, Kicker> kickerData, Dictionary<int, Coach> coachesData, Coach userCoach)
    {
        DBQueriesNewGameData queries = new DBQueriesNewGameData();
        yield return queries.GetPlayableData(countries, allclubs, clubs, compData, countriesForNationality,
                                             kickerData, coachesData, userCoach);

        DBDataHelper dbDataHelper = new DBDataHelper();
        Debug.Log("Setting up Competition Data");
        yield return dbDataHelper.InitializeLeaguesForNewgame(countries, compData);
        Debug.Log("Finished up Competition Data");

        foreach (KeyValuePair<int, Club> clubData in Data.selectableClubs)
        {
            // Average squad strength comes back as a display string and is parsed into a float.
            avgStr = float.Parse(clubData.Value.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength, CoreSystem.StrengthTypes.DefaultStrength, true));
            // Dictionary.Add throws if a club is already a key, so ClubInfoDict must not hold
            // these clubs yet.
            Data.ClubInfoDict.Add(clubData.Value,
                                           new NewGameData.ClubInfo
                                           {
                                               totalWorth = clubData.Value.GetClubKickerMarketworth(Club.SquadType.Professional),
                                               position = clubData.Value.CurrentRankInLeague,
                                               avgStrength = avgStr
                                           });
            // Yields one frame per club so that the loop is spread over frames.
            yield return null;
        }
    }

    private Club GetRandomClub(LeaguesV2.ILeague league)
    {
        List<Club> clubGroup = league.Group;
        // The int overload of Random.Range excludes the upper bound: a group of 18 gives indices 0
        // to 17. An empty group makes the indexing throw.
        int index = UnityEngine.Random.Range(0, clubGroup.Count);
        return clubGroup[index];
    }

    private Country GetRandomCountry()
    {
        // Copies the keys into a list so that one can be picked by a random index.
        List<int> countryIDs = new List<int>(Instance.Data.selectableCountries.Keys);
        return Instance.Data.selectableCountries[countryIDs[UnityEngine.Random.Range(0, countryIDs.Count)]];
    }

    /// <summary>
    /// Only first and second leagues are candidates, plus the third unless it is deactivated (the
    /// lower ones are skip leagues without matches). An empty candidate list throws on indexing.
    /// </summary>
    private LeaguesV2.ILeague GetRandomLeague(Country selectedCountry)
    {
        int index;
        LeaguesV2.ILeague[] candidates = null;
        if (SettingsService.Instance.IsThirdLeagueDeactivated)
        {
            candidates = selectedCountry.leagues.ToList().FindAll(x => x.GetLeagueID() == RulesStore.LeagueID.FirstLeague || x.GetLeagueID() == RulesStore.LeagueID.SecondLeague).ToArray();
        }
        else
        {
            candidates = selectedCountry.leagues.ToList().FindAll(x => x.GetLeagueID() == RulesStore.LeagueID.FirstLeague || x.GetLeagueID() == RulesStore.LeagueID.SecondLeague || x.GetLeagueID() == RulesStore.LeagueID.ThirdLeague).ToArray();
        }

        // Range excludes the upper bound, so the index always falls inside candidates when the
        // list is not empty.
        index = UnityEngine.Random.Range(0, candidates.Length);
        return candidates[index];
    }

    #region Start and Load Game
    /// <summary>
    /// Steps run in order: copy the strength system, block raycasts, hide the optional canvas
    /// group, fade the main canvases, flag the scene switch, wait for the loading screen, save the
    /// new-game selection, then load the game scene.
    /// </summary>
    public IEnumerator StartGame(CanvasGroup guiCanvasGroup = null)
    {
        SettingsService.Instance.strengthSystemDummy = Data.strengthSystem;

        //deactiveate main canvas to block events
        GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;

        if(guiCanvasGroup) { guiCanvasGroup.alpha = 0f;}

        CanvasAnimation.FadeOutChildCanvasGroups(CanvasAnimation.MainCanvasGroup);

        //Needed for correct SoundManagement
        GameObject.Find("Settings").GetComponent<SettingsService>().IsSwitchingSceneByStartMenu = true;
        // Show loading screen and wait for it
        yield return GUIUtilities.ShowLoadingScreen();

        // save databse only in new game mode
        if (SettingsService.Instance.IsSaveGameLoading == false)
        {
            yield return InsertNewGameSelectionData();
        }

        Debug.Log("COMING FROM START MENU IS: " + GameObject.Find("Settings").GetComponent<SettingsService>().IsSwitchingSceneByStartMenu);

        // Switch to Gamescene (incl. Loadingscreen)
        yield return SwitchToGameScene();
    }

    /// <summary>
    /// Refreshes the save-game snippets in Data and, if a GUI is attached, updates the continue
    /// button from them.
    /// </summary>
    public IEnumerator CollectSaveGameSnippets()
    {
        yield return Data.SaveGameSnippetHolder.FindSaveGamesForMainMenu(Data);

        // ignore if start controller has GUI attached
        if (StartGuiProc.GUIRef != null)
        {
            StartGuiProc.GUIRef.UpdateContinueButton();
        }
    }

    public void LoadLatestSaveGame()
    {
        // Sorts newest first by comparing y to x: snippets with ticks 100 and 200 end up as [200,
        // 100]. Index 0 below throws if there are no snippets.
        Instance.Data.SaveGameSnippetHolder.SaveGameSnippets.Sort((x, y) => y.SaveGameDateRealLife.GetUtcTicks().CompareTo(x.SaveGameDateRealLife.GetUtcTicks()));
        SaveGameSnippet snippet = Instance.Data.SaveGameSnippetHolder.SaveGameSnippets[0];
        SaveGameUpdateHelper updateHelper = new SaveGameUpdateHelper(snippet);
        // Shows the incompatible popup only when the snippet is invalid and also cannot be
        // updated; otherwise it is loaded, updated first if needed.
        if (!snippet.IsSaveGameValid() && !updateHelper.CanUpdateSnippet(snippet))
        {
            SavegameDeleteHelper.ShowIncompatiblePopup(snippet, OnSaveGameDeleted);
            return;
        }
        Instance.LoadSaveGame(snippet, updateHelper);
    }

    /// <summary>
    /// Re-collects snippets after a deletion so that the list and the continue button match what
    /// remains.
    /// </summary>
    private void OnSaveGameDeleted()
    {
        StartCoroutine(CollectSaveGameSnippets());
    }

    public void LoadSaveGame(SaveGameSnippet snippet, SaveGameUpdateHelper updateHelper = null)
    {
        StartCoroutine(LoadGame(snippet, updateHelper));
    }

    /// <summary>
    /// Blocks input and shows the loading screen, updates the save if possible, then makes it the
    /// working database by selecting it, deleting the old working copy and copying the save into
    /// its place.
    /// </summary>
    private IEnumerator LoadGame(SaveGameSnippet snippet, SaveGameUpdateHelper saveGameUpdateHelper = null)
    {
        //deactivate main canvas to block events
        GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;

        CanvasAnimation.FadeOutChildCanvasGroups(CanvasAnimation.MainCanvasGroup);

        //Needed for correct SoundManagement
        GameObject.Find("Settings").GetComponent<SettingsService>().IsSwitchingSceneByStartMenu = true;

        //Show and wait for loading screen
        yield return GUIUtilities.ShowLoadingScreen();

        // update save game if necessary
        if (saveGameUpdateHelper != null && saveGameUpdateHelper.CanUpdateSnippet(snippet))
        {
            // The update runs before the copy, so the working database is built from the updated
            // save.
            yield return saveGameUpdateHelper.TryUpdateSaveGame(snippet);
        }

        SelectSaveDB(snippet.PathToSaveGame);
        DBBase.DeleteUseDB();
        DBBase.CopySaveDBAsUseDBToPersistentPath();

        SettingsService.Instance.IsSaveGameLoading = true;

        SettingsService.Instance.strengthSystemDummy = Data.strengthSystem;

        // save database only in new game mode
        if (SettingsService.Instance.IsSaveGameLoading == false)
        {
            yield return InsertNewGameSelectionData();
        }


        Debug.Log("COMING FROM START MENU IS: " + GameObject.Find("Settings").GetComponent<SettingsService>().IsSwitchingSceneByStartMenu);

        // Switch to Gamescene (incl. Loadingscreen)
        yield return SwitchToGameScene();
    }

    /// <summary>
    /// Locks the game, clears the game-menu switch flag, waits for localization, then hides the
    /// loading screen and turns off camera blur.
    /// </summary>
    IEnumerator ShowLoadingScreenAndCheckLocalization()
    {
        yield return GameLock.LockGame();

        if (SettingsService.Instance.IsSwitchingSceneByGameMenu)
        {
            SettingsService.Instance.IsSwitchingSceneByGameMenu = false;
        }
        // Polls once per frame until localization reports ready.
        while (!SettingsService.Localization.GetIsReady())
        {
            yield return null;
        }

        yield return GUIUtilities.HideLoadingScreen();
        GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().DisableBlur();
    }

    /// <summary>
    /// Sets random data for selected Club for "new game" button click. Overwrites previously selected data!
    /// </summary>
    public void SetRandomClubData()
    {
        // Each pick depends on the one before: the league comes from the chosen country and the
        // club from that league's group.
        Country selectedCountry = Instance.Data.SelectedCountry;
        if (RandomizeCountry)
        {
            selectedCountry = GetRandomCountry();
            Instance.Data.SelectedCountry = selectedCountry;
        }
        Instance.Data.selectedLeague = GetRandomLeague(selectedCountry);
        Instance.Data.selectedClub = GetRandomClub(Instance.Data.selectedLeague);
    }

    IEnumerator SwitchToGameScene()
    {
        // loadScene is set before LoadingScreen is awaited, so the loading screen also loads the
        // game scene.
        var loadingScreen = SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>();
        loadingScreen.loadScene = true;
        yield return loadingScreen.LoadingScreen(1, false);
    }

    void SelectSaveDB(string saveGamePath)
    {
        DBBase.SelectSaveGameDB(saveGamePath);
    }

    /// <summary>
    /// For every mode except RealManagerCareer it links user, coach and club in both directions;
    /// the game mode is set on the user in all modes.
    /// </summary>
    private void SetDataForUser(NewGameData Data)
    {
        // only required for manager career, interim, ...
        if(Data.selectedGameMode != User.GameMode.RealManagerCareer)
        {
            Data.selectedUser.CoachID = Data.userCoach.ID;
            Data.selectedUser.currentClub = Data.selectedClub;

            Data.userCoach.ClubID = Data.selectedClub.ID;
            Data.selectedClub.CoachID = Data.userCoach.ID;
        }
        
        Data.selectedUser.CurrentGameMode = Data.selectedGameMode;
        
    }



    private IEnumerator InsertNewGameSelectionData()
    {
        yield return SaveToDataBase();

        // "Real Loadingscreen"
        yield return new WaitForSeconds(1);
    }

    IEnumerator SaveToDataBase()
    {
        DBQueriesNewGameData queries = new DBQueriesNewGameData();
        // The jersey holder is taken from the selected user, and its home and away jerseys are
        // saved with the user and coach.
        JerseyHolder jerseyHolder = Data.selectedUser.JerseyHolder;

        SetDataForUser(Data);

        // needs to be done AFTER setting data for user because selected difficulty is needed for correct starting capital
        Data.userCoach.AccountBalance = Data.selectedUser.difficulty.GetPrivateManagerStartCapital();

        yield return queries.SaveToDB(Data.selectedUser, Data.userCoach, jerseyHolder.HomeJersey, jerseyHolder.AwayJersey);
    }
    #endregion
}
