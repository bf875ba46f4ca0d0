/*
 * Sorts prerecorded replay scenes into lookup tables by situation and outcome. Each scene is a
 * numbered path under a folder and outcome subfolder, loaded with NetReplay.XmlWorks.LoadIncident
 * until one comes back null. Non-standard scenes are grouped by attack side, judged from the
 * ball's first tracked position, and penalties by the ball's height where its x lies nearest 50.
 * Each Get method rebuilds its static table before the private categorizers write into it, so
 * those categorizers must not run on their own.
 */
using System.Collections.Generic;
using NetReplay.XmlClasses.Incidents;
using NetReplay.XmlClasses;
using Enums.Tactics;
using UnityEngine;
using static CMVirtualReplay;

public static class VirtualReplaySceneCategorizer
{
    /// <summary>
    /// Each of these four folders is walked once per outcome subfolder, twelve walks in all, giving
    /// paths such as goal-quick/miss/3.
    /// </summary>
    private static List<string> nonStandardSceneFolders = new List<string>() { "goal-other", "goal-pen-area", "goal-pos", "goal-quick" };
    /// <summary>
    /// Maps each outcome subfolder name to the GoalMoment its scenes are filed under.
    /// </summary>
    private static Dictionary<string, GoalMoment> SceneTypeFolderNames = new Dictionary<string, GoalMoment>() { { "hit", GoalMoment.Goal}, 
                                                                                                               { "miss", GoalMoment.ChanceMiss }, 
                                                                                                               { "save", GoalMoment.ChanceSave} };

    private static Dictionary<Enums.Tactics.PlayStyle.AttackSides, Dictionary<GoalMoment, List<string>>> nonStandardScenes;
    private static Dictionary<Enums.Tactics.PlayStyle.PenaltyShotHeight, Dictionary<GoalMoment, List<string>>> penaltyScenes;


    /// <summary>
    /// Returns a new table on each call. An outcome key appears under a side only if at least one
    /// scene with that outcome was found there, so callers must check for the key.
    /// </summary>
    public static Dictionary<Enums.Tactics.PlayStyle.AttackSides, Dictionary<GoalMoment, List<string>>> GetNonStandardSceneDict()
    {
        nonStandardScenes = new Dictionary<Enums.Tactics.PlayStyle.AttackSides, Dictionary<GoalMoment, List<string>>>();

        nonStandardScenes.Add(Enums.Tactics.PlayStyle.AttackSides.left, new Dictionary<GoalMoment, List<string>>());
        nonStandardScenes.Add(Enums.Tactics.PlayStyle.AttackSides.middle, new Dictionary<GoalMoment, List<string>>());
        nonStandardScenes.Add(Enums.Tactics.PlayStyle.AttackSides.right, new Dictionary<GoalMoment, List<string>>());

        foreach(var folder in nonStandardSceneFolders)
        {
            foreach (var result in SceneTypeFolderNames)
            {
                CategorizeNonStandardScenesInFolder(folder + "/" + result.Key, result.Value);
            }
        }

        return nonStandardScenes;
    }

    /// <summary>
    /// Uses the same scheme as GetNonStandardSceneDict but walks only the penalty folder's outcome
    /// subfolders.
    /// </summary>
    public static Dictionary<Enums.Tactics.PlayStyle.PenaltyShotHeight, Dictionary<GoalMoment, List<string>>> GetPenaltySceneDict()
    {
        penaltyScenes = new Dictionary<Enums.Tactics.PlayStyle.PenaltyShotHeight, Dictionary<GoalMoment, List<string>>>();

        penaltyScenes.Add(Enums.Tactics.PlayStyle.PenaltyShotHeight.Middle, new Dictionary<GoalMoment, List<string>>());
        penaltyScenes.Add(Enums.Tactics.PlayStyle.PenaltyShotHeight.High, new Dictionary<GoalMoment, List<string>>());
        penaltyScenes.Add(Enums.Tactics.PlayStyle.PenaltyShotHeight.Low, new Dictionary<GoalMoment, List<string>>());

        foreach (var result in SceneTypeFolderNames)
        {
            CategorizePenaltyScenesInFolder("penalty/" + result.Key, result.Value);
        }

        return penaltyScenes;
    }

    private static void CategorizePenaltyScenesInFolder(string path, GoalMoment result)
    {
        // Numbering starts at 1 and stops at the first missing number, so any scene after a gap is
        // not read.
        int replayNum = 1;
        bool notReplayFound = false;
        Vector2 currentShotPos = new Vector2();

        while (!notReplayFound)
        {
            string scenePath = path + "/" + replayNum.ToString();
            Incident inc = NetReplay.XmlWorks.LoadIncident(scenePath);

            if (inc == null)
            {
                notReplayFound = true;
                continue;
            }

            currentShotPos = Vector2.zero;

            // Keeps the track position whose absolute x lies nearest 50, starting from the first
            // item; the Vector2 stores only x and y. Example: x values 0, 48 and -51 give
            // distances 50, 2 and 1, so the point at -51 wins.
            foreach (TrackItem trItem in inc.Match.BallTrackItems)
            {
                if (currentShotPos == Vector2.zero)
                {
                    currentShotPos = trItem.Position;
                }

                if (Mathf.Abs(Mathf.Abs(currentShotPos.x) - 50) > Mathf.Abs(Mathf.Abs(trItem.Position.x) - 50))
                {
                    currentShotPos = trItem.Position;
                }
            }

            // A height above 1.3 counts as High, below 0.7 as Low, and anything between as Middle.
            // A scene with no track items keeps the zero vector and lands in Low.
            if (currentShotPos.y > 1.3f)
            {
                if(!penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.High].ContainsKey(result))
                {
                    penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.High].Add(result, new List<string>());
                }
                penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.High][result].Add(scenePath);
            }
            else if (currentShotPos.y < 0.7f)
            {
                if (!penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.Low].ContainsKey(result))
                {
                    penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.Low].Add(result, new List<string>());
                }
                penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.Low][result].Add(scenePath);
            }
            else
            {
                if(!penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.Middle].ContainsKey(result))
                {
                    penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.Middle].Add(result, new List<string>());
                }
                penaltyScenes[Enums.Tactics.PlayStyle.PenaltyShotHeight.Middle][result].Add(scenePath);
            }

            replayNum++;
        }
    }

    private static void CategorizeNonStandardScenesInFolder(string path, GoalMoment result)
    {
        int replayNum = 1;
        bool notReplayFound = false;

        while (!notReplayFound)
        {
            string scenePath = path + "/" + replayNum.ToString();
            Incident inc = NetReplay.XmlWorks.LoadIncident(scenePath);

            if (inc == null)
            {
                notReplayFound = true;
                continue;
            }

            // Only the first ball track item is read. With x positive, z above 7 counts as left
            // and z below -7 as right; with x negative the sides swap. Any z from -7 to 7, or an x
            // of 0, counts as middle. Example: x 30 with z 10 is left, and x -30 with z 10 is
            // right.
            if ((inc.Match.BallTrackItems[0].Position.z > 7 && inc.Match.BallTrackItems[0].Position.x > 0)
               || (inc.Match.BallTrackItems[0].Position.z < -7 && inc.Match.BallTrackItems[0].Position.x < 0))
            {
                if (!nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.left].ContainsKey(result))
                {
                    nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.left].Add(result, new List<string>());
                }
                nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.left][result].Add(scenePath);
            }
            else if ((inc.Match.BallTrackItems[0].Position.z < -7 && inc.Match.BallTrackItems[0].Position.x > 0)
                    || (inc.Match.BallTrackItems[0].Position.z > 7 && inc.Match.BallTrackItems[0].Position.x < 0))
            {
                if (!nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.right].ContainsKey(result))
                {
                    nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.right].Add(result, new List<string>());
                }
                nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.right][result].Add(scenePath);
            }
            else
            {
                if (!nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.middle].ContainsKey(result))
                {
                    nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.middle].Add(result, new List<string>());
                }
                nonStandardScenes[Enums.Tactics.PlayStyle.AttackSides.middle][result].Add(scenePath);
            }

            replayNum++;
        }
    }
}
