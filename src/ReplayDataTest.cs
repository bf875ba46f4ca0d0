/*
 * Reads replays.json from the streaming assets folder into a nested map of shot type to outcome to
 * replay numbers. It turns every shot/outcome pair into path strings like "corner/hit/2", creates
 * and initializes a ReplayBehavior on a new GameObject, then plays each path once with camera 0.
 * Start fixes the order: the JSON must be loaded before CreateReplayList reads it, and Initialize
 * must finish before PlayReplay starts loading.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class ReplayDataTest : MonoBehaviour {
    [SerializeField] private GameObject replayBehaviorHolder;
    [SerializeField] private NetReplay.ReplayBehavior replayBehavior;
    [Header("Prefab")]
    public GameObject ReplayCanvasPrefab;
    /// <summary>
    /// Used as the file encoding when WithNewton reads the JSON text.
    /// </summary>
    private Encoding encoding = Encoding.GetEncoding("utf-8");

    public enum ShotType {
        None,
        Penalty,
        FreeKick,
        Corner,
        QuickAttack,
        Positional,
        PenaltyArea,
        Other
        }
    public enum GoalMoment {
        None,
        ChanceSave,
        ChanceMiss,
        Goal,
        Autogoal
    }

    

    /// <summary>
    /// The outer key is a shot-type folder such as "corner" and the inner key an outcome such as
    /// "hit" or "auto". The list holds the replay numbers appended to each path. WithNewton fills
    /// it and AddPath reads it.
    /// </summary>
    private Dictionary<string, Dictionary<string, List<int>>> CountDictionary = new Dictionary<string, Dictionary<string, List<int>>>();
    private List<string> replays;
    private GameObject LocalRepCanv;

    /// <summary>
    /// Reads and parses the whole file within one frame and yields only once, at the end. A missing
    /// file is logged and leaves CountDictionary empty.
    /// </summary>
    private System.Collections.IEnumerator WithNewton()
    {
        Debug.Log("Loading ReplayData..");

        CountDictionary = new Dictionary<string, Dictionary<string, List<int>>>();

        string filepath = "ReplayCount/replays.json";

        string json_script_file = Path.Combine(Application.streamingAssetsPath, filepath);

        if (File.Exists(json_script_file))
        {
            JObject jsonResult = JObject.Parse(File.ReadAllText(json_script_file, encoding));

            foreach(var property in jsonResult) 
            {
                string key = property.Key;
                // Each top-level property's value is converted into an outcome-to-numbers map, so
                // the file must hold objects whose values are integer arrays.
                Dictionary<string, List<int>> value = jsonResult[property.Key].ToObject<Dictionary<string, List<int>>>();
                CountDictionary.Add(key, value);
                
            }
        }
        else
        {
            Debug.LogError("Cannot find localize file");
            
        }

        yield return null;
    }

    private void CreateReplayBehaviourObject()
    {
        replayBehaviorHolder = new GameObject("VirtualReplayHolder");

        replayBehaviorHolder.AddComponent<NetReplay.ReplayBehavior>();
        replayBehavior = replayBehaviorHolder.GetComponent<NetReplay.ReplayBehavior>();
        // autoLoad is turned off before Initialize runs; replays are then loaded through the
        // explicit Load calls in PlayReplay.
        replayBehavior.autoLoad = false;
    }

    /// <summary>
    /// Plays the replays list in order on one camera. For each path it calls Load, polls every
    /// frame until the behavior is ready and has a selected camera, sets IsPlaying, and polls until
    /// IsPlaying is false again. It then waits one more frame before the next path.
    /// </summary>
    private System.Collections.IEnumerator PlayReplay()
    {
        while(!replayBehavior.IsReady){
            Debug.Log("Replaybehaviour not yet fully initialized.");
            yield return null;
        }
        int cam = 0;

        replayBehavior.CameraID = cam;
        Debug.Log("Replay Count is: "+replays.Count.ToString());

        for(int i=0; i< replays.Count; i++)
        {
            string current = replays[i];
            Debug.Log("Triggering Replay: "+current+" ID: "+i.ToString());

            // The behavior's own colors, scorer and display flags are passed back in, so only the
            // path changes between replays.
            replayBehavior.Load(
                current,
                replayBehavior.team1_shirt_color,
                replayBehavior.team1_shorts_color,
                replayBehavior.team1_stockings_color,
                replayBehavior.team1_gk_shirt_color,
                replayBehavior.team1_gk_shorts_color,
                replayBehavior.team1_gk_stockings_color,
                replayBehavior.team2_shirt_color,
                replayBehavior.team2_shorts_color,
                replayBehavior.team2_stockings_color,
                replayBehavior.team2_gk_shirt_color,
                replayBehavior.team2_gk_shorts_color,
                replayBehavior.team2_gk_stockings_color,
                replayBehavior.PlayerMarkColor,
                replayBehavior.scorerName,
                replayBehavior.showBallTrack,
                replayBehavior.showPlayerCircles,
                replayBehavior.firstTeamScores
                );

            while( !replayBehavior.IsReady || replayBehavior.selectedCamera == null){
                Debug.Log("<color=yellow>Replay Behaviour not yet loaded.</color>");
                yield return null;
            }
            
            replayBehavior.IsPlaying = true;
            while(replayBehavior.IsPlaying){
                yield return null;
            }
            yield return null;
        }

        Debug.Log("Finished Loop");

        yield return null;
    }

    System.Collections.IEnumerator Start()
    {
        yield return StartCoroutine(WithNewton());

        CreateReplayList();

        // Builds one log line per shot type, for example " Name:  corner [hit]-numbers: 1,2,
        // [miss]-numbers: 1," followed by a newline.
        string concat = "";

        foreach (var rt in CountDictionary){
                concat = concat + " Name:  "+rt.Key;

                foreach(var t in rt.Value){
                    concat = concat + " ["+t.Key+
                    "]-numbers: ";
                    
                    foreach (var he in t.Value){
                        concat = concat + he.ToString()+",";
                    }

                    

                }

                concat += Environment.NewLine;

            }
        Debug.Log(concat);
        CreateReplayBehaviourObject();
        yield return replayBehavior.Initialize();
        Debug.Log("Replay Behavior initialized.");  
        Loop();
    }

    private void Loop()
    {
        var c = this.StartCoroutine<int>(PlayReplay());

        CoreUtils.CoroutineExceptionHandling<int>("Finished", c, this);
    }


    /// <summary>
    /// Pairs every ShotType with every GoalMoment in declaration order. None maps to an empty
    /// string and such pairs are skipped, so 7 shot types times 4 outcomes give 28 AddPath calls,
    /// starting with penalty/save, penalty/miss, penalty/hit and penalty/auto.
    /// </summary>
    private void CreateReplayList(){
        replays = new List <string>();


        string main="";
        string sub="";

        foreach(ShotType t in Enum.GetValues(typeof(ShotType))){

            switch(t){
                case ShotType.Corner :
                    main = "corner";
                    break;
                case ShotType.FreeKick :
                    main = "free-kick";
                    break;
                case ShotType.Other : 
                    main = "goal-other";
                    break;
                case ShotType.PenaltyArea :
                    main = "goal-pen-area";
                    break;
                case ShotType.Positional:
                    main ="goal-pos";
                    break;
                case ShotType.QuickAttack:
                    main ="goal-quick";
                    break;   
                case ShotType.Penalty:
                    main="penalty";
                    break;
                case ShotType.None:
                    main="";
                    break;
                default:
                    // Reached only if ShotType gains a member without a case here.
                    throw new Exception("GoalCalculation did not set ShotType correctly."+main);
                }
            
            foreach(GoalMoment g in Enum.GetValues(typeof(GoalMoment))){

                switch(g){
                    case GoalMoment.Autogoal:
                        sub = "auto";
                        break;
                    case GoalMoment.Goal:
                        sub = "hit";
                        break;
                    case GoalMoment.ChanceMiss:
                        sub = "miss";
                        break;
                    case GoalMoment.ChanceSave:
                        sub = "save";
                        break;
                    case GoalMoment.None:
                        sub="";
                        break;
                    default:
                        throw new Exception("GoalCalculation did not set GoalMoment correctly.");
                }
                
                
                if(sub != "" && main != ""){
                    AddPath(main, sub);
                }
            }
                

        }

        
    }

    /// <summary>
    /// Indexes CountDictionary directly, so the JSON needs every shot/outcome key pair; an absent
    /// pair throws KeyNotFoundException and ends Start before any replay plays. An empty number
    /// list adds nothing. Example: shot "free-kick", goal "auto" and numbers [1, 2] add
    /// free-kick/autogoal/1 and free-kick/autogoal/2.
    /// </summary>
    private void AddPath(string shot, string goal){

        foreach(int i in CountDictionary[shot][goal]){
            // The lookup already used "auto", so renaming changes only the path text. After the
            // first pass, goal no longer equals "auto", so this logs once per call.
            if( goal == "auto"){
                Debug.Log("auto converted to autogoal");
                goal = "autogoal";
            }

            string added = shot+"/"+goal+"/"+i.ToString();
            replays.Add(added);

            Debug.Log("Added to ReplayList: "+ added);        
        }
    }

    void Update()
    {

    }
}
