/*
 * Drives the live match view of the tactic board: it builds player tokens on two field objects
 * from the lineups, receives batches of engine actions as an observer, and tracks heat-map counts,
 * shot chances, injury mode, substitutions and the speed, audio and replay-size controls. Awake
 * runs first and fills KickerToKickerInMatch, the map from each Kicker to its on-screen token that
 * nearly every other method reads. Start then wires the buttons and sliders, registers with the
 * engine and moves the state machine on. After that, pushed actions flow through OnPushUpdate into
 * the current state's UpdateMatchLiveFeedGUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StateMachines;
using StateMachines.MatchViewStates;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Implements IMatchEngineObserver: the engine calls OnPushUpdate, and UnregisterAfterMatch undoes
/// the registration made in Start.
/// </summary>
public class MatchLiveFeedGUI : MonoBehaviour, IMatchEngineObserver
{
    #region Sprites
    public Sprite Card;
    public Sprite Goal;
    public Sprite Substitution;
    public Sprite Injury;
    public Sprite MatchAbort;
    public Sprite YellowRedCard;
    public Sprite MatchEnd;
    public Sprite HalfTime;
    public Sprite Dribbling;
    public Sprite ComboBreaker;
    public Sprite Passing;
    public Sprite Captain;

    #region ButtonSprites
    /// <summary>
    /// Indexed by the rounded speed slider value, the same index used for TextFadeSpeedLevels, so
    /// it needs an entry for every slider step from zero to the slider's maximum.
    /// </summary>
    [Header("ButtonSprites")]
    public List<Sprite> MatchSpeedSprites;

    public Sprite AudioMute;
    public Sprite AudioLow;
    public Sprite AudioMedium;
    public Sprite AudioHigh;

    public Sprite NoFlashback;
    public Sprite SmallFlashback;
    public Sprite FullscreenFlashback;
    #endregion
    #endregion

    #region scene_setup
    [Header("Stuff")] 
    public GameObject TrainerSpeech;
    public GameObject UserField;
    public GameObject EnemyField;
    public GridScript GridScript;
    public GameObject HeatMap;
    public GameObject ChancesPanel;
    public List<MatchKickerCache> SelectedKickers;
    public TextMeshProUGUI SliderButtonText;
    #endregion

    #region MatchState
    private enum MatchState
    {
        run,
        pause,
        substitution,
    }

    /// <summary>
    /// Chosen in Awake, ticked each frame by Update, and its current Value receives every action
    /// batch in ProcessQueue.
    /// </summary>
    private StateMachine<MatchLiveFeedGUIProcessor> stateMachine { get; set; }
    private MatchState IntendedState { get; set; }
    private MatchState CurrentState { get; set; }
    #endregion


    #region components

    [Header("LeagueTable")]
    public TacticBoard_LeagueTableGUI LeagueTableGUI;

    [Header("LiveTicker/TextModus")] 
    public TacticBoardLiveTickerGUI LiveTickerGUI;
    
    [Header("TimeLine")]
    public TacticBoard_TimeLineGUI TimeLineGUI;
    
    [Header("ScoreBoard")]
    public TacticBoard_ScoreBoardGUI ScoreBoardGUI;

    [Header("OtherMatches")]
    public TacticBoard_OtherMatchesGUI OtherMatchesGUI;

    [Header("Ticker")]
    public TacticBoard_TickerGUI TickerGUI;

    [Header("TacticModeGUI")] 
    public TacticBoard_TacticModeGUI TacticModeGUI;
    
    #endregion components

    #region Prefabs
    [Header("General Prefabs")]
    public GameObject KickerInMatchPrefab;
    public GameObject Grid;
    public GameObject StartButton;
    public GameObject ClubStatistics;

    [Header("Navigation Prefabs")]
    public TacticsBoard_InformationController SaltControl;
    public PallinoButton_Animated BtnNext;
    public Button BtnPause;
    public Button BtnTempo;
    public Button BtnAudio;
    public Button BtnFlashback;
    public UIHoverToolTip BtnFlashbackTooltip;
    public Image BtnFlashbackIcon;
    public Image BtnBackgroundTempo;
    public Image BtnTempoIcon;
    public Image BtnAudioIcon;
    public Slider SliderPlaySpeed;
    public Slider SliderTextSpeed;
    public Slider SliderAudioLevel;
    public Slider SliderDisplaySize;
    public TextMeshProUGUI SliderText;
    public Button BtnFieldRotate;
    public Button BtnSubstitution;
    public TextMeshProUGUI BtnSubstitutionText;
    #endregion
    
    #region GlobalVariables
    [Header("Global Variables")]
    public float HighestCellCount = 0f;
    public List<GridCell> AllActionCells;
    public TacticboardStadiumBackground BackgroundGUI;
    public GoalChances GoalChances;
    /// <summary>
    /// Filled only by CreateKickerInMatch and CreateBenchKicker, which use Dictionary.Add, so a
    /// kicker must be checked with ContainsKey before a second token is created for it.
    /// </summary>
    public Dictionary<Kicker, KickerInMatch> KickerToKickerInMatch;
    public bool ChancesUpdatedNeeded;
    public GameObject DataTable;
    public MatchEngineProcessor MEP;
    /// <summary>
    /// Set by SendKickerToCabine once every on-field kicker of a team has been told to run off.
    /// </summary>
    public bool KickersAreInCabine;
    public bool LineUpConfiguration = false;
    public bool AnalysisConfiguration = false;
    public ScoreBoardControl SBControl;
    /// <summary>
    /// True between ActivateInjuryModus and DeactivateInjuryModus, the same span during which the
    /// pause button is not interactable.
    /// </summary>
    public bool InjuryModus;
    /// <summary>
    /// Fallback team for ShowNamesOfTeam(null); set from the user's team in Start and replaced
    /// whenever a club logo on the scoreboard is clicked.
    /// </summary>
    public MatchClubCache LastShownTeamNames;
    public Color DefaultTextColor;
    public float TextSpeedMultiplicator = 1f;
    public bool IsMatchFinished;
    public GameObject TempoSliderContainer;
    public GameObject AudioSliderContainer;
    public GameObject FlashbackDisplaySliderContainer;
    /// <summary>
    /// Added to the local y of each token after the position scaling in CreateKickerInMatch; enemy
    /// tokens get it only when WithOffset is true.
    /// </summary>
    public float OffsetKickerInMatch = 1f;
    public float OffsetKickerInMatchXAxisMultiplicator = 0.5f;
    
    #endregion GlobalVariables

    #region privateVariables
    private RectTransform fieldRect;
    private MatchDayData matchDayData;
    private int myGoals;
    private int myWins;
    private int myLoses;
    private int myDraw;
    private int enemyGoals;

    //heatmap
    private Dictionary<int, int> nextIds;

    //replay
    private UserSettings currentUserSettings;
    
    //OberverPattern
    private IMatchEngineSubject _matchEngineSubject;
    /// <summary>
    /// Holds actions handed over by the engine until the current state consumes them; anything the
    /// state leaves queued is still here on the next push.
    /// </summary>
    private Queue<ME_ActionModule> _queueOfActions = new Queue<ME_ActionModule>();

    //Other
    private Transform fieldsObj;

    //heatmap color
    private Gradient gradient;
    private GradientColorKey[] colorKey;
    private GradientAlphaKey[] alphaKey;
    #endregion

    #region MonoBehaviorFunctions

    private void Awake()
    {
        // Gives the GUI state machine's owner a reference back to this component so that states
        // can drive it.
        stateMachine = SMUtils.Select<MatchLiveFeedGUIProcessor>();
        stateMachine.Owner.GUIRef = this;

        MEP = SMUtils.Select<MatchEngineProcessor>().Owner;
        // The engine's processor also gets the reference, so both sides reach this view through
        // GUIRef.
        MEP.MatchLiveFeedGUIProcessor.GUIRef = this;

        Club homeTeam = MEP.LiveMatchDataHandler.Home.Club;
        Club awayTeam = MEP.LiveMatchDataHandler.Away.Club;

        // The league ID, cast to int, selects the stadium background.
        BackgroundGUI.SetBackgrounds((int) homeTeam.CurrentLeague.GetLeagueID());

        //ScoreBoardGUI is awake on editor
        ScoreBoardGUI.InitializeScoreBoard(homeTeam, awayTeam);
        IsMatchFinished = false;
        
        matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        // The league table is set up only when the calendar's current event is a league match, so
        // other match types leave it untouched.
        if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
        {
            LeagueTableGUI.SetUpLeagueTable(matchDayData, homeTeam, awayTeam);    
        }

        // Must run before DeactivateEnemyDropZones and InitLineUp, because it may swap UserField
        // and EnemyField and both of those read the fields.
        CheckForAwayGameAndRotateFields(awayTeam);
        DeactivateEnemyDropZones();

        //heatmap
        nextIds = new Dictionary<int, int>();
        // The prefab reference in Grid is replaced by the new instance, which is placed beside the
        // user field under the same parent.
        Grid = Instantiate(Grid, UserField.transform.parent);
        this.GridScript = Grid.GetComponent<GridScript>();

        // Created before either InitLineUp call, since CreateKickerInMatch adds to it.
        KickerToKickerInMatch = new Dictionary<Kicker, KickerInMatch>();
        InitLineUp(matchDayData.UserLineUp);
        // The user lineup is built first, then the enemy lineup; the ContainsKey checks in
        // InitLineUp keep a kicker from getting a second token.
        InitLineUp(matchDayData.EnemyLineUp, true);
        // Tokens start locked; dragging is only switched on again by
        // SetDragabilityOfAllKicker(true) or by the injury mode methods.
        SetDragabilityOfAllKicker(false);

        fieldRect = UserField.GetComponent<RectTransform>();
        GoalChances = new GoalChances();
        SelectedKickers = new List<MatchKickerCache>();

        // Idle is entered here; Start later switches to UpdateLeagueTable once the UI is wired.
        stateMachine.ChangeState(Idle.Instance);
    }

    /// <summary>
    /// Builds the gradient UpdateHeatMap samples: color keys step through blue, green, yellow and
    /// red, while alpha ramps linearly from 0 at time 0 to 1 at time 1, so a cell with a normalised
    /// count of 0.25 is drawn at 25 percent opacity.
    /// </summary>
    private void createGradient()
    {
        gradient = new Gradient();

        // Blend color from blue to red
        colorKey = new GradientColorKey[5];
        colorKey[0].color = Color.blue;
        colorKey[0].time = 0.1f;
        colorKey[1].color = Color.green;
        colorKey[1].time = 0.25f;
        colorKey[2].color = Color.yellow;
        colorKey[2].time = 0.5f;
        colorKey[3].color = Color.red;
        colorKey[3].time = 1f;

        // Blend alpha from transparent at 0% to opaque at 100%
        alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 0.0f;
        alphaKey[0].time = 0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1f;

        // SetKeys copies the key arrays into the gradient; changing colorKey or alphaKey
        // afterwards has no effect unless SetKeys is called again.
        gradient.SetKeys(colorKey, alphaKey);
    }

    private void Start()
    {
        // Reset on every Start, so action cells never carry over from an earlier instance.
        AllActionCells = new List<GridCell>();

        // Must run before any heat-map update, because UpdateHeatMap evaluates gradient.
        createGradient();

        fieldsObj = UserField.transform.parent.GetChild(2);

        // Replay size changes in OnDisplaySizeChange are written into this settings object.
        currentUserSettings = GameManager.Instance.GetCurrentUser().userSettings;

        // Sets the tempo icon and text speed from the saved speed and attaches all navigation
        // button listeners.
        ButtonInit();

        // Clicking the away logo shows the away team's names, and the choice is remembered so
        // later calls to ShowNamesOfTeam(null) reuse it.
        ScoreBoardGUI.MatchClubBLogo.GetComponent<Button>().onClick.AddListener(delegate
        {
            ShowNamesOfTeam(MEP.LiveMatchDataHandler.Away);
            LastShownTeamNames = MEP.LiveMatchDataHandler.Away;
        });

        ScoreBoardGUI.MatchClubALogo.GetComponent<Button>().onClick.AddListener(delegate
        {
            ShowNamesOfTeam(MEP.LiveMatchDataHandler.Home);
            LastShownTeamNames = MEP.LiveMatchDataHandler.Home;
        });
        
        // Until a logo is clicked, the user's own team is the one whose names are shown.
        LastShownTeamNames = MEP.LiveMatchDataHandler.UserClub.MatchTeam;

        // Listeners are attached before the slider values are assigned below, so those assignments
        // run OnDisplaySizeChange and OnAudioSliderChange whenever the value actually changes.
        SliderPlaySpeed.onValueChanged.AddListener(delegate { OnMatchSpeedChange(SliderPlaySpeed); });
        SliderAudioLevel.onValueChanged.AddListener(delegate { OnAudioSliderChange(SliderAudioLevel); });
        SliderDisplaySize.onValueChanged.AddListener(delegate { OnDisplaySizeChange(SliderDisplaySize); });

        // Changing the value fires OnDisplaySizeChange, which sets the replay camera rect and the
        // flashback icon for the saved setting.
        SliderDisplaySize.value = (int) currentUserSettings.ReplayCameraSetting;

        // With tactic-board sound switched off, the slider goes to its minimum, which makes
        // OnAudioSliderChange set the mixer to its quietest level.
        if (SettingsService.AppSettings.GetTacticBoardSoundIsActive()) {
            SliderAudioLevel.value = SettingsService.AppSettings.GetTacticBoardSoundVolume();
        }
        else {
            SliderAudioLevel.value = SliderAudioLevel.minValue;
        }

        _matchEngineSubject = SMUtils.Select<MatchEngineProcessor>().Owner;
        // From here on the engine pushes action batches into OnPushUpdate.
        _matchEngineSubject.RegisterAsListener(this);

        // RotateField toggles on the button's image color, so this first call settles the field
        // tilt and the button color that match the color set in the scene.
        RotateField();
        // Fires the pause button's listeners exactly as a click would, which goes through
        // ButtonPause.
        BtnPause.onClick.Invoke();
        stateMachine.ChangeState(UpdateLeagueTable.Instance);
    }

    private void Update()
    {
        stateMachine.Update();
    }
    #endregion
    
    #region ButtonHooks
    /// <summary>
    /// Rounds the slider value to an index and uses it three times: the engine's speed factor and
    /// TextSpeedMultiplicator both take TextFadeSpeedLevels[index], and the tempo icon takes
    /// MatchSpeedSprites[index]. A value of 1.6, for example, uses index 2 in all three.
    /// </summary>
    public void OnMatchSpeedChange(Slider slider)
    {
        SMUtils.Select<MatchEngineProcessor>().Owner.SpeedMultiplicator = GameDesignData.TacticsBoardConfig.TextFadeSpeedLevels[Mathf.RoundToInt(slider.value)];
        TextSpeedMultiplicator = GameDesignData.TacticsBoardConfig.TextFadeSpeedLevels[Mathf.RoundToInt(slider.value)];
        BtnTempoIcon.overrideSprite = MatchSpeedSprites[Mathf.RoundToInt(slider.value)];
       }

    public void OnDisplaySizeChange(Slider slider)
    {
        // The slider value is cast straight to the enum, so the slider steps have to line up with
        // the enum's values.
        currentUserSettings.ReplayCameraSetting = (Enums.Users.Settings.ReplayCameraSetting)(int)slider.value;

        // Values other than 0, 1 or 2 match no case; the enum setting above is still stored.
        switch (slider.value)
        {
            // Setting 0 turns replay display off, so no camera rect is set.
            case 0:
                currentUserSettings.MatchDaySettings[Enums.Users.Settings.TacticsBoard.DisplayReplays] = false;
                BtnFlashbackIcon.overrideSprite = NoFlashback;
                BtnFlashbackTooltip.UpdateToolTipText(SettingsService.GetLocalizedWord("No3D"));
                break;
            case 1:
                currentUserSettings.MatchDaySettings[Enums.Users.Settings.TacticsBoard.DisplayReplays] = true;
                // Camera rect values are fractions of the screen, so this places the replay in a
                // window inside the view; case 2 uses the whole screen.
                GUIManager.Instance.RefLib.VirtualReplay.CameraRect = new Rect(0.208f, 0.420f, 0.625f, 0.46f);
                BtnFlashbackIcon.overrideSprite = SmallFlashback;
                BtnFlashbackTooltip.UpdateToolTipText(SettingsService.GetLocalizedWord("Integrated3D"));
                break;
            case 2:
                currentUserSettings.MatchDaySettings[Enums.Users.Settings.TacticsBoard.DisplayReplays] = true;
                GUIManager.Instance.RefLib.VirtualReplay.CameraRect = new Rect(0f, 0f, 1f, 1f);
                BtnFlashbackIcon.overrideSprite = FullscreenFlashback;
                BtnFlashbackTooltip.UpdateToolTipText(SettingsService.GetLocalizedWord("Fullscreen3D"));
                break;
        }
    }

    /// <summary>
    /// Picks one of four icons from thresholds, then turns the linear slider value into decibels
    /// for two mixer parameters. For example, 0.5 falls in the medium band (above 0.33, not above
    /// 0.66), giving 20·log10(0.5) ≈ -6.0 dB for the main volume and ≈ -3.0 dB for the extra
    /// volume.
    /// </summary>
    public void OnAudioSliderChange(Slider slider)
    {
        if (slider.value > 0.66)
        {
            BtnAudioIcon.overrideSprite = AudioHigh;
        }
        else if (slider.value > 0.33)
        {
            BtnAudioIcon.overrideSprite = AudioMedium;
        }
        else if (slider.value > 0.01)
        {
            BtnAudioIcon.overrideSprite = AudioLow;
        }
        else
        {
            BtnAudioIcon.overrideSprite = AudioMute;
        }

        // Log10 of 0 is not finite, so a zero or negative value is replaced by 0.0001, giving -80
        // dB here and -40 dB for the extra value below.
        float targetValue = slider.value > 0 ? Mathf.Log10(slider.value) * 20 : Mathf.Log10(0.0001f) * 20;
        // The extra parameter uses a factor of 10 instead of 20, so it falls off half as steeply
        // in decibels as the main volume.
        float extraTargetValue = slider.value > 0 ? Mathf.Log10(slider.value) * 10 : Mathf.Log10(0.0001f) * 10;
        SettingsService.SoundMgr.MainMixer.SetFloat("TacticBoardVolume", targetValue);
        SettingsService.SoundMgr.MainMixer.SetFloat("TacticBoardExtraVolume", extraTargetValue);
    }

    #endregion ButtonHooks

    #region InitMethods
    /// <summary>
    /// fill kickierInMatch
    /// </summary>
    /// <param name="lineUp">Home or Away lineup</param>
    /// <param name="isEnemy"></param>
    public void InitLineUp(LineUp lineUp, bool isEnemy = false)
    {
        // Kickers of the chosen side are parented under that side's field object, which
        // CheckForAwayGameAndRotateFields may have swapped.
        GameObject teamGameobject = isEnemy ? EnemyField : UserField;
        Color jerseyColor = GetJerseyColor(isEnemy);
        FieldLibrary fieldLibrary = teamGameobject.GetComponent<FieldLibrary>();
        // Called directly so that PositionOfGameObject and the panel references are ready before
        // they are read below.
        fieldLibrary.Awake();
        
        // Three levels: line, then sub-line, then kicker with its position. The line index i and
        // sub-line index j select a panel from fieldLibraryList, so the sorted lists must follow
        // its layout of three back panels, nine midfield panels and three forward panels.
        List<List<List<KeyValuePair<Kicker, Vector2>>>> linesList = lineUp.GetAllSortedLists();

        List<List<GameObject>> fieldLibraryList = new List<List<GameObject>>
        {
            new List<GameObject>
            {
                // Order matters: the entry at [i][j] is both the parent transform of the kicker
                // and the key that PositionOfGameObject maps to the kicker's new position.
                fieldLibrary.leftBackPanel,
                fieldLibrary.centerBackPanel,
                fieldLibrary.rightBackPanel
            },
            new List<GameObject>
            {
                fieldLibrary.leftWingPanel,
                fieldLibrary.attackingMidPanel,
                fieldLibrary.rightWingPanel,
                fieldLibrary.leftMidPanel,
                fieldLibrary.centerMidPanel,
                fieldLibrary.rightMidPanel,
                fieldLibrary.leftWingBackPanel,
                fieldLibrary.defenseMidPanel,
                fieldLibrary.rightWingBackPanel
            },
            new List<GameObject>
            {
                fieldLibrary.leftForwardPanel,
                fieldLibrary.centerForwardPanel,
                fieldLibrary.rightForwardPanel
            }
        };

        for (var i = 0; i < linesList.Count; i++)
        {
            List<List<KeyValuePair<Kicker, Vector2>>> line = linesList[i];
            
            for (var j = 0; j < line.Count; j++)
            {
                List<KeyValuePair<Kicker, Vector2>> subLine = line[j];
                
                for (var k = 0; k < subLine.Count; k++)
                {
                    // Empty slots in a sub-line hold a null kicker and are skipped.
                    if (subLine[k].Key == null)
                    {
                        continue;
                    }
                    
                    // Skipping kickers that already have a token avoids a duplicate-key exception
                    // in the Dictionary.Add inside CreateKickerInMatch.
                    if (KickerToKickerInMatch.ContainsKey(subLine[k].Key) == false)
                    {
                        Kicker.NewPositions newPositionOfKicker = fieldLibrary.PositionOfGameObject[fieldLibraryList[i][j]];
                        CreateKickerInMatch(subLine[k].Key, subLine[k].Value,
                            fieldLibraryList[i][j].transform, isEnemy, jerseyColor, newPositionOfKicker);
                    }
                }
            }
        }
        
        // The goalkeeper is handled apart from the line lists and always goes to keeperPanel.
        if (lineUp.Goalkeeper.Key != null && KickerToKickerInMatch.ContainsKey(lineUp.Goalkeeper.Key) == false)
        {
            Kicker.NewPositions newPositionOfKicker = fieldLibrary.PositionOfGameObject[fieldLibrary.keeperPanel];

            CreateKickerInMatch(lineUp.Goalkeeper.Key, lineUp.Goalkeeper.Value,
                fieldLibrary.keeperPanel.transform, isEnemy, jerseyColor, newPositionOfKicker);
        }

        // Disable Bench players that are not in lineups
        foreach (KeyValuePair<Kicker, Vector2> kickerBenchParameter in lineUp.Bench)
        {
            // Only bench kickers that already have a token are affected; other bench entries are
            // ignored here.
            if (kickerBenchParameter.Key != null && KickerToKickerInMatch.ContainsKey(kickerBenchParameter.Key))
            {
                // Taking the kicker out of both tackle lists of each cell it occupies keeps a
                // hidden bench kicker from being picked for tackles.
                foreach (GridCell cell in kickerBenchParameter.Key.MatchKicker.KickerCells.Keys)
                {
                    cell.KickerListForTackles[0].Remove(kickerBenchParameter.Key.MatchKicker);
                    cell.KickerListForTackles[1].Remove(kickerBenchParameter.Key.MatchKicker);
                }
                
                // The token stays in KickerToKickerInMatch while it is hidden, so later lookups
                // for this kicker still succeed.
                KickerToKickerInMatch[kickerBenchParameter.Key].gameObject.SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// Records one goal chance as an ordered list of positions: the passer (when there is one),
    /// then the shooter, then the goal point, whose kicker key is null. Every kicker passed in must
    /// already have a token, or the dictionary lookup throws.
    /// </summary>
    public void StartPassAndShot(MatchKickerCache shot, MatchKickerCache pass, MatchKickerCache goalkeeper, bool resultIsGoal = false)
    {
        var kickerOfShoot = KickerToKickerInMatch[shot.Kicker];
        KickerInMatch kickerOfPass = null;
        var listOfPositions = new List<KeyValuePair<Kicker, Vector3>>();
        if (pass != null)
        {
            kickerOfPass = KickerToKickerInMatch[pass.Kicker];
            // Each position comes from the parent of the token's first point, not from the token's
            // own transform.
            listOfPositions.Add(new KeyValuePair<Kicker, Vector3>(pass.Kicker, kickerOfPass.Points[0].transform.parent.transform.position));
        }
        var kickerOfKeeper = KickerToKickerInMatch[goalkeeper.Kicker];
        listOfPositions.Add(new KeyValuePair<Kicker, Vector3>(kickerOfShoot.Kicker, kickerOfShoot.Points[0].transform.parent.transform.position));
        
        Vector3 positionOfGoalTry;
        if (resultIsGoal)
        {
            // Random.Range with int arguments excludes the upper bound, so a goal lands at y 6 to
            // 16 and a miss at y 0 to 22.
            positionOfGoalTry = new Vector3(53f, Random.Range(6, 17), 99.8f);
        }
        else
        {
            positionOfGoalTry = new Vector3(53, Random.Range(0, 23), 99.8f);
        }

        // Shots by the away team go to the mirrored goal, so x is negated: 53 becomes -53.
        if (shot.MatchTeam.IsHomeTeam == false)
        {
            positionOfGoalTry.x *= -1;
        }
        listOfPositions.Add(new KeyValuePair<Kicker, Vector3>(null, positionOfGoalTry));
        
        // The chance is stored with the engine's current minute and the shooting team.
        GoalChances.Chances.Add(new GoalChanceRecord(listOfPositions, resultIsGoal, MEP.CurrentMinute, shot.MatchTeam));
    }
    /// <summary>
    /// Send Kickers in team to cabine
    /// </summary>
    /// <param name="team"></param>
    public void SendKickerToCabine(MatchClubCache team)
    {
        // Home kickers head to x -27 and away kickers to x 27. Run time grows with distance: a
        // token 50 units away gets 50 / 10 = 5.
        Vector3 cabinePosition = team.IsHomeTeam ? new Vector3(-27, -30, 100) : new Vector3(27, -30, 100);

        // Only kickers currently on the field are sent; bench tokens stay where they are.
        foreach (MatchKickerCache kickerCache in team.KickersOnField.Values)
        {
            KickerInMatch kicker = KickerToKickerInMatch[kickerCache.Kicker];
            float distance = Vector3.Distance(kicker.transform.position, cabinePosition);
            kicker.Run(cabinePosition, distance / 10);
        }
        KickersAreInCabine = true;
    }
    
    /// <summary>
    /// The button image color holds the toggle state. A non-white button tilts the field back by
    /// 51.5 degrees and sets it to white; a white button tilts the field forward and switches the
    /// button to the parsed color.
    /// </summary>
    public void RotateField()
    {
        Color color = Color.white;

        RectTransform parentObject = fieldRect.parent.GetComponent<RectTransform>();
        if (BtnFieldRotate.GetComponent<Image>().color != Color.white)
        {
            parentObject.Rotate(new Vector3(-51.5f, 0, 0));
            parentObject.localPosition = new Vector3(parentObject.localPosition.x, -420, 0);
            
            // On-field tokens are rotated by the opposite angle so their orientation is unchanged
            // as the field tilts; bench tokens are skipped.
            foreach (KickerInMatch kicker in KickerToKickerInMatch.Values)
            {
                if (kicker.MatchKicker.onField)
                {
                    kicker.GetComponent<RectTransform>().Rotate(new Vector3(51.5f, 0, 0));
                }
            }
        }
        else if (BtnFieldRotate.GetComponent<Image>().color == Color.white)
        {
            parentObject.Rotate(new Vector3(51.5f, 0, 0));
            parentObject.localPosition = new Vector3(parentObject.localPosition.x, -564f, -91.5f);
            
            foreach (KickerInMatch kicker in KickerToKickerInMatch.Values)
            {
                if (kicker.MatchKicker.onField)
                {
                    kicker.GetComponent<RectTransform>().Rotate(new Vector3(-51.5f, 0, 0));
                }
            }
            // If parsing fails, TryParseHtmlString writes its own default into color, and that
            // value goes onto the button.
            ColorUtility.TryParseHtmlString("#0f38f2", out color);
        }
        BtnFieldRotate.GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Colors every cell in the global counter by sampling gradient at the cell's count divided by
    /// highest. With highest 200, a cell counting 50 is drawn at 0.25 and one counting 200 at 1;
    /// cells missing from dict are drawn at 0, which is fully transparent.
    /// </summary>
    public void UpdateHeatMap(Dictionary<GridCell, int> dict, float highest)
    {
        // A highest value of 0 would make the division undefined, so every cell is reset to the
        // zero color instead.
        if (highest == 0)
        {
            // there are no more attempt on any cell
            foreach (KeyValuePair<GridCell, int> cellInHeatMap in GridScript.GridCellActionCounter)
            {
                Color heatMapColor = gradient.Evaluate(0);
                GridScript.GridCellToHeatMapCell[cellInHeatMap.Key].color = heatMapColor;
            }
        }
        else
        {
            #region highestAreCheck
            
            // Iterates the global counter's keys, so each of those cells also needs an entry in
            // GridCellToHeatMapCell.
            foreach (KeyValuePair<GridCell, int> valuePair in GridScript.GridCellActionCounter)
            {
                if (!dict.ContainsKey(valuePair.Key)) 
                {
                    Color heatMapColor = gradient.Evaluate(0);
                    GridScript.GridCellToHeatMapCell[valuePair.Key].color = heatMapColor;
                    continue;
                }
                Color heatMapValuePairColor = gradient.Evaluate(dict[valuePair.Key] / highest);
                GridScript.GridCellToHeatMapCell[valuePair.Key].color = heatMapValuePairColor;
            }
            #endregion
        }
    }
    /// <summary>
    /// Adds weighted hits to a cell and its nearest neighbours, scaled by the cube of the current
    /// minute. At minute 10 (cube 1000) an action cell gets 100·1000·0.02 = 2000, and its first
    /// neighbours get 90·1000·0.02 = 1800 each. A run cell uses 0.001 instead, giving 100 and 90.
    /// At minute 0 every increment is 0.
    /// </summary>
    public void AllocateCellHitPoints(GridCell hitCell, ref Dictionary<GridCell,int> ActionCellCounter, bool actionCell)
    {
        float hitTime = actionCell ? 0.02f : 0.001f;
        // Cubing makes later minutes weigh far more; minute 90 gives 729000, and 100·729000·0.02 =
        // 1,458,000 still fits in an int.
        int minutePowOfThree = (int) Mathf.Pow(MEP.stateMachine.Owner.CurrentMinute, 3);

        if (ActionCellCounter.ContainsKey(hitCell))
        {
            ActionCellCounter[hitCell] += Mathf.RoundToInt(100 * minutePowOfThree * hitTime);
        }
        else
        {
            ActionCellCounter.Add(hitCell, Mathf.RoundToInt(100 * minutePowOfThree * hitTime));
        }
        
        // Action cells spread to a radius of 8 grid steps, run cells to 4.
        var neighbourIds = GetIdsOfNearestNeighbar(hitCell, actionCell ? 8 : 4);

        List<GridCell> hitRecord = new List<GridCell> {hitCell};
        for (var i = 0; i < neighbourIds.Count; i++)
        {
            GridCell gridCell = GridScript.Cells[neighbourIds[i]];
            hitRecord.Add(gridCell);
            // i / 2 is integer division, so neighbours drop one point per pair in distance order
            // (90, 90, 89, 89, ...). The floor of 20 is reached only from the 142nd neighbour on.
            int hitScore = 90 - (Mathf.RoundToInt(i / 2));
            if (hitScore < 20)
            {
                hitScore = 20;
            }
            if (ActionCellCounter.ContainsKey(gridCell))
            {
                ActionCellCounter[gridCell] += Mathf.RoundToInt(hitScore * minutePowOfThree * hitTime);
            }
            else
            {
                ActionCellCounter.Add(gridCell, Mathf.RoundToInt(hitScore * minutePowOfThree * hitTime));
            }
        }
    }
    
    public float GetHighestCellCount(Dictionary<GridCell, int> dict)
    {
        float currentHighest = 0;
        // Max throws on an empty sequence, so an empty dictionary returns 0, which UpdateHeatMap
        // treats as the no-data case.
        if (dict.Values.Count != 0)
        {
            currentHighest = dict.Values.Max();
        }

        return currentHighest;
    }

    /// <summary>
    /// Sums the per-kicker counters of every kicker in team.MatchKickers cell by cell, so a cell
    /// hit by two kickers with 300 and 200 ends up at 500. Each kicker needs a token, or the lookup
    /// throws.
    /// </summary>
    public Dictionary<GridCell, int> GetTeamActionCellCounterDict(MatchClubCache team)
    {
        Dictionary<GridCell, int> actionCellDict = new Dictionary<GridCell, int>();
        
        foreach (MatchKickerCache kickerCache in team.MatchKickers.Values)
        {
            foreach (KeyValuePair<GridCell, int> keyValuePair in KickerToKickerInMatch[kickerCache.Kicker].ActionCellCounter)
            {
                if (!actionCellDict.ContainsKey(keyValuePair.Key))
                {
                    actionCellDict.Add(keyValuePair.Key, keyValuePair.Value);
                }
                else
                {
                    actionCellDict[keyValuePair.Key] += keyValuePair.Value;
                }
            }
        }
        
        return actionCellDict;
    }
    
    /// <summary>
    /// draw heatmap for all player
    /// </summary>
    public void DrawHeatMapForAll()
    {
        SelectedKickers.Clear();
    }

    public Color GetJerseyColor(bool isEnemy)
    {
        JerseyUtilities jerseyUtils = SettingsService.Instance.JerseyUtils;
        Color color;

        //Check if is away game for current user
        bool isHomeGameForCurrentUser = this.MEP.LiveMatchDataHandler.Home.Club == GameManager.Instance.GetClubOfCurrentUser();

        if (isEnemy)
        {
            if (isHomeGameForCurrentUser)
            {
                // With the user at home, the enemy wears the away club's default jersey.
                color = jerseyUtils.GetBaseColorFromID(MEP.LiveMatchDataHandler.Away.Club.GetJersey().JerseyColorID);
            }
            else
            {
                // With the user away, the enemy is the home club and its jersey is fetched with
                // the argument true.
                color = jerseyUtils.GetBaseColorFromID(MEP.LiveMatchDataHandler.Home.Club.GetJersey(true).JerseyColorID);
            }
        }
        else
        {
            color = jerseyUtils.GetCurrentUserJerseyColor(isHomeGameForCurrentUser);
        }

        return color;
    }
    /// <summary>
    /// Covers field tokens through the map and bench tokens found under the bench anchor at call
    /// time, so tokens added later are not affected.
    /// </summary>
    public void SetDragabilityOfAllKicker(bool draggable)
    {
        foreach (KickerInMatch kicker in KickerToKickerInMatch.Values)
        {
            kicker.isDraggable = draggable;
        } 
        foreach (KickerInMatch benchKicker in TacticModeGUI.BenchAnchor.GetComponentsInChildren<KickerInMatch>())
        {
            benchKicker.isDraggable = draggable;
        }
    }

    /// <summary>
    /// While a substitution is made for an injury, every other on-field token is locked and
    /// darkened, while the injured kicker and all off-field tokens stay draggable. Pausing is
    /// blocked until DeactivateInjuryModus.
    /// </summary>
    public void ActivateInjuryModus(MatchKickerCache injured)
    {
        KickerToKickerInMatch[injured.Kicker].SetInformationIcon(KickerInMatch.InformationIcon.Injured);
        
        SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Injury);
        
        KickerToKickerInMatch[injured.Kicker].HighLightMe(true);
        foreach (KeyValuePair<Kicker, KickerInMatch> kickerAndKicker in KickerToKickerInMatch)
        {
            if (kickerAndKicker.Key != injured.Kicker && kickerAndKicker.Value.MatchKicker.onField)
            {
                kickerAndKicker.Value.isDraggable = false;
                // Multiplying by Color.gray halves red, green and blue and keeps alpha. A second
                // activation would darken again, and DeactivateInjuryModus recomputes the color
                // rather than reversing the multiplication.
                Color myColor = kickerAndKicker.Value.TrikotImage.color * Color.gray;
                kickerAndKicker.Value.TrikotImage.color = myColor;
            }
            else
            {
                // This branch covers the injured kicker and off-field tokens of both teams.
                kickerAndKicker.Value.isDraggable = true;
            }
        }
        foreach (KickerInMatch benchKicker in TacticModeGUI.BenchAnchor.GetComponentsInChildren<KickerInMatch>())
        {
            benchKicker.isDraggable = true;
        }
        InjuryModus = true;
        BtnPause.interactable = false;
    }
    /// <summary>
    /// Returns every token to its normal state: user tokens draggable, enemy tokens locked, and
    /// jersey colors rebuilt from GetJerseyColor according to each kicker's current club.
    /// </summary>
    public void DeactivateInjuryModus()
    {
        foreach (KeyValuePair<Kicker, KickerInMatch> kickerAndKicker in KickerToKickerInMatch)
        {
            kickerAndKicker.Value.isDraggable = !kickerAndKicker.Value.EnemyKicker;
            // The side is decided by the kicker's club rather than by EnemyKicker.
            if (kickerAndKicker.Key.CurrentClub != GameManager.Instance.GetClubOfCurrentUser())
            {
                kickerAndKicker.Value.TrikotImage.color = GetJerseyColor(true);
            }
            else
            {
                kickerAndKicker.Value.TrikotImage.color = GetJerseyColor(false);
            }
        }
        InjuryModus = false;
        BtnPause.interactable = true;
    }

    /// <summary>
    /// Shows team names or the squad numbers on the field.
    /// </summary>
    /// <param name="team"></param>
    public void ShowNamesOfTeam(MatchClubCache team =null)
    {
        // A null argument falls back to the last team chosen through a logo click.
        MatchClubCache activeTeam = team;
        if (activeTeam == null)
        {
            activeTeam = LastShownTeamNames;
        }

        // The opponent is whichever of home and away is not the active team; names are turned on
        // for the active team and off for its opponent.
        MatchClubCache opponent = activeTeam == MEP.LiveMatchDataHandler.Home
            ? MEP.LiveMatchDataHandler.Away
            : MEP.LiveMatchDataHandler.Home;
        
        foreach (var kicker in activeTeam.KickersOnField.Values)
        {
            if (KickerToKickerInMatch.ContainsKey(kicker.Kicker))
            {
                KickerToKickerInMatch[kicker.Kicker].ShowName(true);
            }
            else
            {
                // A missing token is logged and skipped so the remaining kickers are still
                // updated.
                Debug.LogError($"'{this.GetType()}'.ShowNamesOfTeam() - Kicker '{kicker.Kicker.GetFullFormattedName(false)}' not found in KickerToKickerInMatch!");
            } 
        }

        foreach (var kicker in opponent.KickersOnField.Values)
        {
            if (KickerToKickerInMatch.ContainsKey(kicker.Kicker))
            {
                KickerToKickerInMatch[kicker.Kicker].ShowName(false);
            }
            else
            {
                Debug.LogError($"'{this.GetType()}'.ShowNamesOfTeam() - Kicker '{kicker.Kicker.GetFullFormattedName(false)}' not found in KickerToKickerInMatch!");
            } 
        }
    }
 
    /// <summary>
    /// Create kickerInMatch and seting it up.
    /// </summary>
    /// <param name="kicker">Generic kicker</param>
    /// <param name="position">Position of kicker in match</param>
    /// <param name="parent">Specify in which group the kicker should belong</param>
    /// <param name="isEnemy">Is this kicker in the enemy team?</param>
    /// <param name="TrikotColor">Color of the kickers jersey</param>
    /// <param name="kickerShouldPlayAt">Specify in which position the kicker should play</param>
    /// <returns></returns>
    public KickerInMatch CreateKickerInMatch(Kicker kicker, Vector2 position, Transform parent, bool isEnemy, Color TrikotColor, Kicker.NewPositions kickerShouldPlayAt, bool WithOffset = true)
    {
        //create kicker
        var prefab = Instantiate(KickerInMatchPrefab, parent);

        //init kicker
        var kickerInMatch = prefab.GetComponent<KickerInMatch>();

        // isHome here records whether the user's club is the home side, not which team this kicker
        // plays for.
        kickerInMatch.isHome = MEP.LiveMatchDataHandler.Home.Club == GameManager.Instance.GetClubOfCurrentUser();
        kickerInMatch.Kicker = kicker;
        kickerInMatch.MatchKicker = kickerInMatch.Kicker.MatchKicker;
        // The kicker's match position is overwritten with the panel position passed in, and the
        // name label below is built from it.
        kickerInMatch.Kicker.MatchKicker.CurrentPosition = kickerShouldPlayAt;
        kickerInMatch.TrikotText.text = kicker.SquadNumber.ToString();
        kickerInMatch.NameText.text = kicker.LastName + " (" + SettingsService.GetLocalizedToken(kickerInMatch.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";
        kickerInMatch.BenchName.text = kicker.LastName;
        
        // Lineup coordinates are negated, then scaled by 0.5 in x and 1.6 in y: a position of (10,
        // 20) becomes (-10, -20) and then (-5, -32), before any offset is added.
        prefab.transform.localPosition  = new Vector3(-position.x, -position.y, 0);

        //Grid autoJustify
        var x = prefab.transform.localPosition.x * 0.5f;
        var y = prefab.transform.localPosition.y * 1.6f;
        var newPosition = new Vector2(x, y);
        prefab.transform.localPosition = newPosition;
        // Add throws if this kicker already has a token; InitLineUp checks ContainsKey before
        // calling.
        KickerToKickerInMatch.Add(kicker, kickerInMatch);
        
        //setup kicker in match
        if (isEnemy)
        {
            // When the user is at home, enemy tokens are turned by 180 degrees around z, and the
            // points' parent is turned back so it keeps its orientation.
            if (MEP.LiveMatchDataHandler.Home.Club == GameManager.Instance.GetClubOfCurrentUser())
            {
                // Once play has started, the extra 45 degrees around x tilts enemy tokens as they
                // are created.
                if (MEP.CurrentMinute > 0)
                {
                    prefab.transform.Rotate(new Vector3(45, 0, 180));
                }
                else
                {
                    prefab.transform.Rotate(new Vector3(0, 0, 180));
                }
                kickerInMatch.Points[0].transform.parent.Rotate(new Vector3(0, 0, -180));
            }

            kickerInMatch.TrikotImage.color = TrikotColor;
            if (WithOffset)
            {
                prefab.transform.localPosition += new Vector3(0, OffsetKickerInMatch, 0);
            }

            // Destroying every Button component makes enemy tokens unclickable.
            var buttons = prefab.GetComponentsInChildren<Button>();
            foreach (Button button in buttons)
            {
                Destroy(button);
            }
            
            kickerInMatch.isDraggable = false;
            kickerInMatch.EnemyKicker = true;
            // The enemy name panel is fully transparent and names start hidden; ShowNamesOfTeam
            // can show them later.
            kickerInMatch.FieldNamePanelCanvas.alpha = 0;
            kickerInMatch.ShowName(false);
        }
        else
        {
            kickerInMatch.TrikotImage.color = TrikotColor;
            prefab.transform.localPosition += new Vector3(0, OffsetKickerInMatch, 0);

            // User tokens are turned by 180 degrees only when the user plays away, which mirrors
            // the enemy case above.
            if (MEP.LiveMatchDataHandler.Home.Club != GameManager.Instance.GetClubOfCurrentUser())
            {
                prefab.transform.Rotate(new Vector3(0, 0, 180));
                kickerInMatch.Points[0].transform.parent.Rotate(new Vector3(0, 0, -180));
            }
            kickerInMatch.ShowName(true);
        }
        return kickerInMatch;
    }

    /// <summary>
    /// Bench tokens take part in the bench layout and are turned by 90 degrees. Enemy bench tokens
    /// are created inactive but are still registered in KickerToKickerInMatch.
    /// </summary>
    public KickerInMatch CreateBenchKicker(Kicker kicker, bool isEnemy, Transform parent)
    {
        var prefab = Instantiate(KickerInMatchPrefab, parent);
        // GetComponentInChildren is used here, while CreateKickerInMatch reads the component from
        // the root.
        KickerInMatch kickerInMatch = prefab.GetComponentInChildren<KickerInMatch>();
        kickerInMatch.Kicker = kicker;
        kickerInMatch.MatchKicker = kicker.MatchKicker;

        kickerInMatch.TrikotText.text = kicker.SquadNumber.ToString();
        kickerInMatch.NameText.text = kicker.LastName + " (" + SettingsService.GetLocalizedToken("Bench") + ")";
        
        kickerInMatch.BenchName.text = kicker.LastName;
        kickerInMatch.TrikotImage.color = GetJerseyColor(isEnemy);
        
        prefab.GetComponent<LayoutElement>().ignoreLayout = false;
        prefab.transform.Rotate(new Vector3(0, 0, 90));
        if (isEnemy)
        {
            prefab.SetActive(false);
        }
            
        KickerToKickerInMatch.Add(kicker, kickerInMatch);
        return kickerInMatch;
    }

    /// <summary>
    /// For each on-field kicker of both teams, a random cell is recorded as a run position and
    /// counted at the low run-cell weight, once in the kicker's own counter and once in the
    /// grid-wide counter.
    /// </summary>
    public void UpdateCurrentLivePositionOfAllKicker(MatchClubCache homeClub, MatchClubCache awayClub)
    {
        foreach (MatchClubCache team in new []{homeClub, awayClub})
        {
            foreach (MatchKickerCache kickerCache in team.KickersOnField.Values)
            {
                var cell = kickerCache.GetRandomGridCell();
                // Kickers without a usable cell are skipped, so they add nothing to either counter
                // in this update.
                if (cell == null)
                    continue;
                
                kickerCache.RunPositions.Add(cell);
                AllocateCellHitPoints(cell,ref KickerToKickerInMatch[kickerCache.Kicker].ActionCellCounter, false);
                AllocateCellHitPoints(cell,ref GridScript.GridCellActionCounter, false);
            }
        }

        GetHighestCellCount(GridScript.GridCellActionCounter);
    }

    public void RemotePauseButtonClick()
    {
        // Goes through the same listeners as a user click, including the re-entry check in
        // ButtonPause.
        BtnPause.onClick.Invoke();
    }
    /// <summary>
    /// User tokens move into the bench layout, where they show the sub-out marker and stop blocking
    /// raycasts. Enemy tokens are just hidden.
    /// </summary>
    public void RemoveKickerFromField(MatchKickerCache kicker)
    {
        if (KickerToKickerInMatch[kicker.Kicker].EnemyKicker == false)
        {
            KickerToKickerInMatch[kicker.Kicker].transform.SetParent(TacticModeGUI.BenchAnchor);
            KickerToKickerInMatch[kicker.Kicker].GetComponent<LayoutElement>().ignoreLayout = false;
            KickerToKickerInMatch[kicker.Kicker].SubOut.SetActive(true);
            KickerToKickerInMatch[kicker.Kicker].GetComponent<CanvasGroup>().blocksRaycasts = false;
            // Forces the bench layout to rebuild now, so the moved token is placed within this
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(TacticModeGUI.BenchAnchor.GetComponent<RectTransform>());
        }
        else
        {
            KickerToKickerInMatch[kicker.Kicker].gameObject.SetActive(false);
        }
    }
    #region ButtonInit
    private void navigationInit()
    {
        // Next goes straight to EndOfMatch without further checks.
        BtnNext.onClick.AddListener(() => { stateMachine.ChangeState(EndOfMatch.Instance); });

        BtnPause.onClick.AddListener(() => { ButtonPause(); });

        // Opening the substitution popup runs as a coroutine, because it may have to wait for the
        // engine to pause.
        BtnSubstitution.onClick.AddListener(() => { this.StartCoroutine<int>(SubstitutionRegistered()); });
        
        
        // Each settings button toggles its slider panel. Closing the panel saves the slider value
        // and clears the active button; opening it marks the button active and resyncs the slider
        // from saved settings.
        BtnTempo.onClick.AddListener(() => {
            if (TempoSliderContainer.activeInHierarchy)
            {
                SettingsService.AppSettings.SetTacticBoardSimulationSpeed(Mathf.RoundToInt(SliderPlaySpeed.value));
                TempoSliderContainer.SetActive(false);
                BtnTempo.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(null);
            }
            else
            {
                TempoSliderContainer.SetActive(true);
                BtnTempo.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(BtnTempo);

                if (SliderPlaySpeed.value != SettingsService.AppSettings.GetTacticBoardSimulationSpeed())
                {
                    // Assigning a different value fires OnMatchSpeedChange, so the engine speed
                    // and icon follow the saved setting.
                    SliderPlaySpeed.value = SettingsService.AppSettings.GetTacticBoardSimulationSpeed();
                }
            }
            
        } );
        // Closing saves the volume and updates the sound-on flag from the slider position before
        // hiding the panel.
        BtnAudio.onClick.AddListener(() => {
            
            if (AudioSliderContainer.activeInHierarchy)
            {
                // set the actual volume in saveState
                SettingsService.AppSettings.SetTacticBoardSoundVolume(SliderAudioLevel.value);
                // if muted state changed, then save it
                if (SliderAudioLevel.value == SliderAudioLevel.minValue && SettingsService.AppSettings.GetTacticBoardSoundIsActive())
                {
                    SettingsService.AppSettings.SetTacticBoardSoundIsActive(false);
                }
                else if (!SettingsService.AppSettings.GetTacticBoardSoundIsActive())
                {
                    SettingsService.AppSettings.SetTacticBoardSoundIsActive(true);
                }
                AudioSliderContainer.SetActive(false);
                BtnAudio.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(null);
            }
            else
            {
                AudioSliderContainer.SetActive(true);
                BtnAudio.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(BtnAudio);
            }
 
        } );
        BtnFlashback.onClick.AddListener(() => {
            
            if (FlashbackDisplaySliderContainer.activeInHierarchy)
            {
                SettingsService.AppSettings.SetTacticBoardPlaybackSize(Mathf.RoundToInt(SliderDisplaySize.value));
                FlashbackDisplaySliderContainer.SetActive(false);
                BtnFlashback.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(null);
            }
            else
            {
                FlashbackDisplaySliderContainer.SetActive(true);
                BtnFlashback.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(BtnFlashback);

                if (SliderDisplaySize.value != SettingsService.AppSettings.GetTacticBoardPlaybackSize())
                {
                    // A changed value fires OnDisplaySizeChange, which updates the replay camera
                    // and icon.
                    SliderDisplaySize.value = SettingsService.AppSettings.GetTacticBoardPlaybackSize();
                }
            }
        } );
    }

    /// <summary>
    /// Disables the substitution button, pauses the engine if needed, waits until text mode and
    /// calculation have both ended, then opens the substitution popup. Nothing happens when the
    /// engine has flagged an automated substitution call.
    /// </summary>
    private IEnumerator SubstitutionRegistered() {

        if (!MEP.IsAutomatedSubstitutionCall)
        {
            BtnSubstitution.interactable = false;
            // && binds tighter than ||, so the pause is pressed either when text mode runs without
            // a user pause or pause action in progress, or whenever the engine is calculating.
            if (MEP.CacheContainer.IsTextModeActive && !MEP.CacheContainer.IsPausedByUser &&
                !BtnPause.GetComponent<PauseButton>().IsPauseActionActive || MEP.IsCalculating)
            {
                MEP.VirtualPauseButtonPress();
            }

            // Polls once per frame, so the popup never opens while text is still playing or a
            // calculation is running.
            while (MEP.CacheContainer.IsTextModeActive || MEP.IsCalculating)
            {
                yield return null;
            }

            LiveMatchArrowVisualization.StopLiveArrowVisualization();
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SubstitutionPopup);    
        }
        else
        {
            Debug.LogError("Substitution Popup opening Skipped due to another call to open Substitution popup");
        }
    }

    private void ButtonPause()
    {
        // Ignores presses while a pause action is still running, so at most one ButtonPressed
        // coroutine runs at a time.
        if (!BtnPause.GetComponent<PauseButton>().IsPauseActionActive)
        {
            this.StartCoroutine<int>(BtnPause.GetComponent<PauseButton>().ButtonPressed(stateMachine));   
        }
    }
    #endregion
    #region partlyInit

    private void DeactivateEnemyDropZones()
    {
        foreach (DropZonePlaceHolder dropZone in EnemyField.GetComponentsInChildren<DropZonePlaceHolder>())
        {
            dropZone.enabled = false;
        }
    }

    /// <summary>
    /// When the user's club is the away side, the two field references are swapped, so UserField
    /// always refers to the user's team. The user field's canvas is then drawn with sorting order
    /// 1.
    /// </summary>
    private void CheckForAwayGameAndRotateFields(Club away)
    {
        if (away == GameManager.Instance.GetClubOfCurrentUser())
        {
            var temp = UserField;
            UserField = EnemyField;
            EnemyField = temp;
        }

        UserField.GetComponent<Canvas>().sortingOrder = 1;
    }

    private void ButtonInit()
    {
        // The saved simulation speed, rounded, is the same index OnMatchSpeedChange uses for the
        // sprites and the speed levels.
        BtnTempoIcon.overrideSprite = MatchSpeedSprites[Mathf.RoundToInt(SettingsService.AppSettings.GetTacticBoardSimulationSpeed())];
        // match player speed in MatchLiveFeedGUI
        TextSpeedMultiplicator = GameDesignData.TacticsBoardConfig.TextFadeSpeedLevels[
            Mathf.RoundToInt(SettingsService.AppSettings.GetTacticBoardSimulationSpeed())];

        navigationInit();
    }
    #endregion partlyInit
    #region OberserverPattern
    /// <summary>
    /// Drains the engine's queue into the local queue, leaving the engine's queue empty, and then
    /// lets the current state process the whole backlog, including any actions left over from
    /// earlier pushes.
    /// </summary>
    public void OnPushUpdate(Queue<ME_ActionModule> actionQueue)
    {
        while (actionQueue.Count != 0)
        {
            _queueOfActions.Enqueue(actionQueue.Dequeue());
        }
        ProcessQueue(_queueOfActions);
    }

    private void ProcessQueue(Queue<ME_ActionModule> actionQueue)
    {
        stateMachine.Value.UpdateMatchLiveFeedGUI(actionQueue);
    }
    
    public IEnumerator RestartMatchEngine()
    {
        // Waits each frame until the engine's state machine is back in its Idle state before the
        // engine is restarted.
        yield return new WaitWhile(() => !(SMUtils.Select<MatchEngineProcessor>().Value.stateMachine.currentState ==
                                          StateMachines.MatchStates.Idle.Instance));
        MEP.CacheContainer.IsTextModeActive = false;
        // Text mode is cleared first, and the restart coroutine then runs to completion before the
        // pause check below.
        yield return MEP.StartAgain();
        
        if (MEP.CacheContainer.IsPausedByUser)
        {
            LiveMatchArrowVisualization.StopLiveArrowVisualization();
        }
    }
    #endregion OberserverPattern

    public void UnregisterAfterMatch()
    {
        // Counterpart of RegisterAsListener in Start; after this the engine stops pushing into
        // OnPushUpdate.
        _matchEngineSubject.UnregisterAsListener(this);
    }
    
    #region HelpFunctions
    /// <summary>
    /// Returns neighbour indices within radius steps, nearest first. A cell's local position halved
    /// gives its column and row: at (20, 30) that is column 10 and row 15, so offset (1, -1) gives
    /// index 11 + width·14. Only cells closer than 15 units (distance truncated to an int) are
    /// kept.
    /// </summary>
    private List<int> GetIdsOfNearestNeighbar(GridCell cell, int radius)
    {
        // nextIds is reused across calls and cleared here; the caller receives a new list built
        // from it.
        nextIds.Clear();
        var xMin = -radius;
        var xMax = radius;
        var zMin = -radius;
        var zMax = radius;
        
        float newID_X = cell.transform.localPosition.x * 0.5f;
        float newID_Z = cell.transform.localPosition.y * 0.5f;

        for (int x = xMin; x <= xMax; x++)
        {
            for (int z = zMin; z <= zMax; z++)
            {
                var idOfCell = (int)(newID_X + x + GridScript.width * ((newID_Z + z)));
                // Indices outside the Cells array are dropped, and the centre cell itself is left
                // out below.
                if (idOfCell >= 0 && idOfCell < GridScript.Cells.Length)
                {
                    if (x != 0 || z != 0)
                    {
                        var distance = (int)Vector2.Distance(GridScript.Cells[idOfCell].transform.position, cell.transform.position);
                        if (distance < 15)
                        {
                            nextIds.Add(idOfCell, distance);
                        }
                    }
                }
            }
        }

        // Sorting keys by their stored distance puts the closest cells first, so they get the
        // higher scores in AllocateCellHitPoints.
        return nextIds
            .Select(x => x.Key)
            .OrderBy(x => nextIds[x]).ToList();
    }
    #endregion
}
