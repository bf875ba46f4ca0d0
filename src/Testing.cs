/*
 * Plays a fixed list of replay paths through a ReplayBehavior it creates on a new GameObject, once
 * for each of camera IDs 0, 1 and 2, and wraps each replay in a scripted intro and outro on a
 * ReplayCanvas. The intro hides everything but the UI layer, flies and rotates the replay camera
 * into its pose, slides the top and bottom bars across, and fades a logo in and out; the outro
 * reverses much of this. Three easing coroutines animate position, rotation and image color on one
 * shared curve, and many run concurrently, with only some awaited.
 */
using UnityEngine;
using NetReplay;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Testing : MonoBehaviour {

    /// <summary>
    /// Created empty by CreateReplayBehaviourObject; Start adds the ReplayBehavior that
    /// theReplayBeh then holds.
    /// </summary>
    [SerializeField] private GameObject repBeh;
    [SerializeField] private ReplayBehavior theReplayBeh;
    public Canvas CameraCanvas;

    /// <summary>
    /// Set per replay in LoadReplay. The origin is the camera's own local position; start and end
    /// are the intro and outro offsets.
    /// </summary>
    private Vector3 selectedCameraPositionOrigin;
    private Vector3 selectedCameraPositionStart;
    private Vector3 selectedCameraPositionEnd;
    /// <summary>
    /// The intro slerps from targetCamRot to originalCamRot. The outro slerps from the current
    /// rotation to targetCamRotEnd.
    /// </summary>
    private Quaternion targetCamRot;
    private Quaternion targetCamRotEnd;
    private Quaternion originalCamRot;
    private float TiltZ;
    private float TiltY;
    private float tiltAngle;
    /// <summary>
    /// Holds the scene mask to restore after the intro. LoadReplay saves it only when the mask is
    /// not already UI-only, so a replay that follows an outro which left UI-only culling keeps the
    /// earlier saved value.
    /// </summary>
    private int originalCullingMask;
    public ReplayCanvas ReplayCanvasRefs;
    
    /// <summary>
    /// Resting positions of the bars, read in Start. Intros slide each bar from its Begin position
    /// to this origin, and outros from here to its End position.
    /// </summary>
    private Vector3 TopBarOrigin;
    private Vector3 BottomBarOrigin;

    /// <summary>
    /// Both bars travel along diagonals with equal x and y steps, in opposite directions. The top
    /// bar moves from (-1224,-857) to (897,1264), a shift of 2121 on each axis; the bottom bar
    /// shifts by -2120 on each axis.
    /// </summary>
    private Vector3 TopBarBegin = new Vector3(-1224, -857, 0);
    private Vector3 TopBarEnd = new Vector3(897, 1264, 0);
    private Vector3 BottomBarBegin = new Vector3(1250, 910, 0);
    private Vector3 BottomBarEnd = new Vector3(-870, -1210, 0);




    private List<string> replays;

    




    /// <summary>
    /// Only makes the empty holder; Start adds the component afterwards, so this call must come
    /// before AddComponent.
    /// </summary>
    private void CreateReplayBehaviourObject()
    {
       
        repBeh = new GameObject("replayBehaviour");
    }

	void Start ()
    {
        replays = new List<string>();

        // Builds 100 paths: 8 corners, 11 free kicks, 12 other, 25 penalty-area, 17 positional, 19
        // quick and 8 penalties. The list keeps duplicates, so paths added by both
        // addPositionalGoals and addQuickGoals, such as goal-pos/hit/1, play twice per camera.
        AddCorners();
        AddFreeKicks();
        AddOtherGoals();
        AddPenalityAreaGoals();
        addPositionalGoals();
        addQuickGoals();
        AddPenaltyKicks();

        CreateReplayBehaviourObject();

        Debug.Log("Count of Replays: "+replays.Count.ToString());

        // autoLoad is turned off before Initialize runs; LoadReplay later loads each path
        // explicitly.
        repBeh.AddComponent<NetReplay.ReplayBehavior>();
        theReplayBeh = repBeh.GetComponent<NetReplay.ReplayBehavior>();
        theReplayBeh.autoLoad = false;

        // CameraCanvas must be assigned and carry a ReplayCanvas, since its TopBar and BottomBar
        // positions are read next.
        ReplayCanvasRefs = CameraCanvas.GetComponent<ReplayCanvas> ();

        // Captured before any animation moves the bars, because every intro and outro slides
        // relative to these positions.
        TopBarOrigin = ReplayCanvasRefs.TopBar.transform.localPosition;
        BottomBarOrigin = ReplayCanvasRefs.BottomBar.transform.localPosition;


        StartCoroutine(InitializeReplayBehaviour());

    }

    /// <summary>
    /// Waits on whatever Initialize returns before Loop starts the playback sequence.
    /// </summary>
    private IEnumerator InitializeReplayBehaviour()
    {
        yield return  theReplayBeh.Initialize();

        Loop();
    }


    /// <summary>
    /// Each entry has the form shot/outcome/number and is passed unchanged as the first Load
    /// argument.
    /// </summary>
    private void AddCorners(){
        replays.Add("corner/hit/1");
        replays.Add("corner/hit/2");
        replays.Add("corner/hit/3");
        replays.Add("corner/hit/4");
        replays.Add("corner/miss/1");
        replays.Add("corner/miss/2");
        replays.Add("corner/save/1");
        replays.Add("corner/save/2");
    }

     private void AddFreeKicks(){
        replays.Add("free-kick/autogoal/1");
        replays.Add("free-kick/hit/1");
        replays.Add("free-kick/hit/2");
        replays.Add("free-kick/hit/3");
        replays.Add("free-kick/hit/4");
        replays.Add("free-kick/miss/1");
        replays.Add("free-kick/miss/2");
        replays.Add("free-kick/miss/3");
        replays.Add("free-kick/save/1");
        replays.Add("free-kick/save/2");
        replays.Add("free-kick/save/3");
    }

    private void AddOtherGoals(){
        replays.Add("goal-other/autogoal/1");
        replays.Add("goal-other/autogoal/2");
        replays.Add("goal-other/autogoal/3");
        replays.Add("goal-other/hit/1");
        replays.Add("goal-other/hit/2");
        replays.Add("goal-other/hit/3");
        replays.Add("goal-other/hit/4");
        replays.Add("goal-other/hit/5");
        replays.Add("goal-other/hit/6");
        replays.Add("goal-other/miss/2");
        replays.Add("goal-other/miss/3");
        replays.Add("goal-other/save/1");
    }

    private void AddPenalityAreaGoals(){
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

    private void addPositionalGoals(){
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

    private void addQuickGoals(){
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

    private void AddPenaltyKicks(){
        replays.Add("penalty/hit/1");
        replays.Add("penalty/hit/2");
        replays.Add("penalty/hit/3");
        replays.Add("penalty/miss/1");
        replays.Add("penalty/miss/2");
        replays.Add("penalty/save/1");
        replays.Add("penalty/save/2");
        replays.Add("penalty/save/3");
    }



    /// <summary>
    /// Sets up a ReplayBehavior for one path, with autoLoad_data set to that path, a red player
    /// mark and a fixed CameraRect. It then calls Load with the behavior's own colors and flags,
    /// yields once, and does not wait for loading or playback.
    /// </summary>
    private IEnumerator PlayBehaviour(string toplay){
       
        repBeh.AddComponent<NetReplay.ReplayBehavior>();
        ReplayBehavior behav = repBeh.GetComponent<NetReplay.ReplayBehavior>();
        behav.autoLoad = false;

        behav.autoLoad_data = toplay;
        behav.PlayerMarkColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        behav.CameraRect = new Rect(0.2286f,0.274f, 0.54f, 0.626f);

        behav.Load(toplay,
                        behav.team1_shirt_color,
                        behav.team1_shorts_color,
                        behav.team1_stockings_color,
                        behav.team1_gk_shirt_color,
                        behav.team1_gk_shorts_color,
                        behav.team1_gk_stockings_color,
                        behav.team2_shirt_color,
                        behav.team2_shorts_color,
                        behav.team2_stockings_color,
                        behav.team2_gk_shirt_color,
                        behav.team2_gk_shorts_color,
                        behav.team2_gk_stockings_color,
                        behav.PlayerMarkColor,
                        behav.scorerName,
                        behav.showBallTrack,
                        behav.showPlayerCircles,
                        behav.firstTeamScores
                    );

        yield return null;
    }


     /// <summary>
     /// The outer loop runs over camera IDs 0 to 2 and the inner loop over every path. With 100
     /// paths this gives 300 intro-play-outro cycles, all of camera 0 first.
     /// </summary>
     private IEnumerator LoadReplay()
    {
        // Checked once, not polled: when the behavior is not ready, this waits a single frame and
        // then continues.
        if(!theReplayBeh.IsReady)
        {
            Debug.Log("Replaybehaviour not yet fully initialized.");
            yield return null;
        }

        for(int cid=0; cid < 3; cid++)
        {
            Debug.Log("Testing Camera "+cid.ToString());
            theReplayBeh.CameraID = cid;

            foreach(string current in replays) 
            {
                // Passes the behavior's own colors and flags back, so only the path and CameraID
                // vary between runs.
                theReplayBeh.Load(
                    current,
                    theReplayBeh.team1_shirt_color,
                    theReplayBeh.team1_shorts_color,
                    theReplayBeh.team1_stockings_color,
                    theReplayBeh.team1_gk_shirt_color,
                    theReplayBeh.team1_gk_shorts_color,
                    theReplayBeh.team1_gk_stockings_color,
                    theReplayBeh.team2_shirt_color,
                    theReplayBeh.team2_shorts_color,
                    theReplayBeh.team2_stockings_color,
                    theReplayBeh.team2_gk_shirt_color,
                    theReplayBeh.team2_gk_shorts_color,
                    theReplayBeh.team2_gk_stockings_color,
                    theReplayBeh.PlayerMarkColor,
                    theReplayBeh.scorerName,
                    theReplayBeh.showBallTrack,
                    theReplayBeh.showPlayerCircles,
                    theReplayBeh.firstTeamScores
                );

                //Fading in
                if (theReplayBeh.selectedCamera.cullingMask != 1 << LayerMask.NameToLayer("UI"))
                    originalCullingMask = theReplayBeh.selectedCamera.cullingMask;
                // UI-only culling hides the replay scene while the intro runs.
                theReplayBeh.selectedCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
                // Mask and Border are sized to half the canvas, for example 960 by 540 on a 1920
                // by 1080 canvas.
                ReplayCanvasRefs.Mask.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CameraCanvas.GetComponent<RectTransform>().rect.width/2);
                ReplayCanvasRefs.Mask.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, CameraCanvas.GetComponent<RectTransform>().rect.height/2);
                ReplayCanvasRefs.Border.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, CameraCanvas.GetComponent<RectTransform>().rect.width/2);
                ReplayCanvasRefs.Border.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, CameraCanvas.GetComponent<RectTransform>().rect.height/2);

                // Read after Load, so this is the pose of the camera selected for this replay.
                // Position works in local space, while rotation uses world space.
                selectedCameraPositionOrigin = theReplayBeh.selectedCamera.transform.localPosition;
                selectedCameraPositionStart = new Vector3 (0, 0, -70);
                selectedCameraPositionEnd = new Vector3 (0, 0, -10);
                tiltAngle = 90;
                targetCamRot = Quaternion.Euler(0, tiltAngle, tiltAngle);
                targetCamRotEnd = Quaternion.Euler(0, 0, -10);
                originalCamRot = theReplayBeh.selectedCamera.transform.rotation;
                theReplayBeh.selectedCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
                // Camera translation (2.2 s), camera rotation (1.8 s) and the bottom bar slide all
                // run unawaited. Only the 1 s top bar slide and then the 1 s logo fade are
                // awaited. With the 0.1 s pause, the mask is restored about 2.1 s in, while the
                // camera is still finishing its move.
                StartCoroutine(TranslateMe(theReplayBeh.selectedCamera.gameObject, selectedCameraPositionStart, selectedCameraPositionOrigin, 2.2f));
                StartCoroutine(RotateMe(theReplayBeh.selectedCamera.gameObject, targetCamRot, originalCamRot, 1.8f));
                StartCoroutine(TranslateMe(ReplayCanvasRefs.BottomBar, BottomBarBegin, BottomBarOrigin, 1));
                yield return StartCoroutine(TranslateMe(ReplayCanvasRefs.TopBar, TopBarBegin, TopBarOrigin, 1));
                yield return StartCoroutine(FadeMe(ReplayCanvasRefs.Logo.GetComponent<Image>(), new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.white, 1));
              

                yield return new WaitForSeconds(0.1f);
                // Restores the saved scene mask so the replay becomes visible.
                theReplayBeh.selectedCamera.cullingMask = originalCullingMask;
                // The logo fade-out is awaited; then both bars slide out for 0.5 s while playback
                // already starts.
                yield return StartCoroutine(FadeMe(ReplayCanvasRefs.Logo.GetComponent<Image>(), Color.white, new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.5f));
                StartCoroutine(TranslateMe(ReplayCanvasRefs.TopBar, TopBarOrigin, TopBarEnd, 0.5f));
                StartCoroutine(TranslateMe(ReplayCanvasRefs.BottomBar, BottomBarOrigin, BottomBarEnd, 0.5f));



                // Polled every frame until IsPlaying is false again.
                theReplayBeh.IsPlaying = true;

                while( theReplayBeh.IsPlaying)
                {
                    yield return null;
                }

                // Outro: the camera moves to (0,0,-10) and rotates from its current rotation to
                // targetCamRotEnd over 1.8 s; neither animation is awaited.
                StartCoroutine(TranslateMe(theReplayBeh.selectedCamera.gameObject, selectedCameraPositionOrigin, selectedCameraPositionEnd, 1.8f));
                StartCoroutine(RotateMe(theReplayBeh.selectedCamera.gameObject, theReplayBeh.selectedCamera.gameObject.transform.rotation, targetCamRotEnd, 1.8f));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(TranslateMe(ReplayCanvasRefs.BottomBar, BottomBarBegin, BottomBarOrigin, 1));
                // Yielding the IEnumerator directly runs it as a nested coroutine, so the 1 s top
                // bar slide is waited for.
                yield return TranslateMe(ReplayCanvasRefs.TopBar, TopBarBegin, TopBarOrigin, 1);
                yield return new WaitForSeconds(0.1f);
                // Hides the scene again before the bars slide out. The mask stays UI-only until
                // the next intro restores the saved value.
                theReplayBeh.selectedCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
                StartCoroutine(TranslateMe(ReplayCanvasRefs.BottomBar, BottomBarOrigin, BottomBarEnd, 0.5f));
                yield return TranslateMe(ReplayCanvasRefs.TopBar, TopBarOrigin, TopBarEnd, 0.5f);

                // Holds the UI-only screen for 2 s before the next path loads.
                yield return new WaitForSeconds(2);

                yield return null;
            }
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// All three tween coroutines share this shape. Elapsed time is clamped to customTime so the
    /// last frame lands exactly on the goal, and the ratio t goes through 6t^5 - 15t^4 + 10t^3,
    /// which starts and ends with zero speed; t = 0.25 gives about 0.104 and t = 0.5 gives 0.5. A
    /// customTime of zero or less skips the loop and leaves the target untouched.
    /// </summary>
    IEnumerator RotateMe(GameObject Target, Quaternion origin, Quaternion goal, float customTime)
    {
        float lerpTime = customTime;
        float currentLerpTime = 0f;

        
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if(currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);

            // Sets world rotation, unlike TranslateMe, which sets local position.
            Target.transform.rotation = Quaternion.Slerp(origin, goal, perc);

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Applies the same curve to the Image color, so the alpha values of From and To set the fade
    /// direction.
    /// </summary>
    IEnumerator FadeMe (Image Target, Color From, Color To, float customTime)
    {
        float lerpTime = customTime;
        float currentLerpTime = 0f;

        
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if(currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);

            Target.color = Color.Lerp(From, To, perc);

            yield return null;
        }
        yield return null;

    }

    /// <summary>
    /// Applies the same curve to localPosition, so origin and goal are in the parent's space.
    /// </summary>
    IEnumerator TranslateMe (GameObject Target, Vector3 origin, Vector3 goal, float customTime)
    {
        float lerpTime = customTime;
        float currentLerpTime = 0f;

        
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if(currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);

            Target.transform.localPosition = Vector3.Lerp(origin, goal, perc);

            yield return null;
        }
        // One extra frame passes after the goal is reached before the caller resumes.
        yield return null;
    }



    /// <summary>
    /// Starts the full LoadReplay sequence as its own coroutine.
    /// </summary>
    void Loop()
    {
        StartCoroutine(LoadReplay());
        
    }



	void Update () {
	
	}
}
