/*
 * Boots and holds one game session as a scene singleton. Awake registers the instance. The Start
 * coroutine then shows the loading screen, fills a fresh CoreData from the database, loads crests,
 * logos and pictures, and runs InitializeData, which sets up or restores the user, creates the
 * managers and builds the finance tables. Next the user's club is settled, by a negotiation screen
 * the coroutine waits on, a favourite-club contract or a generated offer.
 * SeasonPreparationsAfterClubIsSelected then feeds club data to the submanagers, runs the initial
 * turn and fades in the game frame. LoadingCompleted tells SetNewTeamData whether it runs during
 * loading or on a later club change, and Update polls development keys every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using StateMachines.GameMenuStates.HomeStates;
using StadiumSpace;
using static StadiumSpace.Stadium;
using Career;
using static Injury;
using UnityEngine.Video;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using StateMachines;
using MELVIREN.Negotiations;

/// <summary>
/// With opt-in serialization, Newtonsoft.Json writes only members marked with JsonProperty, so
/// fields and properties without that attribute never reach JSON output.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class GameManager : MonoBehaviour
{
    #region Instance & HasInstance

    /// <summary>
    /// Standard Singleton structure. Get the sole instance of this GameManager or to check if there is an instance currently.
    /// </summary>
    private static GameManager instance;
    
    /// <summary>
    /// Standard Singleton structure to be able to get the sole instance of this GameManager.
    /// Use this as HasInstance => Instance. ONLY HERE DO NOT USE THIS AS A REPLACEMENT FOR INSTANCE IN
    /// OTHER PLACES
    /// </summary>
    public static GameManager Instance
    {
        // Holds whatever Awake last stored, so it is null until some GameManager's Awake has run.
        get{ return instance;}
    }

    public static bool HasInstance
    {
        // Uses Unity's implicit Object-to-bool conversion, so this is false both when no instance
        // was stored and when the stored GameManager has been destroyed.
        get { return instance; }
    }
    #endregion

    /// <summary>
    /// InitializeUser indexes this list by difficulty ID: a new default user gets entry 2, and a
    /// loaded user gets the entry at its saved difficultyID. Both lists must therefore line up with
    /// those IDs.
    /// </summary>
    public Difficulties AvailableDifficulties;
    public int selectedUserIndex;
    /// <summary>
    /// Set only by InitializeUser. For a loaded save it ends up as the last user the Users loop
    /// visits. Most getters below dereference it without a null check, so they need InitializeUser
    /// to have run first.
    /// </summary>
    private User CurrentUser;
    //<group name="managers">
    public SeasonManager SeasonMgr;
    /// <summary>
    /// These manager references are overwritten at runtime by InitializeReferences, so values
    /// assigned in the inspector are replaced. InjuryMgr is the exception: it is kept if already
    /// set.
    /// </summary>
    public LoadedGameSeasonManager LoadedGameSeasonMgr;
    public MatchManager MatchMgr;
    public SponsorManager SponsorMgr;
    public StadiumManager StadiumMgr;
    public MerchandiseManager MerchandiseMgr;
    public CalendarManager Calendar;
    public FinanceManager Finances;
    public GUIManager GUIMgr;
    public ReputationManager ReputationMgr;
    public TrainingCampManager TrainingCampMgr;
    public TurnEventManager TurnEventMgr;
    public TicketManager TicketMgr;
    public CompetitionManager CompetitionMgr;
    public StaffManager StaffMgr;
    public ScoutingManager ScoutingMgr;
    public InjuryManager InjuryMgr;
    public LicenseManager LicenseMgr;
    public InboxManager InboxMgr;
    public TrainingManager2 TrainingMgr2;
    public TrainingSerialization TrainingSerialization;
    public PalinoTipsManager PalinoTipsManager;
    public ProgressionSystem ProgressionSys;
    public QuestManager QuestMgr;
    public TransferSystem TransferSys;
    public NegotiationManager NegotiationMgr;
    public TalentTreeManager ManagerTalentMgr;
    public NextMatchDataHelper NextMatchHelper;
    public CLEL CLEL;


    //<group name="database">
    private DBMain database;
    //<group name="static">
    public static Uefa uefa;
    //<group name="data">
    private CoreData data;

    public CoreData BaseData;

    /// <summary>
    /// Always reads the singleton's field rather than this object's, so calling it through any
    /// GameManager reference returns the shared session data.
    /// </summary>
    public CoreData Data
    {
        get
        {
            return Instance.data;
        }
    }

    #region Enum counters (for iteration)
    /// <summary>
    /// Filled in InitializeData from the number of values in StaffConfigs.StaffType and
    /// FinanceManager.BookingType, for code that loops over those enums by count. Both stay 0 until
    /// then.
    /// </summary>
    public int StaffEnumCount { get; private set; }
    public int BookingEnumCount { get; private set; }
    #endregion

    #region Easier access to properties
    /// <summary>
    /// Read-only pass-through to the season counter stored in CoreData.Counts. Because it is stored
    /// data, it is saved and restored with the rest of the game data.
    /// </summary>
    public int SeasonCount
    {
        get
        {
            return Instance.data.Counts.Seasons;
        }
    }
    /// <summary>
    /// Read and write pass-through to CoreData.Counts, so changes land directly in the shared data
    /// object.
    /// </summary>
    public int SeasonalTurnCount
    {
        get
        {
            return Instance.data.Counts.SeasonalTurns;
        }
        set
        {
            Instance.data.Counts.SeasonalTurns = value;
        }
    }
    public int ActivePlayerID
    {
        get
        {
            return Instance.data.Counts.ActivePlayerID;
        }
        set
        {
            Instance.data.Counts.ActivePlayerID = value;
        }
    }
    #endregion
    /// <summary>
    /// Creates the DBMain lazily on first access, so this getter does not return null. After
    /// ResetDBMain clears the field, the next access builds a new DBMain.
    /// </summary>
    public DBMain Database
    {
        get
        {
            if (database == null)
            {
                //This will be invoked in case of a startMenu Load SaveGame or in the Final Build!
                database = new DBMain();
            }
            return database;
        }
    }

    /// <summary>
    /// Becomes true at the end of InitializeReferences, once every manager reference has been
    /// assigned.
    /// </summary>
    public bool isReady;
    /// <summary>
    /// Set at the very end of Start. Until then SetNewTeamData passes -1 as the trust-history month
    /// and skips the finance season start and the frame refresh.
    /// </summary>
    public bool LoadingCompleted;

    public void SchedulingTester()
    {
    }

    /// <summary>
    /// Start polls this flag once per frame while the career-mode club negotiation screens are
    /// open, and only continues loading when it becomes true.
    /// </summary>
    public bool IsInitialUserClubSelectionDone = false;

    public bool IsUserClubSelected = false;

    public bool IsAutomatedButtonClickRequired;


    /// <summary>
    /// Default User will be initialized, because we cant access the User Screen yet
    /// </summary>
    public void InitializeUser()
    {
        string debugLogMsg = "";
        // No stored users means a fresh session without a user from the start menu, so a default
        // user is built. Otherwise the stored users are rehydrated from their saved IDs.
        if (Data.Users.Count == 0)
        {
            debugLogMsg += "GameManager: Settings Default User, because no User was set through Startmenu." + Environment.NewLine;

            //We get the first playable country, user country should be Germany in future
            var firstCountry = Data.Countries.Where(x => x.Value.Name == "Deutschland").FirstOrDefault();

            //When Germany is not there we take whatever is playable in the GameVersion
            if (firstCountry.Value == null)
            {
                // Fallback when no country matches the fixed name: take the first country flagged
                // as playable, in the dictionary's enumeration order.
                firstCountry = Data.Countries.Where(x => x.Value.isPlayable).FirstOrDefault();
            }

            //We get the relevant country, should be Germany in future
            Club userClub = null;
            // FirstOrDefault on an empty query yields a default KeyValuePair whose Value is null,
            // so userClub stays null when the country has no first-league club.
            if (firstCountry.Value != null)
            {
                //From that country we get the "FirstLeague"
                userClub = Data.Clubs.Where(x => x.Value.NationID == firstCountry.Value.ID).Where(x => x.Value.CurrentLeague.Type == RulesStore.LeagueID.FirstLeague).FirstOrDefault().Value;
            }

            // These stages match the ones SetUpDefaultStadiumBasedOnLeague later gives any
            // first-league club whose stadium was not loaded, so the later pass does not change
            // them.
            userClub.Stadium.Buildings[BuildingID.Hospital].CurrentStage = 3;
            userClub.Stadium.Buildings[BuildingID.TrainingFacility].CurrentStage = 3;
            userClub.Stadium.Buildings[BuildingID.YouthAcademy].CurrentStage = 1;
            userClub.Stadium.Buildings[BuildingID.Fanshop].CurrentStage = 2;
            userClub.Stadium.Buildings[BuildingID.Management].CurrentStage = 2;

            // The club's existing coach object is renamed and flagged as the player. The same
            // object then becomes the user's coach and CoreData.UserCoach.
            userClub.Coach.FirstName = "Andreas";
            userClub.Coach.LastName = "Peters";
            userClub.Coach.IsPlayer = true;
            
            Coach userCoach = userClub.Coach;

            // A default contract is created and stored as the user coach contract.
            // SeasonPreparationsAfterClubIsSelected replaces it for non-career modes.
            CoachContract firstContract = new CoachContract(true);

            Data.UserCoachContract = firstContract;

            debugLogMsg += "User Controlled Club is:" + userClub.Name + " Position is: " + userClub.CurrentLeague.GetPositionOfClub(userClub) + Environment.NewLine;
            debugLogMsg += "CoachName is " + userClub.Coach.FirstName + " " + userClub.Coach.LastName + ". Is Coach of Club : " + Data.Clubs[userClub.Coach.ClubID].Name + Environment.NewLine;

            // The user gets ID 1 and difficulty entry 2. difficultyID is also set to 2 because a
            // loaded game resolves the difficulty object again from that ID.
            CurrentUser = new User(1, userClub, AvailableDifficulties.list[2], CoreSystem.StrengthSystems.thirteen);
            CurrentUser.UserCoach = userCoach;
            Data.UserCoach = userCoach;
            CurrentUser.difficultyID = 2;

            debugLogMsg += "USER DIFFICULTY SET TO: " + CurrentUser.difficulty + Environment.NewLine;

            // Users is keyed by userID. This Add follows the Count == 0 check above, so the key
            // cannot already be present.
            Data.Users.Add(CurrentUser.userID, CurrentUser);

            // UserJerseys is keyed by the User object itself, with a fixed array of two jersey
            // slots per user.
            if (!Data.UserJerseys.ContainsKey(Data.Users[CurrentUser.userID]))
            {
                debugLogMsg += "No UserJersey CoreData Object for user found, creating entry." + Environment.NewLine;
                Data.UserJerseys.Add(Data.Users[CurrentUser.userID], new JerseyUser[2]);
            }
            JerseyUser jersey1 = new JerseyUser();
            JerseyUser jersey2 = new JerseyUser();

            // Both slots are overwritten with fresh JerseyUser objects, whether the array was just
            // created or already existed.
            Data.UserJerseys[CurrentUser][0] = jersey1;
            Data.UserJerseys[CurrentUser][1] = jersey2;

            debugLogMsg += "userjersey set." + Environment.NewLine;


            // Builds the per-user quest table. Update's stadium dev keys and
            // SeasonPreparationsAfterClubIsSelected look quests up in it.
            InitializeMockupQuests(Data, CurrentUser.userID);

            if (SettingsService.Instance.EnableKickerStaminaAndFreshnessOverride)
            {
                OverrideKickerValues(userClub);
            }
        }
        else
        {
            // Each saved user gets its difficulty object, coach and favourites rebuilt from stored
            // IDs, since these references are resolved here rather than kept in the data.
            foreach (var u in Data.Users)
            {
                CurrentUser = u.Value;
                CurrentUser.difficulty = AvailableDifficulties.list[CurrentUser.difficultyID];
                CurrentUser.UserCoach = Data.UserCoach;
                Debug.Log("CoachID: "+CurrentUser.CoachID+" FavCountryID: "+CurrentUser.UserCoach.favouriteCountryID+" Name: "+CurrentUser.UserCoach.LastName);
                // The dictionary indexers throw KeyNotFoundException if a saved favourite club or
                // country ID no longer exists in the data.
                CurrentUser.UserCoach.FavouriteClub = Data.Clubs[CurrentUser.UserCoach.favouriteClubID];
                CurrentUser.UserCoach.FavouriteCountry = Data.Countries[CurrentUser.UserCoach.favouriteCountryID];
            }
        }

        // Runs for every club in both branches, including the user's. The method itself skips
        // stadiums flagged as loaded, so saved stadiums keep their stages.
        foreach (var club in data.Clubs.Values)
        {
            SetUpDefaultStadiumBasedOnLeague(club);
        }

        debugLogMsg += "###USER INIT Done###";
    }

    /// <summary>
    /// Sets Freshness and Stamina of each kicker in the given club to 100.
    /// </summary>
    private void OverrideKickerValues(Club userClub)
    {
        foreach (var ckick in userClub.Kickers)
        {
            ckick.Freshness = 100;
            ckick.Stamina = 100;
        }
    }

    /// <summary>
    /// Tells the sound manager the game has left the start menu. SceneLoading calls this as its
    /// last step.
    /// </summary>
    private void SetSoundOptions()
    {
        SettingsService.SoundMgr.inStartMenu = false;
    }

    /// <summary>
    /// Gets the User object of the User currently controlling a club.
    /// </summary>
    /// <returns>User object of the User controlling a club right now</returns>
    public User GetCurrentUser()
    {
        return CurrentUser;
    }

    /// <summary>
    /// Gets the Club object of the Club currently controlled by the User.
    /// </summary>
    /// <returns>Club object of the Club controlled by the User</returns>
    public Club GetClubOfCurrentUser()
    {
        // Returns the club stored on the current user. SetNewTeamData replaces it when the user
        // changes club.
        return CurrentUser.currentClub;
    }

    /// <summary>
    /// Gets the Coach-Object of the User currently controlling a club. This is kind of doubling the GetCurrentUser functionality.
    /// Oh well
    /// </summary>
    /// <returns></returns>
    public Coach GetCoachOfCurrentUser()
    {
        return CurrentUser.UserCoach;
    }

    /// <summary>
    /// Delegates to the singleton's database, which the Database getter creates if needed.
    /// </summary>
    public void StartDBCollectQueries()
    {
        Instance.Database.StartDBCollectQueries();
    }

    /// <summary>
    /// Clears the cached DBMain so that the next Database access constructs a new one.
    /// </summary>
    public void ResetDBMain()
    {
        Instance.database = null;
    }


    /// <summary>
    /// Stop Collecting Queries and start executing them on the Database.
    /// </summary>
    public void StopDBCollectAndExecuteQueries()
    {
        // ExecuteQueries runs as a coroutine on the singleton, so the collected queries can
        // execute across frames.
        if (Instance.Database != null)
        {
            Instance.StartCoroutine(Instance.Database.ExecuteQueries());
        }
        else
        {
            Debug.LogError("Error: Can't exececute db queries! Database object not found!");
        }
    }

    /// <summary>
    /// Returns the "SeasonLeague" Quest out of a List of Quests
    /// </summary>
    /// <param name="quests"> List of Quests. Should be Society Quests, because only those chould have a "SeasonLeague" Quest</param>
    /// <returns></returns>
    public SeasonLeagueQuest GetSeasonLeagueQuest(List <Quest> quests)
    {
        // The foreach casts each list element to SeasonLeagueQuest and returns the first whose ID
        // is SeasonObjective. If none matches, it logs an error and returns null.
        foreach (SeasonLeagueQuest quest in quests)
        {
            if(quest.ID == Career.Quest.SeasonLeagueQuestIDs.SeasonObjective)
            {
                return quest;
            }
        }

        Debug.LogError("Couldnt find Quest in given List");
        return null;
    }

    /// <summary>
    /// Calls KickerGeneratorHelper.SetKickerAttributeValues on every kicker in the dictionary, in
    /// place.
    /// </summary>
    private void InitializeKickerSecondaryStats(Dictionary<int, Kicker> Kickers)
    {
        foreach (KeyValuePair<int, Kicker> k in Kickers)
        {
            KickerGeneratorHelper.SetKickerAttributeValues(k.Value);
        }
    }

    /// <summary>
    /// Lets CanvasAnimation register its canvases again. Start calls it right after hiding the main
    /// and game-frame canvases.
    /// </summary>
    private void UpdateAnimationCanvasReferences()
    {
        CanvasAnimation.RegisterCanvases();
    }

    private void ChallengeGoalMet()
    {
    }

    #region InitializeReferences


    /// <summary>
    /// Is used in the GameManager for the required reference objects of Manager Type which are usually written in the
    /// PrefabMonolith which is Not in the Game when the game is built, so we have to Instantiate them in this scene (and Add
    /// them at wherever they are supposed to be. :-)
    /// </summary>
    /// <typeparam name="T">Should be a Manager which inherits from Monobehavior to be a component and not instantiate make it work!</typeparam>
    /// <param name="GameObjectName"></param>
    /// <returns></returns>
    private T CreateReferenceObjectAndAddComponent<T>(string GameObjectName) where T : Component
    {
        // Each manager gets its own GameObject under this GameManager's transform. GetComponent
        // returns the component just added, because the new object has no other component of type
        // T.
        var Obj = new GameObject(GameObjectName);
        Obj.transform.parent = this.transform;
        Obj.AddComponent<T>();
        return Obj.GetComponent<T>();
    }

    /// <summary>
    /// With a non-empty ChildObject, a new GameObject of that name is created as a child of GameO
    /// and the component is added to it.
    /// </summary>
    private T AddToExistingGameObjectAndAddComponent<T>(GameObject GameO, string ChildObject = "") where T : Component
    {
        GameObject Obj = ChildObject == "" ? GameO : new GameObject(ChildObject);
        Obj.transform.parent = GameO.transform;
        Obj.AddComponent<T>();
        return Obj.GetComponent<T>();
    }

    /// <summary>
    /// Initializes the manager references and sets up the respective objects, then assigns the references.
    /// Please notice that not only our reference-management-classes were treated as monobaviours, but also some legacy management/system classes.
    /// </summary>
    private void InitializeReferences()
    {
        // Order matters here. Calendar and Finances must exist before SponsorManager's constructor
        // receives them, MatchMgr and Calendar before InitFriendlyManager, and StaffMgr before
        // SetupDataOnSubmanagers later hands it to ScoutingMgr.
        SeasonMgr = CreateReferenceObjectAndAddComponent<SeasonManager>("SeasonManager");
        LoadedGameSeasonMgr = CreateReferenceObjectAndAddComponent<LoadedGameSeasonManager>("LoadedGameSeasonManager");
        Calendar = CreateReferenceObjectAndAddComponent<CalendarManager>("Calendar");
        Finances = CreateReferenceObjectAndAddComponent<FinanceManager>("Finances");
        // These managers are plain objects built with new, not components, so they get no
        // GameObject in the hierarchy.
        ReputationMgr = new ReputationManager();
        StadiumMgr = new StadiumManager();
        SponsorMgr = new SponsorManager(Calendar, Finances);
        NextMatchHelper = new NextMatchDataHelper();
        StaffMgr = CreateReferenceObjectAndAddComponent<StaffManager>("StaffManager");
        ScoutingMgr = new ScoutingManager();
        // An InjuryManager that is already assigned, for example in the scene, is kept; otherwise
        // one is instantiated.
        if(InjuryMgr == null)
        {
            InjuryMgr = InjuryManager.Instantiate();
        }
        MatchMgr = CreateReferenceObjectAndAddComponent<MatchManager>("MatchManager");

        CLEL = CreateReferenceObjectAndAddComponent<CLEL>("CLEL");

        TrainingCampMgr = CreateReferenceObjectAndAddComponent<TrainingCampManager>("TrainingCampManager");

        TrainingSerialization = CreateReferenceObjectAndAddComponent<TrainingSerialization>("TrainingSerialization");
        TrainingMgr2 = CreateReferenceObjectAndAddComponent<TrainingManager2>("TrainingManager2");

        TurnEventMgr = CreateReferenceObjectAndAddComponent<TurnEventManager>("TurnEventManager");

        TicketMgr = CreateReferenceObjectAndAddComponent<TicketManager>("TicketMgr");

        MerchandiseMgr = CreateReferenceObjectAndAddComponent<MerchandiseManager>("MerchandiseManager");

        CompetitionMgr = CreateReferenceObjectAndAddComponent<CompetitionManager>("CompetitionManager");
        // The friendly-match setup gets the MatchManager, the shared data and the calendar created
        // just above.
        CompetitionMgr.InitFriendlyManager(MatchMgr, Data, Calendar);

        PalinoTipsManager = CreateReferenceObjectAndAddComponent<PalinoTipsManager>("PalinoTipsManager");

        QuestMgr = CreateReferenceObjectAndAddComponent<QuestManager>("QuestManager");
        // QuestManager receives the same CoreData instance the rest of the session uses.
        QuestMgr.SetDataRef(Data);

        LicenseMgr = new LicenseManager();
        
        InboxMgr = new InboxManager(Data, Calendar);
        // TransferSystem takes CurrentUser at construction, so InitializeUser must have run first.
        // InitializeData guarantees this by calling InitializeUser before this method.
        TransferSys = new TransferSystem(Data, CurrentUser);
        NegotiationMgr = CreateReferenceObjectAndAddComponent<NegotiationManager>("NewNegotiationManager");
        ManagerTalentMgr = new TalentTreeManager();
        ProgressionSys = new ProgressionSystem();
        // The asynchronous private-life data load starts only while its images are not yet loaded
        // from the database, so repeated scene loads do not start it again.
        if (!PrivateLifeManager.AllImagesLoadedFromDB)
        {
            PrivateLifeManager.LoadDataAsync();
        }

        // The GUIManager is looked up in the scene rather than created, so it must already be
        // present when this runs.
        GUIMgr = GameObject.FindObjectOfType<GUIManager>();

        isReady = true;

        //Back to Normal startup from here.
        SettingsService.Instance.IsSwitchingSceneByStartMenu = false; 
    }
    #endregion

    #region MonoBehaviorMethods
    void Awake()
    {
        // When arriving from the start menu, the game-frame canvas group is fetched by the object
        // name "GameFrameCanvas" if CanvasAnimation does not have it yet.
        if (SettingsService.Instance.IsSwitchingSceneByStartMenu && CanvasAnimation.CanvasCheckerGameFrame.TheCanvasGroup == null)
        {
            CanvasAnimation.CanvasCheckerGameFrame.TheCanvasGroup = GameObject.Find("GameFrameCanvas").GetComponent<CanvasGroup>();
        }

        // Check if instance already exists
        if (instance == null || instance != this)
        {
            //If it doesn't, then this, the rough beginning.
            instance = this;
        }
        else
        {
            //Otherwise something is wrong and an exception gets thrown.
            throw new Exception("GameManager: multiple Game managers in scene");
        }
    }
    #endregion

    void Update()
    {
        // Development shortcuts, checked every frame: manager level is raised or lowered in steps
        // of 10.
        if (DevKeyBoardChecks.RaiseManagerLevel())
        {
            ManagerTalentMgr.ChangeManagerLevel(10);
        }
        if (DevKeyBoardChecks.LowerManagerLevel())
        {
            ManagerTalentMgr.ChangeManagerLevel(-10);
        }

        if (DevKeyBoardChecks.ResetManagerTalents())
        {
            ManagerTalentMgr.ResetAllTalents();
        }


        if (DevKeyBoardChecks.ShowLocaKeys())
        {
            SettingsService.Instance.showLocaKeys = true;
        }

        // Schedules the upgrade needed by each open stadium-interior quest, unless an upgrade for
        // that interior is already scheduled.
        if (DevKeyBoardChecks.StartUpgradeCurrentStadiumInteriorQuest())
        {
            User user = Instance.GetCurrentUser();
            var quests = Data.Quests[user.userID][Career.Quest.QuestContentTypes.StadiumAndInfrastructure];

            foreach (Quest quest in quests)
            {
                if (!quest.IsQuestCompleted())
                {
                    StadiumAndInfrastructureQuest StadiumQuest = (StadiumAndInfrastructureQuest)quest;

                    if (StadiumQuest.ID == Career.Quest.StadiumAndInfrastructureQuestIDs.Stadium)
                    {
                        // The quest Target is converted to an int and cast to an InteriorID. For
                        // example, a target of "3" selects the interior whose enum value is 3.
                        Stadium.InteriorID InteriorID = (InteriorID) Convert.ToInt32(StadiumQuest.Target);

                        List<StadiumUpgrade> scheduledUpgradeList = Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(InteriorID);
                        Interior intToUpdate;

                        // If the club has no such interior yet, a stage-0 Interior stands in, so
                        // the construction duration is read from the stage-0 config.
                        if (user.currentClub.Stadium.Interior.ContainsKey(InteriorID))
                        {
                            intToUpdate = user.currentClub.Stadium.Interior[InteriorID];
                        }
                        else
                        {
                            intToUpdate = new Interior(0, InteriorID);
                        }

                        // An upgrade is scheduled only when the list is null or empty, so pressing
                        // the key repeatedly does not stack upgrades.
                        if (scheduledUpgradeList == null || scheduledUpgradeList.Count <= 0)
                        {
                            // The target stage comes from the quest's WinCondition. The duration
                            // is the ConstructionDurationInDays of the interior's current stage
                            // config. The stadium scene, if present, redraws the buildings.
                            Instance.StadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(InteriorID, new StadiumUpgrade((int)StadiumQuest.WinCondition, intToUpdate.GetInteriorConfig().GetStage<BuildingConfig>(intToUpdate.CurrentStage).ConstructionDurationInDays));
                            Instance.StadiumMgr.stadiumSceneManager?.ShowSetBuildings(user.currentClub.Stadium);

                            // The list is read again to find the upgrade just scheduled, by
                            // matching its stage to WinCondition. The last match wins.
                            scheduledUpgradeList = Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(InteriorID);
                            StadiumUpgrade newUpgrade = null;

                            foreach (var upgrade in scheduledUpgradeList)
                            {
                                if (upgrade.UpgradeStage == (int)StadiumQuest.WinCondition)
                                {
                                    newUpgrade = upgrade;
                                }
                            }

                            // The return exits Update for this frame, so every key check after
                            // this point is skipped until the next frame.
                            if (newUpgrade == null)
                            {
                                Debug.LogError("Error: Tried to get upgrade for checking stadium quest status, but upgrade is empty!");
                                return;
                            }

                            Debug.Log("GameManager: SCHEDULED UPGRADING QUEST INTERIOR FOR: " + InteriorID.GetLocalizationKey() + " THIS WILL TAKE: " + newUpgrade.UpgradeDuration + " DAYS TO FINISH!");
                        }
                    }
                }
            }
        }

        // Same flow as the interior key above, for open club-grounds quests: the target is read as
        // a BuildingID, and a stage-0 Building stands in when the club lacks it.
        if (DevKeyBoardChecks.StartUpgradeCurrentStadiumBuildingQuest())
        {
            User user = Instance.GetCurrentUser();
            var quests = Data.Quests[user.userID][Career.Quest.QuestContentTypes.StadiumAndInfrastructure];

            foreach (Quest quest in quests)
            {
                if (!quest.IsQuestCompleted())
                {
                    StadiumAndInfrastructureQuest StadiumQuest = (StadiumAndInfrastructureQuest)quest;

                    if (StadiumQuest.ID == Career.Quest.StadiumAndInfrastructureQuestIDs.ClubGrounds)
                    {
                        Stadium.BuildingID BuildingID = (BuildingID)Convert.ToInt32(StadiumQuest.Target);

                        List<StadiumUpgrade> scheduledUpgradeList = Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(BuildingID);
                        Building buildingToUpdate;

                        if (user.currentClub.Stadium.Buildings.ContainsKey(BuildingID))
                        {
                            buildingToUpdate = user.currentClub.Stadium.Buildings[BuildingID];
                        }
                        else
                        {
                            buildingToUpdate = new Building(0, BuildingID);
                        }

                        if (scheduledUpgradeList == null || scheduledUpgradeList.Count <= 0)
                        {

                            // The duration comes from the building's config for its current stage,
                            // and the upgrade aims at the quest's WinCondition stage.
                            Instance.StadiumMgr.stadiumUpgrader.ScheduleNewUpgrade(BuildingID, new StadiumUpgrade((int)StadiumQuest.WinCondition, buildingToUpdate.ConfigContainer.GetBuildingConfig<BuildingConfig>(buildingToUpdate.CurrentStage).ConstructionDurationInDays));
                            Instance.StadiumMgr.stadiumSceneManager?.ShowSetBuildings(user.currentClub.Stadium);

                            scheduledUpgradeList = Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(BuildingID);
                            StadiumUpgrade newUpgrade = null;

                            foreach (var upgrade in scheduledUpgradeList)
                            {
                                if (upgrade.UpgradeStage == (int)StadiumQuest.WinCondition)
                                {
                                    newUpgrade = upgrade;
                                }
                            }

                            if (newUpgrade == null)
                            {
                                Debug.LogError("GameManager: Error: Tried to get upgrade for checking stadium quest status, but upgrade is empty!");
                                return;
                            }
                            Debug.Log("GameManager: SCHEDULED UPGRADING QUEST BUILDING FOR: "+ BuildingID.GetLocalizationKey()+" THIS WILL TAKE: "+ newUpgrade.UpgradeDuration+ " DAYS TO FINISH!");
                        }
                    }
                }
            }
        }

        // Logs the key and MaxStage of every building and interior of the user's stadium.
        if (DevKeyBoardChecks.GameMgrLogClubStadium())
        {
            Stadium stadium = CurrentUser.currentClub.Stadium;

            foreach (var building in stadium.Buildings)
            {
                Debug.Log("GameManager: building: " + building.Key + " | " + building.Value.MaxStage);
            }

            foreach (var interior in stadium.Interior)
            {
                Debug.Log("GameManager: Interior: " + interior.Key + " | " + interior.Value.MaxStage);
            }
        }

        // This key only logs a warning here. No sponsor action is triggered from this method.
        if (DevKeyBoardChecks.PlanBigSponsorNegotiation())
        {
            Debug.LogWarning("GameManager: SponsorManager Manual Season End");
        }

        // Called every frame and its result ignored, so any effect comes from inside the check
        // itself.
        DevKeyBoardChecks.PlanSmallSponsorNegotiation();

        if (DevKeyBoardChecks.StadiumMgrPassDay())
        {
            StadiumMgr.stadiumUpgrader.OnTurnStart();
        }

        // Simulates a month as 30 upgrade turns. Stadium decay is applied once after them, not
        // once per day.
        if (DevKeyBoardChecks.StadiumMgrPassMonth())
        {
            for (int i = 0; i < 30; i++)
            {
                StadiumMgr.stadiumUpgrader.OnTurnStart();
            }

            GetClubOfCurrentUser().Stadium.Decay();
        }
        // Logs the user stadium's total worth, formatted with 0 decimal places.
        if (DevKeyBoardChecks.StadiumGetWorth())
        {
            Debug.Log("GameManager: Stadium Worth: " + GUIUtilities.ConvertDecimalToString(StadiumMgr.UserStadium.GetTotalWorth(), 0));
        }

        // Logs current against maximum stadium upgrade points.
        if (DevKeyBoardChecks.StadiumGetPoints())
        {
            Debug.Log("GameManager: Stadium Upgrade Points: " + StadiumMgr.UserStadium.GetCurrentStadiumUpgradePoints() + " / " + StadiumMgr.UserStadium.GetMaxStadiumUpgradePoints());
        }



        // Jumps the calendar to the season end index, simulates the transfer market from the
        // season start date, then runs the turn processor's Phase3 as a coroutine.
        if (DevKeyBoardChecks.GameMgrEndGameKeys())
        {
            int seasonEndDate = 0;
            seasonEndDate = Calendar.GetEndIndex();
            Calendar.SetNextDay(seasonEndDate);
            TransferSys.SimulateTransferMarketSeason(Calendar.GetStartDate());

           this.StartCoroutine<int>(SMUtils.Select<TurnProcessor>().Owner.TheTurn.Phase3());
        }

        // Escape only closes the active popup if that popup carries an IPopupCloseByEscape
        // component; other popups stay open.
        if (KeyBoardChecks.CloseMenu() && GUIManager.Instance.PopUpMgr.ActivePopUp!= null && GUIManager.Instance.PopUpMgr.ActivePopUp.TryGetComponent<IPopupCloseByEscape>(out IPopupCloseByEscape popup))
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        }


        // Gives every kicker of the user's club random contract bonuses. Unity's integer
        // Random.Range excludes the maximum, so each bonus falls between 1000 and 9999.
        if (DevKeyBoardChecks.GameMgrForceRandomContractBoni())
        {
            foreach (Kicker kick in CurrentUser.currentClub.Kickers)
            {
                kick.GetCurrentContract().GoalBonus           = UnityEngine.Random.Range(1000, 10000);
                kick.GetCurrentContract().InternationalBonus  = UnityEngine.Random.Range(1000, 10000);
                kick.GetCurrentContract().MasteryBonus        = UnityEngine.Random.Range(1000, 10000);
                kick.GetCurrentContract().NonRelegationBonus  = UnityEngine.Random.Range(1000, 10000);
                kick.GetCurrentContract().ParticipationBonus  = UnityEngine.Random.Range(1000, 10000);
                kick.GetCurrentContract().PointBonus          = UnityEngine.Random.Range(1000, 10000);
            }
        }
    }

    /// <summary>
    /// With reset true, nothing is imported and only the elapsed time is logged.
    /// </summary>
    private IEnumerator DBHandling(CoreData data, bool reset = false)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        if (!reset)
        {
            // A separate DBMain is built for the import, with the start-menu scene-switch flag
            // passed in. The Database property's cached instance is left untouched.
            DBMain dbToLoadFrom = new DBMain(true, SettingsService.Instance.IsSwitchingSceneByStartMenu);//This will be triggered when loading SaveGame from Startmenu or when the game is not debug!?
            var cor = this.StartCoroutine<int>(dbToLoadFrom.ImportCoreDataFromDB(data, DBType.dbUse));
            yield return cor.coroutine;

            // After the wrapped import coroutine finishes, CoreUtils checks it for an exception,
            // as every wrapped step in Start does.
            CoreUtils.CoroutineExceptionHandling("", cor, this);
        }

        Debug.Log(sWatch.EndStopwatch("GameManager: DBHandling completed "));
    }

    /// <summary>
    /// Start runs as a coroutine, and its steps run strictly in sequence: each wrapped load is
    /// awaited and checked for exceptions before the next one begins.
    /// </summary>
    private IEnumerator Start()
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();
        // Waits until the end of the first frame, so the scene's other Awake and Start calls have
        // run before loading touches the GUI.
        yield return new WaitForEndOfFrame();

        SceneLoading();

        LoadingScreenControl loadingScreenControl = SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>();
        loadingScreenControl.LoadingText.text = SettingsService.GetLocalizedText("LoadingTextLoadData", LocalizationManager.Category.Phrases);

        // A fresh CoreData replaces any previous one before the database import fills it. Data
        // returns this same object because Awake made this the singleton.
        data = new CoreData();

        var DBCoroutine = this.StartCoroutine<int>(DBHandling(Data));
        yield return DBCoroutine.coroutine;
        CoreUtils.CoroutineExceptionHandling("", DBCoroutine, this);

        // Crests, league logos, kicker pictures, staff pictures and sponsor logos are loaded one
        // after another, after the database import they read from.
        var initCrests = this.StartCoroutine<int>(SettingsService.Instance.CrestUtils.InitializeCrests(data));
        yield return initCrests.coroutine;
        CoreUtils.CoroutineExceptionHandling("", initCrests, this);

        var initLeagueLogos = this.StartCoroutine<int>(GameDesignData.LeagueLogos.LoadLeagueLogos());
        yield return initLeagueLogos.coroutine;
        CoreUtils.CoroutineExceptionHandling("", initLeagueLogos, this);

        var initKickerPics = this.StartCoroutine<int>(SettingsService.Instance.KickerPicUtils.InitializeKickerPictures(data));
        yield return initKickerPics.coroutine;
        CoreUtils.CoroutineExceptionHandling("", initKickerPics, this);

        var initStaffPics = this.StartCoroutine<int>(SettingsService.Instance.StaffPicUtils.InitializeStaffPictures(data));
        yield return initStaffPics.coroutine;
        CoreUtils.CoroutineExceptionHandling("", initStaffPics, this);

        var initSponsorPics = this.StartCoroutine<int>(SettingsService.Instance.SponsorLogoUtils.Initialize());
        yield return initSponsorPics.coroutine;
        CoreUtils.CoroutineExceptionHandling("", initSponsorPics, this);

        // The main and game-frame canvases are made invisible, and the frame non-interactive,
        // until LoadingComplete fades them in and re-enables input.
        GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>().alpha = 0;
        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().alpha = 0;
        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().interactable = false;
        
        UpdateAnimationCanvasReferences();

        loadingScreenControl.LoadingText.text = SettingsService.GetLocalizedText("LoadingTextSetupData", LocalizationManager.Category.Phrases);

        // InitializeData sets CurrentUser, which the mode check below depends on.
        var InitializePrerequirements = this.StartCoroutine<int>(InitializeData());
        yield return InitializePrerequirements.coroutine;
        CoreUtils.CoroutineExceptionHandling("", InitializePrerequirements, this);

        // This nested coroutine is yielded directly, not wrapped, so it gets no
        // CoroutineExceptionHandling check.
        DBDataHelper dbHelper = new DBDataHelper();
        IEnumerator InitializeKickersAndLeagues = dbHelper.InitializeKickersAndLeagues(Data);
        yield return InitializeKickersAndLeagues;

        // Real-manager-career mode settles the club through the favourite club or through
        // negotiations. Other modes keep the club chosen earlier.
        if (Data.Users[CurrentUser.userID].CurrentGameMode == User.GameMode.RealManagerCareer)
        {
            if (SettingsService.Instance.IsSaveGameLoading == false)
            {
                // In favourite-club mode the user goes straight to their current club with a
                // calculated contract, and no negotiation screen is shown.
                if (Data.Users[CurrentUser.userID].ModeIsFavouriteClub)
                {
                    SetFavouriteClub(Data.Users[CurrentUser.userID].currentClub);
                }
                else
                {
                    // The negotiation screens are spawned into the season-prep canvas and the
                    // loading screen is hidden so the user can interact with them.
                    GameObject interestedClubView = GUIUtilities.SpawnGUI(GUIManager.Instance.RefLib.InterestedClubsNegotiationScreen, true, GUIManager.Instance.RefLib.SeasonPrepCanvas.transform);
                    GameObject negotiationsFrame = GUIUtilities.SpawnGUI(GUIManager.Instance.RefLib.ClubNegotiationsFrame, true, GUIManager.Instance.RefLib.SeasonPrepCanvas.transform);
                    
                    SettingsService.Instance.StartCoroutine<int>(GUIUtilities.HideLoadingScreen(false));


                    // Yields one frame per loop until IsInitialUserClubSelectionDone becomes true.
                    while (!IsInitialUserClubSelectionDone)
                    {
                        yield return null;
                    }

                    // The loading screen returns instantly before the negotiation views are pooled
                    // away, so their removal is not visible.
                    var showLoadingScreenCoroutine = SettingsService.Instance.StartCoroutine<int>(GUIUtilities.ShowLoadingScreen(instant: true));
                    yield return showLoadingScreenCoroutine.coroutine;

                    
                    DestroyNegotiationViews(interestedClubView, negotiationsFrame);
                }
            }
            else
            {
                // For a loaded save, the chairmen's month is set from the in-game date of the
                // current save snippet.
                Instance.GetClubOfCurrentUser().Chairmen.SetMonthOnLoading(Data.SaveGameSnippetHolder.CurrentSaveGameSnippet.CurrentDateInGame.Month);
            }
            

            yield return StartCoroutine(SeasonPreparationsAfterClubIsSelected(loadingScreenControl));
        }
        else
        {
            if (SettingsService.Instance.IsSaveGameLoading == false)
            {
                // A new game in the other modes starts the chairmen's trust history with no month
                // argument.
                Instance.GetClubOfCurrentUser().Chairmen.SetInitialTrustHistory();
            }
            else
            {
                Instance.GetClubOfCurrentUser().Chairmen.SetMonthOnLoading(Data.SaveGameSnippetHolder.CurrentSaveGameSnippet.CurrentDateInGame.Month);
            }

            // Logs the user contract before the shared season preparation runs.
            Data.UserCoachContract.DebugContractData();
            yield return StartCoroutine(SeasonPreparationsAfterClubIsSelected(loadingScreenControl));
        }
        

        // From here on, SetNewTeamData treats club changes as in-game changes rather than part of
        // loading.
        LoadingCompleted = true;
        
        // The return value is not stored. The call happens only after loading has completed.
        Instance.GetClubOfCurrentUser().GetYouthKickerManager();
    }

    /// <summary>
    /// Builds a coach contract straight from the offer the calculator makes for this club and the
    /// user's coach, then applies it as a new team assignment.
    /// </summary>
    private void SetFavouriteClub(Club club)
    {
        ClubOfferCalculator offerCalc = new ClubOfferCalculator();
        var offer = offerCalc.CalcualteInitialClubOffer(club, Instance.GetCoachOfCurrentUser());

        var contract = new CoachContract(1, offer.YearlySalary,
            offer.PointsBonus, offer.CupRoundBonus, offer.TitleOrPromotionBonus,
            offer.SeasonGoal, offer.SeasonGoalBonus,
            offer.Duration, offer.OptionForClub, new CalDate(637924032000000000L, EventDefinitions.Season.None),
            club, 0);
        
        SetNewTeamData(contract, Instance.GetCoachOfCurrentUser(), club);
    }

    /// <summary>
    /// Uses LINQ First, so an unknown name throws InvalidOperationException instead of returning a
    /// default ID. For duplicate names, the first match in dictionary order wins.
    /// </summary>
    public int GetCountryIDByName(string name)
    {
        return Instance.Data.Countries.First(x => x.Value.Name == name).Key;
    }

    /// <summary>
    /// Links coach and club in both directions, stores the contract, then refreshes the submanagers
    /// for the new club.
    /// </summary>
    public void SetNewTeamData(CoachContract contract, Coach coach, Club newClub)
    {
        contract.DebugContractData();

        Instance.Data.UserCoachContract = contract;
        coach.ClubID = newClub.ID;
        newClub.CoachID = coach.ID;

        // While loading, -1 is passed as the month. Afterwards the calendar's current month is
        // used.
        newClub.Chairmen.SetInitialTrustHistory(Instance.LoadingCompleted ? Instance.Calendar.GetCurrentMonth() : -1);

        //Only set currentClub after initialization to not throw errors in Country getting as FavoriteClub is loaded from DB and has no refernces
        //to the Country or league
        Instance.GetCurrentUser().currentClub = newClub;

        // CallSetupClubData needs currentClub already switched, because it reads the club through
        // GetClubOfCurrentUser.
        Instance.CallSetupClubData();

        // Finances start the season and the game frame is refreshed only after loading has
        // completed; during loading, later steps handle both.
        if (Instance.LoadingCompleted)
        {
            Instance.Finances.OnSeasonStart(newClub);
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.UpdateFrameOnClubChange();
        }
    }

    /// <summary>
    /// Shared tail of loading for all modes: wire submanagers, run the initial turn, fix the user
    /// contract for non-career modes, then finish the GUI.
    /// </summary>
    private IEnumerator SeasonPreparationsAfterClubIsSelected(LoadingScreenControl loadingScreenControl)
    {

        // This must run before the turn processor's initial turn, which uses the configured
        // managers.
        SetupDataOnSubmanagers();

        var SetupSeason = this.StartCoroutine<int>(SetupTurnProcessor());
        yield return SetupSeason.coroutine;
        CoreUtils.CoroutineExceptionHandling("", SetupSeason, this);

        Instance.GetClubOfCurrentUser().Chairmen.SetMonthOnLoading(Instance.Calendar.GetCurrentMonth());

        if (Data.Users[CurrentUser.userID].CurrentGameMode != User.GameMode.RealManagerCareer)
        {
            Data.UserCoachContract.ContractClub = Instance.GetClubOfCurrentUser();
            if (SettingsService.Instance.IsSaveGameLoading == false)
            {
                // On a new game the contract's season goal is the SeasonLeague quest with the
                // SeasonObjective ID, or null if none exists.
                Data.UserCoachContract.SeasonGoal = GetSeasonLeagueQuest(Data.Quests[CurrentUser.userID][Career.Quest.QuestContentTypes.SeasonLeague]);

            }
            ClubOfferCalculator offerCalc = new ClubOfferCalculator();
            Club club = Instance.GetClubOfCurrentUser();
            // The contract is then replaced by one made from a freshly calculated initial offer
            // for the current club and coach.
            Data.UserCoachContract = new CoachContract(offerCalc.CalcualteInitialClubOffer(club, Instance.GetCoachOfCurrentUser()), club);



            // SetNewTeamData runs the submanager setup a second time, now with the final contract
            // in place.
            SetNewTeamData(Data.UserCoachContract, Instance.GetCoachOfCurrentUser(), club);
        }

        // The loading text switches to the finishing phrase before the fade-in.
        loadingScreenControl.LoadingText.text = SettingsService.GetLocalizedText("LoadingTextFinishing", LocalizationManager.Category.Phrases);

        var LoadCompleted = this.StartCoroutine<int>(LoadingComplete());
        yield return LoadCompleted.coroutine;

        CoreUtils.CoroutineExceptionHandling("<color=white>GameManager: ALL IS WELL</color>", LoadCompleted, this);

        // Runs on SettingsService rather than on this object, and is not awaited.
        SettingsService.Instance.StartCoroutine<int>(GUIUtilities.HideLoadingScreen(false));
    }

    /// <summary>
    /// Prepares the scene before loading: camera colour and clear flag, visible loading screen,
    /// start-menu flag off, sound options.
    /// </summary>
    private void SceneLoading()
    {
        GUIManager.Instance.RefLib.MainCamera.backgroundColor = new Color(0.025f, 0.075f, 0.05f, 0.1f);
        GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().ChangeMainCameraClearFlag(CameraClearFlags.Depth);

        // If SettingsService holds no loading screen yet, the show coroutine is started. The lines
        // below then use SettingsService.Instance.LoadingScreen directly.
        if (SettingsService.Instance.LoadingScreen == null)
        {
            StartCoroutine(GUIUtilities.ShowLoadingScreen(instant: true));
        }

        SettingsService.Instance.LoadingScreen.SetActive(true);
        SettingsService.Instance.LoadingScreen.GetComponent<CanvasGroup>().alpha = 1;
        SettingsService.Instance.IsInStartMenu = false;

        SetSoundOptions();
    }

    /// <summary>
    /// Both negotiation views go back through Pool.Destroy rather than Object.Destroy.
    /// </summary>
    private void DestroyNegotiationViews(GameObject interestedClubViewMenu, GameObject negotiationsFrame)
    {
        Pool.Destroy(interestedClubViewMenu);
        Pool.Destroy(negotiationsFrame);
    }

    /// <summary>
    /// Fades the game frame in over 0.9 seconds, waits one second so the fades finish, then unlocks
    /// input and opens the home view.
    /// </summary>
    private IEnumerator LoadingComplete()
    {
        float DurationForGameFrameFadeIn = 0.9f;

        // Switches the main camera's clear flag to SolidColor and then back to Depth, leaving
        // Depth in effect.
        GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().ChangeMainCameraClearFlag(CameraClearFlags.SolidColor);
        GUIManager.Instance.RefLib.MainCamera.GetComponent<CameraControl>().ChangeMainCameraClearFlag(CameraClearFlags.Depth);

        StartCoroutine(GUIUtilities.FadeCanvasGroup(0f, 1f, GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>(),DurationForGameFrameFadeIn));
        StartCoroutine(GUIUtilities.FadeCanvasGroup(0f, 1f, GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>(),DurationForGameFrameFadeIn));
        
        StartCoroutine(GUIUtilities.FadeCanvasGroup(0f, 1f, GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentInChildren<GameGUI>().LeftPanelTextCanvasGroup, DurationForGameFrameFadeIn));

        // Sprite renderers are not covered by canvas group alpha, so each one gets its own alpha
        // fade over the same duration.
        var renderers = GUIManager.Instance.RefLib.GameFrameCanvas.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            StartCoroutine(GUIUtilities.LerpSpriteAlpha(0f, 1f, DurationForGameFrameFadeIn, renderers[i]));
        }

        // Frees assets and memory left from loading before the game becomes interactive.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        // The one-second wait is longer than the 0.9-second fades, so input unlocks only once they
        // are done.
        yield return new WaitForSeconds(1);

        GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<CanvasGroup>().interactable = true;
        GUIManager.Instance.RefLib.GameFrameClickBlocker.SetActive(false);

        
        // Clicks the Home navigation button, then puts the home state machine into the ticker
        // state and marks the Ticker button as active.
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.HomeView].onClick.Invoke();
        SMUtils.Select<HomeGUIProcessor>().ChangeState(ShowTicker.Instance, true, true);
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SubMenuControl.SetActiveButton(SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SubMenuControl.ButtonDict[StateIDs.Ticker]);
        DummyAndDebugCode();

        // Only a loaded save hides the loading screen here, and resets IsSaveGameLoading
        // afterwards.
        if (SettingsService.Instance.IsSaveGameLoading == true)
        {
            Debug.Log("GameManager: Hiding LoadScreen after Loading a SaveGame");
            yield return GUIUtilities.HideLoadingScreen(false);
            SettingsService.Instance.IsSaveGameLoading = false;
        }
    }

    /// <summary>
    /// The scouting area table is rebuilt on every load. The renegotiation test kickers are added
    /// only when that setting is on.
    /// </summary>
    private void DummyAndDebugCode()
    {
        InitializeScoutingAreaList();

        if (SettingsService.Instance.UseRenegotiationMockupKicker)
        {
            AddRenegotiationMockupKickersToUserClub();
        }
    }

    /// <summary>
    /// Gives clubs default stadium stages by league tier. Higher tiers get larger sectors, more VIP
    /// seats and better buildings. League types without a case are left unchanged.
    /// </summary>
    private void SetUpDefaultStadiumBasedOnLeague(Club club)
    {
        // Stadiums flagged as loaded keep their saved state and are skipped entirely.
        if (club.Stadium.hasBeenLoaded) return;
        switch (club.CurrentLeague.Type)
        {
           
            // First league example: NorthEast sector at stage 4, East and North at 3, the rest at
            // 2, and 2000 VIP seats.
            case RulesStore.LeagueID.FirstLeague:

                club.Stadium.Sectors[SectorID.East].CurrentStage = 3;
                club.Stadium.Sectors[SectorID.North].CurrentStage = 3;
                club.Stadium.Sectors[SectorID.South].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.West].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.NorthWest].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.SouthWest].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.NorthEast].CurrentStage = 4;
                club.Stadium.Sectors[SectorID.SouthEast].CurrentStage = 2;
                club.Stadium.SetNumberOfVIPSeats(2000);
                
                // Every seat stage entry of the West sector gets CurrentStage 2 and
                // ConstructedSeats 2.
                foreach(var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 2;
                    seat.Value.ConstructedSeats = 2;
                }
                club.Stadium.Sectors[SectorID.West].Roofs.CurrentStage = 2;
                club.Stadium.Sectors[SectorID.NorthWest].Roofs.CurrentStage = 2;
                club.Stadium.Sectors[SectorID.SouthWest].Roofs.CurrentStage = 2;

                club.Stadium.Buildings[BuildingID.Hospital].CurrentStage = 3;
                club.Stadium.Buildings[BuildingID.TrainingFacility].CurrentStage = 3;
                club.Stadium.Buildings[BuildingID.YouthAcademy].CurrentStage = 1;
                club.Stadium.Buildings[BuildingID.Fanshop].CurrentStage = 2;
                club.Stadium.Buildings[BuildingID.Management].CurrentStage = 2;

                break;

            // Second league: sectors mostly at stage 2 with NorthEast at 3, 150 VIP seats, and
            // West seats and roofs at stage 1.
            case RulesStore.LeagueID.SecondLeague:

                club.Stadium.Sectors[SectorID.East].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.North].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.South].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.West].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.NorthWest].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.SouthWest].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.NorthEast].CurrentStage = 3;
                club.Stadium.Sectors[SectorID.SouthEast].CurrentStage = 2;
                club.Stadium.SetNumberOfVIPSeats(150);
                foreach(var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.ConstructedSeats = 1;
                    seat.Value.CurrentStage = 1;
                }
                club.Stadium.Sectors[SectorID.West].Roofs.CurrentStage = 1;
                club.Stadium.Sectors[SectorID.NorthWest].Roofs.CurrentStage = 1;
                club.Stadium.Sectors[SectorID.SouthWest].Roofs.CurrentStage = 1;

                club.Stadium.Buildings[BuildingID.Hospital].CurrentStage = 2;
                club.Stadium.Buildings[BuildingID.TrainingFacility].CurrentStage = 2;
                club.Stadium.Buildings[BuildingID.YouthAcademy].CurrentStage = 1;
                club.Stadium.Buildings[BuildingID.Fanshop].CurrentStage = 1;
                club.Stadium.Buildings[BuildingID.Management].CurrentStage = 2;

                break;

            // Third league: both West and East seat entries are set to stage 1, and the VIP seats
            // drop to 50.
            case RulesStore.LeagueID.ThirdLeague:

                club.Stadium.Sectors[SectorID.East].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.North].CurrentStage = 1;
                club.Stadium.Sectors[SectorID.South].CurrentStage = 1;
                club.Stadium.Sectors[SectorID.West].CurrentStage = 1;
                club.Stadium.Sectors[SectorID.NorthWest].CurrentStage = 1;
                club.Stadium.Sectors[SectorID.SouthWest].CurrentStage = 1;
                club.Stadium.Sectors[SectorID.NorthEast].CurrentStage = 3;
                club.Stadium.Sectors[SectorID.SouthEast].CurrentStage = 1;
                club.Stadium.SetNumberOfVIPSeats(50);

                foreach (var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 1;
                    seat.Value.ConstructedSeats = 1;
                }
                foreach (var seat in club.Stadium.Sectors[SectorID.East].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 1;
                    seat.Value.ConstructedSeats = 1;
                }
                club.Stadium.Buildings[BuildingID.Hospital].CurrentStage = 1;
                club.Stadium.Buildings[BuildingID.TrainingFacility].CurrentStage = 1;
                club.Stadium.Buildings[BuildingID.YouthAcademy].CurrentStage = 0;
                club.Stadium.Buildings[BuildingID.Fanshop].CurrentStage = 1;
                club.Stadium.Buildings[BuildingID.Management].CurrentStage = 1;

                break;

            // Fourth league: only the West, NorthWest and SouthWest sectors are set, with 25 VIP
            // seats.
            case RulesStore.LeagueID.FourthLeague:

                club.Stadium.Sectors[SectorID.West].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.NorthWest].CurrentStage = 2;
                club.Stadium.Sectors[SectorID.SouthWest].CurrentStage = 2;

                club.Stadium.SetNumberOfVIPSeats(25);

                club.Stadium.Sectors[SectorID.West].Roofs.CurrentStage = 1;
                club.Stadium.Sectors[SectorID.NorthWest].Roofs.CurrentStage = 1;
                club.Stadium.Sectors[SectorID.SouthWest].Roofs.CurrentStage = 1;

                foreach (var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 1;
                    seat.Value.ConstructedSeats = 1;
                }

                break;

            // From the fifth league down, no VIP seats are set, and only one or two sectors
            // change.
            case RulesStore.LeagueID.FifthLeague:

                club.Stadium.Sectors[StadiumSpace.Stadium.SectorID.West].CurrentStage = 2;

                club.Stadium.Sectors[SectorID.West].Roofs.CurrentStage = 1;
              
                club.Stadium.Sectors[SectorID.East].Roofs.CurrentStage = 1;

                foreach (var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 1;
                    seat.Value.ConstructedSeats = 1;
                }


                break;

            case RulesStore.LeagueID.SixthLeague:

                club.Stadium.Sectors[StadiumSpace.Stadium.SectorID.East].CurrentStage = 1;

                club.Stadium.Sectors[StadiumSpace.Stadium.SectorID.West].CurrentStage = 1;

                club.Stadium.Sectors[SectorID.West].Roofs.CurrentStage = 1;
               
                club.Stadium.Sectors[SectorID.East].Roofs.CurrentStage = 1;

                foreach (var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 1;
                    seat.Value.ConstructedSeats = 1;
                }


                break;

            // Seventh league: only the NorthWest and West sectors and the West roof and seats are
            // set.
            case RulesStore.LeagueID.SeventhLeague:

                club.Stadium.Sectors[SectorID.NorthWest].CurrentStage = 1;

                club.Stadium.Sectors[SectorID.West].CurrentStage = 1;

                club.Stadium.Sectors[SectorID.West].Roofs.CurrentStage = 1;
               
                foreach (var seat in club.Stadium.Sectors[SectorID.West].SeatsPerStage)
                {
                    seat.Value.CurrentStage = 1;
                    seat.Value.ConstructedSeats = 1;
                }


                break;

            // Eighth league: only the West sector is raised to stage 1.
            case RulesStore.LeagueID.EighthLeague:

                club.Stadium.Sectors[SectorID.West].CurrentStage = 1;

                break;


        }
    }



    /// <summary>
    /// Quests are logic containers, which carry out a certain achievement goal. They are specified via a QuestType, ergo if
    /// they are for instance a "SeasonObjectiveQuest" etc. Then they are specified via a QuestID, ergo wether this quest is
    /// about Points etc. 
    /// </summary>
    /// <param name="data"></param>
    /// <param name="userID"></param>
    public void InitializeMockupQuests(CoreData data, int userID)
    {
        // Dictionary.Add throws if this user already has a quest table, so this runs once per
        // user, which InitializeUser guarantees by calling it only for a new user.
        data.Quests.Add(userID, new Dictionary<Career.Quest.QuestContentTypes, List<Quest>>());

        // One empty list is created per content type by casting 0 to count-1, which requires the
        // enum values to run from 0 without gaps.
        int numOfQuestContentTypes = Enum.GetNames(typeof(Career.Quest.QuestContentTypes)).Length;

        for (int i = 0; i < numOfQuestContentTypes; i++)
        {
            data.Quests[userID].Add((Career.Quest.QuestContentTypes)i, new List<Quest>());
        }


        // Placeholder season-league quests use -1 values and empty texts. The list order is
        // SeasonObjective, then Points, then Goals.
        SeasonLeagueQuest Q_000 = new SeasonLeagueQuest(Career.Quest.SeasonLeagueQuestIDs.SeasonObjective, Career.Quest.QuestTypes.SeasonObjectiveQuest, -1, -1, null, "");
        SeasonLeagueGradedQuest Q_002 = new SeasonLeagueGradedQuest(Career.Quest.SeasonLeagueQuestIDs.Points, Career.Quest.QuestTypes.GradedQuest, new List<float>() { -1 }, new List<int> { -1 }, new List<string> { null }, "");
        SeasonLeagueGradedQuest Q_001 = new SeasonLeagueGradedQuest(Career.Quest.SeasonLeagueQuestIDs.Goals, Career.Quest.QuestTypes.GradedQuest, new List<float>() { -1 }, new List<int> { -1 }, new List<string> { null }, "");

        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonLeague].Add(Q_000);
        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonLeague].Add(Q_002);
        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonLeague].Add(Q_001);


        // National cup quests: a season objective and a graded cup-round quest.
        SeasonNationalQuest Q_003 = new SeasonNationalQuest(Career.Quest.SeasonNationalCupQuestIDs.SeasonObjective, Career.Quest.QuestTypes.SeasonObjectiveQuest, -1, -1, null, "");
        SeasonNationalGradedQuest Q_004 = new SeasonNationalGradedQuest(Career.Quest.SeasonNationalCupQuestIDs.CupRound, Career.Quest.QuestTypes.GradedQuest, new List<float>() { -1 }, new List<int> { -1 }, new List<string> { null });

        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonNational].Add(Q_003);
        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonNational].Add(Q_004);


        SeasonInternationalQuest Q_005 = new SeasonInternationalQuest(Career.Quest.SeasonInternationalQuestIDs.SeasonObjective, Career.Quest.QuestTypes.SeasonObjectiveQuest, -1, -1, null, "");
        SeasonInternationalGradedQuest Q_006 = new SeasonInternationalGradedQuest(Career.Quest.SeasonInternationalQuestIDs.CupRound, Career.Quest.QuestTypes.GradedQuest, new List<float>() { -1 }, new List<int> { -1 }, new List<string> { null });

        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonInternational].Add(Q_005);
        data.Quests[userID][Career.Quest.QuestContentTypes.SeasonInternational].Add(Q_006);

        // The match-result quest is a NextEnemyMatchResultQuest held through its NextEnemyQuest
        // base type.
        NextEnemyQuest Q_007 = new NextEnemyMatchResultQuest(Career.Quest.NextEnemyQuestIDs.MatchResult, Career.Quest.QuestTypes.MatchDayQuest, -1f, -1, null, "");
        NextEnemyQuest Q_008 = new NextEnemyQuest(Career.Quest.NextEnemyQuestIDs.Sportiness, Career.Quest.QuestTypes.MatchDayQuest, -1f, -1, null, "");
        NextEnemyQuest Q_009 = new NextEnemyQuest(Career.Quest.NextEnemyQuestIDs.Fairness, Career.Quest.QuestTypes.MatchDayQuest, -1f, -1, null, "");

        data.Quests[userID][Career.Quest.QuestContentTypes.NextEnemy].Add(Q_007);
        data.Quests[userID][Career.Quest.QuestContentTypes.NextEnemy].Add(Q_008);
        data.Quests[userID][Career.Quest.QuestContentTypes.NextEnemy].Add(Q_009);

        // Club and finances get one season objective and two side quests.
        ClubAndFinancesQuest Q_010 = new ClubAndFinancesQuest(Career.Quest.ClubAndFinancesQuestIDs.Bilance, Career.Quest.QuestTypes.SeasonObjectiveQuest, -1, -1, null, "");
        ClubAndFinancesQuest Q_011 = new ClubAndFinancesQuest(Career.Quest.ClubAndFinancesQuestIDs.Sponsoring, Career.Quest.QuestTypes.SideQuest, -1, -1, null, "");
        ClubAndFinancesQuest Q_012 = new ClubAndFinancesQuest(Career.Quest.ClubAndFinancesQuestIDs.Transfer, Career.Quest.QuestTypes.SideQuest, -1, -1, null, "");

        data.Quests[userID][Career.Quest.QuestContentTypes.ClubAndFinances].Add(Q_010);
        data.Quests[userID][Career.Quest.QuestContentTypes.ClubAndFinances].Add(Q_011);
        data.Quests[userID][Career.Quest.QuestContentTypes.ClubAndFinances].Add(Q_012);

        // Update's stadium dev keys pick these Stadium and ClubGrounds quests out of this list by
        // ID.
        StadiumAndInfrastructureQuest Q_013 = new StadiumAndInfrastructureQuest(Career.Quest.StadiumAndInfrastructureQuestIDs.Stadium, Career.Quest.QuestTypes.SeasonObjectiveQuest, -1, -1, null, "");
        StadiumAndInfrastructureQuest Q_014 = new StadiumAndInfrastructureQuest(Career.Quest.StadiumAndInfrastructureQuestIDs.ClubGrounds, Career.Quest.QuestTypes.SideQuest, -1, -1, null, "");
        StadiumAndInfrastructureQuest Q_015 = new StadiumAndInfrastructureQuest(Career.Quest.StadiumAndInfrastructureQuestIDs.Merchandise, Career.Quest.QuestTypes.SideQuest, -1, -1, null, "");

        data.Quests[userID][Career.Quest.QuestContentTypes.StadiumAndInfrastructure].Add(Q_013);
        data.Quests[userID][Career.Quest.QuestContentTypes.StadiumAndInfrastructure].Add(Q_014);
        data.Quests[userID][Career.Quest.QuestContentTypes.StadiumAndInfrastructure].Add(Q_015);

        // Squad and youth get one season objective and two side quests.
        SquadAndYouthQuest Q_016 = new SquadAndYouthQuest(Career.Quest.SquadAndYouthQuestIDs.Squad, Career.Quest.QuestTypes.SeasonObjectiveQuest, -1, -1, null, "");
        SquadAndYouthQuest Q_017 = new SquadAndYouthQuest(Career.Quest.SquadAndYouthQuestIDs.Youth, Career.Quest.QuestTypes.SideQuest, -1, -1, null, "");
        SquadAndYouthQuest Q_018 = new SquadAndYouthQuest(Career.Quest.SquadAndYouthQuestIDs.Team, Career.Quest.QuestTypes.SideQuest, -1, -1, null, "");

        data.Quests[userID][Career.Quest.QuestContentTypes.SquadAndYouth].Add(Q_016);
        data.Quests[userID][Career.Quest.QuestContentTypes.SquadAndYouth].Add(Q_017);
        data.Quests[userID][Career.Quest.QuestContentTypes.SquadAndYouth].Add(Q_018);

    }


    /// <summary>
    /// Waiting for the end of the frame, before and after, spreads the setup across frames.
    /// </summary>
    private IEnumerator InitializeData()
    {
        yield return new WaitForEndOfFrame();

        DataIntegrityCheck();

        // The order is required: the user must exist before InitializeReferences, because
        // TransferSystem captures CurrentUser.
        InitializeUser();

        InitializeReferences();

        StaffEnumCount = Enum.GetValues(typeof(StaffConfigs.StaffType)).Length;
        BookingEnumCount = Enum.GetValues(typeof(FinanceManager.BookingType)).Length;
        // Finance tables are built after the enum counts are set, and awaited before the method
        // ends.
        yield return StartCoroutine(Finances.SetupFinancesTables());

        yield return new WaitForEndOfFrame();
    }


    private IEnumerator SetupTurnProcessor()
    {
        // Enables week GUI updates, then runs the initial turn. Dev options are applied
        // afterwards, and only when their override is enabled.
        SMUtils.Select<TurnProcessor>().Owner.TheTurn.ShouldWeekGUIUpdate = true;

        yield return SMUtils.Select<TurnProcessor>().Owner.InitialTurn.Initial();

        if (DevOptions.OverrideAutomatedWeekRoutine)
        {
            DevOptions.SetDevOptions(Instance);
        }
    }

    /// <summary>
    /// Hands the current club, data and difficulty to each submanager, and resets the line-up
    /// loader so no line-up from a previous club remains.
    /// </summary>
    private void SetupDataOnSubmanagers()
    {
        Finances.SetDataRef(Calendar, Data, GetCurrentUser().difficulty);
        StadiumMgr.InitializeData(GetClubOfCurrentUser());
        StaffMgr.SetupStaffManager(Data);
        // ScoutingMgr receives the StaffMgr configured on the line above, so this order must stay.
        ScoutingMgr.InitializeData(GetClubOfCurrentUser(), Data, StaffMgr);
        Finances.TVMoneyHandler.SetCountryID();
        TicketMgr.SetUserClub(GetClubOfCurrentUser());
        TurnEventMgr.InitializeUserClub();
        SMUtils.Select<LineUpGUIProcessor>().Owner.loadLineUpManager.Reset();
    }

    /// <summary>
    /// Besides the submanager setup, the coach's selected line-up is replaced by the
    /// strength-optimal one for the current club.
    /// </summary>
    public void CallSetupClubData()
    {
        SetupDataOnSubmanagers();
        GetCoachOfCurrentUser().PlayStyle.SetSelectedLineUp(Utils.KIHelper.GetOptimalPlayStyleBasedLineUp(Instance.GetClubOfCurrentUser(), Utils.LineUpHelper.LineUpOption.Strength));
    }





    private void InitializeDataValuesForSeasonStart()
    {
        // Secondary kicker stats are generated only when no turn has been played yet.
        if (Data.Counts.Turns == 0)
        {
            InitializeKickerSecondaryStats(Data.Kickers);
        }
    }

    void DataIntegrityCheck()
    {
        // Logs an error only; loading continues even when Countries is null.
        if (Data.Countries == null)
        {
            Debug.LogError("GameManager: Data.Countries is empty.");
        }
    }

    /// <summary>
    /// Test method to verify that number of kickers in the data matches the displayed number.
    /// </summary>
    void KickerCountTest()
    {
        // Counts the kickers by iterating the dictionary and logs the total.
        int kickerCount = 0;
        foreach (KeyValuePair<int, Kicker> k in Data.Kickers)
        {
            kickerCount++;
        }
        Debug.Log("GameManager: " + kickerCount + " Kickers in Data");

        // Clubs is indexed by club ID, so this reads the club with key 0 and throws if no such key
        // exists.
        foreach (Kicker k in Data.Clubs[0].Kickers)
        {
            if (k != null)
            {
                Debug.Log("GameManager: Kicker in " + Data.Clubs[0].Name + " " + k.FirstName);
            }
        }
    }

    /// <summary>
    /// Is triggered by the user when he clicks the NextTurn button. Inbetween he can do his stuff, like adjusting his team and whatnot
    /// </summary>
    public void OnSeasonStart()
    {
        // Regenerates the secondary stats for every kicker in the data, in place.
        InitializeKickerSecondaryStats(Data.Kickers);
    }


    private void AddRenegotiationMockupKickersToUserClub()
    {
        // Generates a goalkeeper and a centre forward for the user's club, with 60 and 90 passed
        // in each TransferRequest, and sets their market worth.
        Kicker refreshingGoalKeeper = GameDesignData.KickerGeneration.Config.GenerateTransferKicker(data, new TransferRequest(GetClubOfCurrentUser().ID, 60,90, Kicker.NewPositions.GK));
        Kicker boltonium = GameDesignData.KickerGeneration.Config.GenerateTransferKicker(data, new TransferRequest(GetClubOfCurrentUser().ID, 60, 90, Kicker.NewPositions.CF));
        boltonium.MarketWorth = KickerCalculator.CalculateKickerMarketworth(boltonium, null, true);
        refreshingGoalKeeper.MarketWorth = KickerCalculator.CalculateKickerMarketworth(refreshingGoalKeeper, null, true);

        // Both test kickers get a contract from the current date with the Purchase transfer
        // option. The second call fills in many more contract fields explicitly.
        KickerContract boltoniumContract = KickerContract.MakeKickerContract(GetClubOfCurrentUser(),0, 999999, Calendar.GetCurrentDate(), Kicker.TransferOption.Purchase,999999);

        KickerContract refreshingGoalKeeperContract = KickerContract.MakeKickerContract(GetClubOfCurrentUser(), 0, 999999, Calendar.GetCurrentDate(), Kicker.TransferOption.Purchase, 999999, 0, 0, 0, 0, 0, 0, 0, false, false, 121212, 121212, 121212, true, 50, false, false, false, 12, false, KickerContract.ExpiringReason.None);
        refreshingGoalKeeper.AddNewContract(boltoniumContract);
        boltonium.AddNewContract(refreshingGoalKeeperContract);

        refreshingGoalKeeper.LastName = "RenegotiateMann";
        refreshingGoalKeeper.FirstName = "BoolGuy_Hannes";

        boltonium.LastName = "RenegotiateMann";
        boltonium.FirstName = "BoolWithValuesGuy_Gustav";

       // Both test kickers join the user's professional squad.
       GetClubOfCurrentUser().AddKicker(refreshingGoalKeeper, null, Club.SquadType.Professional);
       GetClubOfCurrentUser().AddKicker(boltonium, null, Club.SquadType.Professional);
       

    }




    void InitializeScoutingAreaList()
    {
        // Replaces any existing scouting area table, so calling this again discards the state of
        // previous areas.
        Instance.Data.ScoutingAreas = new Dictionary<ScoutingArea.Area, ScoutingArea>();

        
        // Adds one area per enum value by casting 0 to count-1 and skips None, which requires the
        // values to run from 0 without gaps.
        for(int i = 0; i < Enum.GetValues(typeof(ScoutingArea.Area)).Length; i ++)
        {
            if(i!=(int)ScoutingArea.Area.None)
            Instance.Data.ScoutingAreas.Add((ScoutingArea.Area)i, new ScoutingArea((ScoutingArea.Area)i));
        };
        
    }




}
