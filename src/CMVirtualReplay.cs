/*
 * Plays a short virtual replay of a match moment over the live view. StartReplay drives it: it
 * reads replay counts from a JSON file in streaming assets and picks one scene name from
 * dictionaries filled in Start, keyed by shot type, goal moment, attack side and penalty height.
 * It then builds a fresh holder object with a ReplayBehavior, spawns the replay canvas, and hands
 * over jersey colours and the scorer name. SetupReplayBehaviour waits for the behaviour, loads the
 * scene with a random camera, runs the intro animation, waits while it plays, then runs the outro.
 * The holder and canvas created for each replay are destroyed only by TidyUpAfterReplayFinished.
 */
using Enums.Tactics.PlayStyle;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetReplay;
using StateMachines.MatchViewStates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CMVirtualReplay : MonoBehaviour {

    /// <summary>
    /// Encoding used only when reading replays.json in LoadReplayCounts.
    /// </summary>
    private Encoding encoding = Encoding.GetEncoding("utf-8");
    /// <summary>
    /// Copied onto the ReplayBehavior when it is created and passed back to it in Load.
    /// </summary>
    public Color PlayerMarkColor = Color.green;
    /// <summary>
    /// CreateReplayList maps every value except None to a replay folder name and throws on None.
    /// AddSceneBasedOnParameters only tells Penalty apart from all other values.
    /// </summary>
    public enum ShotType
    {
        //None
        None,
        //penalty
        Penalty,

        //Shots out of play
        FreeKick,
        Corner,

        //Regular shots
        QuickAttack,
        Positional,
        PenaltyArea,
        Other
    }
    /// <summary>
    /// Used as the inner key of both scene dictionaries and mapped to a folder name in
    /// CreateReplayList, where None throws.
    /// </summary>
    public enum GoalMoment
    {
        None,
        ChanceSave,
        ChanceMiss,
        Goal,
        Autogoal
    }
    /// <summary>
    /// Any serialized value is replaced by a new holder on each call to
    /// CreateReplayBehaviourObject.
    /// </summary>
    [SerializeField]
    GameObject replayBehaviorHolder;
    [SerializeField]
    NetReplay.ReplayBehavior replayBehavior;

    /// <summary>
    /// Scene names keyed by attack side, then goal moment; used for every shot type except Penalty.
    /// </summary>
    Dictionary<AttackSides, Dictionary<GoalMoment, List<string>>> NonStandardScenes;
    /// <summary>
    /// Penalty scene names keyed by shot height, then goal moment.
    /// </summary>
    Dictionary<PenaltyShotHeight, Dictionary<GoalMoment, List<string>>> PenaltyScenes;
    /// <summary>
    /// Candidate replay names for the current replay. It is rebuilt per replay, and
    /// SetupReplayBehaviour picks one entry at random.
    /// </summary>
    List<string> replays;

    [Header("Prefab")]
    public GameObject ReplayCanvasPrefab;

    [Header("References")]
    public Canvas CameraCanvas;
    public ReplayCanvas replayCanvas;
    public GameObject Mask;
    public GameObject Logo;
    public GameObject TopBar;
    public GameObject BottomBar;
    public GameObject Border;
    public Rect CameraRect;
    /// <summary>
    /// Canvas instance spawned for the current replay; destroyed in TidyUpAfterReplayFinished.
    /// </summary>
    private GameObject LocalRepCanv;

    //Camera Animation 
    //Translation Camera
    private Vector3 selectedCameraPositionOrigin;
    /// <summary>
    /// Start and End are fixed local positions for the intro and outro camera moves; Origin is
    /// captured from the camera after loading.
    /// </summary>
    private Vector3 selectedCameraPositionStart;
    private Vector3 selectedCameraPositionEnd;
    //Rotation Camera
    private Quaternion targetCamRot;
    private Quaternion targetCamRotEnd;
    private Quaternion originalCamRot;
    private float TiltZ;
    private float TiltY;
    private float tiltAngle;

    /// <summary>
    /// Camera culling mask saved before it is narrowed to the ReplayUI layer, restored partway
    /// through the intro.
    /// </summary>
    private int originalCullingMask;

    //Canvas Animations
    private Vector3 TopBarOrigin;
    /// <summary>
    /// The bars slide from Begin to their captured Origin and later from Origin to End, all as
    /// local positions.
    /// </summary>
    private Vector3 TopBarBegin = new Vector3(-2515f, -1251f, 0f);
    private Vector3 TopBarEnd = new Vector3(1200f, 2456f, 0f);
    private Vector3 BottomBarOrigin;
    private Vector3 BottomBarBegin = new Vector3(2515f, 1251f, 0f);
    private Vector3 BottomBarEnd = new Vector3(-1200f, -2456f, 0f);

    /// <summary>
    /// Border colour at full alpha; the border fades in from the same colour at alpha 0.
    /// </summary>
    private Color BorderOriginal = new Color(0.3f, 0.3f, 0.3f, 1f);
    /// <summary>
    /// StartReplay indexes these dictionaries, so this must have run before a replay starts.
    /// </summary>
    private void Start()
    {
        NonStandardScenes = VirtualReplaySceneCategorizer.GetNonStandardSceneDict();
        PenaltyScenes = VirtualReplaySceneCategorizer.GetPenaltySceneDict();
    }
    /// <summary>
    /// Replaces ReplayCount on each call. Each top-level JSON key is a shot folder whose value maps
    /// moment names to replay numbers, e.g. {"corner":{"hit":[1,2]}} gives
    /// ReplayCount["corner"]["hit"] = [1,2]. The read is synchronous and the single yield comes
    /// after it.
    /// </summary>
    public IEnumerator LoadReplayCounts()
    {
        Debug.Log("Loading ReplayData..");
        ReplayCount = new Dictionary<string, Dictionary<string, List<int>>>();
        var filename = "ReplayCount/replays.json";
        var streaming_asset_path = Application.streamingAssetsPath;
        var streaming_asset_file_path = Path.Combine(streaming_asset_path, filename);

        // A missing file only logs an error and leaves ReplayCount empty; the success message
        // below is logged anyway.
        if (File.Exists(streaming_asset_file_path))
        {
            string localize_data = File.ReadAllText(streaming_asset_file_path, encoding);
            JObject o = JObject.Parse(localize_data);
            Dictionary<string, List<int>> parsedDict;
            foreach (var entry in o)
            {
                var replayName = entry.Key;
                var value = o[entry.Key];
                // Each value must deserialize as an object of string to list of int, or ToObject
                // throws.
                parsedDict = value.ToObject<Dictionary<string, List<int>>>();
                ReplayCount.Add(replayName, parsedDict);

            }
        }
        else
        {
            Debug.LogError("Cannot find localize file");
        }
        Debug.Log("Replay Count File loaded.");
        yield return null;
    }
    /// <summary>
    /// The order matters: the scene is chosen before the holder exists, and colours and scorer are
    /// set before Initialize and Load. The coroutine ends only after the outro animation.
    /// </summary>
    public IEnumerator StartReplay(Jersey shootingTeam, Jersey defTeam, GoalMoment moment, ShotType shotType, AttackSides side, PenaltyShotHeight height, string scorerName)
    {
        //Load the dictionary with all the Replay names 
        yield return LoadReplayCounts();


        AddSceneBasedOnParameters(moment, shotType, side, height);


        // Jersey colours and scorer name stored here are read back from the behaviour's fields
        // when SetupReplayBehaviour calls Load.
        CreateReplayBehaviourObject(shootingTeam, defTeam, scorerName);
        //Initialize the Replay behaviour
        yield return replayBehavior.Initialize();
        yield return SetupReplayBehaviour();
    }

    /// <summary>
    /// Run after StartReplay finishes; it lets the behaviour clean up before its holder and the
    /// spawned canvas are destroyed.
    /// </summary>
    public void TidyUpAfterReplayFinished()
    {
        replayBehavior.TidyUpReplay();
        GUIUtilities.DestroyGUI(this.LocalRepCanv);
        GUIUtilities.DestroyGUI(this.replayBehaviorHolder);
    }
    /// <summary>
    /// A jersey equal to the current user's home or away jersey gets user-mapped colours; any other
    /// jersey gets base colours. The shooting side always fills the team1 slots and the defending
    /// side the team2 slots.
    /// </summary>
    private void SetJerseyColors(ReplayBehavior repBeh, Jersey shoot, Jersey def)
    {

        if (shoot == GameManager.Instance.GetClubOfCurrentUser().GetJersey(home: true) ||shoot == GameManager.Instance.GetClubOfCurrentUser().GetJersey(home: false))
        {
            repBeh.team1_shirt_color = SettingsService.Instance.JerseyUtils.GetUserColorFromID(shoot.JerseyColorID);
            repBeh.team1_shorts_color = SettingsService.Instance.JerseyUtils.GetUserColorFromID(shoot.ShortsColorID);
            repBeh.team1_stockings_color = SettingsService.Instance.JerseyUtils.GetUserColorFromID(shoot.SocksColorID);
        }
        else
        {
            repBeh.team1_shirt_color = SettingsService.Instance.JerseyUtils.GetBaseColorFromID(shoot.JerseyColorID);
            repBeh.team1_shorts_color = SettingsService.Instance.JerseyUtils.GetBaseColorFromID(shoot.ShortsColorID);
            repBeh.team1_stockings_color = SettingsService.Instance.JerseyUtils.GetBaseColorFromID(shoot.SocksColorID);
        }

        if (def == GameManager.Instance.GetClubOfCurrentUser().GetJersey(home: true) || def == GameManager.Instance.GetClubOfCurrentUser().GetJersey(home: false))
        {
            repBeh.team2_shirt_color = SettingsService.Instance.JerseyUtils.GetUserColorFromID(def.JerseyColorID);
            repBeh.team2_shorts_color = SettingsService.Instance.JerseyUtils.GetUserColorFromID(def.ShortsColorID);
            repBeh.team2_stockings_color = SettingsService.Instance.JerseyUtils.GetUserColorFromID(def.SocksColorID);
        }
        else
        {
            repBeh.team2_shirt_color = SettingsService.Instance.JerseyUtils.GetBaseColorFromID(def.JerseyColorID);
            repBeh.team2_shorts_color = SettingsService.Instance.JerseyUtils.GetBaseColorFromID(def.ShortsColorID);
            repBeh.team2_stockings_color = SettingsService.Instance.JerseyUtils.GetBaseColorFromID(def.SocksColorID);
        }




        // Because the shooter is always team1, team1 is always marked as the scoring side.
        repBeh.firstTeamScores = true;
    }
    private void SetScorerName(ReplayBehavior repBeh, string name)
    {
        repBeh.scorerName = name;
    }
    /// <summary>
    /// Each call makes a new holder and a new canvas instance. The serialized UI references are
    /// re-pointed at that instance's ReplayCanvas parts, and autoLoad is turned off so the
    /// behaviour waits for the explicit Load in SetupReplayBehaviour.
    /// </summary>
    private void CreateReplayBehaviourObject(Jersey shootingTeam, Jersey defTeam, string scorer)
    {
        replayBehaviorHolder = new GameObject("VirtualReplayHolder");
        replayBehaviorHolder.AddComponent<ReplayBehavior>();

        replayBehavior = replayBehaviorHolder.GetComponent<ReplayBehavior>();
        replayBehavior.CameraRect = this.CameraRect;
        replayBehavior.PlayerMarkColor = PlayerMarkColor;

        LocalRepCanv = GUIUtilities.SpawnGUI(ReplayCanvasPrefab, true, this.transform);
        CameraCanvas = this.LocalRepCanv.GetComponent<Canvas>();

        this.replayCanvas = CameraCanvas.GetComponent<ReplayCanvas>();
        this.Logo = replayCanvas.Logo.gameObject;
        this.TopBar = replayCanvas.TopBar;
        this.BottomBar = replayCanvas.BottomBar;
        this.Border = replayCanvas.Border;
        this.Mask = replayCanvas.Mask;
        replayBehavior.autoLoad = false;
        SetJerseyColors(replayBehavior, shootingTeam, defTeam);
        SetScorerName(replayBehavior, scorer);

    }
    /// <summary>
    /// Builds candidate paths from ReplayCount, so LoadReplayCounts must have run first. Example:
    /// QuickAttack and Goal map to "goal-quick" and "hit"; with ReplayCount["goal-quick"]["hit"] =
    /// [1,3] the list becomes "goal-quick/hit/1" and "goal-quick/hit/3".
    /// </summary>
    private void CreateReplayList(GoalMoment goalMoment, ShotType shotType)
    {
        this.replays = new List<string>();
        string shot = "";
        string moment = "";
        switch (shotType)
        {
            case ShotType.Corner:
                shot = "corner";
                break;
            case ShotType.FreeKick:
                shot = "free-kick";
                break;
            case ShotType.Other:
                shot = "goal-other";

                break;
            case ShotType.PenaltyArea:
                shot = "goal-pen-area";

                break;
            case ShotType.Positional:
                shot = "goal-pos";

                break;
            case ShotType.QuickAttack:
                shot = "goal-quick";
                break;
            case ShotType.Penalty:
                shot = "penalty";
                break;
            default:
                throw new Exception("GoalCalculation did not set ShotType correctly.");
        }
        switch (goalMoment)
        {
            case GoalMoment.Autogoal:
                moment = "auto";
                break;
            case GoalMoment.Goal:
                moment = "hit";
                break;
            case GoalMoment.ChanceMiss:
                moment = "miss";
                break;
            case GoalMoment.ChanceSave:
                moment = "save";
                break;
            default:
                throw new Exception("GoalCalculation did not set GoalMoment correctly.");
        }

        // Throws KeyNotFoundException if the loaded counts have no entry for this shot or moment.
        AddPath(shot, moment);
    }
    /// <summary>
    /// Leaves exactly one scene name in replays, or throws. Penalties use the height dictionary
    /// with a fallback across heights; every other shot type uses the side dictionary with no
    /// fallback.
    /// </summary>
    private void AddSceneBasedOnParameters(GoalMoment goalMoment, ShotType shotType, AttackSides side, PenaltyShotHeight height)
    {
        replays = new List<string>();
        if (shotType == ShotType.Penalty)
        {


            // Preferred case: the requested height has a non-empty list for this moment.
            if (PenaltyScenes[height].ContainsKey(goalMoment) && PenaltyScenes[height][goalMoment].Count > 0)
            {
                replays.Add(PenaltyScenes[height][goalMoment][UnityEngine.Random.Range(0, PenaltyScenes[height][goalMoment].Count)]);
            }
            else
            {
                // Throws when none of the three heights has a key for this moment at all.
                if (!PenaltyScenes[height].ContainsKey(goalMoment))
                {
                    if (PenaltyScenes[PenaltyShotHeight.High].ContainsKey(goalMoment))
                    {
                        height = PenaltyShotHeight.High;
                    }
                    else if (PenaltyScenes[PenaltyShotHeight.Low].ContainsKey(goalMoment))
                    {
                        height = PenaltyShotHeight.Low;
                    }
                    else if (PenaltyScenes[PenaltyShotHeight.Middle].ContainsKey(goalMoment))
                    {
                        height = PenaltyShotHeight.Middle;
                    }
                    else
                    {
                        throw new System.Exception("No PenaltyScene for such a goalMoment");
                    }
                }
                // The fallback searches High, Low, then Middle for a non-empty list. The random
                // bound comes from the list that is chosen.
                if (PenaltyScenes[PenaltyShotHeight.High].ContainsKey(goalMoment) && PenaltyScenes[PenaltyShotHeight.High][goalMoment].Count > 0)
                {
                    replays.Add(PenaltyScenes[PenaltyShotHeight.High][goalMoment][UnityEngine.Random.Range(0, PenaltyScenes[PenaltyShotHeight.High][goalMoment].Count)]);
                }
                else if (PenaltyScenes[PenaltyShotHeight.Low].ContainsKey(goalMoment) && PenaltyScenes[PenaltyShotHeight.Low][goalMoment].Count > 0)
                {
                    replays.Add(PenaltyScenes[PenaltyShotHeight.Low][goalMoment][UnityEngine.Random.Range(0, PenaltyScenes[PenaltyShotHeight.Low][goalMoment].Count)]);
                }
                else if (PenaltyScenes[PenaltyShotHeight.Middle].ContainsKey(goalMoment) && PenaltyScenes[PenaltyShotHeight.Middle][goalMoment].Count > 0)
                {
                    replays.Add(PenaltyScenes[PenaltyShotHeight.Middle][goalMoment][UnityEngine.Random.Range(0, PenaltyScenes[PenaltyShotHeight.Middle][goalMoment].Count)]);
                }
                else
                {
                    throw new System.Exception("No PenaltyScenes");
                }
            }
            
        }
        else
        {
            // Random.Range with int bounds excludes the upper bound, so with three names the index
            // is 0, 1 or 2. A missing key throws KeyNotFoundException, and an empty list yields
            // index 0 and an out-of-range error.
            replays.Add(NonStandardScenes[side][goalMoment][UnityEngine.Random.Range(0, NonStandardScenes[side][goalMoment].Count)]);
        }
    }
    /// <summary>
    /// Runs the playback after StartReplay has initialised the behaviour. It waits for readiness,
    /// loads the chosen scene, prepares canvas and layers, animates in, waits out playback, then
    /// animates out.
    /// </summary>
    private IEnumerator SetupReplayBehaviour()
    {
        while (!replayBehavior.IsReady) // wait for the replay behaviour to read the replay file
        {
            Debug.Log("Replaybehaviour not yet fully initialized.");
            yield return null;
        }

        #region CameraID-Selection
        //Randomizing Camera
        int camID = UnityEngine.Random.Range(0, 4);
        // Range(0, 4) yields 0 to 3; rerolling 2 leaves camera 0, 1 or 3.
        while (camID == 2) { camID = UnityEngine.Random.Range(0, 4); }
        replayBehavior.CameraID = camID;
        #endregion
        // AddSceneBasedOnParameters leaves one entry, so this index is 0; an empty list would
        // throw here.
        int index = UnityEngine.Random.Range(0, replays.Count);
        var filename = replays[index];
        #region Load ReplayFile
        replayBehavior.Load(filename, replayBehavior.team1_shirt_color, replayBehavior.team1_shorts_color, replayBehavior.team1_stockings_color, replayBehavior.team1_gk_shirt_color, replayBehavior.team1_gk_shorts_color, replayBehavior.team1_gk_stockings_color, replayBehavior.team2_shirt_color, replayBehavior.team2_shorts_color, replayBehavior.team2_stockings_color, replayBehavior.team2_gk_shirt_color, replayBehavior.team2_gk_shorts_color, replayBehavior.team2_gk_stockings_color, replayBehavior.PlayerMarkColor, replayBehavior.scorerName, replayBehavior.showBallTrack, replayBehavior.showPlayerCircles, replayBehavior.firstTeamScores);

        // Load makes the behaviour not ready again; the camera is also needed by the canvas and
        // animation setup below.
        while (!replayBehavior.IsReady || replayBehavior.selectedCamera == null)
        {
            Debug.Log("<color=yellow>Replay Behaviour not yet loaded.</color>");
            yield return null;
        }
        #endregion
        #region Setup Canvas & layer stuff
        // Must follow loading, since the canvas is bound to and sized by the selected camera.
        SetupCanvasObjects();

        // The replay objects move to the Replay layer, and the camera is narrowed to ReplayUI so
        // only the overlay shows until the intro restores the saved mask. Example: if ReplayUI
        // were layer 8, the mask would be 1 << 8 = 256.
        replayBehaviorHolder.layer = LayerMask.NameToLayer("Replay");
        GUIUtilities.RunOnChildrenRecursive(replayBehaviorHolder, child => child.layer = LayerMask.NameToLayer("Replay"));
        originalCullingMask = replayBehavior.selectedCamera.cullingMask;
        replayBehavior.selectedCamera.cullingMask = 1 << LayerMask.NameToLayer("ReplayUI");
        #endregion
        #region Setup Camera Movement variables
        //Init variables for Camera Rotation
        selectedCameraPositionOrigin = replayBehavior.selectedCamera.transform.localPosition;
        selectedCameraPositionStart = new Vector3(0, 0, -70);
        selectedCameraPositionEnd = new Vector3(0, 0, -10);

        tiltAngle = 90;

        // Euler(0, 90, 90): the camera starts the intro turned 90 degrees about both Y and Z.
        targetCamRot = Quaternion.Euler(0, tiltAngle, tiltAngle);
        targetCamRotEnd = Quaternion.Euler(0, 0, -10);
        originalCamRot = replayBehavior.selectedCamera.transform.rotation;
        #endregion
        #region Start Canvas Animations
        yield return CanvasAnimationsBegin();
        #endregion



        // Setting IsPlaying starts playback; the loop polls each frame until the behaviour clears
        // the flag.
        replayBehavior.IsPlaying = true;
        while (replayBehavior.IsPlaying)
        {
            yield return null;
        }
        // Played when playback ends, before the outro animation begins.
        UpdateLiveFeed.Instance.CallActionSound();
       
        yield return CanvasAnimationEnd();
        Debug.Log("Finished " + filename);
        yield return null;
    }
    /// <summary>
    /// Binds the canvas to the selected camera at distance 10 and sizes it to that camera's scaled
    /// pixel size. Border and mask are stretched to match, the border is made transparent for its
    /// fade-in, and the bar origins are taken from the prefab layout before any animation moves
    /// them.
    /// </summary>
    private void SetupCanvasObjects()
    {
        //Get correct backgroundsize and setup
        CameraCanvas.worldCamera = replayBehavior.selectedCamera;
        CameraCanvas.planeDistance = 10f;

        CameraCanvas.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, replayBehavior.selectedCamera.scaledPixelWidth);
        CameraCanvas.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, replayBehavior.selectedCamera.scaledPixelHeight);

        Border.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CameraCanvas.GetComponent<RectTransform>().rect.width);
        Border.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, CameraCanvas.GetComponent<RectTransform>().rect.height);
        Border.GetComponent<Image>().color = new Color(BorderOriginal.r, BorderOriginal.g, BorderOriginal.b, 0f);

        Mask.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CameraCanvas.GetComponent<RectTransform>().rect.width);
        Mask.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, CameraCanvas.GetComponent<RectTransform>().rect.height);
        Mask.GetComponent<Image>().color = Color.white;

        TopBarOrigin = TopBar.transform.localPosition;
        BottomBarOrigin = BottomBar.transform.localPosition;

    }

    /// <summary>
    /// Starts the border fade, camera move and turn, and both bar slides together, waiting only on
    /// the top bar (1 s, the same as the bottom). The 2.2 s camera move keeps running. Then the
    /// logo fades in, the real culling mask is restored, and the logo fades out. The final bar
    /// slides are not awaited, so this returns while they still move.
    /// </summary>
    private IEnumerator CanvasAnimationsBegin()
    {
        //Set correct Camera to Replay
        replayBehavior.selectedCamera.cullingMask = 1 << LayerMask.NameToLayer("ReplayUI");

        //Start & Fade-In effects
        StartCoroutine(FadeMe(Border.GetComponent<Image>(), new Color(BorderOriginal.r, BorderOriginal.g, BorderOriginal.b, 0), BorderOriginal, 0.4f));
        StartCoroutine(TranslateMe(replayBehavior.selectedCamera.gameObject, selectedCameraPositionStart, selectedCameraPositionOrigin, 2.2f));
        StartCoroutine(RotateMe(replayBehavior.selectedCamera.gameObject, targetCamRot, originalCamRot, 1.8f));
        StartCoroutine(TranslateMe(BottomBar, BottomBarBegin, BottomBarOrigin, 1f));
        yield return StartCoroutine(TranslateMe(TopBar, TopBarBegin, TopBarOrigin, 1f));


        yield return StartCoroutine(FadeMe(Logo.GetComponent<Image>(), new Color(1, 1, 1, 0f), Color.white, 1f));
        yield return new WaitForSeconds(0.1f);
        // Restored while the logo is fully opaque, so the switch from overlay-only to the replay
        // scene happens under the logo.
        replayBehavior.selectedCamera.cullingMask = originalCullingMask;
        yield return StartCoroutine(FadeMe(Logo.GetComponent<Image>(), Color.white, new Color(1, 1, 1, 0f), 0.5f));

       StartCoroutine(TranslateMe(TopBar, TopBarOrigin, TopBarEnd, 0.5f));
        StartCoroutine(TranslateMe(BottomBar, BottomBarOrigin, BottomBarEnd, 0.5f));

    }
    /// <summary>
    /// Mirrors the intro. The camera moves and turns to its end pose over 1.8 s while the bars
    /// slide back in; then the view is cut to ReplayUI only, and the bars slide out while the
    /// border fades. A last 0.25 s wait ends the coroutine.
    /// </summary>
    private IEnumerator CanvasAnimationEnd()
    {
        StartCoroutine(TranslateMe(replayBehavior.selectedCamera.gameObject, selectedCameraPositionOrigin, selectedCameraPositionEnd, 1.8f));
        // Starts from the camera's current rotation, not originalCamRot, so nothing snaps if
        // playback changed the rotation.
        StartCoroutine(RotateMe(replayBehavior.selectedCamera.gameObject, replayBehavior.selectedCamera.gameObject.transform.rotation, targetCamRotEnd, 1.8f));

        yield return new WaitForSeconds(0.1f);
        StartCoroutine(TranslateMe(BottomBar, BottomBarBegin, BottomBarOrigin, 1f));
        yield return TranslateMe(TopBar, TopBarBegin, TopBarOrigin, 1f);

        yield return new WaitForSeconds(0.1f);
        replayBehavior.selectedCamera.cullingMask = 1 << LayerMask.NameToLayer("ReplayUI");

        StartCoroutine(TranslateMe(BottomBar, BottomBarOrigin, BottomBarEnd, 0.5f));
        StartCoroutine(FadeMe(Border.GetComponent<Image>(), BorderOriginal, new Color(BorderOriginal.r, BorderOriginal.g, BorderOriginal.b, 0f), 0.4f));
        yield return TranslateMe(TopBar, TopBarOrigin, TopBarEnd, 0.5f);

        yield return new WaitForSeconds(0.25f);

    }


    #region Coroutines
    /// <summary>
    /// Drives a rotation over customTime seconds of frame time. Progress is clamped to 1 so the
    /// last frame lands on goal exactly, and is eased with 6t^5 - 15t^4 + 10t^3: t = 0.5 stays 0.5,
    /// t = 0.25 becomes about 0.10. With customTime 0 the loop never runs and nothing moves. A
    /// destroyed target is skipped, but the timer still runs to the end.
    /// </summary>
    private IEnumerator RotateMe(GameObject Target, Quaternion origin, Quaternion goal, float customTime)
    {
        float lerpTime = customTime; //detemine strength
        float currentLerpTime = 0;
        //progressbar
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp!
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            if (Target != null)
            {
                Target.transform.rotation = Quaternion.Slerp(origin, goal, perc);
            }
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// The second argument is the start colour and the third the end colour (Lerp goes from To to
    /// From), with the same clamped easing as RotateMe. There is no null check on Target, unlike
    /// the other two.
    /// </summary>
    private IEnumerator FadeMe(Image Target, Color To, Color From, float customTime)
    {
        float lerpTime = customTime; //detemine strength
        float currentLerpTime = 0;

        //progressbar
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp!
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            Target.color = Color.Lerp(To, From, perc);
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Same timing and easing as RotateMe, applied to localPosition, so positions are relative to
    /// the target's parent.
    /// </summary>
    private IEnumerator TranslateMe(GameObject Target, Vector3 origin, Vector3 goal, float customTime)
    {
        float lerpTime = customTime; //detemine strength
        float currentLerpTime = 0;
        //progressbar
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp!
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            if (Target != null)
            {
                Target.transform.localPosition = Vector3.Lerp(origin, goal, perc);
            }
            yield return null;
        }
        yield return null;
    }
    #endregion
    void Update()
    {
    }

    /// <summary>
    /// Replay numbers keyed by shot folder, then moment name; filled by LoadReplayCounts and read
    /// by AddPath.
    /// </summary>
    private Dictionary<string, Dictionary<string, List<int>>> ReplayCount = new Dictionary<string, Dictionary<string, List<int>>>();
    /// <summary>
    /// Appends one path per listed number and does not clear replays first. Missing shot or moment
    /// keys throw KeyNotFoundException.
    /// </summary>
    private void AddPath(string shot, string goal)
    {
        //"goal-quick/hit/2"
        foreach (int i in ReplayCount[shot][goal])
        {
            var replayPath = shot + "/" + goal + "/" + i.ToString();
            replays.Add(replayPath);
            Debug.Log("Added to ReplayList: " + replayPath);
        }
    }
    #region ReplaySceneAdders


    /// <summary>
    /// These adders append fixed path lists to replays without clearing it, so each assumes replays
    /// already exists.
    /// </summary>
    private void AddCornersHit()
    {
        replays.Add("corner/hit/1");
        replays.Add("corner/hit/2");
        replays.Add("corner/hit/3");
        replays.Add("corner/hit/4");
    }
    private void AddCornersMiss()
    {
        replays.Add("corner/miss/1");
        replays.Add("corner/miss/2");
    }
    private void AddCornerSaves()
    {
        replays.Add("corner/save/1");
        replays.Add("corner/save/2");
    }

    private void AddFreeKicksAuto()
    {
        replays.Add("free-kick/autogoal/1");
    }
    private void AddFreeKicksHit()
    {
        replays.Add("free-kick/hit/1");
        replays.Add("free-kick/hit/2");
        replays.Add("free-kick/hit/3");
        replays.Add("free-kick/hit/4");
    }
    private void AddFreeKicksMiss()
    {
        replays.Add("free-kick/miss/1");
        replays.Add("free-kick/miss/2");
        replays.Add("free-kick/miss/3");
    }
    private void AddFreeKicksSave()
    {
        replays.Add("free-kick/save/1");
        replays.Add("free-kick/save/2");
        replays.Add("free-kick/save/3");
    }


    private void AddOtherGoalsAuto()
    {
        replays.Add("goal-other/autogoal/1");
        replays.Add("goal-other/autogoal/2");
        replays.Add("goal-other/autogoal/3");

    }
    private void AddOtherGoalsHit()
    {

        replays.Add("goal-other/hit/1");
        replays.Add("goal-other/hit/2");
        replays.Add("goal-other/hit/3");
        replays.Add("goal-other/hit/4");
        replays.Add("goal-other/hit/5");
        replays.Add("goal-other/hit/6");
    }
    private void AddOtherGoalsMiss()
    {
        replays.Add("goal-other/miss/2");
        replays.Add("goal-other/miss/3");
    }
    private void AddOtherGoalsSave()
    {
        replays.Add("goal-other/save/1");
    }


    /// <summary>
    /// Adds all four moments under goal-pen-area in one call: 6 autogoal, 11 hit, 4 miss and 4 save
    /// paths.
    /// </summary>
    private void AddPenalityAreaGoals()
    {
        replays.Add("goal-pen-area/autogoal/1");
        replays.Add("goal-pen-area/autogoal/2");
        replays.Add("goal-pen-area/autogoal/3");
        replays.Add("goal-pen-area/autogoal/4");
        replays.Add("goal-pen-area/autogoal/5");
        replays.Add("goal-pen-area/autogoal/6");

        replays.Add("goal-pen-area/hit/1");
        replays.Add("goal-pen-area/hit/2");
        replays.Add("goal-pen-area/hit/3");
        replays.Add("goal-pen-area/hit/4");
        replays.Add("goal-pen-area/hit/5");
        replays.Add("goal-pen-area/hit/6");
        replays.Add("goal-pen-area/hit/7");
        replays.Add("goal-pen-area/hit/8");
        replays.Add("goal-pen-area/hit/9");
        replays.Add("goal-pen-area/hit/10");
        replays.Add("goal-pen-area/hit/11");

        replays.Add("goal-pen-area/miss/1");
        replays.Add("goal-pen-area/miss/2");
        replays.Add("goal-pen-area/miss/3");
        replays.Add("goal-pen-area/miss/4");
        replays.Add("goal-pen-area/save/1");
        replays.Add("goal-pen-area/save/2");
        replays.Add("goal-pen-area/save/3");
        replays.Add("goal-pen-area/save/4");
    }
    /// <summary>
    /// Adds goal-pos paths for all four moments: 1 autogoal, 10 hit, 3 miss and 3 save.
    /// </summary>
    private void AddPositionalGoals()
    {
        replays.Add("goal-pos/autogoal/1");

        replays.Add("goal-pos/hit/1");
        replays.Add("goal-pos/hit/2");
        replays.Add("goal-pos/hit/3");
        replays.Add("goal-pos/hit/4");
        replays.Add("goal-pos/hit/5");
        replays.Add("goal-pos/hit/6");
        replays.Add("goal-pos/hit/7");
        replays.Add("goal-pos/hit/8");
        replays.Add("goal-pos/hit/9");
        replays.Add("goal-pos/hit/10");


        replays.Add("goal-pos/miss/1");
        replays.Add("goal-pos/miss/2");
        replays.Add("goal-pos/miss/3");


        replays.Add("goal-pos/save/1");
        replays.Add("goal-pos/save/2");
        replays.Add("goal-pos/save/3");


    }

    /// <summary>
    /// Adds paths under the goal-pos folder, including hit numbers 11 to 13 that AddPositionalGoals
    /// does not list.
    /// </summary>
    private void AddQuickGoals()
    {
        replays.Add("goal-pos/hit/1");
        replays.Add("goal-pos/hit/2");
        replays.Add("goal-pos/hit/3");
        replays.Add("goal-pos/hit/4");
        replays.Add("goal-pos/hit/5");
        replays.Add("goal-pos/hit/6");
        replays.Add("goal-pos/hit/7");
        replays.Add("goal-pos/hit/8");
        replays.Add("goal-pos/hit/9");
        replays.Add("goal-pos/hit/10");
        replays.Add("goal-pos/hit/11");
        replays.Add("goal-pos/hit/12");
        replays.Add("goal-pos/hit/13");


        replays.Add("goal-pos/miss/1");
        replays.Add("goal-pos/miss/2");
        replays.Add("goal-pos/miss/3");


        replays.Add("goal-pos/save/1");
        replays.Add("goal-pos/save/2");
        replays.Add("goal-pos/save/3");


    }

    /// <summary>
    /// Adds 3 hit, 2 miss and 3 save penalty paths, with no height distinction.
    /// </summary>
    private void AddPenaltyKicks()
    {
        replays.Add("penalty/hit/1");
        replays.Add("penalty/hit/2");
        replays.Add("penalty/hit/3");

        replays.Add("penalty/miss/1");
        replays.Add("penalty/miss/2");

        replays.Add("penalty/save/1");
        replays.Add("penalty/save/2");
        replays.Add("penalty/save/3");
    }
    #endregion
}

#region ReplayDataSetter
/// <summary>
/// Serializable container of ReplayItems; the constructor starts it with an empty list, never null.
/// </summary>
[System.Serializable]
public class ReplayData
{
    public List<ReplayItem> Items;
    public ReplayData()
    {
        Items = new List<ReplayItem>();
    }
}
/// <summary>
/// Serializable record of a name, goal types and counts; every field starts empty rather than null.
/// </summary>
[System.Serializable]
public class ReplayItem
{
    public string Name;
    public List<string> GoalTypes;
    public List<int> Count;
    public ReplayItem()
    {
        Name = "";
        GoalTypes = new List<string>();
        Count = new List<int>();
    }
}
#endregion
